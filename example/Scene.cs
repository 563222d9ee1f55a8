// The blank placeholder scene that the game's Unity scene file would hold: one reflection pass gives every
// public object field of the game's components a child object named after the field, then only what the
// code needs beyond that is set.
using System;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Engine.Reset first empties the scene and the clock, dropping any earlier build; gameManager's
/// fields stay null until Fill creates their objects, so Fill must run before the settings below.
/// </summary>
public static class Scene {

	public static readonly string[] poolNames = { "Enemies", "Fragments", "Polys", "Credits", "Effects", "Particles" };

	public static GameManager Build () {
		Engine.Reset ();
		GameManager gameManager = new GameObject ("GameManager").AddComponent<GameManager> ();
		Fill (gameManager);

		gameManager.borderWidth = 18f;
		gameManager.borderHeight = 30f;
		gameManager.colorSettings = new ColorStruct[11];
		// Setting i scales red by i, e.g. i = 5 gives 5/11 ≈ 0.45 in the main colour and 5/22 ≈
		// 0.23 in its shadow.
		for (int i = 0; i < 11; i++) {
			gameManager.colorSettings [i].mainPolyColor = new Color (i / 11f, 0.6f, 0.8f);
			gameManager.colorSettings [i].mainPolyShadowColor = new Color (i / 22f, 0.3f, 0.4f);
			gameManager.colorSettings [i].bgColors = new BGColorStruct[] { new BGColorStruct { backGroundColor = new Color (0.1f, i / 11f, 0.2f), exposureValue = 1f } };
		}
		gameManager.bgColors = gameManager.colorSettings.Select (setting => setting.bgColors [0]).ToArray ();

		LevelController level = gameManager.levelController;
		level.wallThickness = 0.5f;
		level.mainPolyMeshHeight = 0.3f;
		level.giftEffectTimeLength = 10f;
		foreach (Transform poly in new[] { level.basePoly, level.mainPoly3D, level.deltaPoly, level.deltaPoly3D }) {
			poly.gameObject.AddComponent<MeshFilter> ();
			poly.gameObject.AddComponent<MeshRenderer> ().sharedMaterial = new Material ();
		}
		// Fill leaves every object on layer 0, so the layers this code needs are set by hand, here
		// and for the player.
		level.utilityPolyCollider.gameObject.layer = 14;
		foreach (Transform wall in new[] { level.topWall, level.bottomWall, level.leftWall, level.rightWall, gameManager.uiManager.controlButtons.transform })
			GiveOwnParent (wall);

		PlayController player = gameManager.playController;
		player.playerSize = 0.5f;
		player.gameObject.layer = 11;
		player.gameObject.AddComponent<PolygonCollider2D> ().points = Square (0.2f);

		// The quad is added first, so it is the prefab's child 0 and spot is child 1.
		new GameObject ("quad").transform.parent = level.spotPrefab;
		GameObject spot = new GameObject ("spot");
		spot.transform.parent = level.spotPrefab;
		spot.AddComponent<SpotController> ();
		PolygonCollider2D spotCollider = spot.AddComponent<PolygonCollider2D> ();
		spotCollider.points = Square (0.5f);
		spotCollider.isTrigger = true;
		// Frames skip inactive prefabs; Spawn activates each copy it makes.
		foreach (Transform prefab in level.enemyPrefabs.Concat (new[] { level.fragmentPrefab, level.spotPrefab, level.creditPrefab, level.relifeEffectLauncher, player.spotEffectPrefab }))
			prefab.gameObject.SetActive (false);
		// A pool registers by name in Awake, which runs on the first Frame, so Spawned works only
		// after one frame.
		foreach (string poolName in poolNames)
			new GameObject (poolName).AddComponent<SpawnPool> ();

		UIManager ui = gameManager.uiManager;
		// The casts hold because every object here starts with a RectTransform.
		ui.helpMenu = (RectTransform)ui.helpMenuController.transform;
		ui.tutorMenu = (RectTransform)ui.tutorMenuController.transform;
		foreach (TeachMenuController book in new[] { ui.helpMenuController, ui.tutorMenuController }) {
			book.selectedColor = Color.white;
			book.unSelectedColor = new Color (1f, 1f, 1f, 0.3f);
		}
		ui.currentCanvas.GetComponent<RectTransform> ().sizeDelta = new Vector2 (1080, 1920);
		// Item i costs 100·i, e.g. item 3 costs 300 and item 0 nothing.
		for (int i = 0; i < ui.shopItems.Length; i++) {
			ui.shopItems [i].shopItemID = i;
			ui.shopItems [i].price = 100 * i;
		}

		// Sources whose object name contains MSource get 120-second clips and the others 1 second,
		// which bounds how long isPlaying stays true after Play.
		foreach (AudioSource source in Engine.objects.Select (o => o.GetComponent<AudioSource> ()).Where (source => source != null))
			source.clip = new AudioClip { name = source.name, length = source.name.Contains ("MSource") ? 120f : 1f };
		return gameManager;
	}

	// The instances that a pool holds spawned.
	public static int Spawned (string poolName) {
		// Despawned instances stay children but are inactive, so they are not counted; an unknown
		// pool name throws.
		Transform pool = PoolManager.Pools [poolName].transform;
		int count = 0;
		for (int i = 0; i < pool.childCount; i++)
			if (pool.GetChild (i).gameObject.activeSelf)
				count++;
		return count;
	}

	/// <summary>
	/// Only GameObject, AudioClip and Component fields, or arrays of them, are set. Arrays get 12
	/// entries for shopItems and playerSprites and 3 otherwise, each named field plus index, e.g.
	/// shopItems0.
	/// </summary>
	static void Fill (Component owner) {
		foreach (FieldInfo field in owner.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType () : field.FieldType;
			if (type != typeof (GameObject) && type != typeof (AudioClip) && !typeof (Component).IsAssignableFrom (type))
				continue;
			if (field.FieldType.IsArray) {
				Array elements = Array.CreateInstance (type, field.Name == "shopItems" || field.Name == "playerSprites" ? 12 : 3);
				for (int i = 0; i < elements.Length; i++)
					elements.SetValue (Make (owner, field.Name + i, type), i);
				field.SetValue (owner, elements);
			} else {
				field.SetValue (owner, Make (owner, field.Name, type));
			}
		}
	}

	/// <summary>
	/// AudioClips get no object; other types become a child of the owner, returned as the object,
	/// its transform or a new component.
	/// </summary>
	static object Make (Component owner, string name, Type type) {
		if (type == typeof (AudioClip))
			return new AudioClip { name = name, length = 1f };
		GameObject child = new GameObject (name);
		child.transform.parent = owner.transform;
		if (type == typeof (GameObject))
			return child;
		if (typeof (Transform).IsAssignableFrom (type))
			return child.transform;
		Component component = child.AddComponent (type);
		// Ids 0 to 3 each find one animation on this object.
		if (component is DOTweenAnimation animation) {
			animation.id = "0";
			for (int id = 1; id < 4; id++)
				child.AddComponent<DOTweenAnimation> ().id = id.ToString ();
		}
		// The game's own component types are filled in turn, which reaches GameManager's
		// controllers.
		if (type.Assembly == typeof (GameManager).Assembly)
			Fill (component);
		return component;
	}

	/// <summary>
	/// The new parent sits at local zero under the old one, so the moved transform's world position
	/// is unchanged.
	/// </summary>
	static void GiveOwnParent (Transform transform) {
		GameObject parent = new GameObject (transform.name + "Parent");
		parent.transform.parent = transform.parent;
		transform.parent = parent.transform;
	}

	static Vector2[] Square (float halfSize) {
		return new[] { new Vector2 (-halfSize, -halfSize), new Vector2 (-halfSize, halfSize), new Vector2 (halfSize, halfSize), new Vector2 (halfSize, -halfSize) };
	}
}
