// Stand-in for the Unity engine (not Unity's code): time, input fed by the host, screen,
// application, saved preferences and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Time, input and screen values are set by the host or fixed, so nothing here reads a real
	/// clock, device or mouse.
	/// </summary>
	public static class Time
	{
		internal static float sDeltaTime;
		internal static float sTime;
		internal static int sFrameCount;
		public static float deltaTime { get { return sDeltaTime; } }
		public static float time { get { return sTime; } }
		public static int frameCount { get { return sFrameCount; } }
		public static float timeScale = 1.0f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Menu }

	public static class Input
	{
		static Touch[] sTouches = new Touch[0];
		static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		static Dictionary<string, float> sAxes = new Dictionary<string, float>();
		public static Vector3 acceleration;

		// --- what the host feeds, for the next frame ---
		public static void SetTouches(params Touch[] touches) { sTouches = touches; }
		/// <summary>
		/// A pressed key counts for GetKey only until EndFrame clears it, unlike Unity, where
		/// GetKey stays true while the key is held.
		/// </summary>
		public static void PressKey(KeyCode key) { sKeys.Add(key); sKeysDown.Add(key); }
		public static void SetAxis(string axisName, float value) { sAxes[axisName] = value; }

		internal static void EndFrame()
		{
			sTouches = new Touch[0];
			sKeys.Clear();
			sKeysDown.Clear();
		}

		public static int touchCount { get { return sTouches.Length; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		/// <summary>
		/// No mouse exists here: buttons always read false and the position zero, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static float GetAxis(string axisName) { return sAxes.TryGetValue(axisName, out float v) ? v : 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Starts at 480 by 800 and changes only through SetResolution, unlike Unity, which reports
		/// the actual display.
		/// </summary>
		static int sWidth = 480, sHeight = 800;
		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }
		public static void SetResolution(int width, int height, bool fullscreen) { sWidth = width; sHeight = height; }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// Always Android, whatever machine runs the program.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { Engine.Quit(); }
	}

	// Kept in memory; Save writes them to a file in Engine.PrefsFolder, read back on the next start.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;
		const string FILE = "PlayerPrefs.txt";

		static Dictionary<string, object> Values()
		{
			if (sValues != null) return sValues;
			sValues = new Dictionary<string, object>();
			string path = Path.Combine(Engine.PrefsFolder, FILE);
			if (!File.Exists(path)) return sValues;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				if (p[0] == "i") sValues[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[0] == "f") sValues[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else sValues[p[1]] = p[2];
			}
			return sValues;
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void DeleteAll() { Values().Clear(); }
		public static void SetInt(string key, int value) { Values()[key] = value; }
		public static void SetFloat(string key, float value) { Values()[key] = value; }
		public static void SetString(string key, string value) { Values()[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Values().TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return Values().TryGetValue(key, out object v) && v is string s ? s : ""; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Values())
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				lines.Add(type + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(Engine.PrefsFolder);
			File.WriteAllLines(Path.Combine(Engine.PrefsFolder, FILE), lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	// There is no Java here: each call is written to the log and nothing is delivered back.
	public class AndroidJavaObject
	{
		protected string mClassName;
		public AndroidJavaObject(string className) { mClassName = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + mClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
