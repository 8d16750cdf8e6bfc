// Stand-in for the Unity engine (not rebuilt): resources read from a folder, PlayerPrefs in a
// file, JsonUtility and WWW handed on to System.Text.Json and HttpClient, editor attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string _text;
		public TextAsset(string text) { _text = text; }
		public string text { get { return _text; } }
		public override string ToString() { return _text; }
	}

	/// <summary>
	/// Loads from the resources folder: a text file as a TextAsset; a prefab from its placeholder
	/// file (one line a part: its path, "." for the root, then its engine or NGUI component types), else a blank
	/// GameObject named after the last part of the path; textures and clips as blank ones.
	/// </summary>
	public static class Resources
	{
		public static string path = Path.Combine(AppContext.BaseDirectory, "Resources");
		private static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".bytes" };
		private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		public static T Load<T>(string assetPath) where T : Object { return Load(assetPath, typeof(T)) as T; }
		public static Object Load(string assetPath) { return Load(assetPath, typeof(Object)); }
		public static Object Load(string assetPath, Type type)
		{
			string key = path + "|" + assetPath + "|" + type.Name;
			Object asset;
			if (_cache.TryGetValue(key, out asset) && asset != null) return asset;
			asset = Create(assetPath, type);
			if (asset != null) { asset.name = assetPath.Substring(assetPath.LastIndexOf('/') + 1); _cache[key] = asset; }
			return asset;
		}

		private static Object Create(string assetPath, Type type)
		{
			string file = Path.Combine(path, assetPath);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in TextExtensions)
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext));
			if (type == typeof(GameObject)) return BuildPrefab(file + ".prefab");
			// Any texture path gives a blank 2 by 2 texture, even with no file behind it, where
			// Unity returns null for a missing asset.
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2);
			if (type == typeof(AudioClip)) return new AudioClip();
			if (type == typeof(AnimationClip)) return new AnimationClip();
			return null;
		}

		private static GameObject BuildPrefab(string file)
		{
			Engine.creatingAsset = true;
			try
			{
				GameObject root = new GameObject();
				// A missing placeholder file still yields an empty object, where Unity's
				// Resources.Load gives null.
				if (!File.Exists(file)) return root;
				foreach (string raw in File.ReadAllLines(file))
				{
					string[] parts = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
					Transform t = root.transform;
					if (parts[0] != ".")
					{
						foreach (string name in parts[0].Split('/'))
						{
							Transform next = t.Find(name);
							if (next == null) { next = new GameObject(name).transform; next.SetParent(t, false); }
							t = next;
						}
					}
					for (int i = 1; i < parts.Length; i++)
					{
						Type c = Type.GetType("UnityEngine." + parts[i]) ?? Type.GetType(parts[i]);
						if (c == null) Debug.LogError("Prefab " + file + ": unknown component " + parts[i]);
						else t.gameObject.AddComponent(c);
					}
				}
				return root;
			}
			finally { Engine.creatingAsset = false; }
		}
	}

	/// <summary>Keys and values kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;
		private static string _loadedFrom;
		private static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null || _loadedFrom != File_)
				{
					_loadedFrom = File_;
					_values = File.Exists(_loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_loadedFrom))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Values are stored as strings, so an int is parsed from a number saved with SetString
		/// too, whereas Unity returns the default for a key of another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(File_, JsonSerializer.Serialize(Values));
		}
	}

	public static class JsonUtility
	{
		/// <summary>
		/// System.Text.Json also writes public properties and skips private fields marked
		/// SerializeField, unlike Unity's JsonUtility.
		/// </summary>
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
		private static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
		public static string ToJson(object obj, bool prettyPrint) { return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Options); }
	}

	/// <summary>
	/// A real HTTP request with HttpClient to an address on this machine; any other address fails at
	/// once, as offline. The engine lets a pending request finish before the next frame's clock moves.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<WWW> pending = new List<WWW>();
		private readonly Task<byte[]> _task;
		private string _error;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !(uri.IsLoopback))
			{
				_error = "Cannot resolve destination host";
				return;
			}
			_task = postData == null ? Client.GetByteArrayAsync(uri) : Post(uri, postData);
			pending.Add(this);
		}

		private static async Task<byte[]> Post(Uri uri, byte[] data)
		{
			HttpResponseMessage response = await Client.PostAsync(uri, new ByteArrayContent(data));
			return await response.Content.ReadAsByteArrayAsync();
		}

		public bool isDone { get { return _task == null || _task.IsCompleted; } }
		public string error
		{
			get
			{
				if (_error == null && _task != null && _task.IsFaulted) _error = _task.Exception.GetBaseException().Message;
				return _error;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? _task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// The texture is resized to 8 by 8 and keeps blank pixels; the downloaded image is not
		/// decoded as in Unity.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D texture) { texture.Resize(8, 8); }
		public void Dispose() { }

		/// <summary>Waits, in real time and bounded, for the requests already in flight.</summary>
		internal static void SettlePending()
		{
			foreach (WWW w in pending.ToArray())
			{
				try { w._task.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { }
				pending.Remove(w);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
