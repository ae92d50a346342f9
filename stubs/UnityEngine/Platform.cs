// Stand-in for Unity's engine (UnityEngine), not the engine: time, screen, input, prefs, application,
// log and the web requests of the game. Time is simulated (1/60 s a frame), input is fed by the host,
// and there is no network here: WWW answers Facebook's picture urls from the Facebook stand-in only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1136;
		public static int height { get; internal set; } = 640;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		static bool down, up, held, nextDown, nextUp;
		static KeyCode key, nextKey;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetKeyDown(KeyCode code) { return key == code; }

		internal static void Feed(bool press, bool release, Vector3 position)
		{
			nextDown = press;
			nextUp = release;
			mousePosition = position;
		}

		internal static void FeedKey(KeyCode code) { nextKey = code; }

		internal static void BeginFrame()
		{
			down = nextDown;
			up = nextUp;
			held = down || (held && !up);
			key = nextKey;
			nextDown = nextUp = false;
			nextKey = KeyCode.None;
		}
	}

	// Kept in memory, and in the host's file when it names one.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		internal static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values));
		}

		internal static void Open(string path)
		{
			file = path;
			values = path != null && File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path))
				: new Dictionary<string, int>();
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void Quit() { StandIn.QuitRequested = true; }

		// No browser here: the url is printed.
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

		// The scene is swapped at the end of the frame.
		public static void LoadLevel(string name) { StandIn.levelToLoad = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate: the phone vibrates"); }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
		}
	}

	public class WWW
	{
		public string error { get; private set; }
		public Texture2D texture { get; private set; }

		public WWW(string url)
		{
			texture = Facebook.FacebookStandIn.Picture(url);
			if (texture == null) error = "Could not resolve host: no network here (" + url + ")";
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { data[fieldName] = contents; }
	}
}
