// Stand-in for Unity's rendering, sound and canvas components (Mesh, MeshFilter, MeshRenderer, Material,
// Gradient, LineRenderer, AudioSource, AudioClip, Canvas, CanvasGroup): they keep what the scripts set; a
// source plays for its clip's length.
using System;

namespace UnityEngine {

	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;
		public Vector3[] normals;
		public Vector2[] uv;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Renderer : Component {
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer {
	}

	public class Material : Object {
		public Color color;

		/// <summary>
		/// Only _Color is kept; any other property name is dropped, where Unity stores it on the
		/// material.
		/// </summary>
		public void SetColor (string propertyName, Color value) {
			if (propertyName == "_Color")
				color = value;
		}
	}

	public struct GradientColorKey {
		public Color color;
		public float time;

		public GradientColorKey (Color color, float time) {
			this.color = color;
			this.time = time;
		}
	}

	public struct GradientAlphaKey {
		public float alpha;
		public float time;

		public GradientAlphaKey (float alpha, float time) {
			this.alpha = alpha;
			this.time = time;
		}
	}

	public class Gradient {
		public GradientColorKey[] colorKeys;
		public GradientAlphaKey[] alphaKeys;

		public void SetKeys (GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}
	}

	public class LineRenderer : Renderer {
		public Gradient colorGradient;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>
		/// Volume is stored as given, where Unity clamps it to the range 0 to 1.
		/// </summary>
		public float volume = 1f;
		double endTime = -1;

		public bool isPlaying { get { return Engine.time < endTime; } }

		public void Play () {
			endTime = Engine.time + (clip != null ? clip.length : 0);
		}

		public void Stop () {
			endTime = -1;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) {
			endTime = Math.Max (endTime, Engine.time + clip.length);
		}
	}

	public class Canvas : Behaviour {
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
