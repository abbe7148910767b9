// Stand-in for Unity's Shader, Texture, Texture2D, Material, Mesh, MeshFilter, the renderers, TextMesh, Light, Gizmos and StaticBatchingUtility (Unity is not rebuilt here; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object { }

	public partial class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }

		internal void Resize(int w, int h) { width = w; height = h; }
		/// <summary>
		/// SetPixel stores nothing and Apply uploads nothing in this stub, unlike Unity, where they
		/// write pixels into the texture and send them to the graphics card.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		internal Renderer mOwner;

		public Material() { mColors["_Color"] = Color.white; mTextures["_MainTex"] = null; }

		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			mColors = new Dictionary<string, Color>(source.mColors);
			mTextures = new Dictionary<string, Texture>(source.mTextures);
			mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { Vector2 v; mOffsets.TryGetValue("_MainTex", out v); return v; } set { SetTextureOffset("_MainTex", value); } }

		/// <summary>
		/// This stub answers only from the colors and textures set on this material, unlike Unity,
		/// which asks whether the material's shader has the property.
		/// </summary>
		public bool HasProperty(string propertyName) { return mColors.ContainsKey(propertyName) || mTextures.ContainsKey(propertyName); }
		public Color GetColor(string propertyName) { Color c; mColors.TryGetValue(propertyName, out c); return c; }
		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }
		public Texture GetTexture(string propertyName) { Texture t; mTextures.TryGetValue(propertyName, out t); return t; }
		public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[propertyName] = offset; }
	}

	public partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }
	}

	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public partial class Renderer : Component
	{
		Material[] mShared = new Material[1];		// never changed in place: a clone of the object may share it

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return mShared.Length > 0 ? mShared[0] : null; }
			set { Material[] m = mShared.Length > 0 ? (Material[])mShared.Clone() : new Material[1]; m[0] = value; mShared = m; }
		}

		public Material[] sharedMaterials { get { return (Material[])mShared.Clone(); } set { mShared = value == null ? new Material[0] : (Material[])value.Clone(); } }

		// Like Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get { sharedMaterial = Own(sharedMaterial); return mShared[0]; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { Material[] m = new Material[mShared.Length]; for (int i = 0; i < m.Length; i++) m[i] = Own(mShared[i]); mShared = m; return (Material[])m.Clone(); }
			set { sharedMaterials = value; }
		}

		Material Own(Material m)
		{
			if (m != null && m.mOwner == this) return m;
			Material own = m == null ? new Material() : new Material(m);
			own.name = (m == null ? "Default-Diffuse" : m.name) + " (Instance)";
			own.mOwner = this;
			return own;
		}
	}

	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { }

	public partial class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public partial class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public partial class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public static partial class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static partial class StaticBatchingUtility
	{
		/// <summary>
		/// Combine does nothing in this stub, unlike Unity, which merges the given objects' meshes
		/// for static batching under the root.
		/// </summary>
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}
}
