// Stand-in for the Unity engine (UnityEngine): Time, Input and location, Screen, Application, PlayerPrefs, Debug, WWW, WWWForm, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static double s_Time;
		public static float deltaTime { get; internal set; }
		public static float time { get => (float)s_Time; internal set => s_Time = value; }
		/// <summary>
		/// This is the same simulated clock as time, unlike Unity, where it is real wall-clock time
		/// that keeps running while the game is paused.
		/// </summary>
		public static float realtimeSinceStartup => (float)s_Time;
		internal static void Advance(float dt) { deltaTime = dt; s_Time += dt; }
	}

	public static class Input
	{
		public static LocationService location { get; } = new LocationService();
		/// <summary>
		/// Always false here, unlike Unity, which reports a key that went down this frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => false;
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude { get; internal set; }
		public float longitude { get; internal set; }
	}

	// The device: until the host has given it a fix (SetPosition), a started service keeps looking
	// for one, as a phone without a fix does.
	public class LocationService
	{
		LocationInfo m_Data;
		bool m_HasFix;
		/// <summary>
		/// Always true, unlike Unity, which reflects whether the user has turned on location for
		/// the app.
		/// </summary>
		public bool isEnabledByUser => true;
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData => m_Data;
		public void Start() => status = m_HasFix ? LocationServiceStatus.Running : LocationServiceStatus.Initializing;
		public void Stop() => status = LocationServiceStatus.Stopped;
		public void SetPosition(float latitude, float longitude)
		{
			m_Data.latitude = latitude;
			m_Data.longitude = longitude;
			m_HasFix = true;
			if (status == LocationServiceStatus.Initializing) status = LocationServiceStatus.Running;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640×1136, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width => 640;
		public static int height => 1136;
	}

	public static class Application
	{
		static string s_PersistentDataPath;
		public static string persistentDataPath
		{
			get { if (s_PersistentDataPath == null) persistentDataPath = "save"; return s_PersistentDataPath; }
			set => Directory.CreateDirectory(s_PersistentDataPath = Path.GetFullPath(value));
		}
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		/// <summary>
		/// Only prints the URL to standard output, unlike Unity, which opens it in the browser or
		/// another app.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void LoadLevelAdditive(string name) => Engine.LoadScene(name);
	}

	public static class PlayerPrefs
	{
		internal static string s_LoadedFrom;
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_LoadedFrom == Application.persistentDataPath) return s_Values;
				s_LoadedFrom = Application.persistentDataPath;
				s_Values = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (var p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
					{
						var v = p.Value.EnumerateObject().First();
						s_Values[p.Name] = v.Name == "int" ? v.Value.GetInt32() : v.Name == "float" ? v.Value.GetSingle() : (object)v.Value.GetString();
					}
				return s_Values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static void DeleteAll() => Values.Clear();

		public static void Save()
		{
			var values = Values;
			Directory.CreateDirectory(Application.persistentDataPath);
			var json = new Dictionary<string, Dictionary<string, object>>();
			foreach (var p in values)
				json[p.Key] = new Dictionary<string, object> { [p.Value is int ? "int" : p.Value is float ? "float" : "string"] = p.Value };
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(json, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message)
		{
			Frame.Errors.Add(message?.ToString());
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public IReadOnlyList<KeyValuePair<string, string>> fields => m_Fields;
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
	}

	public sealed class WWW : IDisposable
	{
		static readonly Dictionary<string, Func<string, WWWForm, byte[]>> s_Hosts = new Dictionary<string, Func<string, WWWForm, byte[]>>(StringComparer.OrdinalIgnoreCase);
		readonly WWWForm m_Form;
		byte[] m_Bytes;
		string m_Error;
		bool m_Done;
		Texture2D m_Texture;

		public static void RegisterHost(string host, Func<string, WWWForm, byte[]> server) => s_Hosts[host] = server;
		public static string EscapeURL(string s, Encoding e) => System.Web.HttpUtility.UrlEncode(s, e);

		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) { this.url = url; m_Form = form; }

		public string url { get; }
		/// <summary>
		/// The request runs synchronously on first access and isDone is then always true, unlike
		/// Unity's WWW, which downloads in the background and stays false until it finishes.
		/// </summary>
		public bool isDone { get { Run(); return true; } }
		public string error { get { Run(); return m_Error; } }
		public byte[] bytes { get { Run(); return m_Bytes ?? new byte[0]; } }
		public string text => Encoding.UTF8.GetString(bytes);
		public int bytesDownloaded => bytes.Length;
		public Texture2D texture
		{
			get
			{
				// Named after the file it came from, as a loaded resource is.
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2, TextureFormat.ARGB32, false) { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]) }; m_Texture.LoadImage(bytes); }
				return m_Texture;
			}
		}
		public void Dispose() { }

		internal void Run()
		{
			if (m_Done) return;
			m_Done = true;
			try
			{
				if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) m_Error = "Malformed URL";
				else if (uri.IsFile) m_Bytes = System.IO.File.ReadAllBytes(uri.LocalPath);
				else if (!s_Hosts.TryGetValue(uri.Host, out var server)) m_Error = "Could not resolve host";
				else if ((m_Bytes = server(url, m_Form)) == null) m_Error = "500 Internal Server Error";
			}
			catch (Exception ex) { m_Error = ex.Message; m_Bytes = null; }
		}
	}

	// The Android bridge stands for a device on which no other app is installed: the package manager
	// finds no launch intent for any package.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className) { }
		public T Call<T>(string methodName, params object[] args) => methodName == "getLaunchIntentForPackage" ? default : (T)(object)new AndroidJavaObject(methodName);
		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
