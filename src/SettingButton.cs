/*
 * Toggles a settings menu by replaying DOTween animations tagged with ids on each child button.
 * Opening activates the buttons, shows or hides the remove-ads and restore buttons according to
 * GameDatas.adsStatus, and then restarts the tweens with ids "0" and "2". Closing restarts ids "1"
 * and "3" and deactivates nothing itself. The isOpen flag alone decides which branch a press
 * takes, and every press plays the button sound first.
 */
using UnityEngine;
using DG.Tweening;

public class SettingButton : MonoBehaviour {

	public DOTweenAnimation infoButton;
	public DOTweenAnimation rateButton;
	public DOTweenAnimation removeAds;
	public DOTweenAnimation helpButton;
	public DOTweenAnimation restoreIAPButton;
	public DOTweenAnimation soundFXButton;
	public DOTweenAnimation soundOnImage;
	public DOTweenAnimation soundOffImage;
	public DOTweenAnimation musicButton;
	public DOTweenAnimation musicOffImage;
	public DOTweenAnimation shopButton;
	public DOTweenAnimation rankButton;
	
	/// <summary>
	/// Starts closed, so the first press takes the opening branch.
	/// </summary>
	bool isOpen = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnSettingButtonPressed(){
		GameManager.instance.soundManager.PlayButtonFX();
		if( isOpen ){     //close
			isOpen = false;


            // The sound and music on/off images are left out of the id "1" group and only get
            // their id "3" tweens restarted below.
            infoButton.DORestartById("1");
			rateButton.DORestartById("1");
			removeAds.DORestartById("1");
			helpButton.DORestartById("1");
			restoreIAPButton.DORestartById("1");
			soundFXButton.DORestartById("1");
			musicButton.DORestartById("1");
			shopButton.DORestartById("1");
			rankButton.DORestartById("1");

            infoButton.DORestartById("3");
			rateButton.DORestartById("3");
			removeAds.DORestartById("3");
			helpButton.DORestartById("3");
			restoreIAPButton.DORestartById("3");
			soundFXButton.DORestartById("3");
			musicButton.DORestartById("3");
			soundOnImage.DORestartById("3");
			soundOffImage.DORestartById("3");
			musicOffImage.DORestartById("3");
			shopButton.DORestartById("3");
			rankButton.DORestartById("3");
		}else {
			isOpen = true;

			infoButton.gameObject.SetActive(true);
			rateButton.gameObject.SetActive(true);
			helpButton.gameObject.SetActive(true);
			soundFXButton.gameObject.SetActive(true);
			musicButton.gameObject.SetActive(true);
			shopButton.gameObject.SetActive(true);
			rankButton.gameObject.SetActive(true);

			// An adsStatus of 0 shows the remove-ads and restore buttons, and any other value
			// hides them; their tweens below are restarted either way.
			if( GameDatas.adsStatus == 0 ){            //show ads
				removeAds.gameObject.SetActive(true);
				restoreIAPButton.gameObject.SetActive(true);
			}else{      //hide ads
				removeAds.gameObject.SetActive(false);
				restoreIAPButton.gameObject.SetActive(false);
			}

			infoButton.DORestartById("0");
			rateButton.DORestartById("0");
			removeAds.DORestartById("0");
			helpButton.DORestartById("0");
			restoreIAPButton.DORestartById("0");
			soundFXButton.DORestartById("0");
			musicButton.DORestartById("0");
			shopButton.DORestartById("0");
			rankButton.DORestartById("0");

            // The id "2" group adds the three sound and music images, which are never activated
            // here.
            infoButton.DORestartById("2");
			rateButton.DORestartById("2");
			removeAds.DORestartById("2");
			helpButton.DORestartById("2");
			restoreIAPButton.DORestartById("2");
			soundFXButton.DORestartById("2");
			musicButton.DORestartById("2");
			soundOnImage.DORestartById("2");
			soundOffImage.DORestartById("2");
			musicOffImage.DORestartById("2");
			shopButton.DORestartById("2");
			rankButton.DORestartById("2");
		}
	}

	/// <summary>
	/// Acts only when adsStatus is exactly 1, and it can only hide these buttons, never show them.
	/// </summary>
	public void HidePurchaseButton(){
		if( GameDatas.adsStatus == 1 ){            //hide ads
					removeAds.gameObject.SetActive(false);
					restoreIAPButton.gameObject.SetActive(false);
		}
	}

}
