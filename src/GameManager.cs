/*
 * Links the scene's controllers through a static instance set in Awake, tracks game state,
 * per-round totals and game overs, and shows banners only while the stored ads status is 0.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public SoundManager soundManager;

	public PlayController playController;

	public LevelController levelController;

	public UIManager uiManager;

	public PurchaseController purchaseController;

	public float borderWidth;

	public float borderHeight;

	public float borderHeightOffset;

	public BGColorStruct[] bgColors;

	public ColorStruct[] colorSettings;

	public GameState gameState;

	public int totalFragmentNum;

	public int totalEnemyNum;

	public int totalRoundGoldNum;

	private int gameOverCounter;

	void Awake () {
		instance = this;
	}

	public void SetGameState (GameState state) {
		gameState = state;
		// The level's effect timer runs only while Playing.
		levelController.isEffectTimerRunning = (state == GameState.Playing);
	}

	public void Reset () {
		totalFragmentNum = 0;
		totalEnemyNum = 0;
		totalRoundGoldNum = 0;
	}

	public void ShowBannerAds () {
		if (GameDatas.adsStatus == 0) {
			Advertisement.Banner.Show ("banner");
		}
	}

	public void HideBannerAds () {
		Advertisement.Banner.Hide ();
	}

	public void UpdateGameCenterData (int score) {
		// Only a score above the stored best is saved and reported; a tie does nothing.
		if (score > GameDatas.bestNormalRecord) {
			GameDatas.bestNormalRecord = score;
			GooglePlayerServices.submitScore ();
		}
	}

	public void RegisterGameOverBefore () {
		gameOverCounter++;
		// The counter grows until ResetGameOverCounter; calls 1 and 2 hide the earn-credit button,
		// and the third and later show it.
		if (gameOverCounter >= 3) {
			uiManager.ShowEarnCreditButton ();
		} else {
			uiManager.HideEarnCreditButton ();
		}
	}

	public void ResetGameOverCounter () {
		gameOverCounter = 0;
	}
}
