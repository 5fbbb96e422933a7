// Stand-in for the Unity engine's objects, player loop and scene loading (UnityEngine,
// UnityEngine.SceneManagement): a plain stand-in that lets the game's scripts run here, not a rebuilt engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine {
	public class Object {
		/// <summary>A copy of the prefab's hierarchy, placed at the parent's position plus the prefab's own.</summary>
		public static GameObject Instantiate(GameObject original, Transform parent, bool instantiateInWorldSpace) {
			// instantiateInWorldSpace is ignored, and the copy keeps its local position under the
			// parent; Unity with true keeps the prefab's world position instead.
			GameObject copy = original.Copy(parent);
			Engine.Awaken();
			return copy;
		}

		public static void Destroy(GameObject obj) {
			// Destruction is immediate here, whereas Unity destroys the object only after the
			// current Update loop.
			obj.Kill();
		}

		public static void DontDestroyOnLoad(GameObject target) {
			target.kept = true;
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		/// <summary>A prefab stays out of the scene: it gets no calls and is found by nothing.</summary>
		public bool prefab;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroyed;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => !destroyed && !prefab && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		Component Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour) Engine.asleep.Add(behaviour);
			return component;
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.eulerAngles = transform.eulerAngles;
			copy.transform.localScale = transform.localScale;
			copy.transform.SetParent(parent);
			// MemberwiseClone copies fields as they are, so a script's reference to another part
			// of the prefab still points at the prefab, whereas Unity redirects such references to
			// the copy.
			foreach (Component component in components.Skip(1)) copy.Add(component.Clone());
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Kill() {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
			transform.SetParent(null);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name { get => gameObject.name; set => gameObject.name = value; }

		public bool CompareTag(string tag) {
			return gameObject.CompareTag(tag);
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal Component Clone() {
			Component copy = (Component)MemberwiseClone();
			if (copy is MonoBehaviour behaviour) behaviour.started = false;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Calls the named method, private too, after the given seconds.</summary>
		public void Invoke(string methodName, float time) {
			Engine.invokes.Add((this, methodName, Time.time + time));
		}
	}

	/// <summary>Position is kept relative to the parent; rotation as Euler angles.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public int childCount => children.Count;

		public Vector3 position {
			// Position adds the parents' offsets only; Unity also applies their rotation and
			// scale.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Quaternion rotation {
			get => Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			set => eulerAngles = value.eulerAngles;
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>Keeps the local position.</summary>
		public void SetParent(Transform parent) {
			// Unity's SetParent(parent) keeps the world position instead.
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class MultilineAttribute : Attribute { }

	/// <summary>The player's loop at a fixed deltaTime, and the scenes the start registers.</summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<MonoBehaviour> asleep = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static string scene;
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		/// <summary>A fresh engine state: no objects, nothing pending, time 0, the start resolution.</summary>
		public static void Reset() {
			foreach (GameObject obj in objects.ToList()) obj.Kill();
			asleep.Clear();
			invokes.Clear();
			touching.Clear();
			Time.time = 0;
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			CrossPlatformInputManager.Reset();
		}

		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step();
		}

		/// <summary>One frame: Awake, Start, triggers, Update, then the Invokes that are due.</summary>
		public static void Step() {
			Time.time += Time.deltaTime;
			Awaken();
			foreach (MonoBehaviour behaviour in Live()) {
				if (!behaviour.started && Runs(behaviour)) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			Touch();
			foreach (MonoBehaviour behaviour in Live()) {
				if (behaviour.started && Runs(behaviour)) Send(behaviour, "Update");
			}
			foreach (var call in invokes.Where(c => c.due <= Time.time + 1e-4f).ToList()) {
				invokes.Remove(call);
				if (call.target.gameObject.activeInHierarchy) Send(call.target, call.method);
			}
		}

		internal static void Awaken() {
			foreach (MonoBehaviour behaviour in asleep.ToList()) {
				if (behaviour.gameObject.destroyed) {
					asleep.Remove(behaviour);
				}
				else if (behaviour.gameObject.activeInHierarchy) {
					asleep.Remove(behaviour);
					Send(behaviour, "Awake");
				}
			}
		}

		/// <summary>Calls a script's method by name, as the engine does, private ones too.</summary>
		internal static void Send(Component target, string method, params object[] args) {
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static List<MonoBehaviour> Live() {
			return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		static bool Runs(Behaviour behaviour) {
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>OnTriggerEnter2D to an object with a Rigidbody2D whose box begins to overlap another.</summary>
		static void Touch() {
			List<BoxCollider2D> boxes = objects.SelectMany(o => o.components).OfType<BoxCollider2D>().Where(Runs).ToList();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			// Only boxes with a Rigidbody2D get the call, and no box needs isTrigger; Unity sends
			// OnTriggerEnter2D to both objects of a pair when one of them is a trigger.
			foreach (BoxCollider2D a in boxes.Where(b => b.GetComponent<Rigidbody2D>() != null)) {
				foreach (BoxCollider2D b in boxes.Where(b => b != a && a.Overlaps(b))) {
					now.Add((a, b));
					if (touching.Contains((a, b)) || !Runs(a) || !Runs(b)) continue;
					foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList()) {
						Send(behaviour, "OnTriggerEnter2D", b);
					}
				}
			}
			touching = now;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		/// <summary>Ends every object not kept, then builds the scene from its registered builder.</summary>
		public static void LoadScene(string sceneName) {
			// The new scene is built at once, whereas Unity's LoadScene finishes loading in the
			// next frame.
			foreach (GameObject obj in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList()) obj.Kill();
			Engine.scene = sceneName;
			Engine.scenes[sceneName]();
			Engine.Awaken();
		}

		public static Scene GetActiveScene() {
			return new Scene { name = Engine.scene };
		}
	}
}
