/*
 * Tests drive the game through its UI handlers, engine frames and simulated seconds, then check
 * game state, UI objects and spawn counts taken from Scene.Spawned. Each test begins with
 * Play.Boot or Play.Start, which deletes the tests' settings file, so only values set in the saved
 * callback carry in; Play.Restart instead keeps what was saved. GameDatas and the settings file
 * are shared static state, which is why the tests rely on Play.cs running them one at a time.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests {

	[Fact]
	public void FirstPlayShowsTheTutorialAndClosingItStartsTheGame () {
		GameManager game = Play.Boot ();
		UIManager ui = game.uiManager;
		TeachMenuController tutorial = ui.tutorMenuController;

		// Boot was given no saved settings, so teachingStatus is unset and the first press of Play
		// opens the tutorial.
		ui.OnStartPlayButtonPressed ();
		// The tutorial is only checked after 0.6 simulated seconds, by which time its menu has
		// reached x 0.
		Engine.Run (0.6f);
		Assert.Equal (GameState.Teaching, game.gameState);
		Assert.False (ui.mainMenu.gameObject.activeSelf);
		Assert.Equal (0, ui.tutorMenu.anchoredPosition.x);
		Assert.True (tutorial.page1.activeSelf);
		Assert.Equal (tutorial.selectedColor, tutorial.page1Dot.color);
		// Page buttons jump straight to any page, and going back to page 1 shows it again.
		ui.OnTutorMenuShowPage2ButtonPressed ();
		ui.OnTutorMenuShowPage3ButtonPressed ();
		ui.OnTutorMenuShowPage4ButtonPressed ();
		Assert.True (tutorial.page4.activeSelf);
		Assert.Equal (tutorial.selectedColor, tutorial.page4Dot.color);
		ui.OnTutorMenuShowPage1ButtonPressed ();
		Assert.True (tutorial.page1.activeSelf);

		ui.OnTutorCloseButtonPressed ();
		Engine.Run (0.6f);
		// Closing the tutorial saves teachingStatus 1, which is what lets the restart below skip
		// it.
		Assert.Equal (1, GameDatas.teachingStatus);
		Assert.False (tutorial.gameObject.activeSelf);
		Assert.Equal (GameState.ReadyToPlaying, game.gameState);
		Assert.True (ui.hudMenu.activeSelf);
		Assert.True (ui.tapToStartButton.activeSelf);

		// Restart reuses the saved file, so Play now reaches ReadyToPlaying at once, with no
		// frames or seconds run in between.
		game = Play.Restart ();
		game.uiManager.OnStartPlayButtonPressed ();
		Assert.Equal (GameState.ReadyToPlaying, game.gameState);
		Assert.False (game.uiManager.tutorMenuController.gameObject.activeSelf);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	[InlineData (2)]
	public void LaterPlayStartsLevelZeroAndTapSetsPlaying (int controlMode) {
		GameManager game = Play.Start (() => GameDatas.controlMode = controlMode);
		UIManager ui = game.uiManager;

		Assert.Equal (GameState.ReadyToPlaying, game.gameState);
		Assert.True (ui.hudMenu.activeSelf);
		// Mode 0 hides the control buttons' parent; mode 1 anchors them bottom left and mode 2
		// bottom right, both at offset 100, 100.
		Assert.Equal (controlMode != 0, ui.controlButtons.transform.parent.gameObject.activeSelf);
		if (controlMode != 0) {
			Assert.Equal (controlMode == 1 ? ETCBase.RectAnchor.BottomLeft : ETCBase.RectAnchor.BottonRight, ui.controlButtons.anchor);
			Assert.Equal (new Vector2 (100, 100), ui.controlButtons.anchorOffet);
		}
		// The base polygon starts as a 2.5 by 2.5 square centred on the origin, an area of 6.25.
		Assert.Equal (Play.Path (-1.25f, -1.25f, -1.25f, 1.25f, 1.25f, 1.25f, 1.25f, -1.25f).ToArray (), game.levelController.basePolyCollider.points);
		Assert.True (game.levelController.basePoly.gameObject.activeSelf);
		Assert.Equal (4, Scene.Spawned ("Polys"));
		Assert.Equal (1, Scene.Spawned ("Enemies"));
		Assert.Equal (60, Scene.Spawned ("Fragments"));
		Assert.Equal (1, Scene.Spawned ("Credits"));
		Assert.True (ui.tapToStartButton.activeSelf);

		ui.OnTapToBeginPlayingButtonPressed ();
		Assert.Equal (GameState.Playing, game.gameState);
		Assert.False (ui.tapToStartButton.activeSelf);
	}

	[Fact]
	public void FiftyFiveFragmentsLevelUpThroughTheDoors () {
		GameManager game = Play.Start ();
		LevelController level = game.levelController;
		game.uiManager.OnTapToBeginPlayingButtonPressed ();
		// DoubleCollection doubles each gain, so 20 adds 40 to both the level's count and the
		// game's total.
		level.HandlerEffectLauncher (EffectType.DoubleCollection);

		level.AddFragmentNum (20);
		Assert.Equal (40, level.fragmentCounter);
		Assert.Equal (40, game.totalFragmentNum);
		// The counter text only shows the new value after a frame has run.
		Engine.Frame ();
		Assert.Equal ("40", game.uiManager.fragmentCounterText.text);
		// 10 more, doubled, takes the count from 40 to 60, past the level-up point, and the state
		// switches at once.
		level.AddFragmentNum (10);
		Assert.Equal (GameState.LevelUping, game.gameState);
		Assert.True (level.levelupParticle.activeSelf);
		Assert.True (game.soundManager.fxSource.isPlaying);

		// At 1.1 s the doors are shown; by 2.1 s the next level has been set up, with 2 enemies
		// and 60 fragments as in the level 1 row of the table below.
		Engine.Run (1.1f);
		Assert.True (game.uiManager.leftTransitionDoor.gameObject.activeSelf);
		Engine.Run (1f);
		Assert.Equal (1, level.levelCounter);
		Assert.Equal (0, level.fragmentCounter);
		Assert.False (level.levelupParticle.activeSelf);
		Assert.Equal (2, Scene.Spawned ("Enemies"));
		Assert.Equal (60, Scene.Spawned ("Fragments"));
		Engine.Run (0.6f);
		Assert.False (game.uiManager.leftTransitionDoor.gameObject.activeSelf);
		Assert.True (game.uiManager.tapToStartButton.activeSelf);
		Assert.Equal (GameState.ReadyToPlaying, game.gameState);

		// Pressing G from ReadyToPlaying forces a level-up, and the same 2.7 s sequence then
		// brings level 2.
		Engine.PressKey (KeyCode.G);
		Engine.Frame ();
		Assert.Equal (GameState.LevelUping, game.gameState);
		Engine.Run (2.7f);
		Assert.Equal (2, level.levelCounter);
	}

	[Theory]
	[InlineData (0, 1, 60)]
	[InlineData (1, 2, 60)]
	[InlineData (3, 3, 55)]
	[InlineData (6, 4, 55)]
	[InlineData (9, 5, 55)]
	[InlineData (12, 6, 55)]
	[InlineData (15, 7, 55)]
	[InlineData (18, 8, 55)]
	[InlineData (21, 9, 55)]
	[InlineData (24, 10, 55)]
	[InlineData (27, 10, 50)]
	[InlineData (30, 11, 45)]
	[InlineData (33, 11, 40)]
	[InlineData (34, 11, 30)]
	public void LevelTableSetsEnemiesAndFragments (int levelCounter, int enemies, int fragments) {
		GameManager game = Play.Start ();
		game.levelController.levelCounter = levelCounter;

		game.levelController.SpawnEnemyForLevel ();
		Assert.Equal (enemies, Scene.Spawned ("Enemies"));
		Assert.Equal (fragments, Scene.Spawned ("Fragments"));
	}

	[Fact]
	public void TutorialLevelHasEveryEnemyOnce () {
		GameManager game = Play.Start ();
		// In the Teaching state the level table is not used; one of each enemy prefab is spawned.
		game.SetGameState (GameState.Teaching);

		game.levelController.SpawnEnemyForLevel ();
		Assert.Equal (game.levelController.enemyPrefabs.Length, Scene.Spawned ("Enemies"));
		Assert.Equal (60, Scene.Spawned ("Fragments"));
	}

	[Fact]
	public void RelifeUsesALifeAfterTwoSecondsAndRestartsTheLevel () {
		GameManager game = Play.Start ();
		LevelController level = game.levelController;
		level.HandlerEffectLauncher (EffectType.AddLife);
		level.HandlerEffectLauncher (EffectType.AddLife);
		// Two AddLife effects give 2 lives, and 30 fragments are collected so the reset can be
		// seen.
		level.AddFragmentNum (30);

		level.RelifeGame ();
		// The relife happens between 1.9 s and 2.1 s: one life is spent, fragments go back to 0
		// and a fresh 60 are spawned.
		Engine.Run (1.9f);
		Assert.Equal (2, level.livesNum);
		Engine.Run (0.2f);
		Assert.Equal (1, level.livesNum);
		Assert.Equal (0, level.fragmentCounter);
		Assert.Equal (1, Scene.Spawned ("Effects"));
		Assert.Equal (60, Scene.Spawned ("Fragments"));
	}

	[Fact]
	public void ExtraLifeScreenCountsDownToGameOver () {
		GameManager game = Play.Start ();
		UIManager ui = game.uiManager;

		ui.ShowAskExtraLifeMenu ();
		Assert.Equal ("3", ui.askExtraLifeTimerText.text);
		// 1.05 s rather than 1 s puts the check just past the tick at which the timer changes.
		Engine.Run (1.05f);
		Assert.Equal ("2", ui.askExtraLifeTimerText.text);
		Engine.Run (1f);
		Assert.Equal ("1", ui.askExtraLifeTimerText.text);
		Engine.Run (2f);
		Assert.Equal (GameState.GameOver, game.gameState);
		Assert.False (ui.askExtraLifeMenu.gameObject.activeSelf);
	}

	[Fact]
	public void ClosingTheExtraLifeScreenEndsTheGameOnce () {
		GameManager game = Play.Start ();
		UIManager ui = game.uiManager;
		ui.OnTapToBeginPlayingButtonPressed ();
		ui.ShowAskExtraLifeMenu ();

		ui.OnCloseAskExtraLifeMenuButtonPressed ();
		Assert.Equal (GameState.GameOver, game.gameState);
		ui.OnRestartButtonPressed ();
		// 4.1 s is past the 3 s countdown, so reaching ReadyToPlaying shows the closed menu's
		// countdown did not end the restarted game again.
		Engine.Run (4.1f);
		Assert.Equal (GameState.ReadyToPlaying, game.gameState);
	}

	[Theory]
	[InlineData (60, true)]
	[InlineData (49, false)]
	public void ExtraLifeCostsFiftyCredits (int credits, bool relife) {
		GameManager game = Play.Start (() => GameDatas.creditNum = credits);
		UIManager ui = game.uiManager;
		ui.OnTapToBeginPlayingButtonPressed ();
		ui.ShowAskExtraLifeMenu ();

		ui.OnAskExtraLifeCreditButtonPressed ();
		// With 60 credits, 50 are paid, leaving 10; with 49 nothing is taken, the menu stays open
		// and its countdown ends the game.
		Assert.Equal (relife ? credits - 50 : credits, GameDatas.creditNum);
		Assert.Equal (relife, !ui.askExtraLifeMenu.gameObject.activeSelf);
		Assert.Equal (relife, ui.tapToStartButton.activeSelf);
		Engine.Run (4.1f);
		Assert.Equal (relife ? GameState.ReadyToPlaying : GameState.GameOver, game.gameState);
	}

	[Theory]
	[InlineData (ShowResult.Finished, GameState.ReadyToPlaying)]
	[InlineData (ShowResult.Skipped, GameState.GameOver)]
	[InlineData (ShowResult.Failed, GameState.GameOver)]
	public void ExtraLifeAdGivesALifeOnlyWhenWatched (ShowResult result, GameState state) {
		GameManager game = Play.Start ();
		game.uiManager.OnTapToBeginPlayingButtonPressed ();
		game.uiManager.ShowAskExtraLifeMenu ();
		// Setting the result before pressing the button fixes how the ad ends; only Finished
		// restores play, yet the menu closes in every case.
		Advertisement.result = result;

		game.uiManager.OnAskExtraLifeAdsButtonPressed ();
		Assert.Equal (state, game.gameState);
		Assert.False (game.uiManager.askExtraLifeMenu.gameObject.activeSelf);
		Assert.Equal (result == ShowResult.Finished, game.uiManager.tapToStartButton.activeSelf);
		Engine.Run (4.1f);
		Assert.Equal (state, game.gameState);
	}
}
