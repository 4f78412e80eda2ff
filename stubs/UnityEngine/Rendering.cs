// Stand-in for the Unity engine's rendering classes: they only hold their values. Renderer.material
// and .materials hand out per-renderer "(Instance)" copies as Unity does; Texture2D keeps its bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader carrying that name, so this never returns null; Unity
		/// returns null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	[Flags] public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4 }

	public class Material : Object
	{
		// Named properties (_Color, _MainTex, _EmissionColor…); lists so that Instantiate copies them.
		List<string> propNames = new List<string>();
		List<object> propValues = new List<object>();
		List<string> keywords = new List<string>();

		public Shader shader { get; set; }
		public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; } = MaterialGlobalIlluminationFlags.EmissiveIsBlack;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
		internal Material() { }

		object Get(string prop) { int i = propNames.IndexOf(prop); return i < 0 ? null : propValues[i]; }
		void Set(string prop, object value)
		{
			int i = propNames.IndexOf(prop);
			if (i < 0) { propNames.Add(prop); propValues.Add(value); }
			else propValues[i] = value;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureScale { get => Get("_MainTex_ST") is Vector2 v ? v : Vector2.one; set => Set("_MainTex_ST", value); }
		public void SetColor(string prop, Color value) => Set(prop, value);
		public Color GetColor(string prop) => Get(prop) is Color c ? c : prop == "_Color" ? Color.white : Color.black;
		public void SetTexture(string prop, Texture value) => Set(prop, value);
		public Texture GetTexture(string prop) => Get(prop) as Texture;
		public void EnableKeyword(string k) { if (!keywords.Contains(k)) keywords.Add(k); }
		public void DisableKeyword(string k) => keywords.Remove(k);
		public bool IsKeywordEnabled(string k) => keywords.Contains(k);
		public void CopyPropertiesFromMaterial(Material source)
		{
			shader = source.shader;
			propNames = source.propNames.ToList();
			propValues = source.propValues.ToList();
			keywords = source.keywords.ToList();
			globalIlluminationFlags = source.globalIlluminationFlags;
		}
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		/// <summary>A 1×1 transparent PNG, the stand-in's blank image.</summary>
		public static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		byte[] bytes = BlankPng;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		internal Texture2D() : this(1, 1) { }

		/// <summary>Keeps the bytes; the size comes from a PNG or JPEG header when there is one.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			bytes = data;
			if (ImageSize(data, out int w, out int h)) { width = w; height = h; }
			return true;
		}
		/// <summary>
		/// Hands back the bytes last loaded, or the blank image, in whatever format they came, and
		/// quality is ignored; Unity encodes the texture's pixels into a new PNG or JPEG.
		/// </summary>
		public byte[] EncodeToPNG() => bytes;
		public byte[] EncodeToJPG() => bytes;
		public byte[] EncodeToJPG(int quality) => bytes;
		public void Apply() { }

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int i = 2; i + 9 < d.Length;)
			{
				if (d[i] != 0xFF) { i++; continue; }
				byte m = d[i + 1];
				int len = d[i + 2] << 8 | d[i + 3];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					h = d[i + 5] << 8 | d[i + 6];
					w = d[i + 7] << 8 | d[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}
	}

	public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }
	public class RenderTexture : Texture
	{
		internal int depth;
		internal RenderTextureFormat format;
		internal bool created;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
		/// <summary>
		/// Only sets a flag and always reports success; no GPU surface is made.
		/// </summary>
		public bool Create() { created = true; return true; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
	}

	/// <summary>Vertices and triangles per submesh; bounds enclose the vertices (the unit cube without any).</summary>
	public class Mesh : Object
	{
		List<int[]> submeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int subMeshCount
		{
			get => submeshes.Count;
			set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (value < submeshes.Count) submeshes.RemoveRange(value, submeshes.Count - value); }
		}
		public int[] triangles { get => submeshes.SelectMany(s => s).ToArray(); set { submeshes = new List<int[]> { value }; } }
		public int[] GetTriangles(int submesh) => (int[])submeshes[submesh].Clone();
		/// <summary>
		/// An index past the last submesh adds empty submeshes up to it; Unity reports an error for
		/// a submesh index out of range and leaves the mesh unchanged.
		/// </summary>
		public void SetTriangles(int[] tris, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); submeshes[submesh] = tris; }
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.one);
				var b = new Bounds(vertices[0], Vector3.zero);
				foreach (var v in vertices) b.Encapsulate(v);
				return b;
			}
		}
	}
	public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		// Slots whose material is this renderer's own instance (made by .material/.materials).
		List<Material> owned = new List<Material>();
		public bool enabled { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set => shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { if (shared.Length == 0) shared = new[] { value }; else shared[0] = value; } }
		public Material[] materials
		{
			get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
			set => sharedMaterials = value;
		}
		public Material material
		{
			get => shared.Length > 0 ? Own(0) : null;
			set => sharedMaterial = value;
		}
		Material Own(int i)
		{
			var m = shared[i];
			if (m == null || owned.Contains(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			owned.Add(copy);
			return shared[i] = copy;
		}
		/// <summary>World box of the mesh's bounds (the unit cube without a mesh) under the transform.</summary>
		public virtual Bounds bounds => Physics.WorldBox(transform, GetComponent<MeshFilter>()?.sharedMesh?.bounds ?? new Bounds(Vector3.zero, Vector3.one));
	}
	public class MeshRenderer : Renderer { }

	/// <summary>The scene set how many points a line has; here the list grows to the highest point set.</summary>
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void SetPosition(int i, Vector3 p) { if (i >= points.Length) Array.Resize(ref points, i + 1); points[i] = p; }
		public Vector3 GetPosition(int i) => i < points.Length ? points[i] : Vector3.zero;
		/// <summary>The world box around the line's points.</summary>
		public override Bounds bounds { get { var b = new Bounds(points[0], Vector3.zero); foreach (var p in points) b.Encapsulate(p); return b; } }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }

	public class AssetBundle : Object
	{
		internal byte[] bytes;
		/// <summary>
		/// Any non-null bytes make a bundle, named by those bytes read as UTF-8 text; Unity returns
		/// null for data that is not a valid bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] data) => data == null ? null : new AssetBundle { bytes = data, name = System.Text.Encoding.UTF8.GetString(data) };
		public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
