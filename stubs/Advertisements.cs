// Plain stand-in for the ad service (UnityEngine.Advertisements): every ad is ready and answers at once with
// Finished, unless a test sets another result; the banner only records whether it shows.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		internal static ShowResult result = ShowResult.Finished;

		/// <summary>
		/// Always true; Unity Ads answers true only once loaded.
		/// </summary>
		public static bool IsReady (string placementId) {
			return true;
		}

		public static void Show (string placementId, ShowOptions options) {
			Debug.Log ("ad " + placementId + ": " + result);
			options.resultCallback (result);
		}

		internal static void Reset () {
			result = ShowResult.Finished;
			Banner.isShowing = false;
		}

		public static class Banner {
			public static bool isShowing { get; internal set; }

			public static void Show (string placementId) {
				isShowing = true;
			}

			public static void Hide () {
				isShowing = false;
			}
		}
	}
}
