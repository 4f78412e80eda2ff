// Stand-in for the Unity engine's runtime services: Time, Debug, Application, SystemInfo, Screen,
// PlayerPrefs (a JSON file under the data folder), SceneManager and the IMGUI buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Time
	{
		public static float fixedStep = 1f / 60f;
		/// <summary>
		/// Every frame lasts the same fixed step scaled by timeScale, so frame timing never varies;
		/// Unity measures the real time since the last frame.
		/// </summary>
		public static float deltaTime => fixedStep * timeScale;
		public static float unscaledDeltaTime => fixedStep;
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += fixedStep; }
		internal static void Reset() { frameCount = 0; time = 0; unscaledTime = 0; timeScale = 1; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild => true;
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			if (Host.printLog) Console.WriteLine(line);
			Host.log?.Invoke(line);
		}
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
		public static void LogException(Exception e) => Write("Exception: ", e);
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c, float t) { }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		/// <summary>Host settings: the platform and network the app sees, and every URL it opened.</summary>
		public static RuntimePlatform platformValue = RuntimePlatform.Android;
		public static NetworkReachability reachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> openedURLs = new List<string>();

		static string dataPath;
		public static RuntimePlatform platform => platformValue;
		public static NetworkReachability internetReachability => reachabilityValue;
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } }
		/// <summary>
		/// The cache folder is the persistent data folder itself, not a separate folder as in
		/// Unity.
		/// </summary>
		public static string temporaryCachePath => persistentDataPath;
		/// <summary>
		/// Sits under the writable data folder; Unity's streaming assets folder is inside the app's
		/// own data and is read-only on most platforms.
		/// </summary>
		public static string streamingAssetsPath => Path.Combine(persistentDataPath, "StreamingAssets");
		public static string unityVersion => "5.6.0f3";
		public static string version => "1.0";
		public static bool isEditor => false;
		public static bool isMobilePlatform => platformValue == RuntimePlatform.Android || platformValue == RuntimePlatform.IPhonePlayer;
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		/// <summary>
		/// Records and logs the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("[OpenURL] " + url); }
		/// <summary>
		/// Only logs the function name; the arguments are ignored.
		/// </summary>
		public static void ExternalCall(string function, params object[] args) => Debug.Log("[ExternalCall] " + function);
		public static void Quit() { PlayerPrefs.Save(); Engine.quit = true; }
		public static void CaptureScreenshot(string filename) => Engine.endOfFrame.Add(() =>
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			// Writes the blank image, not the rendered screen.
			File.WriteAllBytes(path, Texture2D.BlankPng);
		});
		internal static void Reset(string path)
		{
			dataPath = path ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "modelviewer-data");
			openedURLs.Clear();
			platformValue = RuntimePlatform.Android;
			reachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		static Application() => Reset(null);
	}

	public static class SystemInfo
	{
		public static int graphicsMemorySize = 2048;
		public static int systemMemorySize = 4096;
		public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("DEVICE_ID") ?? "stand-in-device";
		public static string operatingSystem => Application.platform == RuntimePlatform.IPhonePlayer ? "iOS 11.0" : "Android OS 8.0.0 / API-26";
		public static string deviceModel => "Stand-in";
		public static string deviceName => "Stand-in";
		public static bool supportsGyroscope => false;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int widthValue = 1080, heightValue = 1920;
		public static int width => widthValue;
		public static int height => heightValue;
		public static float dpi => 400;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		static ScreenOrientation orient = ScreenOrientation.Portrait;
		public static ScreenOrientation orientation
		{
			get => orient;
			set
			{
				orient = value;
				bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				int lo = Math.Min(widthValue, heightValue), hi = Math.Max(widthValue, heightValue);
				if (value != ScreenOrientation.AutoRotation) { widthValue = landscape ? hi : lo; heightValue = landscape ? lo : hi; }
			}
		}
	}

	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints = new(); public Dictionary<string, float> floats = new(); public Dictionary<string, string> strings = new(); }
		static Store store;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Store S => store ??= File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
		internal static void Reload() => store = null;

		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static void DeleteAll() { store = new Store(); }
		public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(S));
		public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value; }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
	}

	/// <summary>
	/// The copy constructor copies nothing, not even fontSize; Unity's copies every setting of the
	/// other style.
	/// </summary>
	public class GUIStyle { public int fontSize; public GUIStyle() { } public GUIStyle(GUIStyle other) { } }
	public class GUISkin { public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(); }

	public class Event
	{
		/// <summary>
		/// One event object for the whole run, and nothing here resets used; Unity gives a new
		/// current event for each GUI event.
		/// </summary>
		public static Event current { get; } = new Event();
		public bool used { get; private set; }
		public void Use() => used = true;
	}

	/// <summary>IMGUI: a button reads as pressed when the host named its text, or its image's name, for this frame.</summary>
	public static class GUI
	{
		internal static string pressed;
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();
		public static bool Button(Rect r, string text) => pressed != null && pressed == text;
		public static bool Button(Rect r, string text, GUIStyle style) => Button(r, text);
		public static bool RepeatButton(Rect r, string text) => Button(r, text);
		public static bool RepeatButton(Rect r, string text, GUIStyle style) => Button(r, text);
		public static bool Button(Rect r, Texture image) => image != null && Button(r, image.name);
		public static bool RepeatButton(Rect r, Texture image) => Button(r, image);
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Box(Rect r, string text) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public string path { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded => true;
		public bool IsValid() => name != null;
		public GameObject[] GetRootGameObjects() => Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray();
	}

	public static class SceneManager
	{
		static Scene active;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCount => 1;
		public static Scene GetActiveScene() => active;
		public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
		public static void LoadScene(string name, LoadSceneMode mode) => LoadSceneAsync(name, mode);
		/// <summary>
		/// Loads a scene named "Scene" plus the index; Unity picks the scene at that index in the
		/// build settings.
		/// </summary>
		public static void LoadScene(int index) => LoadScene("Scene" + index);
		public static void LoadScene(int index, LoadSceneMode mode) => LoadScene("Scene" + index, mode);
		public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation { doneCheck = () => false };
			Engine.sceneLoads.Add((name, mode, op));
			return op;
		}
		public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync("Scene" + index);
		internal static void SetActive(string path)
		{
			active = new Scene { path = path, name = path.Split('/').Last(), buildIndex = 0 };
		}
		internal static void RaiseLoaded(LoadSceneMode mode) => sceneLoaded?.Invoke(active, mode);
		internal static void Reset() { active = new Scene { name = "Init", path = "Init" }; sceneLoaded = null; }
	}
}
