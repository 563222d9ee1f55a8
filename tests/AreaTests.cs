/*
 * Tests how extending the base polygon changes its outline, area, mesh, sounds and super mode.
 * Each test starts play with the tap-to-begin button and feeds LevelController's area methods
 * point lists built by Play.Path from x, y pairs. It then compares Play.Area with areas worked out
 * by hand from a 2.5 × 2.5 starting square. The spot tests first rotate the layout so that one
 * trail shape serves a spot lying on any side of the base.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AreaTests {

	/// <summary>
	/// Half the side of the starting square base, whose corners sit at ±s; (2 × 1.25)² = 6.25 is
	/// the starting area checked below.
	/// </summary>
	const float s = 1.25f;

	static GameManager StartPlaying () {
		GameManager game = Play.Start ();
		game.uiManager.OnTapToBeginPlayingButtonPressed ();
		return game;
	}

	static void Extend (GameManager game, List<Vector2> trail) {
		// The same trail is passed as all three arguments.
		game.levelController.AddExtendArea (trail, trail, trail);
	}

	[Fact]
	public void ExtendingTheBaseGrowsItsMeshColliderAndEnergyBar () {
		GameManager game = StartPlaying ();
		LevelController level = game.levelController;
		Assert.Equal (6.25f, Play.Area (game), 3);

		// The trail leaves the left edge at y = -0.5, runs out to x = -3 and returns at y = 0.5,
		// adding a 1.75 × 1 strip: 6.25 + 1.75 = 8.
		Extend (game, Play.Path (-s, -0.5f, -3, -0.5f, -3, 0.5f, -s, 0.5f));
		// The expected outline is the trail followed by the base's own corners.
		Vector2[] grown = Play.Path (-s, -0.5f, -3, -0.5f, -3, 0.5f, -s, 0.5f, -s, s, s, s, s, -s, -s, -s).ToArray ();
		Assert.Equal (grown, level.basePolyCollider.points);
		Assert.Equal (8f, Play.Area (game), 3);
		Assert.Contains (game.soundManager.collectAreaFXSources, source => source.isPlaying);
		Assert.True (level.deltaPoly.gameObject.activeSelf);

		// By 1.1 s the delta polygon has hidden and the mesh is rebuilt: 8 outline points become 8
		// vertices and 8 − 2 = 6 triangles of 3 indices each, 18 in all.
		Engine.Run (1.1f);
		Assert.False (level.deltaPoly.gameObject.activeSelf);
		Assert.Equal (grown.Length, level.basePoly.GetComponent<MeshFilter> ().mesh.vertices.Length);
		Assert.Equal ((grown.Length - 2) * 3, level.basePoly.GetComponent<MeshFilter> ().mesh.triangles.Length);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void ExtendingAcrossTwoEdgesLeavesTheSameAreaInEitherOrder (bool firstEdgeAfter) {
		GameManager game = StartPlaying ();
		// The trail runs from the left edge at (-s, 0) round to the top edge at (0, s), enclosing
		// the 3 × 3 square from (-3, 0) to (0, 3). That square overlaps the base by s × s, so the
		// area is 6.25 + 9 − 1.5625 = 13.6875, with 8 outline points.
		List<Vector2> trail = Play.Path (-s, 0, -3, 0, -3, 3, 0, 3, 0, s);
		// Reversed, the trail starts on the top edge and ends on the left one; the same area is
		// expected.
		if (firstEdgeAfter)
			trail.Reverse ();

		Extend (game, trail);
		Assert.Equal (6.25f + 9f - s * s, Play.Area (game), 3);
		Assert.Equal (8, game.levelController.basePolyCollider.points.Length);
	}

	[Fact]
	public void SpotAreaZeroJoinsATrailToTheBase () {
		GameManager game = StartPlaying ();

		// The joined strip is 1 wide (x from -0.5 to 0.5) and runs from y = s to 3: 1 × 1.75 =
		// 1.75, giving 8.
		game.levelController.AddSpotArea0 (Play.Path (0, s), Play.Path (-0.5f, s, -0.5f, 3), Play.Path (0.5f, s, 0.5f, 3));
		Assert.Equal (Play.Path (-s, -s, -s, s, -0.5f, s, -0.5f, 3, 0.5f, 3, 0.5f, s, s, s, s, -s).ToArray (), game.levelController.basePolyCollider.points);
		Assert.Equal (8f, Play.Area (game), 3);
	}

	// The base is first extended to touch a spot (every spot lies at least 4 from the centre, so a quarter
	// turn puts it above the base), then the spot is joined through its bottom edge.
	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void SpotAreaJoinsATouchedSpot (bool trailLists) {
		GameManager game = StartPlaying ();
		LevelController level = game.levelController;
		Vector2 spot = PathologicalGames.PoolManager.Pools ["Polys"].transform.GetChild (0).position;
		// turn counts the quarter turns that take an upper spot to the spot's side: 0 if it lies
		// mostly above, 1 right, 2 below, 3 left. Turning by 4 − turn undoes this, putting the
		// spot above, e.g. (5, 0) becomes (0, 5).
		int turn = Mathf.Abs (spot.y) >= Mathf.Abs (spot.x) ? (spot.y > 0 ? 0 : 2) : (spot.x > 0 ? 1 : 3);
		Vector2 center = Turn (spot, 4 - turn);
		// top is the y of the spot's bottom edge, since the spot spans ±0.5 about its centre.
		// right and left reach at least to ±2 and one past the centre, so that edge lies along the
		// extension's top.
		float top = center.y - 0.5f, right = System.Math.Max (center.x + 1, 2), left = System.Math.Min (center.x - 1, -2);
		// The trail climbs from the base's top edge at x = -1 to the spot's bottom, runs past the
		// spot, drops back to height s + 0.5 and re-enters at x = 1. It is mirrored when the spot
		// is left of centre.
		List<Vector2> trail = center.x >= 0 ? Play.Path (-1, s, -1, top, right, top, right, s + 0.5f, 1, s + 0.5f, 1, s) : Play.Path (-1, s, -1, s + 0.5f, left, s + 0.5f, left, top, 1, top, 1, s);
		Extend (game, trail.Select (p => Turn (p, turn)).ToList ());
		float extended = Play.Area (game);

		Vector2 bottomLeft = Turn (new Vector2 (center.x - 0.5f, top), turn), bottomRight = Turn (new Vector2 (center.x + 0.5f, top), turn);
		Vector2 middle = Turn (new Vector2 (center.x, top), turn);
		if (trailLists)
			level.AddSpotArea (new List<Vector2> { middle }, new List<Vector2> { bottomLeft }, new List<Vector2> { bottomRight });
		else
			level.AddSpotArea (bottomLeft, middle, bottomRight);
		// The 1 × 1 spot adds exactly 1, and the spot pool falls from 4 to 3.
		Assert.Equal (extended + 1f, Play.Area (game), 3);
		Assert.Equal (3, Scene.Spawned ("Polys"));
		foreach (Vector2 corner in Play.Path (-0.5f, -0.5f, -0.5f, 0.5f, 0.5f, 0.5f, 0.5f, -0.5f))
			Assert.Contains (spot + corner, level.basePolyCollider.points);
	}

	// A quarter turn clockwise, times times.
	static Vector2 Turn (Vector2 point, int times) {
		// Turning (0, 5) once gives (5, 0); times % 4 makes four turns a no-op.
		for (int i = 0; i < times % 4; i++)
			point = new Vector2 (point.y, -point.x);
		return point;
	}

	[Fact]
	public void ExtendingAroundTheBaseKeepsTheEnclosedSide () {
		GameManager game = StartPlaying ();

		// The trail loops round the 18 × 30 field (540) and comes back down at x = -1. It leaves
		// out the notch x ∈ [-9, -1], y ∈ [0, 15] (120), less the 0.25 × s strip of it that
		// already belongs to the base: 540 − 120 + 0.3125.
		Extend (game, Play.Path (-s, 0, -9, 0, -9, -15, 9, -15, 9, 15, -1, 15, -1, s));
		Assert.Equal (540f - 120f + 0.25f * s, Play.Area (game), 2);
		Assert.True (game.uiManager.superModeButton.activeSelf);
	}

	[Fact]
	public void SuperModePlaysItsMusicUntilItEnds () {
		GameManager game = StartPlaying ();
		SoundManager sound = game.soundManager;
		Extend (game, Play.Path (-s, 0, -9, 0, -9, -15, 9, -15, 9, 15, -1, 15, -1, s));

		game.uiManager.OnSuperModeButtonPressed ();
		Assert.False (game.uiManager.superModeButton.activeSelf);
		Assert.False (game.uiManager.energyBar.activeSelf);
		Assert.True (sound.SuperModeMSource.isPlaying);
		Assert.False (sound.BGMSource.isPlaying);
		// At 4.9 s the music is still at full volume. By 6.6 s it has faded out, and the
		// background music and energy bar are back.
		Engine.Run (4.9f);
		Assert.Equal (1f, sound.SuperModeMSource.volume);
		Assert.False (game.uiManager.energyBar.activeSelf);
		Engine.Run (1.7f);
		Assert.Equal (0f, sound.SuperModeMSource.volume);
		Assert.True (sound.BGMSource.isPlaying);
		Assert.True (game.uiManager.energyBar.activeSelf);
	}
}
