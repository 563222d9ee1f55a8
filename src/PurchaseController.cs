/*
 * Purchase and restore both block the screen and share one answer handler; only a paid answer
 * stores ads status 1 and updates the banner, shop UI, settings button and level.
 */
using UnityEngine;

public class PurchaseController : MonoBehaviour {

	const string removeAdsProductID = "remove_ads";

	public void PurchaseRemoveAds () {
		GameManager.instance.uiManager.EnableBlockScreen ();
		AppStoreBilling.Purchase (removeAdsProductID, OnRemoveAdsAnswer);
	}

	public void RestorePurchases () {
		GameManager.instance.uiManager.EnableBlockScreen ();
		AppStoreBilling.Restore (removeAdsProductID, OnRemoveAdsAnswer);
	}

	void OnRemoveAdsAnswer (bool paid) {
		// Unblocking comes before the check, so a refusal also frees the screen.
		GameManager.instance.uiManager.DiableBlockScreen ();
		if (!paid) {
			return;
		}
		GameDatas.adsStatus = 1;
		GameManager.instance.HideBannerAds ();
		GameManager.instance.uiManager.ProcessPurchaseUI ();
		GameManager.instance.uiManager.settingButton.HidePurchaseButton ();
		GameManager.instance.levelController.UpdateDataForRemoveAds ();
	}
}
