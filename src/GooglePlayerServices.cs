/*
 * Reports the stored best score to one leaderboard, ignoring the result, and opens the leaderboard
 * view.
 */
using UnityEngine;

public static class GooglePlayerServices {

	public const string leaderboardID = "best_normal_record";

	public static void submitScore () {
		Social.ReportScore (GameDatas.bestNormalRecord, leaderboardID, (bool success) => { });
	}

	public static void showLeaderBoard () {
		Social.ShowLeaderboardUI ();
	}
}
