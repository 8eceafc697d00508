// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle): draws nothing; buttons answer mouse clicks.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static int depth;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;

		public static void Label(Rect position, string text, GUIStyle style) {}
		public static void DrawTexture(Rect position, Texture image) {}

		public static bool Button(Rect position, string text, GUIStyle style) { return clicked(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return clicked(position); }

		// True on the frame the left button comes up inside the rect (GUI coordinates: y down, from the current area).
		static bool clicked(Rect position) {
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector3 mouse = Input.mousePosition;
			Vector2 origin = GUILayout.origin;
			return position.Contains(new Vector2(mouse.x - origin.x, Screen.height - mouse.y - origin.y));
		}

		internal static void ResetState() {
			depth = 0;
			color = Color.white;
			backgroundColor = Color.white;
		}
	}

	public static class GUILayout {
		static List<Vector2> origins = new List<Vector2>();

		internal static Vector2 origin { get { return origins.Count == 0 ? Vector2.zero : origins[origins.Count - 1]; } }

		public static void BeginArea(Rect screenRect) { origins.Add(origin + new Vector2(screenRect.x, screenRect.y)); }
		public static void EndArea() { origins.RemoveAt(origins.Count - 1); }

		internal static void ResetState() { origins.Clear(); }
	}

	public class GUIStyle {
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset border = new RectOffset();
	}

	public class GUIStyleState {
		public Texture2D background;
	}
}
