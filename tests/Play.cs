using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

// Starts the game in the placeholder scene of example/, over a settings file of the tests' own.
static class Play {
	/// <summary>
	/// The process id in the name keeps separate test processes from sharing one settings file.
	/// </summary>
	static readonly string prefs = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "surrounds-tests-" + Environment.ProcessId + ".prefs");

	// A first start with no saved settings but those given.
	public static GameManager Boot (Action saved = null) {
		PlayerPrefs.filePath = prefs;
		// Deleting first means no earlier test's saves carry over. File.Delete does not throw if
		// the file is absent.
		File.Delete (prefs);
		// This runs after the delete and before the scene is built, so what it sets is what the
		// game starts with.
		if (saved != null)
			saved ();
		return Restart ();
	}

	// The game started again over what it saved.
	public static GameManager Restart () {
		GameManager game = Scene.Build ();
		Engine.Frame ();
		return game;
	}

	// Play pressed once the tutorial has been seen.
	public static GameManager Start (Action saved = null) {
		GameManager game = Boot (() => {
			// A teachingStatus of 1 marks the tutorial as seen, so Play goes straight to
			// ReadyToPlaying.
			GameDatas.teachingStatus = 1;
			if (saved != null)
				saved ();
		});
		game.uiManager.OnStartPlayButtonPressed ();
		Engine.Frame ();
		return game;
	}

	/// <summary>
	/// Console.Out is process-wide, so the finally restores it even when the action throws.
	/// </summary>
	public static string Log (Action action) {
		StringWriter log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	// The base polygon's area, read off the energy bar (75 % of the 18 x 30 board fills it).
	public static float Area (GameManager game) {
		// 18 x 30 = 540, and 75 % of 540 = 405, so a full bar reads 405.
		return game.uiManager.energyBarFill1.fillAmount * 405f;
	}

	/// <summary>
	/// xy holds x, y pairs. An odd count makes the last read run past the end and throw.
	/// </summary>
	public static List<Vector2> Path (params float[] xy) {
		List<Vector2> path = new List<Vector2> ();
		for (int i = 0; i < xy.Length; i += 2)
			path.Add (new Vector2 (xy [i], xy [i + 1]));
		return path;
	}
}
