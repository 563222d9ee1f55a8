/*
 * Shows the state of one shop entry: locked with its price, or unlocked with the player sprite,
 * plus a selection marker for the chosen model. Start reads GameDatas once, and later changes
 * arrive through SetSelected, SetUnselected and ShowLessMoneyEffect.
 */
using UnityEngine;
using DG.Tweening;

public class ShopItem : MonoBehaviour {

	public int shopItemID;
	public GameObject lockImage;
	public UnityEngine.UI.Text priceInfo;
	public GameObject selectDisplayer;    
	public GameObject playerSprite;
	public int price;
	public DOTweenAnimation lessMoneyAnim;

	// Use this for initialization
	void Start () {
		if( GameDatas.selectedModelID == shopItemID ){
			lockImage.SetActive(false);
			playerSprite.SetActive(true);
			selectDisplayer.SetActive(true);
		}else{
			selectDisplayer.SetActive(false);
		}

		//bought check
		if( GameDatas.getModelStatus(shopItemID) == 0 ){   //locked
			// This check runs after the selection check, so a model that is selected but still has
			// status 0 ends up showing the lock and price.
			lockImage.SetActive(true);
			priceInfo.text = price.ToString();
			playerSprite.SetActive(false);
		}else{
			lockImage.SetActive(false);
			playerSprite.SetActive(true);
		}
	}
	
	public void SetSelected(){
		//set bought
		lockImage.SetActive(false);
		playerSprite.SetActive(true);

		//update status
		selectDisplayer.SetActive(true);

	}

	public void SetUnselected(){
		selectDisplayer.SetActive(false);
	}

	public void ShowLessMoneyEffect(){
		lessMoneyAnim.DORestart();
	}
}
