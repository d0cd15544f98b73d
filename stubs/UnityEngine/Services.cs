// Stand-in for the engine's services (UnityEngine): Time, Input fed by the start, Screen, Application, SystemInfo,
// PlayerPrefs kept in a file, Resources from the project's Resources folder, Debug printing, Physics settings, WWW doing real requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
		internal static void reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
		internal static void advance()
		{
			// Each frame advances time by a fixed step of fixedDeltaTime times timeScale, and
			// realtimeSinceStartup by the unscaled step. Unity measures both from the real clock
			// instead.
			deltaTime = fixedDeltaTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += fixedDeltaTime;
			frameCount++;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}
	public enum KeyCode { None = 0, Escape = 27, F = 102, F5 = 286, Menu = 319 }

	public static class Input
	{
		static List<Touch> touch_list = new List<Touch>();
		static HashSet<KeyCode> keys_down = new HashSet<KeyCode>(), keys_up = new HashSet<KeyCode>();
		static bool mouse_held, mouse_down, mouse_up;
		public static Vector3 mousePosition;
		internal static void reset() { touch_list.Clear(); keys_down.Clear(); keys_up.Clear(); mouse_held = mouse_down = mouse_up = false; }
		public static int touchCount { get { return touch_list.Count; } }
		public static Touch[] touches { get { return touch_list.ToArray(); } }
		public static Touch GetTouch(int i) { return touch_list[i]; }
		/// <summary>
		/// Only button 0 is fed here, so buttons 1 and 2, which Unity reports, are always false.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && mouse_held; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && mouse_down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && mouse_up; }
		public static bool GetKeyDown(KeyCode k) { return keys_down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return keys_up.Contains(k); }

		// The start's side: one finger (and the mouse that the device emulates with it) for the next frame.
		public static void set_touch(TouchPhase phase, Vector2 pos)
		{
			Vector2 last = touch_list.Count > 0 ? touch_list[0].position : pos;
			touch_list.Clear();
			touch_list.Add(new Touch { fingerId = 0, position = pos, deltaPosition = pos - last, phase = phase, tapCount = 1 });
			mousePosition = pos;
			mouse_down = phase == TouchPhase.Began;
			mouse_up = phase == TouchPhase.Ended;
			mouse_held = phase != TouchPhase.Ended;
		}
		public static void press_key(KeyCode k) { keys_down.Add(k); keys_up.Add(k); }
		internal static void end_frame()
		{
			keys_down.Clear(); keys_up.Clear(); mouse_down = mouse_up = false;
			for (int i = touch_list.Count - 1; i >= 0; i--)
			{
				Touch t = touch_list[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touch_list.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
				touch_list[i] = t;
			}
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static class Screen
	{
		/// <summary>
		/// These are fixed 640 by 960 values held in writable fields, whereas Unity reports the
		/// device's display.
		/// </summary>
		public static int width = 640, height = 960, sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// This is always Android, whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName = "";
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only ten language codes are recognised here. Any other, such as nl, gives
				// Unknown, where Unity would report Dutch.
				switch (Device.language.Split('_', '-')[0])
				{
					case "en": return SystemLanguage.English; case "ru": return SystemLanguage.Russian;
					case "fr": return SystemLanguage.French; case "it": return SystemLanguage.Italian;
					case "de": return SystemLanguage.German; case "es": return SystemLanguage.Spanish;
					case "ja": return SystemLanguage.Japanese; case "zh": return SystemLanguage.Chinese;
					case "ko": return SystemLanguage.Korean; case "pt": return SystemLanguage.Portuguese;
					default: return SystemLanguage.Unknown;
				}
			}
		}
		public static string persistentDataPath { get { return Host.folder("files"); } }
		public static string temporaryCachePath { get { return Host.folder("cache"); } }
		public static string streamingAssetsPath { get { return Host.folder("streaming"); } }
		public static void LoadLevel(string name) { Host.level_to_load = name; }
		public static void Quit() { Console.WriteLine("Application.Quit"); Host.quit = true; }
		/// <summary>
		/// This only prints the address, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Device.id; } }
		public static string graphicsDeviceName { get { return "stand-in renderer"; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file { get { return Path.Combine(Host.folder("prefs"), "playerprefs.txt"); } }
		internal static void reset() { values = null; }
		static Dictionary<string, string> all()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string l in File.ReadAllLines(file))
				{
					int i = l.IndexOf('\t');
					if (i > 0) values[Uri.UnescapeDataString(l.Substring(0, i))] = Uri.UnescapeDataString(l.Substring(i + 1));
				}
			return values;
		}
		/// <summary>
		/// Every set or delete rewrites the whole file at once, whereas Unity keeps changes in
		/// memory until Save or quit.
		/// </summary>
		static void set(string k, string v) { all()[k] = v; Save(); }
		public static void SetInt(string k, int v) { set(k, v.ToString()); }
		public static void SetFloat(string k, float v) { set(k, v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string k, string v) { set(k, v); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { string v; int r; return all().TryGetValue(k, out v) && int.TryParse(v, out r) ? r : d; }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { string v; return all().TryGetValue(k, out v) ? v : d; }
		public static void DeleteKey(string k) { all().Remove(k); Save(); }
		public static void Save() { File.WriteAllLines(file, all().Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value))); }
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.load(path, typeof(Object)); }
		public static Object Load(string path, Type type) { Object o = Host.load(path, type); return type.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// The body is empty, so nothing is released, and unlike Unity no AsyncOperation is
		/// returned.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogError(object m) { Console.WriteLine("Error: " + m); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		/// <summary>
		/// Nothing is drawn, whereas Unity shows these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] data, string file) { AddBinaryData(name, data, file, "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string file, string mime) { files.Add(Tuple.Create(name, data, file, mime)); }
	}

	// A real HTTP request, done when the answer (or the failure) is in.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		Task task;
		public string url, error;
		public byte[] bytes = new byte[0];
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r;
					if (form == null) r = await client.GetAsync(url);
					else if (form.files.Count == 0) r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					else
					{
						MultipartFormDataContent m = new MultipartFormDataContent();
						foreach (var f in form.fields) m.Add(new StringContent(f.Value), f.Key);
						foreach (var f in form.files) m.Add(new ByteArrayContent(f.Item2), f.Item1, f.Item3);
						r = await client.PostAsync(url, m);
					}
					bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
			});
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(bytes) : ""; } }
		/// <summary>
		/// The version is ignored and nothing is cached, so each call starts a fresh download.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public void Dispose() { bytes = new byte[0]; }
	}
}
