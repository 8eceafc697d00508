// Stand-in for Unity's Time, Input, Screen, Application, PlayerPrefs, Resources, Debug and Camera: the host side (Engine) sets the device.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Returns the frame step, unlike Unity, where this is the fixed-update step, set apart
		/// from the frame rate.
		/// </summary>
		public static float fixedDeltaTime { get { return deltaTime; } }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>
		/// Only the left button is ever reported; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen {
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 160;
		public static bool fullScreen { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Thai, Indonesian, Turkish, Unknown }

	public static class Application {
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-data");
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}

		public static void LoadLevel(int index) {
			LoadLevel(Engine.levels.First(l => l.Value.index == index).Key);
		}

		public static void OpenURL(string url) {
			Engine.Print("[url] " + url);
		}

		public static void Quit() {
			Engine.Print("[quit]");
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> prefs {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file)) {
							int tab = line.IndexOf('\t');
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		internal static void ResetState() {
			values = null;
		}

		static string Get(string key) {
			string v;
			return prefs.TryGetValue(key, out v) ? v : null;
		}

		static void Set(string key, string value) {
			// Every set and delete writes the file at once, and newlines become spaces; Unity
			// keeps newlines and writes to disk on Save or on quit.
			prefs[key] = value.Replace("\n", " ");
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { float v; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }

		public static void DeleteAll() {
			prefs.Clear();
			Save();
		}

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) {
			Object asset;
			// A missing path gives a one-second AudioClip here; Unity's Resources.Load gives null.
			return assets.TryGetValue(path, out asset) ? asset : new AudioClip(path, 1f);
		}

		public static T Load<T>(string path) where T : Object {
			Object asset;
			if (assets.TryGetValue(path, out asset) && asset is T)
				return (T)asset;
			// Missing audio, sprites, textures and fonts come back as new assets named after the
			// last path part, where Unity gives null.
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(T) == typeof(AudioClip))
				return new AudioClip(path, 1f) as T;
			if (typeof(T) == typeof(Sprite))
				return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)) is T s ? Named(s, name) : null;
			if (typeof(T) == typeof(Texture2D))
				return Named(new Texture2D(1, 1) as T, name);
			if (typeof(T) == typeof(Font))
				return Named(new Font() as T, name);
			return null;
		}

		static T Named<T>(T asset, string name) where T : Object {
			asset.name = name;
			return asset;
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print("[log] " + message); }
		public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
		public static void LogError(object message) { Engine.Print("[error] " + message); }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public Color backgroundColor;

		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>
		/// Maps as an unrotated orthographic camera, whatever the camera's projection or rotation,
		/// unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}
}
