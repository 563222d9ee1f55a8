// Stand-in for Unity's 2D physics (Collider2D, PolygonCollider2D, Physics2D): polygon colliders placed at
// their object's position, with real point-in-polygon and circle tests and layer masks.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public bool isTrigger;
		internal List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

		IEnumerable<(Vector2 from, Vector2 to)> Edges () {
			// Only the object's position shifts the points; its rotation and scale, which Unity
			// applies, are ignored.
			Vector2 offset = transform.position;
			foreach (Vector2[] path in paths)
				for (int i = 0; i < path.Length; i++)
					yield return (path [i] + offset, path [(i + 1) % path.Length] + offset);
		}

		internal bool Contains (Vector2 point) {
			bool inside = false;
			foreach ((Vector2 a, Vector2 b) in Edges ())
				if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
					inside = !inside;
			return inside;
		}

		internal bool Overlaps (Vector2 center, float radius) {
			return Contains (center) || Edges ().Any (edge => Distance (center, edge.from, edge.to) <= radius);
		}

		// Two polygons overlap where a corner of one lies inside the other.
		internal bool Overlaps (Collider2D other) {
			// Polygons crossing like a plus sign, with no corner inside the other, therefore don't
			// overlap here, though Unity finds them touching.
			return Edges ().Any (edge => other.Contains (edge.from)) || other.Edges ().Any (edge => Contains (edge.from));
		}

		static float Distance (Vector2 point, Vector2 a, Vector2 b) {
			Vector2 ab = b - a, ap = point - a;
			float t = ab.sqrMagnitude == 0 ? 0 : System.Math.Clamp ((ap.x * ab.x + ap.y * ab.y) / ab.sqrMagnitude, 0f, 1f);
			return (float)System.Math.Sqrt ((ap - ab * t).sqrMagnitude);
		}

		internal override Component Copy () {
			Collider2D copy = (Collider2D)base.Copy ();
			copy.paths = new List<Vector2[]> (paths);
			return copy;
		}
	}

	public class PolygonCollider2D : Collider2D {
		public Vector2[] points {
			get { return paths [0]; }
			set { paths = new List<Vector2[]> { value }; }
		}

		public int pathCount {
			get { return paths.Count; }
			set {
				while (paths.Count < value)
					paths.Add (new Vector2[0]);
				paths.RemoveRange (value, paths.Count - value);
			}
		}

		public void SetPath (int index, Vector2[] points) {
			paths [index] = points;
		}
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint (Vector2 point, int layerMask) {
			return Colliders (layerMask).FirstOrDefault (c => c.Contains (point));
		}

		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
			return Colliders (layerMask).FirstOrDefault (c => c.Overlaps (point, radius));
		}

		static IEnumerable<Collider2D> Colliders (int layerMask) {
			return Engine.objects.Where (o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0).SelectMany (o => o.GetComponents<Collider2D> ()).Where (c => c.enabled);
		}
	}
}
