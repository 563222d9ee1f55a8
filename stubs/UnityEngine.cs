// Stand-in for the Unity engine (UnityEngine): the scene's objects and components, and the frame loop that
// Unity runs for them. Engine is not Unity's: it is the part of the player that a host drives
// (Reset for a new run, Frame, Run, PressKey).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		public static T Instantiate<T> (T original) where T : Object {
			if (original is GameObject gameObject)
				return (T)(Object)gameObject.Clone ();
			Component component = (Component)(Object)original;
			GameObject copy = component.gameObject.Clone ();
			return (T)(Object)copy.components [component.gameObject.components.IndexOf (component)];
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;
		public int layer;

		public GameObject (string name) {
			this.name = name;
			// Every object starts with a RectTransform here, where a GameObject made this way in
			// Unity gets a plain Transform.
			AddComponent (typeof (RectTransform));
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			active = value;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		/// <summary>
		/// Awake runs only at the next Frame here, where Unity calls it inside AddComponent on an
		/// active object.
		/// </summary>
		public Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public void BroadcastMessage (string methodName) {
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour> ())
				Engine.Send (behaviour, methodName);
			foreach (Transform child in transform.children.ToArray ())
				child.gameObject.BroadcastMessage (methodName);
		}

		internal GameObject Clone () {
			GameObject copy = new GameObject (name + "(Clone)") { layer = layer, active = active };
			RectTransform from = (RectTransform)transform, to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.eulerAngles = from.eulerAngles;
			to.anchoredPosition = from.anchoredPosition;
			to.sizeDelta = from.sizeDelta;
			foreach (Component component in components.Skip (1)) {
				// Fields are copied as they stand, so a reference into the original keeps pointing
				// there, where Unity's Instantiate redirects it to the copy.
				Component twin = component.Copy ();
				twin.gameObject = copy;
				copy.components.Add (twin);
			}
			foreach (Transform child in transform.children) {
				GameObject childCopy = child.gameObject.Clone ();
				childCopy.name = child.gameObject.name;
				childCopy.transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component Copy () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add (new Engine.Call { target = this, method = methodName, due = Engine.time + time });
		}

		public void CancelInvoke (string methodName) {
			Engine.invokes.RemoveAll (call => call.target == this && call.method == methodName);
		}

		internal override Component Copy () {
			MonoBehaviour copy = (MonoBehaviour)base.Copy ();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;

		public Vector3 position {
			// Only the parents' positions add up; the rotation and scale that Unity applies to a
			// child's position are left out.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			// Reparenting keeps the local position, so the world position moves, unlike Unity,
			// which keeps the world position.
			set {
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children [index];
		}

		public void Rotate (Vector3 eulers) {
			eulerAngles = eulerAngles + eulers;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;

		public Rect rect { get { return new Rect (sizeDelta * -0.5f, sizeDelta); } }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	public enum KeyCode {
		None,
		G
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) {
			return pressed.Contains (key);
		}
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts exactly 0.02 seconds here, where Unity reports the time the last frame
		/// took.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime; } }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Application {
		/// <summary>
		/// This only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL (string url) {
			Debug.Log ("OpenURL " + url);
		}
	}

	public static class Engine {
		public const float frameTime = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Call> invokes = new List<Call> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		internal static double time;

		internal struct Call {
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		// A new run of the player: an empty scene at time 0, and the services' stand-ins as they start.
		public static void Reset () {
			objects.Clear ();
			invokes.Clear ();
			touching.Clear ();
			Input.pressed.Clear ();
			time = 0;
			DG.Tweening.DOTween.Clear ();
			PathologicalGames.PoolManager.Pools.Clear ();
			PlayerPrefs.Reload ();
			Social.bests.Clear ();
			UnityEngine.Advertisements.Advertisement.Reset ();
			AppStoreBilling.paid = false;
		}

		public static void PressKey (KeyCode key) {
			Input.pressed.Add (key);
		}

		public static void Run (float seconds) {
			for (int i = (int)Math.Round (seconds / frameTime); i > 0; i--)
				Frame ();
		}

		public static void Frame () {
			List<MonoBehaviour> live = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour behaviour in live.Where (b => !b.awoken)) {
				behaviour.awoken = true;
				Send (behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in live.Where (b => b.enabled && !b.started)) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in live)
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					Send (behaviour, "Update");
			while (invokes.Any (call => call.due <= time + 1e-6)) {
				Call call = invokes.Where (c => c.due <= time + 1e-6).OrderBy (c => c.due).First ();
				invokes.Remove (call);
				Send (call.target, call.method);
			}
			TriggerPass ();
			time += frameTime;
			Input.pressed.Clear ();
		}

		// OnTriggerEnter2D(other) on the trigger's behaviours when another object's collider starts to overlap it.
		static void TriggerPass () {
			List<Collider2D> colliders = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.GetComponents<Collider2D> ()).Where (c => c.enabled).ToList ();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			foreach (Collider2D trigger in colliders.Where (c => c.isTrigger))
				foreach (Collider2D other in colliders)
					if (other.gameObject != trigger.gameObject && trigger.Overlaps (other))
						now.Add ((trigger, other));
			// Only the trigger's object is told; Unity also sends OnTriggerEnter2D to the scripts
			// on the other collider's object.
			foreach ((Collider2D trigger, Collider2D other) in now.Except (touching).ToList ())
				foreach (MonoBehaviour behaviour in trigger.gameObject.GetComponents<MonoBehaviour> ())
					Send (behaviour, "OnTriggerEnter2D", other);
			touching = now;
		}

		internal static void Send (MonoBehaviour target, string method, params object[] args) {
			for (Type type = target.GetType (); type != null; type = type.BaseType) {
				MethodInfo info = type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (m => m.Name == method && m.GetParameters ().Length == args.Length);
				if (info != null) {
					try {
						info.Invoke (target, args);
					} catch (TargetInvocationException e) {
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
					}
					return;
				}
			}
		}
	}
}
