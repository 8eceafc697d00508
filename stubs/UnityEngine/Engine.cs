// Stand-in for the Unity player loop: the host side that runs frames, loads levels, holds assets and sets the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static List<string> output = new List<string>();
		public static List<Exception> exceptions = new List<Exception>();
		public static bool echo = true;
		internal static int frameCount;
		internal static bool building;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		internal static string pendingLevel;
		internal static Dictionary<string, Level> levels = new Dictionary<string, Level>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		internal struct PendingDestroy {
			public Object target;
			public float time;
		}

		internal class Level {
			public int index;
			public Action build;
		}

		public static void Print(string line) {
			output.Add(line);
			if (echo)
				Console.WriteLine(line);
		}

		// ---- the host's part: levels, assets, objects ----

		public static void RegisterLevel(string name, int index, Action build) {
			levels[name] = new Level { index = index, build = build };
		}

		public static void RegisterAsset(string path, Object asset) {
			Resources.assets[path] = asset;
		}

		/// A prefab: kept out of the scene, its components get no calls until it is instantiated.
		public static GameObject Prefab(string path, string name = null) {
			GameObject go = new GameObject(name ?? path.Substring(path.LastIndexOf('/') + 1)) { isPrefab = true };
			RegisterAsset(path, go);
			return go;
		}

		/// A new object under a parent (build a prefab's children this way, before adding components).
		public static GameObject Child(GameObject parent, string name) {
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// A UI object, whose Transform is a RectTransform.
		public static GameObject RectObject(string name, GameObject parent = null) {
			GameObject go = new GameObject(name);
			go.components[0] = new RectTransform { gameObject = go, awoken = true };
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// Builds objects as a scene holds them: their fields are set before any Awake, which runs once the build returns.
		public static void Build(Action build) {
			bool outer = building;
			int from = GameObject.everything.Count;
			building = true;
			try {
				build();
			}
			finally {
				building = outer;
			}
			if (!outer)
				foreach (GameObject g in GameObject.everything.Skip(from).ToList())
					if (g.live)
						g.Wake();
		}

		public static void LoadLevel(string name) {
			foreach (GameObject g in GameObject.everything.Where(g => !g.destroyed && g.transform.parent == null && !g.persistent && !g.isPrefab).ToList())
				DestroyTree(g);
			GameObject.everything.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = name;
			Print("[scene] " + name);
			Level level;
			if (levels.TryGetValue(name, out level) && level.build != null)
				Build(level.build);
		}

		// ---- the device ----

		public static void MouseDown(Vector2 screen) {
			Input.mousePosition = screen;
			Input.mouseHeld = Input.mouseDown = true;
		}

		public static void MouseUp() {
			Input.mouseHeld = false;
			Input.mouseUp = true;
		}

		/// Presses and lifts at a screen point, one frame each.
		public static void Tap(Vector2 screen) {
			MouseDown(screen);
			Frame();
			MouseUp();
			Frame();
		}

		public static void TapWorld(Vector3 world) {
			Tap(Camera.main.WorldToScreenPoint(world));
		}

		public static void PressKey(KeyCode key) {
			Input.keysDown.Add(key);
		}

		/// The touches of the next frame only.
		public static void SetTouches(params Touch[] touches) {
			Input.touches = touches;
		}

		// ---- frames ----

		public static void Frame(float deltaTime = 1f / 30) {
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = GameObject.everything.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours)
				if (b.running && !b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			// FixedUpdate runs exactly once per frame here, with that frame's deltaTime. Unity
			// instead runs it zero or more times per frame on a fixed timestep,
			// Time.fixedDeltaTime, which defaults to 0.02 seconds.
			Each(behaviours, "FixedUpdate");
			Physics2D.Step(deltaTime);
			Each(behaviours, "Update");
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.frame != frameCount)
					Guard(co.Step);
			coroutines.RemoveAll(co => co.done);
			Each(behaviours, "LateUpdate");
			// OnGUI gets one call per frame here, so a GUI button sees each mouse-up exactly once.
			// Unity calls OnGUI once per GUI event, at least a layout and a repaint pass, so
			// usually several times a frame.
			Each(behaviours, "OnGUI");
			foreach (PendingDestroy p in destroyQueue.Where(p => p.time <= Time.time).ToList()) {
				destroyQueue.Remove(p);
				DestroyNow(p.target);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
		}

		public static void Run(float seconds, float deltaTime = 1f / 30) {
			for (float t = 0; t < seconds - 0.0001f; t += deltaTime)
				Frame(deltaTime);
		}

		static void Each(List<MonoBehaviour> behaviours, string method) {
			foreach (MonoBehaviour b in behaviours)
				if (b.running && b.started)
					Call(b, method, null);
		}

		static void Guard(Action action) {
			try {
				action();
			}
			catch (Exception e) {
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				exceptions.Add(inner);
				Print("[exception] " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}

		/// Calls a message on a MonoBehaviour by reflection, public or private; false when it has no such method.
		internal static bool Call(Component c, string name, object arg) {
			if (!(c is MonoBehaviour))
				return false;
			Type type = c.GetType();
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[key] = found = list.ToArray();
			}
			MethodInfo none = found.FirstOrDefault(m => m.GetParameters().Length == 0);
			MethodInfo one = found.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			// Without an argument the method that takes none is preferred; with one, the method that takes it.
			MethodInfo method = arg == null ? none ?? one : one ?? none;
			if (method == null)
				return false;
			Guard(() => {
				ParameterInfo[] ps = method.GetParameters();
				object result = method.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (result is IEnumerator routine)
					((MonoBehaviour)c).StartCoroutine(routine);
			});
			return true;
		}

		// ---- destroying ----

		static void DestroyNow(Object target) {
			if (!target)
				return;
			if (target is GameObject go)
				DestroyTree(go);
			else if (target is Component c) {
				if (c.gameObject.live)
					c.Deactivated();
				if (c.awoken)
					Call(c, "OnDestroy", null);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
				target.destroyed = true;
		}

		static void DestroyTree(GameObject go) {
			if (go.transform.parent != null)
				go.transform.SetParent(null, false);
			foreach (GameObject g in go.tree.ToList()) {
				bool live = g.live;
				foreach (Component c in g.components.ToList()) {
					if (live)
						c.Deactivated();
					if (c.awoken)
						Call(c, "OnDestroy", null);
					c.destroyed = true;
				}
				g.destroyed = true;
			}
		}

		// ---- Instantiate ----

		internal static GameObject Clone(GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> originals = new List<Component>(), copies = new List<Component>();
			foreach (GameObject g in original.tree) {
				GameObject copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, activeSelfValue = g.activeSelfValue };
				copy.components.Clear();
				map[g] = copy;
				foreach (Component c in g.components) {
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					nc.gameObject = copy;
					copy.components.Add(nc);
					map[c] = nc;
					originals.Add(c);
					copies.Add(nc);
				}
			}
			for (int i = 0; i < copies.Count; i++)
				CopyFields(originals[i], copies[i], map);
			GameObject root = (GameObject)map[original];
			root.transform.SetParent(null, false);
			root.name = original.name + "(Clone)";
			foreach (Component nc in copies)
				nc.OnCloned();
			foreach (GameObject g in root.tree.ToList())
				if (g.live)
					g.Wake();
			return root;
		}

		static bool IsEngineType(Type t) {
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		}

		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// Unity's serializer: engine components keep all their state, scripts their public and [SerializeField] fields.
		static bool Serialized(FieldInfo f) {
			if (IsEngineType(f.DeclaringType))
				return f.DeclaringType != typeof(Component);
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(from.GetType()).Where(Serialized))
				f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Component c)
				((Component)to).enabledByHost = c.enabledByHost;
		}

		static object Remap(object value, Dictionary<object, object> map) {
			object mapped;
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array array) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			if (value.GetType().IsSerializable && !IsEngineType(value.GetType()) && !(value is Delegate)) {
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		/// A script's null serialized fields get what Unity's serializer would give them: empty strings, lists, arrays and classes.
		internal static void FillSerializedDefaults(object target) {
			if (IsEngineType(target.GetType()))
				return;
			foreach (FieldInfo f in Fields(target.GetType()).Where(f => Serialized(f) && f.GetValue(target) == null)) {
				Type t = f.FieldType;
				if (t == typeof(string))
					f.SetValue(target, "");
				else if (t.IsArray)
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t == typeof(GUIStyle))
					f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsSerializable && t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					object value = Activator.CreateInstance(t);
					f.SetValue(target, value);
					FillSerializedDefaults(value);
				}
			}
		}

		// ---- between runs ----

		/// Clears everything: objects, levels, assets, time, input, output, and a new empty data folder.
		public static void Reset(string dataFolder = null) {
			foreach (GameObject g in GameObject.everything.Where(g => !g.destroyed && g.transform.parent == null).ToList())
				DestroyTree(g);
			GameObject.everything.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			levels.Clear();
			Resources.assets.Clear();
			output.Clear();
			exceptions.Clear();
			pendingLevel = null;
			building = false;
			frameCount = 0;
			Time.time = Time.deltaTime = 0;
			Input.mouseHeld = Input.mouseDown = Input.mouseUp = false;
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Input.mousePosition = Vector3.zero;
			// Screen size is fixed at 1024 by 768 after a reset, where Unity reports the real
			// display or window.
			Screen.width = 1024;
			Screen.height = 768;
			// The system language is always English here, where Unity reports the device's
			// language.
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevelName = "";
			// Without a folder given, each reset makes a fresh temporary path, so saved files do
			// not carry over between resets. Unity's persistentDataPath stays the same for an app
			// from run to run.
			Application.persistentDataPath = dataFolder ?? Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
			foreach (Type t in typeof(Engine).Assembly.GetTypes())
				t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(null, null);
		}

		/// The next run of the game: every object goes, even those kept between levels; PlayerPrefs are read again from their file.
		public static void Restart() {
			foreach (GameObject g in GameObject.everything.Where(g => !g.destroyed && g.transform.parent == null && !g.isPrefab).ToList())
				DestroyTree(g);
			GameObject.everything.RemoveAll(g => g.destroyed);
			coroutines.Clear();
			destroyQueue.Clear();
			PlayerPrefs.ResetState();
		}
	}
}
