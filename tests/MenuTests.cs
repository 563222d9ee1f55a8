/*
 * Tests the main menu and its sub-menus after Play.Boot: saved settings, the help book, options,
 * the setting-button fan, the shop, paid ad removal and the rank and link buttons. Menu moves are
 * given 0.6 s of engine time before the result is checked. Settings seeded through Boot's callback
 * or changed by buttons are checked again after Play.Restart, which the tests expect to keep them.
 * The Playing helper reads DOTween animations by id to tell which tween an action started.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class MenuTests {

	/// <summary>
	/// Looks up the animation with this id on the same object; First throws if there is none. A
	/// missing tween counts as not playing.
	/// </summary>
	static bool Playing (DOTweenAnimation animation, string id) {
		return animation.gameObject.GetComponents<DOTweenAnimation> ().First (a => a.id == id).tween?.IsPlaying () == true;
	}

	[Fact]
	public void BootShowsTheMainMenuAsSaved () {
		GameManager game = Play.Boot (() => {
			GameDatas.musicSetting = 0;
			GameDatas.soundFXSetting = 0;
			GameDatas.controlMode = 2;
		});
		UIManager ui = game.uiManager;

		Assert.Equal (GameState.MainMenu, game.gameState);
		// At boot the ambient light takes the first background colour.
		Assert.Equal (game.bgColors [0].backGroundColor, game.levelController.sfRenderer.ambientLight);
		// Boot fills the pools: 4 spots, one enemy per prefab and 30 fragments.
		Assert.Equal (4, Scene.Spawned ("Polys"));
		Assert.Equal (game.levelController.enemyPrefabs.Length, Scene.Spawned ("Enemies"));
		Assert.Equal (30, Scene.Spawned ("Fragments"));
		Assert.True (ui.mainMenu.gameObject.activeSelf);
		Assert.False (ui.hudMenu.activeSelf);
		Assert.False (ui.optionMenu.gameObject.activeSelf);
		// The game-over menu waits 1.5 screen heights (2880) above the screen, and the main menu
		// is sized 1080 × 1920.
		Assert.Equal (1920 * 1.5f, ui.gameoverMenu.anchoredPosition.y);
		Assert.Equal (new Vector2 (1080, 1920), ui.mainMenu.sizeDelta);
		// Saved zeros show the sound-off and music-off images, mode 2 selects the third selector,
		// and music stays silent.
		Assert.True (ui.soundOffImage.gameObject.activeSelf);
		Assert.True (ui.musicOffImage.gameObject.activeSelf);
		Assert.True (ui.controlModeSelecter2.activeSelf);
		Assert.False (ui.controlModeSelecter0.activeSelf);
		Assert.False (game.soundManager.BGMSource.isPlaying);
	}

	[Fact]
	public void HelpBookTurnsPagesAndRunsItsStages () {
		GameManager game = Play.Boot ();
		TeachMenuController book = game.uiManager.helpMenuController;

		game.uiManager.OnHelpButtonPressed ();
		Engine.Run (0.6f);
		Assert.False (game.uiManager.mainMenu.gameObject.activeSelf);
		Assert.True (book.page1.activeSelf);
		// The current page's dot takes selectedColor and the others unSelectedColor.
		Assert.Equal (book.selectedColor, book.page1Dot.color);
		Assert.True (Playing (book.page1Player, "0"));

		game.uiManager.OnHelpMenuShowPage4ButtonPressed ();
		Assert.True (book.page4.activeSelf);
		Assert.False (book.page1.activeSelf);
		Assert.Equal (book.selectedColor, book.page4Dot.color);
		Assert.Equal (book.unSelectedColor, book.page1Dot.color);
		// Leaving a page stops its tween "0"; the new page starts its own.
		Assert.False (Playing (book.page1Player, "0"));
		Assert.True (Playing (book.page4Player, "0"));
		Assert.Equal ("20", book.page4FragmentNum.text);

		book.Page4ShowResult ();
		// Page 4 shows 30 on its result and drops back to 20 within 2.1 s.
		Assert.Equal ("30", book.page4FragmentNum.text);
		Assert.False (book.page4EnemyTween.gameObject.activeSelf);
		Engine.Run (2.1f);
		Assert.Equal ("20", book.page4FragmentNum.text);

		game.uiManager.OnHelpMenuShowPage1ButtonPressed ();
		book.Page1ShowLevelUp ();
		// Page 1 shows 55 on level-up and resets to 40 one second after Page1RestartInOneSecond.
		Assert.Equal ("55", book.page1FragmentNum.text);
		Assert.True (book.page1LevelUpText.gameObject.activeSelf);
		book.Page1RestartInOneSecond ();
		Engine.Run (1.1f);
		Assert.Equal ("40", book.page1FragmentNum.text);

		game.uiManager.OnHelpMenuShowPage2ButtonPressed ();
		// The first stage of page 2 swaps the spot for the delta polygon.
		book.Page2Stage1Complete ();
		Assert.False (book.page2SpotPoly.activeSelf);
		Assert.True (book.page2DeltaPoly.gameObject.activeSelf);
		game.uiManager.OnHelpMenuShowPage3ButtonPressed ();
		Assert.True (book.page3.activeSelf);

		game.uiManager.OnHelpCloseButtonPressed ();
		Engine.Run (0.6f);
		Assert.False (book.gameObject.activeSelf);
		Assert.True (game.uiManager.mainMenu.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsSaveSoundMusicAndControlMode () {
		GameManager game = Play.Boot ();
		UIManager ui = game.uiManager;
		// With default settings, boot starts the background music.
		Assert.True (game.soundManager.BGMSource.isPlaying);

		ui.OnOptionButtonPressed ();
		Engine.Run (0.6f);
		Assert.Equal (0, ui.optionMenu.anchoredPosition.y);
		Assert.False (ui.mainMenu.gameObject.activeSelf);
		// The info menu replaces the options menu, and closing it brings the options menu back.
		ui.OnInfoButtonPressed ();
		Engine.Run (0.6f);
		Assert.True (ui.infoMenu.gameObject.activeSelf);
		Assert.False (ui.optionMenu.gameObject.activeSelf);
		ui.OnInfoMenuCloseButtonPressed ();
		Engine.Run (0.6f);
		Assert.False (ui.infoMenu.gameObject.activeSelf);
		Assert.True (ui.optionMenu.gameObject.activeSelf);

		// Each press toggles: sound off, music off, control mode 1.
		ui.OnSoundFXButtonPressed ();
		ui.OnMusicButtonPressed ();
		ui.OnControlMode1ButtonPressed ();
		Assert.True (ui.soundOffImage.gameObject.activeSelf);
		Assert.False (game.soundManager.BGMSource.isPlaying);
		Assert.True (ui.controlModeSelecter1.activeSelf);
		ui.OnOptionMenuCloseButtonPressed ();
		Engine.Run (0.6f);
		Assert.False (ui.optionMenu.gameObject.activeSelf);
		Assert.True (ui.mainMenu.gameObject.activeSelf);

		// After the restart the three settings are still in force; turning music on saves 1 and
		// starts it again.
		game = Play.Restart ();
		Assert.Equal (0, GameDatas.soundFXSetting);
		Assert.True (game.uiManager.soundOffImage.gameObject.activeSelf);
		Assert.True (game.uiManager.musicOffImage.gameObject.activeSelf);
		Assert.True (game.uiManager.controlModeSelecter1.activeSelf);
		Assert.False (game.soundManager.BGMSource.isPlaying);
		game.uiManager.OnMusicButtonPressed ();
		Assert.Equal (1, GameDatas.musicSetting);
		Assert.True (game.soundManager.BGMSource.isPlaying);
	}

	[Fact]
	public void SettingButtonFansOutWithPurchaseButtonsOnlyWhileAdsShow () {
		GameManager game = Play.Boot ();
		SettingButton fan = game.uiManager.settingButton;
		// The info button is hidden first so that the fan-out is seen to show it again.
		fan.infoButton.gameObject.SetActive (false);

		// The first press plays each button's tween "0" and the second plays "1", along with tween
		// "3" on the sound image.
		fan.OnSettingButtonPressed ();
		Assert.True (fan.infoButton.gameObject.activeSelf);
		Assert.True (fan.removeAds.gameObject.activeSelf);
		Assert.True (fan.restoreIAPButton.gameObject.activeSelf);
		Assert.True (Playing (fan.rankButton, "0"));
		Assert.False (Playing (fan.rankButton, "1"));

		fan.OnSettingButtonPressed ();
		Assert.True (Playing (fan.rankButton, "1"));
		Assert.True (Playing (fan.soundOnImage, "3"));

		// With adsStatus 1 the fan shows the shop button instead of the remove-ads and restore
		// buttons.
		GameDatas.adsStatus = 1;
		fan.OnSettingButtonPressed ();
		Assert.False (fan.removeAds.gameObject.activeSelf);
		Assert.False (fan.restoreIAPButton.gameObject.activeSelf);
		Assert.True (fan.shopButton.gameObject.activeSelf);
	}

	[Fact]
	public void ShopBuysAndSelectsModels () {
		GameManager game = Play.Boot (() => GameDatas.creditNum = 250);
		UIManager ui = game.uiManager;

		ui.OnShopMenuButtonPressed ();
		Engine.Run (0.6f);
		Assert.Equal ("250", ui.shopCreditNumText.text);
		Assert.True (ui.shopBackToMainMenu.activeSelf);
		Assert.True (ui.shopItems [0].selectDisplayer.activeSelf);
		Assert.True (ui.shopItems [2].lockImage.activeSelf);

		// Model 2 costs 200 (250 → 50). Buying it unlocks and selects it, moves the select marker
		// and swaps the player sprite.
		ui.OnShopItemButtonPressed (2);
		Assert.Equal (50, GameDatas.creditNum);
		Assert.Equal ("50", ui.shopCreditNumText.text);
		Assert.Equal (2, GameDatas.selectedModelID);
		Assert.Equal (1, GameDatas.getModelStatus (2));
		Assert.True (ui.shopItems [2].selectDisplayer.activeSelf);
		Assert.False (ui.shopItems [2].lockImage.activeSelf);
		Assert.False (ui.shopItems [0].selectDisplayer.activeSelf);
		Assert.True (game.playController.playerSprites [2].gameObject.activeSelf);
		Assert.False (game.playController.playerSprites [0].gameObject.activeSelf);

		// At 50 credits model 3 cannot be bought: nothing changes and its less-money animation
		// plays.
		ui.OnShopItemButtonPressed (3);
		Assert.Equal (50, GameDatas.creditNum);
		Assert.Equal (0, GameDatas.getModelStatus (3));
		Assert.Equal (2, GameDatas.selectedModelID);
		Assert.True (Playing (ui.shopItems [3].lessMoneyAnim, "0"));

		// Selecting the owned model 0 costs nothing.
		ui.OnShopItemButtonPressed (0);
		Assert.Equal (0, GameDatas.selectedModelID);
		Assert.Equal (50, GameDatas.creditNum);
		Assert.True (ui.shopItems [0].selectDisplayer.activeSelf);
		Assert.False (ui.shopItems [2].selectDisplayer.activeSelf);
		Assert.True (game.playController.playerSprites [0].gameObject.activeSelf);

		ui.OnShopBackToMainMenuButtonPressed ();
		Engine.Run (0.6f);
		Assert.False (ui.shopMenu.gameObject.activeSelf);
		Assert.True (ui.mainMenu.gameObject.activeSelf);
	}

	[Fact]
	public void ShopOpensFromGameOverAndGoesBackThere () {
		GameManager game = Play.Start ();
		UIManager ui = game.uiManager;
		game.playController.OnGameOver ();

		// Opened from game over, the shop offers the way back to game over instead of the main
		// menu.
		ui.OnGameOverShopMenuButtonPressed ();
		Assert.False (ui.gameoverMenu.gameObject.activeSelf);
		Assert.True (ui.shopBackToGameOver.activeSelf);
		Assert.False (ui.shopBackToMainMenu.activeSelf);
		ui.OnShopBackToGameOverButtonPressed ();
		Engine.Run (0.6f);
		Assert.True (ui.gameoverMenu.gameObject.activeSelf);
		Assert.False (ui.shopMenu.gameObject.activeSelf);
	}

	[Fact]
	public void RemoveAdsAndRestoreAnswerUnpaid () {
		GameManager game = Play.Boot ();
		UIManager ui = game.uiManager;

		// Both answers are unpaid, so adsStatus stays 0 and the remove-ads text stays up.
		ui.OnRemoveAdsButtonPressed ();
		ui.OnRestoreIAPButtonPressed ();
		Assert.Equal (0, GameDatas.adsStatus);
		Assert.False (ui.fadeScreen.gameObject.activeSelf);
		Assert.True (ui.removeAdsText.activeSelf);
		Assert.False (ui.adsRemoveDoneText.activeSelf);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void PaidRemoveAdsOrRestoreRemovesTheAds (bool restore) {
		GameManager game = Play.Boot ();
		UIManager ui = game.uiManager;
		game.ShowBannerAds ();
		// From here the billing answers paid, for either button.
		AppStoreBilling.paid = true;

		if (restore)
			ui.OnRestoreIAPButtonPressed ();
		else
			ui.OnRemoveAdsButtonPressed ();
		Assert.Equal (1, GameDatas.adsStatus);
		Assert.False (ui.fadeScreen.gameObject.activeSelf);
		Assert.False (ui.removeAdsText.activeSelf);
		Assert.True (ui.adsRemoveDoneText.activeSelf);
		Assert.False (ui.settingButton.removeAds.gameObject.activeSelf);
		Assert.False (ui.settingButton.restoreIAPButton.gameObject.activeSelf);
		Assert.False (UnityEngine.Advertisements.Advertisement.Banner.isShowing);

		// Once paid, a later banner request shows nothing, and the done text still shows after a
		// restart.
		game.ShowBannerAds ();
		Assert.False (UnityEngine.Advertisements.Advertisement.Banner.isShowing);
		Assert.True (Play.Restart ().uiManager.adsRemoveDoneText.activeSelf);
	}

	[Fact]
	public void RankShowsTheLeaderboardAndLinksOpenTheStore () {
		GameManager game = Play.Boot (() => GameDatas.bestNormalRecord = 75);

		// Play.Log collects what is logged while the buttons run. The rank button lists the board
		// with the seeded best of 75, and each link button logs an OpenURL line with its store
		// address.
		string log = Play.Log (() => {
			game.uiManager.OnShowRankPressed ();
			game.uiManager.OnRateusPressed ();
			game.uiManager.OnDangerJumpPressed ();
			game.uiManager.OnStickAndJumpPressed ();
		});
		Assert.Contains ("leaderboard " + GooglePlayerServices.leaderboardID + ": best 75", log);
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.telritia.surrounds", log);
		Assert.Contains ("id=com.telritia.dangerjump", log);
		Assert.Contains ("id=com.telritia.stickandjump", log);
	}
}
