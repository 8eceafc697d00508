// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: messages by reflection, no native side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		internal bool isPrefab;
		internal bool activeSelfValue = true;
		internal static List<GameObject> everything = new List<GameObject>();
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			everything.Add(this);
			AddComponent<Transform>();
		}

		/// Every live GameObject of the scene: not destroyed, not part of a prefab.
		internal static List<GameObject> all {
			get { return everything.Where(g => !g.destroyed && !g.root.isPrefab).ToList(); }
		}

		internal GameObject root {
			get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; }
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool live { get { return activeInHierarchy && !root.isPrefab; } }

		public void SetActive(bool value) {
			if (value == activeSelfValue)
				return;
			bool was = live;
			activeSelfValue = value;
			if (live && !was && !Engine.building)
				foreach (GameObject g in tree.Where(g => g.live))
					g.Wake();
			else if (was && !live)
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToList())
						c.Deactivated();
		}

		internal IEnumerable<GameObject> tree {
			get {
				yield return this;
				foreach (Transform child in transform.children.ToList())
					foreach (GameObject g in child.gameObject.tree)
						yield return g;
			}
		}

		internal void Wake() {
			foreach (Component c in components.ToList())
				c.Activated();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Engine.FillSerializedDefaults(c);
			components.Add(c);
			if (live && !Engine.building)
				c.Activated();
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(c => c); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => c).ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			if (!includeInactive && !activeInHierarchy)
				return new T[0];
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			return found.ToArray();
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			// Messages go to every MonoBehaviour whether or not the object is active in the
			// hierarchy. Unity sends no messages to inactive objects.
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour && c)
					received |= Engine.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name) {
			// Only a whole-name match is tried. Unity's GameObject.Find also accepts a hierarchy
			// path with slashes.
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// Any tag string is accepted, and an unknown tag just gives an empty array. Unity
			// throws when asked for a tag that is not defined.
			return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		GameObject owner;
		internal bool awoken, started, enabledByHost = true;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public AudioSource audio { get { return owner.audio; } }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public Renderer renderer { get { return owner.renderer; } }

		internal virtual void OnCloned() { }

		internal bool running { get { return this && owner.live && enabledByHost; } }

		internal void Activated() {
			if (!owner.live)
				return;
			if (!awoken) {
				awoken = true;
				Engine.Call(this, "Awake", null);
			}
			if (running)
				Engine.Call(this, "OnEnable", null);
		}

		internal void Deactivated() {
			if (awoken && enabledByHost)
				Engine.Call(this, "OnDisable", null);
			Engine.coroutines.RemoveAll(co => co.owner == this);
		}
	}

	public class Behaviour : Component {
		public bool enabled {
			get { return enabledByHost; }
			set {
				if (value == enabledByHost)
					return;
				enabledByHost = value;
				if (awoken && gameObject.live)
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine co in Engine.coroutines.Where(co => co.owner == this))
				co.done = true;
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	internal interface IWait {
		bool keepWaiting { get; }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction, IWait {
		float until;
		/// <summary>
		/// The wait is timed from when the object is constructed. Unity times it from when a
		/// coroutine yields it, which is why a cached WaitForSeconds can be reused there but here
		/// would already have expired.
		/// </summary>
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
		bool IWait.keepWaiting { get { return Time.time < until - 0.0001f; } }
	}

	public sealed class Coroutine : YieldInstruction, IWait {
		internal MonoBehaviour owner;
		internal int frame = Engine.frameCount;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingFor;

		bool IWait.keepWaiting { get { return !done; } }

		/// Runs the coroutine on to its next wait; false once it has ended.
		internal void Step() {
			if (waitingFor is IWait w && w.keepWaiting)
				return;
			waitingFor = null;
			while (!done && stack.Count > 0) {
				if (!owner || !owner.gameObject.live) {
					done = true;
					return;
				}
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) {
					stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				waitingFor = top.Current;
				return;
			}
			done = true;
		}
	}
}
