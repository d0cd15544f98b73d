// Stand-in for the engine's components (UnityEngine): renderers, materials, meshes, textures, text, cameras, trails,
// particles, audio, colliders and joints are plain holders that keep what is set on them and draw or play nothing.
// A Rigidbody that is not kinematic gains gravity and its forces, and moves by its velocity, each fixed step.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, while Unity's Shader.Find gives null for a
		/// shader it does not have.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		Color[] pixel_store;
		Color[] pixels { get { return pixel_store ?? (pixel_store = new Color[width * height]); } set { pixel_store = value; } }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// A blank image of the size that a PNG file's header gives.
		internal Texture2D(string file)
		{
			byte[] h = new byte[24];
			using (FileStream f = File.OpenRead(file)) f.Read(h, 0, 24);
			width = h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19];
			height = h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23];
		}
		/// <summary>
		/// Coordinates outside the image are always clamped in this stub, while Unity clamps or
		/// repeats them according to the texture's wrap mode, which defaults to repeat.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] c) { pixels = (Color[])c.Clone(); }
		public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] c) { pixels = Array.ConvertAll(c, p => (Color)p); }
		public bool Resize(int w, int h, TextureFormat f, bool mipmap) { width = w; height = h; pixels = null; return true; }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material m) { shader = m.shader; color = m.color; mainTextureScale = m.mainTextureScale; mainTextureOffset = m.mainTextureOffset; textures = new Dictionary<string, Texture>(m.textures); name = m.name; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
	}

	public class Renderer : Component
	{
		Material shared;
		bool own;
		public bool enabled = true, castShadows, receiveShadows;
		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		public Material material
		{
			get { if (!own && shared != null) { shared = new Material(shared); own = true; } return shared; }
			set { shared = value; own = true; }
		}
		/// <summary>
		/// Only one material is kept: the getter gives a single element and the setter keeps only
		/// the first, while Unity's materials holds every slot.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		internal void cloned() { own = false; }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time, startWidth, endWidth; }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = normals = new Vector3[0]; uv = uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds() { }
		// The box around the vertices, as the engine keeps it when vertices are set.
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds();
				Vector3 lo = vertices[0], hi = vertices[0];
				foreach (Vector3 v in vertices) { lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z)); hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z)); }
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}
	public class MeshFilter : Component
	{
		Mesh shared;
		bool own;
		public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }
		public Mesh mesh
		{
			get
			{
				if (shared == null) { shared = new Mesh(); own = true; }
				else if (!own) { Mesh m = new Mesh { vertices = (Vector3[])shared.vertices.Clone(), uv = (Vector2[])shared.uv.Clone(), colors = (Color[])shared.colors.Clone(), triangles = (int[])shared.triangles.Clone(), normals = (Vector3[])shared.normals.Clone() }; shared = m; own = true; }
				return shared;
			}
			set { shared = value; own = true; }
		}
		internal void cloned() { own = false; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Font : Object { public Material material = new Material(Shader.Find("GUI/Text Shader")); }
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public float characterSize = 1;
		public TextAnchor anchor;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { foreach (GameObject g in Host.objects) if (g.tag == "MainCamera" && g.activeInHierarchy) return g.GetComponent<Camera>(); return null; } }
		public bool orthographic = true;
		public float orthographicSize = 5, depth;
		public int cullingMask = -1;
		// Orthographic projection: the screen's height spans twice orthographicSize around the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			// The orthographic flag is not read, so every camera projects as orthographic here,
			// while Unity applies a perspective projection when orthographic is false.
			float u = 2f * orthographicSize / Screen.height;
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / u + Screen.width / 2f, l.y / u + Screen.height / 2f, l.z);
		}
	}

	public class ParticleSystem : Component
	{
		public struct Particle { public Vector3 position, velocity; public float lifetime, startLifetime, size; public Color32 color; }
		List<Particle> particles = new List<Particle>();
		public bool loop = true, playOnAwake = true, isPlaying;
		public float emissionRate, startSpeed, startSize, startLifetime = 5, duration = 5;
		public Color startColor = Color.white;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Particles here never move, age or die, and Play emits none, while Unity's particle
		/// system simulates its particles and emits them over time.
		/// </summary>
		public void Emit(int n) { for (int i = 0; i < n; i++) particles.Add(new Particle { position = transform.position, lifetime = startLifetime, startLifetime = startLifetime, size = startSize, color = startColor }); }
		public int GetParticles(Particle[] a) { int n = Math.Min(a.Length, particles.Count); particles.CopyTo(0, a, 0, n); return n; }
		public void SetParticles(Particle[] a, int n) { particles = new List<Particle>(a).GetRange(0, n); }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, time;
		public bool loop, playOnAwake = true, isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop or Pause because no clip plays, while in Unity it turns
		/// false when a clip that does not loop reaches its end.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Collider : Component { public bool isTrigger, enabled = true; }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }

	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		public bool isKinematic, useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;
		Vector3 force;
		public void AddForce(Vector3 f) { force += f / mass; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Constraints and joints are not read here, so a body set to FreezePositionZ or held by a
		/// joint still moves freely, unlike in Unity.
		/// </summary>
		internal void step(float dt)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			velocity += ((useGravity ? Physics.gravity : Vector3.zero) + force) * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			force = Vector3.zero;
			transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0) transform.rotation = Quaternion.Euler(angularVelocity * Mathf.Rad2Deg * dt) * transform.rotation;
		}
	}

	public enum ConfigurableJointMotion { Locked, Limited, Free }
	public struct SoftJointLimit { public float limit; }
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, axis = Vector3.right;
	}
	public class HingeJoint : Joint { }
	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularYMotion, angularZMotion;
		public SoftJointLimit linearLimit;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
	}
	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect uv) { }
	}
}
