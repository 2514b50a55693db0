// Stand-in for the Unity engine's static services (namespace UnityEngine): time, input, the player's
// platform, scene loading, resources, PlayerPrefs (in memory), the log and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Host.now; } }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// The host sets what holds for the next frame; it is cleared after that frame.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static readonly HashSet<int> mouseButtons = new HashSet<int> ();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static Touch[] touches = new Touch[0];

		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
		public static bool GetMouseButton (int button) { return mouseButtons.Contains (button); }
		public static float GetAxis (string axisName) { return axes.TryGetValue (axisName, out float value) ? value : 0; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }

		internal static void Clear ()
		{
			keys.Clear ();
			mouseButtons.Clear ();
			axes.Clear ();
			touches = new Touch[0];
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel (string name) { Host.LoadScene (-1, name); }
		public static void LoadLevel (int index) { Host.LoadScene (index, null); }

		/// <summary>
		/// Prints and records the URL for the tests, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
			Host.OpenedUrl = url;
		}
	}

	public static class Resources
	{
		public static Object Load (string path) { return Host.resources.TryGetValue (path, out GameObject asset) ? asset : null; }

		public static Object Load (string path, Type systemTypeInstance)
		{
			GameObject asset = Load (path) as GameObject;
			return asset == null || systemTypeInstance == typeof (GameObject) ? asset : asset.components.FirstOrDefault (systemTypeInstance.IsInstanceOfType);
		}

		/// <summary>
		/// Only counts calls, while Unity frees assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets () { Host.UnloadedAssets++; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { return prefs.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static string GetString (string key, string defaultValue = "") { return prefs.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class GUI
	{
		public static void Box (Rect position, string text) { Host.GuiBoxes.Add (text); }
		/// <summary>
		/// Nothing is drawn; a click is true only when Host's clicked text equals this button's
		/// text.
		/// </summary>
		public static bool Button (Rect position, string text) { return Host.clickedButton == text; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = Environment.OSVersion.ToString ();
	}
}
