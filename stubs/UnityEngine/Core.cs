// Stand-in for Unity's Time, Input, Screen, Application, Debug and PlayerPrefs.
// Input is set by the host; PlayerPrefs are kept in a small file that the host names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeSinceLevelLoad;
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
		internal static void Reset() { time = deltaTime = timeSinceLevelLoad = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), released = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// Typed text for one frame; the host sets it.
		public static string inputString = "";

		public static bool GetButton(string name) => name != null && held.Contains(name);
		public static bool GetButtonUp(string name) => name != null && released.Contains(name);
		/// <summary>
		/// An axis or button name that is not set gives 0 or false in this stub, unlike Unity,
		/// which throws for a name not set up.
		/// </summary>
		public static float GetAxis(string name) => name != null && axes.TryGetValue(name, out var v) ? v : 0;
		public static bool anyKey => held.Count > 0 || inputString.Length > 0;

		// The host's side: a button pressed or let go, an axis moved.
		public static void SetButton(string name, bool down)
		{
			if (down) held.Add(name);
			else if (held.Remove(name)) released.Add(name);
		}
		public static void SetAxis(string name, float value) => axes[name] = value;

		internal static void EndFrame() { released.Clear(); inputString = ""; }
		internal static void Reset() { held.Clear(); released.Clear(); axes.Clear(); inputString = ""; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, OSXWebPlayer, WindowsWebPlayer }

	public static class Application
	{
		/// <summary>
		/// This stub gives a fixed value, unlike Unity, which gives the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		public static void Quit() => Engine.QuitRequested = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public static class PlayerPrefs
	{
		// Where the preferences are kept; the host sets it.
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> Read() =>
			File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		static void Write(string key, string value)
		{
			var prefs = Read();
			// Tabs and line breaks become spaces, so GetString can give back a string other than
			// the one set, unlike Unity, which keeps the value as given.
			prefs[key] = value.Replace('\t', ' ').Replace('\n', ' ');
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static string GetString(string key) => Read().TryGetValue(key, out var v) ? v : "";
		public static void SetString(string key, string value) => Write(key, value);
		public static float GetFloat(string key) =>
			Read().TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
		public static void SetFloat(string key, float value) => Write(key, value.ToString("R", CultureInfo.InvariantCulture));
	}
}
