// Stand-ins for UnityEngine's static services: Time, Input (fed by the example's typed input),
// Application (paths, version, OpenURL, Quit, CaptureScreenshot), Screen (640 x 1136 at 320 dpi),
// Debug, SystemInfo and LayerMask (layer names set by the example).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
		internal static void Reset() { deltaTime = 0; time = 0; }
	}

	public enum KeyCode { None, Escape, M, P, R }

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

		// The example's input: a key that is down for the next frame, and the pointer's state.
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SimulatePointer(Vector3 position, int button, bool? down)
		{
			mousePosition = position;
			if (down == true) buttonsDown.Add(button);
		}
		internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); }
	}

	public static class Application
	{
		static string dataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle-game");

		// Settable so that a run or a test keeps its files where it chooses.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string version { get; set; } = "";

		/// <summary>
		/// Only reported here, where Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Engine.Report("[url] " + url); }
		public static void Quit() { Engine.Report("[app] quit"); Engine.Quit(); }

		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			Engine.Report("[screenshot] " + path);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;
		/// <summary>
		/// Fixed here, where Unity reports the device's actual dpi.
		/// </summary>
		public static float dpi { get { return 320f; } }
		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which applies it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here, where Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Engine.Out.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Engine.Out.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Engine.Out.WriteLine("[error] " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		// The example names the project's layers, as the project settings would.
		public static void Define(int layer, string name) { layers[name] = layer; }
		public static int NameToLayer(string layerName)
		{
			int builtIn = Array.IndexOf(names, layerName);
			if (builtIn >= 0) return builtIn;
			return layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}
	}
}
