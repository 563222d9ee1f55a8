/*
 * Tests smaller parts on their own: spot collection and respawn, SelfRotate and testtween,
 * Triangulator, SoundManager's sources and settings, and the random enemy spawn positions. Tests
 * on a component create their own GameObject after Play.Boot. Triangulator results are checked by
 * summing triangle areas with TriangleArea.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartTests {

	[Fact]
	public void SpotTouchedByThePlayerIsCollectedAgainOnceRespawned () {
		GameManager game = Play.Start ();
		game.uiManager.OnTapToBeginPlayingButtonPressed ();
		Transform spots = PathologicalGames.PoolManager.Pools ["Polys"].transform;

		// Two rounds show that a respawned spot is collected again. Particles add one per round (1
		// then 2), spots drop from 4 to 3, and after clearing, 1.1 s brings back all 4.
		for (int round = 1; round <= 2; round++) {
			Transform spot = Enumerable.Range (0, spots.childCount).Select (i => spots.GetChild (i)).First (t => t.gameObject.activeSelf);
			game.playController.transform.position = spot.position;
			Engine.Frame ();
			Assert.True (game.soundManager.collectEnemyFXSource.isPlaying);
			Assert.Equal (round, Scene.Spawned ("Particles"));
			Assert.Equal (3, Scene.Spawned ("Polys"));
			Assert.False (spot.gameObject.activeSelf);

			// The player is moved off the spots to y = 20 before the level is cleared.
			game.playController.transform.position = new Vector3 (0, 20, 0);
			game.levelController.ClearLevelForMainMenu ();
			Engine.Run (1.1f);
			Assert.Equal (4, Scene.Spawned ("Polys"));
		}
	}

	[Fact]
	public void SelfRotateTurnsAtItsSpeed () {
		Play.Boot ();
		SelfRotate rotate = new GameObject ("rotate").AddComponent<SelfRotate> ();
		rotate.rotateSpeed = 90f;

		Engine.Run (2f);
		// 90° a second for 2 s gives 180°.
		Assert.Equal (180f, rotate.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void TestTweenRunsUntilDoTestCompletesIt () {
		Play.Boot ();
		GameObject host = new GameObject ("testtween");
		testtween tween = host.AddComponent<testtween> ();
		tween.test = (RectTransform)new GameObject ("test").transform;
		tween.testObj = new GameObject ("testObj");

		Engine.Run (0.5f);
		// Half a second in, the rect is between 100 and 200. doTest then puts it at 300 and hides
		// testObj.
		Assert.InRange (tween.test.anchoredPosition.y, 100f, 200f);
		Engine.Run (1f);
		Assert.True (tween.testObj.activeSelf);
		tween.doTest ();
		Assert.False (tween.testObj.activeSelf);
		Assert.Equal (300f, tween.test.anchoredPosition.y);
	}

	/// <summary>
	/// Adds up each index triple's area as half the absolute cross product, so winding does not
	/// matter; (0,0), (2,0), (0,2) gives |2·2 − 0·0| / 2 = 2.
	/// </summary>
	static float TriangleArea (Vector2[] points, int[] triangles) {
		float area = 0;
		for (int i = 0; i < triangles.Length; i += 3) {
			Vector2 a = points [triangles [i]], b = points [triangles [i + 1]], c = points [triangles [i + 2]];
			area += Math.Abs ((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
		}
		return area;
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void TriangulatorCutsConvexAndConcavePolygonsInEitherWinding (bool reversed) {
		// The 2 × 2 square needs 2 triangles (6 indices). The ell needs 4 triangles (12 indices)
		// for its area of 3 × 1 + 2 × 1 = 5.
		Vector2[] square = Play.Path (0, 0, 0, 2, 2, 2, 2, 0).ToArray ();
		Vector2[] ell = Play.Path (0, 0, 0, 3, 1, 3, 1, 1, 3, 1, 3, 0).ToArray ();
		if (reversed) {
			Array.Reverse (square);
			Array.Reverse (ell);
		}

		int[] squareTriangles = new Triangulator (square).Triangulate ();
		Assert.Equal (6, squareTriangles.Length);
		Assert.Equal (4f, TriangleArea (square, squareTriangles), 4);
		int[] ellTriangles = new Triangulator (ell).Triangulate ();
		Assert.Equal (12, ellTriangles.Length);
		Assert.Equal (5f, TriangleArea (ell, ellTriangles), 4);
		// Two points make no triangle.
		Assert.Empty (new Triangulator (Play.Path (0, 0, 1, 1).ToArray ()).Triangulate ());
	}

	[Theory]
	[InlineData (1)]
	[InlineData (0)]
	public void EverySoundObeysItsSetting (int setting) {
		GameManager game = Play.Boot (() => GameDatas.soundFXSetting = setting);
		SoundManager sound = game.soundManager;
		Action[] plays = { sound.PlayCreditFX, sound.PlayRecordFX, sound.PlayCollectAreaFX, sound.PlayCollectEnemyFX, sound.PlayGiftEffectFX, sound.PlayPowerEffectFX,
			sound.PlayButtonFX, sound.PlayLevelUpFX, sound.PlayOpenGiftBoxFX, sound.PlayCollectFragmentFX, sound.PlayGameOverFX };
		// Paired with plays by index. null stands for the collect-area sound, which may use any of
		// its sources, and the last five share fxSource.
		AudioSource[] sources = { sound.creditFXSource, sound.recordFXSource, null, sound.collectEnemyFXSource, sound.giftEffectFXSource, sound.powerEffectFXSource,
			sound.fxSource, sound.fxSource, sound.fxSource, sound.fxSource, sound.fxSource };

		for (int i = 0; i < plays.Length; i++) {
			Engine.Run (1.1f);
			plays [i] ();
			Assert.Equal (setting == 1, sources [i] != null ? sources [i].isPlaying : sound.collectAreaFXSources.Any (source => source.isPlaying));
		}
	}

	[Fact]
	public void CollectAreaSoundTakesAFreeSource () {
		GameManager game = Play.Boot ();
		AudioSource[] sources = game.soundManager.collectAreaFXSources;

		// Each call takes a source not yet playing, so after n calls n sources play.
		for (int played = 1; played <= sources.Length; played++) {
			game.soundManager.PlayCollectAreaFX ();
			Assert.Equal (played, sources.Count (source => source.isPlaying));
		}
	}

	[Fact]
	public void EnemiesSpawnAroundTheBaseAndRespawnAwayFromThePlayer () {
		GameManager game = Play.Start ();
		LevelController level = game.levelController;
		// The player stands near the top edge, at y = 14.8.
		game.playController.transform.position = new Vector3 (0, 14.8f, 0);

		// 200 draws of the random spawns. A spawn stays inside ±8.5 × ±14.5 and outside the 2 × 2
		// centre. A respawn stays inside ±9 × ±15 and not within 0.5 of the player on both axes.
		for (int i = 0; i < 200; i++) {
			Vector3 spawn = level.GetEnemySpawnPosition ();
			Assert.InRange (spawn.x, -8.5f, 8.5f);
			Assert.InRange (spawn.y, -14.5f, 14.5f);
			Assert.False (Math.Abs (spawn.x) < 1 && Math.Abs (spawn.y) < 1);
			Vector3 respawn = level.GetEnemyReSpawnPosition ();
			Assert.InRange (respawn.x, -9f, 9f);
			Assert.InRange (respawn.y, -15f, 15f);
			Assert.False (Math.Abs (respawn.x) < 0.5f && Math.Abs (respawn.y - 14.8f) < 0.5f);
		}
	}
}
