// Plain stand-in for Unity's input, time, screen, application and debug classes; the host sets the
// input and the screen (see Host.cs). Unity does not exist on this machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Vector3 accel;
		public static Vector3 acceleration { get { return accel; } }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
	}

	public static class Time
	{
		internal const float step = 1f / 60;
		public static float timeScale = 1;
		public static float deltaTime { get { return step * timeScale; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static bool fullScreen = true;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		internal static int? levelToLoad;
		public static void LoadLevel(int i) { levelToLoad = i; }
		public static void Quit() { Host.quit = true; }
		// The phone's browser opens url: the host keeps it and prints it.
		public static void OpenURL(string url) { Host.urls.Add(url); Console.WriteLine("[open] " + url); }
	}

	public static class Debug
	{
		public static void Log(object o) { Console.Error.WriteLine(o); }
		public static void LogWarning(object o) { Console.Error.WriteLine(o); }
	}
}
