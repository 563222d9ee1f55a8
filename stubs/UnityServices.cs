// Stand-in for Unity's saved settings (PlayerPrefs, kept in a file so that they survive a restart) and for the
// leaderboard service behind Social (it keeps each board's best score and logs the boards when shown).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class PlayerPrefs {
		static string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "unity3d", "Surrounds", "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		public static string filePath {
			get { return path; }
			set {
				path = value;
				values = null;
			}
		}

		public static int GetInt (string key, int defaultValue) {
			Load ();
			return values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Load ();
			values [key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (path)));
			File.WriteAllLines (path, values.Select (pair => pair.Key + "=" + pair.Value));
		}

		internal static void Reload () {
			values = null;
		}

		static void Load () {
			if (values != null)
				return;
			values = new Dictionary<string, int> ();
			if (File.Exists (path))
				foreach (string[] pair in File.ReadAllLines (path).Select (line => line.Split ('=')))
					values [pair [0]] = int.Parse (pair [1]);
		}
	}

	public static class Social {
		internal static readonly Dictionary<string, long> bests = new Dictionary<string, long> ();

		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (!bests.TryGetValue (board, out long best) || score > best)
				bests [board] = score;
			callback (true);
		}

		public static void ShowLeaderboardUI () {
			foreach (KeyValuePair<string, long> board in bests)
				Debug.Log ("leaderboard " + board.Key + ": best " + board.Value);
		}
	}
}
