// Stand-in for the Unity engine: cameras, renderers, materials, shaders, textures, meshes and lights as plain state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, where Shader.Find returns null for a
		/// shader it cannot find. Code that tests the result for null never takes that branch
		/// against this stub.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		/// <summary>
		/// Global values are only kept in a static dictionary that no material in this stub reads.
		/// In Unity they reach every shader that uses the property.
		/// </summary>
		public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); renderQueue = source.renderQueue; name = source.name; }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return props.TryGetValue("_MainTex", out object v) ? v as Texture : null; } set { props["_MainTex"] = value; } }

		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return props.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return props.TryGetValue(name, out object v) && v is float f ? f : 0f; }
	}

	public class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public void SetFloat(string name, float value) { props[name] = value; }
		public void Clear() { props.Clear(); }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];

		// Flat quads facing the camera, as the scripts build them.
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool ownCopies;
		MaterialPropertyBlock block;

		public bool enabled { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public int sortingOrder { get; set; }
		/// <summary>
		/// A box of zero size at the transform's position, unlike Unity, whose bounds enclose the
		/// rendered mesh or sprite in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; ownCopies = false; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); ownCopies = false; } }

		// The first use of material/materials gives this renderer its own copies, as Unity does.
		public Material[] materials
		{
			get
			{
				if (!ownCopies) { shared = shared.Select(m => m == null ? null : new Material(m)).ToArray(); ownCopies = true; }
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); ownCopies = true; }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { shared = new[] { value }; ownCopies = true; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { block = new MaterialPropertyBlock(); foreach (var p in properties.props) block.props[p.Key] = p.Value; }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.Clear(); if (block != null) foreach (var p in block.props) dest.props[p.Key] = p.Value; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { return pixelRect.height == 0 ? 1f : pixelRect.width / pixelRect.height; } }

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] all = PlayerHost.FindAll(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();
				// Unity returns null when no enabled camera is tagged MainCamera. This stub falls
				// back to the first enabled camera of any tag, so code that expects null there
				// gets a camera instead.
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}

		// Half extents of the view at distance z in front of the camera.
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 half = HalfSize(v.z);
			return transform.position + transform.rotation * new Vector3((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 half = HalfSize(local.z);
			if (half.x == 0 || half.y == 0) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3((local.x / half.x + 1f) * 0.5f, (local.y / half.y + 1f) * 0.5f, local.z);
		}

		Vector3 ScreenToViewport(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewport(p)); }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewport(p);
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		/// <summary>
		/// Draws nothing here; in Unity this call draws a filled sphere among the Scene view's
		/// gizmos.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
