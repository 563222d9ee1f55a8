/*
 * Tests gift effects started through HandlerEffectLauncher: the flags and icons each one turns on,
 * that their timers run down only after tap-to-begin, that GetNextEffectType never offers a
 * running effect, and how long TriggerSpeedFactor holds. Each test sets the game up with
 * Play.Start or, to stay outside the playing states, with Play.Boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests {

	[Fact]
	public void GiftEffectsShowTheirIconsAndRunDownOnlyWhilePlaying () {
		GameManager game = Play.Start ();
		LevelController level = game.levelController;
		UIManager ui = game.uiManager;

		level.HandlerEffectLauncher (EffectType.DoubleCollection);
		level.HandlerEffectLauncher (EffectType.SlowDown);
		level.HandlerEffectLauncher (EffectType.Magnet);
		level.HandlerEffectLauncher (EffectType.AddLife);
		Assert.True (level.doubleCollection && level.slowEffect && level.magnetEffect);
		Assert.True (ui.doubleEffectIconAnim.gameObject.activeSelf);
		Assert.True (ui.slowEffectIconAnim.gameObject.activeSelf);
		Assert.True (ui.magnetEffectIconAnim.gameObject.activeSelf);
		Assert.True (game.playController.magnetIcon.activeSelf);
		Assert.True (ui.addLivesEffectIconAnim.gameObject.activeSelf);
		Assert.Equal ("1", ui.addLiveEffectNumText.text);

		// Before tap-to-begin, 2 s pass and the icon fills stay full, so the timers are not
		// running yet.
		Engine.Run (2f);
		Assert.Equal (1f, ui.doubleEffectIconBG.fillAmount);
		Assert.Equal (1f, ui.magnetEffectIconBG.fillAmount);

		ui.OnTapToBeginPlayingButtonPressed ();
		Engine.Run (5f);
		// Half drained after 5 s of play means each effect lasts about 10 s. By 10.1 s every flag
		// is off.
		Assert.Equal (0.5f, ui.slowEffectIconBG.fillAmount, 1);
		Assert.Equal (0.5f, ui.doubleEffectIconBG.fillAmount, 1);
		Engine.Run (5.1f);
		Assert.False (level.doubleCollection || level.slowEffect || level.magnetEffect);
		Assert.False (game.playController.magnetIcon.activeSelf);

		// Relife puts the round back to ReadyToPlaying with the tap-to-start button shown.
		level.HandlerEffectLauncher (EffectType.Relife);
		Assert.Equal (GameState.ReadyToPlaying, game.gameState);
		Assert.True (ui.tapToStartButton.activeSelf);
	}

	[Fact]
	public void GiftEffectsWaitOutsideThePlayingStates () {
		GameManager game = Play.Boot ();

		game.levelController.HandlerEffectLauncher (EffectType.DoubleCollection);
		Assert.False (game.levelController.doubleCollection);
	}

	[Fact]
	public void NextEffectIsNeverOneThatRuns () {
		GameManager game = Play.Start ();
		LevelController level = game.levelController;
		level.HandlerEffectLauncher (EffectType.SlowDown);
		level.HandlerEffectLauncher (EffectType.Magnet);

		// Sixty draws sample the random choice. With SlowDown and Magnet running, only the other
		// two types ever come up.
		EffectType[] offered = Enumerable.Range (0, 60).Select (i => level.GetNextEffectType ()).Distinct ().OrderBy (e => e).ToArray ();
		Assert.Equal (new[] { EffectType.DoubleCollection, EffectType.AddLife }, offered);
		level.HandlerEffectLauncher (EffectType.DoubleCollection);
		Assert.Equal (EffectType.AddLife, level.GetNextEffectType ());
	}

	[Fact]
	public void SpeedFactorLastsFiveSeconds () {
		GameManager game = Play.Start ();

		// The 0.5 factor still holds at 4.9 s and is back to 1 by 5.1 s.
		game.levelController.TriggerSpeedFactor (0.5f);
		Engine.Run (4.9f);
		Assert.Equal (0.5f, game.levelController.enemySpeedFactor);
		Engine.Run (0.2f);
		Assert.Equal (1f, game.levelController.enemySpeedFactor);
	}
}
