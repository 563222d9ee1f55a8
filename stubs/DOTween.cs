// Small working replacement for DOTween (DG.Tweening) and DOTween Pro's DOTweenAnimation component: tweens
// move their target from its value at creation to the end value over time, every frame (driven by a hidden
// MonoBehaviour, as DOTween does), and fire OnComplete at their end or on Complete(). Eases keep the curve linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core {
	// the namespace holds DOTween's internals; the scripts only name it
	static class Namespace {
	}
}

namespace DG.Tweening.Core.Easing {
	// the namespace holds DOTween's internals; the scripts only name it
	static class Namespace {
	}
}

namespace DG.Tweening.Core.Enums {
	// the namespace holds DOTween's internals; the scripts only name it
	static class Namespace {
	}
}

namespace DG.Tweening {

	public delegate void TweenCallback ();

	public enum Ease {
		Linear,
		InOutFlash
	}

	public class Tween {
		readonly Action<float> apply;
		readonly float duration;
		internal int loops = 1;
		internal TweenCallback onComplete;
		float elapsed;
		bool paused;

		internal Tween (Action<float> apply, float duration) {
			this.apply = apply;
			this.duration = duration;
		}

		public bool IsPlaying () {
			return !paused && DOTween.tweens.Contains (this);
		}

		public void Complete (bool withCallbacks = false) {
			if (!DOTween.tweens.Remove (this))
				return;
			apply (1f);
			if (onComplete != null)
				onComplete ();
		}

		internal void Pause () {
			paused = true;
		}

		internal void Restart () {
			elapsed = 0;
			paused = false;
			if (!DOTween.tweens.Contains (this))
				DOTween.tweens.Add (this);
			apply (0f);
		}

		internal void Advance (float deltaTime) {
			if (paused)
				return;
			elapsed += deltaTime;
			if (elapsed >= duration * loops - 1e-5f)
				Complete ();
			else
				apply (elapsed % duration / duration);
		}
	}

	public class Tweener : Tween {
		internal Tweener (Action<float> apply, float duration) : base (apply, duration) {
		}
	}

	public static class DOTween {
		internal static readonly List<Tween> tweens = new List<Tween> ();
		static GameObject driver;

		public static void PauseAll () {
			foreach (Tween tween in tweens)
				tween.Pause ();
		}

		internal static Tweener To (Action<float> apply, float duration) {
			if (driver == null) {
				driver = new GameObject ("[DOTween]");
				driver.AddComponent<DOTweenComponent> ();
			}
			Tweener tween = new Tweener (apply, duration);
			tweens.Add (tween);
			return tween;
		}

		internal static void Clear () {
			tweens.Clear ();
			driver = null;
		}

		internal static void Update () {
			foreach (Tween tween in tweens.ToArray ())
				tween.Advance (Time.deltaTime);
		}
	}

	class DOTweenComponent : MonoBehaviour {
		void Update () {
			DOTween.Update ();
		}
	}

	public static class ShortcutExtensions {
		/// <summary>
		/// The snapping flag is ignored here; DOTween rounds the animated values to whole numbers
		/// when it is true.
		/// </summary>
		public static Tweener DOAnchorPosX (this RectTransform target, float endValue, float duration, bool snapping = false) {
			float from = target.anchoredPosition.x;
			return DOTween.To (t => target.anchoredPosition = new Vector2 (Mathf.Lerp (from, endValue, t), target.anchoredPosition.y), duration);
		}

		public static Tweener DOAnchorPosY (this RectTransform target, float endValue, float duration, bool snapping = false) {
			float from = target.anchoredPosition.y;
			return DOTween.To (t => target.anchoredPosition = new Vector2 (target.anchoredPosition.x, Mathf.Lerp (from, endValue, t)), duration);
		}

		public static Tweener DOAnchorPos3D (this RectTransform target, Vector3 endValue, float duration, bool snapping = false) {
			Vector2 from = target.anchoredPosition;
			return DOTween.To (t => target.anchoredPosition = new Vector2 (Mathf.Lerp (from.x, endValue.x, t), Mathf.Lerp (from.y, endValue.y, t)), duration);
		}

		public static Tweener DOScale (this Transform target, float endValue, float duration) {
			Vector3 from = target.localScale;
			return DOTween.To (t => target.localScale = new Vector3 (Mathf.Lerp (from.x, endValue, t), Mathf.Lerp (from.y, endValue, t), Mathf.Lerp (from.z, endValue, t)), duration);
		}

		public static Tweener DOFade (this Image target, float endValue, float duration) {
			float from = target.color.a;
			return DOTween.To (t => target.color = new Color (target.color.r, target.color.g, target.color.b, Mathf.Lerp (from, endValue, t)), duration);
		}

		public static Tweener DOFade (this AudioSource target, float endValue, float duration) {
			float from = target.volume;
			return DOTween.To (t => target.volume = Mathf.Lerp (from, endValue, t), duration);
		}

		public static Tweener DOColor (this Material target, Color endValue, float duration) {
			Color from = target.color;
			return DOTween.To (t => target.color = Color.Lerp (from, endValue, t), duration);
		}

		public static T OnComplete<T> (this T tween, TweenCallback action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}

		/// <summary>
		/// A count of -1 makes the end time negative, so the tween completes on its first frame
		/// here, unlike DOTween, where -1 loops forever.
		/// </summary>
		public static T SetLoops<T> (this T tween, int loops) where T : Tween {
			tween.loops = loops;
			return tween;
		}

		public static T SetEase<T> (this T tween, Ease ease) where T : Tween {
			return tween;
		}
	}

	// An animation set up in the inspector: here it only runs for its duration, to be restarted, completed or paused.
	public class DOTweenAnimation : MonoBehaviour {
		public string id = "";
		public float duration = 1f;
		public Tween tween;

		public void DORestart () {
			if (tween == null)
				tween = DOTween.To (t => { }, duration);
			tween.Restart ();
		}

		/// <summary>
		/// Only animations on this object with that id restart here, where DOTween Pro restarts
		/// every tween carrying the id.
		/// </summary>
		public void DORestartById (string id) {
			foreach (DOTweenAnimation animation in gameObject.GetComponents<DOTweenAnimation> ())
				if (animation.id == id)
					animation.DORestart ();
		}

		public void DOComplete () {
			if (tween != null)
				tween.Complete ();
		}

		public void DOPause () {
			if (tween != null)
				tween.Pause ();
		}
	}
}
