// Stand-in for Unity's rendering types (Unity engine): Renderer and its kinds, Material, Texture/Texture2D (real
// pixels), TextMesh, GUI. Nothing is drawn: the state is kept so the game and the host can read it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		/// <summary>
		/// True here only for a float, color or texture set on this material (an offset alone does
		/// not count), unlike Unity, which asks the shader.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			return floats.ContainsKey(propertyName) || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color v; return colors.TryGetValue(propertyName, out v) ? v : Color.white; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture v; return textures.TryGetValue(propertyName, out v) ? v : null; }
		public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		bool enabledValue = true;
		Material[] shared = { new Material((Shader)null) };
		bool instanced;

		/// The renderer's extent in its own space (a mesh's bounds): a unit cube unless the host sets it.
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public bool castShadows;
		public bool receiveShadows;

		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; }
		}

		/// <summary>
		/// True here whenever the renderer is enabled and its object active, unlike Unity, which
		/// also needs a camera to see it.
		/// </summary>
		public bool isVisible { get { return enabledValue && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new[] { value }; instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = false; }
		}

		/// Like Unity, the first access gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				Instance();
				return shared.Length > 0 ? shared[0] : null;
			}
			set { shared = new[] { value }; instanced = true; }
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}

		void Instance()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < shared.Length; i++)
			{
				if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
			}
		}

		public Bounds bounds
		{
			get { return Bounds.Transformed(transform.localToWorldMatrix, localBounds); }
		}

		internal override void CopyStateFrom(Component source, System.Func<Object, Object> remap)
		{
			CopyAllFields(source, this, typeof(Component));
			shared = (Material[])shared.Clone();
			instanced = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public bool autodestruct;
		public float time = 5f;
	}

	public class LineRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// Two unlinked fields here, unlike Unity, where reading mesh copies sharedMesh into the
		/// filter's own mesh.
		/// </summary>
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh;
	}

	public class Projector : Behaviour
	{
		public Material material;
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public class Texture : Object
	{
		protected int w;
		protected int h;

		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }

		/// Bias of the mip level chosen when the texture is drawn (negative: larger, sharper levels); kept, not drawn.
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public readonly TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width;
			h = height;
			this.format = format;
			pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			pixels = (Color32[])colors.Clone();
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
		}

		/// <summary>
		/// Does nothing here, whereas Unity uploads the set pixels to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// The image's size from PNG bytes; its pixels stay blank (nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			// JPEG data gives false here, unlike Unity, which loads JPEG as well as PNG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			pixels = new Color32[w * h];
			return true;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextAnchor anchor;
		public int fontSize;
		public float characterSize = 1f;
	}

	/// The immediate-mode GUI that OnGUI draws with: a label prints its text (`gui:`, lines joined by " | ") when what
	/// shows at its place changes.
	public static class GUI
	{
		static readonly Dictionary<Rect, string> shown = new Dictionary<Rect, string>();

		/// The tint of what the GUI draws next (kept, not shown).
		public static Color color = Color.white;

		internal static void Reset()
		{
			shown.Clear();
			color = Color.white;
		}

		public static void Label(Rect position, string text)
		{
			string old;
			shown.TryGetValue(position, out old);
			if ((old ?? "") == (text ?? "")) return;
			shown[position] = text;
			Engine.Print("gui", (text ?? "").Replace("\n", " | ").Replace('\t', ' '));
		}
	}
}
