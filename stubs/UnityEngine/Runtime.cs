// Stand-in for the Unity engine: time, application, log, input, physics hits, preferences and the other statics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's static services headlessly: time advances by a fixed 0.02 s for each frame
	/// the host runs, input and ray hits come from steps the host queues, logs go to a host list
	/// and the console, and preferences and screenshots are files in a temporary folder.
	/// </summary>
	public static class Time
	{
		/// <summary>One frame is 0.02 s of simulated time.</summary>
		public const float FrameLength = 0.02f;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return FrameLength * timeScale; } }
		/// <summary>
		/// Counts frames only, so timeScale never slows it here, unlike Unity's time, which is
		/// scaled.
		/// </summary>
		public static float time { get { return frameCount * FrameLength; } }
		/// <summary>
		/// Simulated rather than wall-clock time in this stub: it always equals time, where Unity
		/// reads a real clock unaffected by timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return frameCount * FrameLength; } }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback, logCallbackThreaded;
		internal static List<string> levels = new List<string>();
		internal static string levelsFolder;
		internal static int pendingLevel = -1;
		internal static string persistentPath;

		/// <summary>
		/// Always Android in this stub, whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string streamingAssetsPath { get { return Path.Combine(Content.Root, "StreamingAssets"); } }
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					// Each run makes a new folder under the system temp path, so data saved in one
					// run is not found by the next; Unity's path stays the same between runs.
					persistentPath = Path.Combine(Path.GetTempPath(), "gartalin-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(persistentPath);
				}
				return persistentPath;
			}
		}
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= levels.Count || levels[index] == null)
			{
				Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = index;
		}
		public static void LoadLevel(string name)
		{
			int i = levels.IndexOf(name);
			if (i < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			pendingLevel = i;
		}

		/// <summary>At the end of a frame: the scene's objects end (but persistent ones) and the next scene is built.</summary>
		internal static void LoadPendingLevel()
		{
			if (pendingLevel < 0) return;
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject r in World.roots.ToList())
				if (!r.persistent) World.DestroyNow(r);
			View.BuildScene(Path.Combine(levelsFolder, index + "_" + levels[index] + ".prefab"));
			loadedLevel = index;
			loadedLevelName = levels[index];
			foreach (MonoBehaviour b in World.ActiveBehaviours().ToList()) World.Call(b, "OnLevelWasLoaded", index);
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened in this stub: the URL is only recorded for the host and logged.
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallbackThreaded = handler; }
		/// <summary>Nothing is rendered: the shot is a blank 1x1 PNG file under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
			Debug.Log("Application.CaptureScreenshot: " + path);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here, where Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = type + ": " + text;
			lock (EngineHost.Log) EngineHost.Log.Add(line);
			if (EngineHost.Echo) Console.WriteLine(line);
			string trace = type == LogType.Exception ? ((Exception)message).StackTrace ?? "" : "";
			// As in Unity, the plain callback hears only the main thread; the threaded one hears every thread.
			if (Application.logCallback != null && System.Threading.Thread.CurrentThread == EngineHost.MainThread) Application.logCallback(text, trace, type);
			if (Application.logCallbackThreaded != null) Application.logCallbackThreaded(text, trace, type);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get { return Time.deltaTime; } }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Input comes from the host: one pointer (mouse and finger 0) and keys.</summary>
	public static class Input
	{
		internal class Step { public Vector2 position; public bool down, up, held; public KeyCode key; public string hit; }
		internal static readonly Queue<Step> queue = new Queue<Step>();
		static Step current = new Step();
		static Vector2 lastPosition;
		internal static string hitName;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Reset() { queue.Clear(); current = new Step(); lastPosition = Vector2.zero; hitName = null; axes.Clear(); }
		internal static void BeginFrame()
		{
			lastPosition = current.position;
			current = queue.Count > 0 ? queue.Dequeue() : new Step { position = lastPosition };
			if (current.hit != null) hitName = current.hit;
			else if (!current.down && !current.up && !current.held) hitName = null;
		}

		public static Vector3 mousePosition { get { return current.position; } }
		/// <summary>
		/// Only button 0 is ever reported pressed in this stub, since the host supplies a single
		/// pointer.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && (current.held || current.down); }
		public static bool GetMouseButtonDown(int b) { return b == 0 && current.down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && current.up; }
		public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && current.key == k; }
		/// <summary>
		/// Always false in this stub, where Unity maps the key name to a key and reports its press.
		/// </summary>
		public static bool GetKeyDown(string k) { return false; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static int touchCount { get { return current.down || current.held || current.up ? 1 : 0; } }
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
		public static Touch GetTouch(int i)
		{
			return new Touch
			{
				position = current.position,
				deltaPosition = current.position - lastPosition,
				tapCount = 1,
				phase = current.down ? TouchPhase.Began : current.up ? TouchPhase.Ended : current.position != lastPosition ? TouchPhase.Moved : TouchPhase.Stationary
			};
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>No physics is simulated: a ray hits the collider that the host's tap names, while the tap lasts.</summary>
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			if (Input.hitName == null) return false;
			Collider c = World.AllObjects(false).Where(g => g.name == Input.hitName)
				.Select(g => g.GetComponent<Collider>()).FirstOrDefault(x => x != null && x.enabled && ((1 << x.gameObject.layer) & layerMask) != 0);
			if (c == null) return false;
			hit = new RaycastHit { collider = c, point = c.transform.position, normal = -ray.direction, distance = Vector3.Distance(ray.origin, c.transform.position) };
			return true;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(new Ray(origin, direction), out hit, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, -1); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, whatever the display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
	/// <summary>The device's activity indicator: only its state is kept.</summary>
	public static class Handheld
	{
		public static bool activityIndicatorShown { get; private set; }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { activityIndicatorShown = true; }
		public static void StopActivityIndicator() { activityIndicatorShown = false; }
	}

	/// <summary>Keeps, for this run, the versions of the URLs loaded through WWW.LoadFromCacheOrDownload.</summary>
	public static class Caching
	{
		internal static readonly HashSet<string> cached = new HashSet<string>();
		public static bool ready { get { return true; } }
		/// <summary>
		/// The setter ignores its value, so caching always stays on here.
		/// </summary>
		public static bool enabled { get { return true; } set { } }
		public static bool IsVersionCached(string url, int version) { return cached.Contains(url + "#" + version); }
		public static bool CleanCache() { cached.Clear(); return true; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; } = true;
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static Material skybox { get; set; }
	}

	/// <summary>Preferences in a file under persistentDataPath: one "key\ttype\tvalue" a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string l in File.ReadAllLines(FilePath))
						{
							string[] p = l.Split(new[] { '\t' }, 2);
							if (p.Length == 2) values[p[0]] = p[1];
						}
				}
				return values;
			}
		}
		/// <summary>
		/// Every change is written to the file at once in this stub; Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, string v) { Values[key] = v; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		public static void SetInt(string key, int v) { Set(key, v.ToString()); }
		public static void SetFloat(string key, float v) { Set(key, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string v) { Set(key, (v ?? "").Replace("\n", "\\n")); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { int r; return int.TryParse(Get(key), out r) ? r : def; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float def) { float r; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : def; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { string v = Get(key); return v == null ? def : v.Replace("\\n", "\n"); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value)); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
}
