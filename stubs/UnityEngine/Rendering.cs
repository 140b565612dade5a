// Stand-in for Unity's rendering side (UnityEngine): meshes, renderers, materials, textures that
// keep their pixels (PNG through BigGustave), text meshes, the camera, and Resources read from
// the Resources folder beside the build. It keeps state; it draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine.Rendering
{
	/// <summary>
	/// MeshFilter and Renderer copy their shared mesh or material on the first use of mesh or
	/// material. Texture2D records where PackTextures put each source, so NameAt can map a UV point
	/// back to that source's name.
	/// </summary>
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		Color32[] colors = new Color32[0];

		public Mesh() { }
		internal Mesh(Mesh source)
		{
			name = source.name;
			vertices = (Vector3[])source.vertices.Clone();
			uv = (Vector2[])source.uv.Clone();
			triangles = (int[])source.triangles.Clone();
			colors = (Color32[])source.colors.Clone();
		}

		public Color32[] colors32 { get { return (Color32[])colors.Clone(); } set { colors = (Color32[])value.Clone(); } }
		public int vertexCount { get { return vertices.Length; } }

		internal static Mesh Cube()
		{
			var mesh = new Mesh { name = "Cube" };
			mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
			return mesh;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool instanced;
		public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }

		/// <summary>Hands out an instance copy of the shared mesh the first time.</summary>
		public Mesh mesh
		{
			get
			{
				if (!instanced)
				{
					shared = shared == null ? new Mesh() : new Mesh(shared);
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		internal override void Reinstance() { instanced = false; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool receiveShadows = true;
		public bool useLightProbes = true;
		public Rendering.ShadowCastingMode shadowCastingMode;
		Material shared;
		bool instanced;

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

		/// <summary>Hands out an instance copy of the shared material the first time.</summary>
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared == null ? new Material("Default-Material") : new Material(shared);
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = false; }
		}
		internal override void Reinstance() { instanced = false; }
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			mainTextureScale = source.mainTextureScale;
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string property, Texture texture) { textures[property] = texture; }
		public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
		/// <summary>
		/// True only for names set on this material, while Unity answers from the shader.
		/// </summary>
		public bool HasProperty(string property) { return textures.ContainsKey(property) || vectors.ContainsKey(property); }
		public void SetVector(string property, Vector4 value) { vectors[property] = value; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; offsets.TryGetValue(property, out v); return v; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, BGRA32 = 14 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public int anisoLevel = 1;
	}

	/// <summary>Keeps its pixels, row 0 at the bottom as in Unity.</summary>
	public class Texture2D : Texture
	{
		Color32[] pixels;
		List<KeyValuePair<Rect, string>> packed = new List<KeyValuePair<Rect, string>>();

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public TextureFormat format { get { return TextureFormat.RGBA32; } }

		/// <summary>
		/// Coordinates are always clamped, while Unity repeats out-of-range coordinates when
		/// wrapMode is Repeat.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			x = Math.Min(Math.Max(x, 0), width - 1);
			y = Math.Min(Math.Max(y, 0), height - 1);
			return pixels[y * width + x];
		}

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
		public void Apply() { }

		/// <summary>Packs the textures in rows into this one and returns each one's rect in UV space.</summary>
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			var places = new Rect[textures.Length];
			// Rows wrap once the next texture would pass maximumAtlasSize, and unlike Unity
			// nothing is scaled down, so the height is unbounded. With widths 300 and 300, padding
			// 2 and limit 512, the second texture starts at x 0 and y equal to the first height
			// plus 2.
			int x = 0, y = 0, rowHeight = 0, atlasWidth = 1, atlasHeight = 1;
			for (int i = 0; i < textures.Length; i++)
			{
				if (x + textures[i].width > maximumAtlasSize)
				{
					x = 0;
					y += rowHeight + padding;
					rowHeight = 0;
				}
				places[i] = new Rect(x, y, textures[i].width, textures[i].height);
				x += textures[i].width + padding;
				rowHeight = Math.Max(rowHeight, textures[i].height);
				atlasWidth = Math.Max(atlasWidth, x);
				atlasHeight = Math.Max(atlasHeight, y + rowHeight);
			}
			width = atlasWidth;
			height = atlasHeight;
			pixels = new Color32[width * height];
			packed.Clear();
			var rects = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				var p = places[i];
				for (int ty = 0; ty < p.height; ty++)
					for (int tx = 0; tx < p.width; tx++)
						pixels[((int)p.y + ty) * width + (int)p.x + tx] = textures[i].pixels[ty * textures[i].width + tx];
				rects[i] = new Rect(p.x / width, p.y / height, p.width / width, p.height / height);
				packed.Add(new KeyValuePair<Rect, string>(rects[i], textures[i].name));
			}
			return rects;
		}

		/// <summary>The name of the packed texture at that UV point, or this texture's own.</summary>
		internal string NameAt(float u, float v)
		{
			foreach (var p in packed)
				if (u >= p.Key.x && u < p.Key.x + p.Key.width && v >= p.Key.y && v < p.Key.y + p.Key.height)
					return p.Value;
			return name;
		}

		public byte[] EncodeToPNG()
		{
			var builder = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var c = pixels[(height - 1 - y) * width + x];
					builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, y);
				}
			using (var stream = new MemoryStream())
			{
				builder.Save(stream);
				return stream.ToArray();
			}
		}

		internal static Texture2D FromPNG(string path)
		{
			var png = Png.Open(File.ReadAllBytes(path));
			var texture = new Texture2D(png.Width, png.Height) { name = Path.GetFileNameWithoutExtension(path) };
			for (int y = 0; y < png.Height; y++)
				for (int x = 0; x < png.Width; x++)
				{
					var p = png.GetPixel(x, y);
					texture.pixels[(png.Height - 1 - y) * png.Width + x] = new Color32(p.R, p.G, p.B, p.A);
				}
			return texture;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public Color backgroundColor;

		/// <summary>The camera of the active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var go in EngineHost.objects.ToArray())
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>Orthographic: a ray along +z through the world point under that screen pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			// Ignores the orthographic flag and the rotation, while a Unity perspective camera's
			// rays spread out from its position.
			float unitsPerPixel = 2 * orthographicSize / Screen.height;
			var p = transform.position;
			return new Ray(new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z), Vector3.forward);
		}
	}

	/// <summary>Reads the Resources folder beside the build: TextAsset (text), Texture2D (PNG), Material (.mat).</summary>
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			// Any other type, including Object from the one-argument Load, gives null, while Unity
			// loads any asset type.
			string extension = type == typeof(TextAsset) ? ".txt" : type == typeof(Material) ? ".mat" : type == typeof(Texture2D) || type == typeof(Texture) ? ".png" : null;
			if (extension == null)
				return null;
			string file = Path.Combine(folder, path + extension);
			if (!File.Exists(file))
				return null;
			if (extension == ".png")
				return Texture2D.FromPNG(file);
			string text = File.ReadAllText(file);
			if (extension == ".mat")
				return new Material(text.Trim());
			return new TextAsset { name = Path.GetFileName(path), text = text };
		}
	}
}
