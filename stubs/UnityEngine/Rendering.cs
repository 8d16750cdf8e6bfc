// Stand-in for the Unity engine (not rebuilt): cameras project for real; renderers, materials,
// textures, particles, animation and audio hold their values; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, RGBA32, RGB24 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				Camera first = null;
				// With no camera tagged MainCamera, the first live camera is returned, where Unity
				// gives null, and enabled state is not checked.
				foreach (Camera c in Engine.Live<Camera>()) { if (c.tag == "MainCamera") return c; if (first == null) first = c; }
				return first;
			}
		}

		private float PixelWidth { get { return Screen.width * rect.width; } }
		private float PixelHeight { get { return Screen.height * rect.height; } }
		private float HalfHeightAt(float depth) { return orthographic ? orthographicSize : depth * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		/// <summary>Screen pixels from the bottom left, and z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half = HalfHeightAt(orthographic ? 1f : Mathf.Max(Mathf.Abs(local.z), 1e-6f));
			float aspect = PixelWidth / PixelHeight;
			float nx = local.x / (half * aspect), ny = local.y / half;
			return new Vector3(Screen.width * rect.x + (nx + 1f) * 0.5f * PixelWidth, Screen.height * rect.y + (ny + 1f) * 0.5f * PixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = HalfHeightAt(orthographic ? 1f : position.z);
			float aspect = PixelWidth / PixelHeight;
			float nx = (position.x - Screen.width * rect.x) / PixelWidth * 2f - 1f;
			float ny = (position.y - Screen.height * rect.y) / PixelHeight * 2f - 1f;
			Vector3 local = new Vector3(nx * half * aspect, ny * half, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 origin = orthographic ? near : transform.position;
			return new Ray(origin, orthographic ? transform.forward : near - origin);
		}
	}

	public class Shader : Object { }

	public class Material : Object
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { _colors[property] = value; }
		public Color GetColor(string property) { Color c; return _colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetTexture(string property, Texture value) { _textures[property] = value; }
		public void SetTextureOffset(string property, Vector2 offset) { _offsets[property] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material _material;
		/// <summary>
		/// The first read makes a new blank Material named after the object, whereas Unity copies
		/// the renderer's shared material.
		/// </summary>
		public Material material { get { return _material ?? (_material = new Material { name = name }); } set { _material = value; } }
		/// <summary>A unit box scaled and placed with the object, since no mesh is loaded.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class LineRenderer : Renderer
	{
		private readonly List<Vector3> _positions = new List<Vector3>();
		public bool useWorldSpace = true;
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { while (_positions.Count < count) _positions.Add(Vector3.zero); if (_positions.Count > count) _positions.RemoveRange(count, _positions.Count - count); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		private Color[] _pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
			this.format = format;
		}
		internal void Resize(int w, int h) { width = w; height = h; _pixels = new Color[w * h]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = color; }
		/// <summary>
		/// Apply does nothing in this stub, since no pixels are uploaded anywhere.
		/// </summary>
		public void Apply() { }
	}

	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.enableEmission; } set { system.enableEmission = value; } }
		}
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Color fogColor;
		public static float fogDensity;
	}

	/// <summary>Immediate-mode GUI: nothing is drawn here, so no button is ever pressed.</summary>
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextField(Rect position, string text, int maxLength) { return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class AnimationClip : Object
	{
		/// <summary>A blank clip: it has a length and no curves.</summary>
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	/// <summary>Legacy animation: plays named clips by advancing their time; no bones move.</summary>
	public class Animation : Behaviour, IEnumerable<AnimationState>
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		private readonly Queue<string> _queued = new Queue<string>();
		public bool animatePhysics;
		public WrapMode wrapMode;
		public bool isPlaying { get { foreach (AnimationState s in _states.Values) if (s.enabled) return true; return false; } }

		public void AddClip(AnimationClip clip, string newName) { _states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode }; }
		public AnimationState this[string name] { get { AnimationState s; return _states.TryGetValue(name, out s) ? s : null; } }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState other in _states.Values) other.enabled = false;
			_queued.Clear();
			s.time = 0f;
			s.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// fadeLength is ignored and the clip starts at once with no blend, unlike Unity, which
		/// fades the weights over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public AnimationState PlayQueued(string name)
		{
			if (!isPlaying) { Play(name); return this[name]; }
			_queued.Enqueue(name);
			return this[name];
		}

		private void Update()
		{
			foreach (AnimationState s in new List<AnimationState>(_states.Values))
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time < s.length) continue;
				// PingPong falls through to the stop branch below just as Once does, where Unity
				// plays PingPong back and forth; a stopped Once state also keeps its end time
				// instead of rewinding.
				if (mode == WrapMode.Loop) s.time %= s.length;
				else if (mode == WrapMode.ClampForever) s.time = s.length;
				else
				{
					s.enabled = false;
					if (_queued.Count > 0) Play(_queued.Dequeue());
				}
			}
		}

		public IEnumerator<AnimationState> GetEnumerator() { return _states.Values.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A blank clip: a name and a length, no samples.</summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Plays nothing: it keeps the clip, the volume and whether it is playing, for its length unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; time = 0f; }
		public void Stop() { isPlaying = false; }
		private void Update()
		{
			if (!isPlaying) return;
			time += Time.deltaTime * pitch;
			if (time >= clip.length) { if (loop) time %= clip.length; else isPlaying = false; }
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
