// Stand-in for Unity's UnityEngine rendering types (renderers, sprites, textures, materials): plain data, no drawing.
using System;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Renderer : Component {
		Material _material;
		bool instanced;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		// No camera culling: seen whenever it is switched on in an active object.
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		// As in Unity, the first read gives this renderer its own copy of the material it shares.
		public Material material {
			get {
				if (_material == null) _material = new Material((Shader)null);
				else if (!instanced) _material = new Material(_material);
				instanced = true;
				return _material;
			}
			set { _material = value; instanced = true; }
		}

		internal override void OnCloned() {
			base.OnCloned();
			instanced = false;
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class MeshFilter : Component {
		Mesh _mesh;

		public Mesh mesh {
			get { if (_mesh == null) _mesh = new Mesh(); return _mesh; }
			set { _mesh = value; }
		}

		internal override void OnCloned() {
			base.OnCloned();
			if (_mesh != null) _mesh = new Mesh { name = _mesh.name, bounds = _mesh.bounds };
		}
	}

	public class Mesh : Object {
		public Bounds bounds { get; set; }
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Font font { get; set; }
	}

	public class Font : Object {
		public Material material { get; set; } = new Material((Shader)null);
	}

	public class Shader : Object {
		internal Shader() {}

		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; color = source.color; shader = source.shader; }
	}

	public class Texture : Object {
		public int width { get; internal set; }
		public int height { get; internal set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) {}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		// Uploads to the graphics card in Unity; here the pixels are already where they are read.
		public void Apply() {}

		// Reads only a PNG's size from its header (width and height at bytes 16 and 20); the pixels stay blank.
		public bool LoadImage(byte[] data) {
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = bigEndian(data, 16);
			height = bigEndian(data, 20);
			pixels = new Color[width * height];
			return true;
		}

		static int bigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
	}

	// A sprite made without a texture (a blank placeholder) is 100 x 100 pixels at 100 pixels a unit: 1 x 1 units.
	public class Sprite : Object {
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		float pixelsPerUnit = 100;

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);

		internal Sprite() {}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) {
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}

		public Bounds bounds {
			get {
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
				return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size);
			}
		}
	}
}
