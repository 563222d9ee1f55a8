// Unity's part: builds the placeholder scene, runs the frame loop and takes the player's button presses as
// typed commands, one a line; after each command it prints what changed on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// The root of the screen: Screen keeps only objects whose topmost transform is this one.
	/// </summary>
	static GameManager gameManager;
	/// <summary>
	/// Active flags and label strings as last seen by Look; PrintChanges compares with them, so
	/// each change is printed once.
	/// </summary>
	static Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool> ();
	static Dictionary<Text, string> texts = new Dictionary<Text, string> ();
	/// <summary>
	/// Both start empty, so the first PrintChanges prints the state and the pool counts.
	/// </summary>
	static string state = "";
	static string pools = "";

	public static void Main (string[] args) {
		// A first argument moves the settings file before the scene is built.
		if (args.Length > 0)
			PlayerPrefs.filePath = args [0];
		gameManager = Scene.Build ();
		// Snapshot before the first frame, so the first print shows what that frame changed.
		Look ();
		Engine.Frame ();
		PrintChanges ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words [0] == "key" && words.Length == 2) {
				// The key name is matched case-insensitively; an unknown name still runs a frame.
				if (Enum.TryParse (words [1], true, out KeyCode key))
					Engine.PressKey (key);
				Engine.Frame ();
			} else if (words [0] == "wait" && words.Length == 2 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
				Engine.Run (seconds);
			} else {
				Press (words);
				Engine.Frame ();
			}
			PrintChanges ();
		}
	}

	// `Name [number]` calls the public method Name on the first component that has it, `object.Name` on the object named so.
	static void Press (string[] words) {
		string[] target = words [0].Split ('.');
		string method = target [target.Length - 1];
		// With a dot, only the first object of that name is searched, and a longer path uses its
		// first and last parts.
		IEnumerable<GameObject> objects = target.Length == 1 ? Engine.objects : Engine.objects.Where (o => o.name == target [0]).Take (1);
		foreach (Component component in objects.SelectMany (o => o.GetComponents<Component> ())) {
			// The method needs one parameter per extra word, and every extra word must parse as a
			// number; the first component in object order with such a method wins.
			MethodInfo info = component.GetType ().GetMethods ().FirstOrDefault (m => m.Name == method && m.GetParameters ().Length == words.Length - 1 && words.Skip (1).All (word => double.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out _)));
			if (info == null)
				continue;
			object[] arguments = info.GetParameters ().Select (p => Argument (words [p.Position + 1], p.ParameterType)).ToArray ();
			try {
				info.Invoke (component, arguments);
			} catch (TargetInvocationException e) {
				Console.WriteLine ("error: " + e.InnerException.Message);
			}
			return;
		}
		Console.WriteLine ("no button " + string.Join (" ", words));
	}

	static object Argument (string word, Type type) {
		double number = double.Parse (word, CultureInfo.InvariantCulture);
		// 2.7 becomes 2 for an enum parameter, by the cast, but 3 for an int, since Convert
		// rounds.
		return type.IsEnum ? Enum.ToObject (type, (int)number) : Convert.ChangeType (number, type, CultureInfo.InvariantCulture);
	}

	static IEnumerable<GameObject> Screen () {
		return Engine.objects.Where (o => Root (o.transform) == gameManager.transform);
	}

	static Transform Root (Transform transform) {
		return transform.parent == null ? transform : Root (transform.parent);
	}

	static void Look () {
		foreach (GameObject o in Screen ()) {
			// activeSelf is used, so an object hidden only through its parent is not reported.
			shown [o] = o.activeSelf;
			Text text = o.GetComponent<Text> ();
			if (text != null)
				texts [text] = text.text;
		}
	}

	static void PrintChanges () {
		if (gameManager.gameState.ToString () != state) {
			state = gameManager.gameState.ToString ();
			Console.WriteLine ("state = " + state);
		}
		foreach (GameObject o in Screen ()) {
			// Objects missing from the snapshot, such as ones created since the last look, are not
			// reported on this pass.
			if (shown.TryGetValue (o, out bool wasShown) && wasShown != o.activeSelf)
				Console.WriteLine ((o.activeSelf ? "+ " : "- ") + o.name);
			Text text = o.GetComponent<Text> ();
			if (text != null && texts.TryGetValue (text, out string was) && was != text.text)
				Console.WriteLine (o.name + " = " + text.text);
		}
		Look ();
		// For example "Polys 4, Enemies 3"; it is printed only when the joined text changes.
		string counts = string.Join (", ", Scene.poolNames.Select (name => name + " " + Scene.Spawned (name)));
		if (counts != pools) {
			pools = counts;
			Console.WriteLine ("pools: " + counts);
		}
	}
}
