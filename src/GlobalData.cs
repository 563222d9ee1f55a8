/*
 * Declares shared plain data types with no behavior: two serializable color-setting structs, one
 * holding an array of the other, and enums for button, direction, effect, enemy, game and movement
 * states.
 */
using UnityEngine;
/// <summary>
/// The Serializable attribute lets Unity save and edit these fields in the inspector, so renaming a
/// field loses its saved values.
/// </summary>
[System.Serializable]
public struct BGColorStruct
{
    public Color backGroundColor;
    public float exposureValue;
}
public enum ButtonType
{
    NEXT,
    PREV,
    IDLE,
    JUMP,
    ATTACK,
    MOVE,
    DIE
}
[System.Serializable]
public struct ColorStruct
{
    public Color mainPolyColor;
    public Color mainPolyShadowColor;
    public int[] excludeArray;
    public BGColorStruct[] bgColors;
}
public enum Direction
{
    None,
    Up,
    Right,
    Down,
    Left
}
public enum EffectType
{
    DoubleCollection,
    SlowDown,
    Magnet,
    AddLife,
    Relife
}
public enum EnemyType
{
    Normal,

    ReSpawn,

    SlowDown,

    SpeedUp,

    Transparent,

    Double,

    AddLife
}
public enum GameState
{
    MainMenu,
    Setting,
    Shop,
    Playing,
    LevelUping,
    Teaching,
    ReadyToPlayingBefore,
    ReadyToPlaying,

    ReadyToRelife,
    AskExtraLife,
    WatchAdsForLife,
    GameOverEffect,
    GameOver
}
public enum MoveStatus
{
    InSide,
    OutSide,
    Outting,
    Inning,

    SpotInning,
    OutingSpotInning,
    SuperMode,
    AfterSuperModeOutSide,
    AfterSuperModeInning
}
