/*
 * Keeps each player setting, the balance, the best score and each model status as an int in
 * PlayerPrefs under its own key. Every access reads or writes storage, and an unset key gives the
 * default named in the call.
 */
using UnityEngine;

public static class GameDatas {

	public static int adsStatus {
		get { return PlayerPrefs.GetInt ("adsStatus", 0); }
		set { PlayerPrefs.SetInt ("adsStatus", value); }
	}

	public static int selectedModelID {
		get { return PlayerPrefs.GetInt ("selectedModelID", 0); }
		set { PlayerPrefs.SetInt ("selectedModelID", value); }
	}

	public static int musicSetting {
		// Music and sound effects default to 1, the other values here to 0.
		get { return PlayerPrefs.GetInt ("musicSetting", 1); }
		set { PlayerPrefs.SetInt ("musicSetting", value); }
	}

	public static int soundFXSetting {
		get { return PlayerPrefs.GetInt ("soundFXSetting", 1); }
		set { PlayerPrefs.SetInt ("soundFXSetting", value); }
	}

	public static int controlMode {
		get { return PlayerPrefs.GetInt ("controlMode", 0); }
		set { PlayerPrefs.SetInt ("controlMode", value); }
	}

	public static int teachingStatus {
		get { return PlayerPrefs.GetInt ("teachingStatus", 0); }
		set { PlayerPrefs.SetInt ("teachingStatus", value); }
	}

	public static int creditNum {
		get { return PlayerPrefs.GetInt ("creditNum", 0); }
		set { PlayerPrefs.SetInt ("creditNum", value); }
	}

	public static int bestNormalRecord {
		get { return PlayerPrefs.GetInt ("bestNormalRecord", 0); }
		set { PlayerPrefs.SetInt ("bestNormalRecord", value); }
	}

	public static int getModelStatus (int modelID) {
		// The key is modelStatus plus the ID, e.g. modelStatus3; model 0 reads 1 until it is set,
		// the others 0.
		return PlayerPrefs.GetInt ("modelStatus" + modelID, modelID == 0 ? 1 : 0);
	}

	public static void setModelStatus (int modelID, int status) {
		PlayerPrefs.SetInt ("modelStatus" + modelID, status);
	}
}
