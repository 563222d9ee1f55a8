/*
 * Tests the game-over screen. The GameOver helper seeds the best record and 7 credits through
 * Play.Start's callback, taps to begin, sets the round's fragment, enemy and gold totals, and
 * calls OnGameOver. The tests then check the score sheet, record keeping, the leaderboard and
 * banner, the credits-for-an-ad offer, restart and the way home.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameOverTests {

	static GameManager GameOver (int fragments, int enemies, int gold, int best = 0) {
		GameManager game = Play.Start (() => {
			GameDatas.bestNormalRecord = best;
			GameDatas.creditNum = 7;
		});
		game.uiManager.OnTapToBeginPlayingButtonPressed ();
		game.totalFragmentNum = fragments;
		game.totalEnemyNum = enemies;
		game.totalRoundGoldNum = gold;
		game.playController.OnGameOver ();
		return game;
	}

	[Fact]
	public void GameOverScoresANewRecord () {
		// The expected sheet traces the scoring: 30 fragments score 30, 2 enemies 30 (15 each) and
		// 3 gold 15 (5 each), 75 in all. That beats the seeded best of 0, so it is saved and
		// reported.
		GameManager game = GameOver (30, 2, 3);
		UIManager ui = game.uiManager;

		Assert.Equal (GameState.GameOver, game.gameState);
		Assert.True (game.soundManager.fxSource.isPlaying);
		Assert.Equal ("30", ui.gameOverEnergyNumText.text);
		Assert.Equal ("2", ui.gameOverEnemyNumText.text);
		Assert.Equal ("30", ui.gameOverEnemyScoreText.text);
		Assert.Equal ("15", ui.gameOverGoldScoreText.text);
		Assert.Equal ("75", ui.gameOverTotalScoreText.text);
		Assert.Equal ("7", ui.gameOverTotalCreditNumText.text);
		Assert.True (ui.gameOverNewRecord.gameObject.activeSelf);
		Assert.False (ui.gameOverOldRecord.activeSelf);
		Assert.Equal ("75", ui.gameOverNewRecordText.text);
		Assert.Equal (75, GameDatas.bestNormalRecord);
		Assert.Equal (75, Social.bests [GooglePlayerServices.leaderboardID]);
		Assert.True (Advertisement.Banner.isShowing);
		Assert.False (ui.gameOverEarnCreditButton.activeSelf);
		Engine.Run (1.9f);
		// Within 1.9 s the menu has slid down to y = 0.
		Assert.Equal (0, ui.gameoverMenu.anchoredPosition.y);
	}

	[Fact]
	public void GameOverBelowTheBestShowsTheOldRecord () {
		// 75 stays under the best of 100, so the old record shows and nothing reaches the
		// leaderboard.
		GameManager game = GameOver (30, 2, 3, 100);

		Assert.False (game.uiManager.gameOverNewRecord.gameObject.activeSelf);
		Assert.True (game.uiManager.gameOverOldRecord.activeSelf);
		Assert.Equal ("100", game.uiManager.gameOverOldRecordText.text);
		Assert.Equal (100, GameDatas.bestNormalRecord);
		Assert.False (Social.bests.ContainsKey (GooglePlayerServices.leaderboardID));
	}

	[Fact]
	public void ThirdGameOverOffersCreditsForAnAd () {
		GameManager game = GameOver (1, 0, 0);
		UIManager ui = game.uiManager;
		// Game overs are counted: the first two offer no ad, the third does.
		game.playController.OnGameOver ();
		Assert.False (ui.gameOverEarnCreditButton.activeSelf);
		game.playController.OnGameOver ();
		Assert.True (ui.gameOverEarnCreditButton.activeSelf);

		// A finished ad adds 20 credits (7 → 27) and withdraws the offer, and the next game over
		// offers none.
		ui.OnEarnCreditAdsPressed ();
		Assert.Equal (27, GameDatas.creditNum);
		Assert.Equal ("27", ui.gameOverTotalCreditNumText.text);
		Assert.False (ui.gameOverEarnCreditButton.activeSelf);
		game.playController.OnGameOver ();
		Assert.False (ui.gameOverEarnCreditButton.activeSelf);
	}

	[Fact]
	public void RestartPlaysLevelZeroAgain () {
		GameManager game = GameOver (80, 0, 0);
		// levelCounter is raised to 4 so that the restart is seen to reset it to 0.
		game.levelController.levelCounter = 4;
		Engine.Run (1.9f);

		game.uiManager.OnRestartButtonPressed ();
		Assert.Equal (GameState.ReadyToPlaying, game.gameState);
		Assert.Equal (0, game.levelController.levelCounter);
		Assert.Equal (0, game.totalFragmentNum);
		Assert.False (Advertisement.Banner.isShowing);
		Assert.True (game.uiManager.tapToStartButton.activeSelf);
		Assert.Equal (1, Scene.Spawned ("Enemies"));
		Engine.Run (1.1f);
		// After restart the menu slides back up to 1.5 screen heights, 2880.
		Assert.Equal (1920 * 1.5f, game.uiManager.gameoverMenu.anchoredPosition.y);
	}

	[Fact]
	public void HomeGoesBackToTheMainMenu () {
		GameManager game = GameOver (80, 0, 0);

		game.uiManager.OnGameOverHomeButtonPressed ();
		Assert.Equal (GameState.MainMenu, game.gameState);
		Assert.False (game.playController.gameObject.activeSelf);
		Assert.False (game.uiManager.hudMenu.activeSelf);
		Assert.True (game.uiManager.mainMenu.gameObject.activeSelf);
		Assert.False (game.levelController.basePoly.gameObject.activeSelf);
		// Going home restores 4 spots and 30 fragments and clears the credits.
		Assert.Equal (4, Scene.Spawned ("Polys"));
		Assert.Equal (30, Scene.Spawned ("Fragments"));
		Assert.Equal (0, Scene.Spawned ("Credits"));
	}
}
