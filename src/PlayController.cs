/*
 * Drives the player object through GameManager.instance: resets it at the origin with the selected
 * model's sprite, hides it for menus, ends super mode after 5 seconds and reports game over.
 */
using UnityEngine;

public class PlayController : MonoBehaviour {

	public Transform spotEffectPrefab;

	public float playerSize;

	public GameObject magnetIcon;

	public LineRenderer lineRenderer;

	public PlayerSpriteController[] playerSprites;

	public void Reset () {
		gameObject.SetActive (true);
		transform.position = Vector3.zero;
		SetPlayerSprite ();
	}

	public void ResetForRestart () {
		GameManager.instance.levelController.ResetEffect ();
	}

	public void ResetForRelife () {
		Reset ();
		GameManager.instance.SetGameState (GameState.ReadyToPlaying);
		GameManager.instance.uiManager.ShowTapToPlayButton ();
	}

	public void SetPlayerSprite () {
		for (int i = 0; i < playerSprites.Length; i++) {
			// Only the sprite at the stored model ID stays active; an ID past the end of the array
			// hides them all.
			playerSprites [i].gameObject.SetActive (i == GameDatas.selectedModelID);
		}
	}

	public void EnterMainMenuStatus () {
		gameObject.SetActive (false);
	}

	public void EnterSuperMode () {
		// Each call schedules its own exit by name, so two calls end super mode twice.
		Invoke ("ExitSuperMode", 5f);
	}

	private void ExitSuperMode () {
		GameManager.instance.soundManager.StopSuperModeMusic ();
		GameManager.instance.uiManager.ResetHudEnergyBar ();
	}

	public void OnGameOver () {
		GameManager.instance.SetGameState (GameState.GameOver);
		GameManager.instance.soundManager.PlayGameOverFX ();
		GameManager.instance.uiManager.ShowGameOverMenu ();
	}
}
