// Stand-in for Unity's runtime services (UnityEngine): time, screen, input, application and
// scene loading, PlayerPrefs in a file, Debug to the console, audio and GUI that keep their
// values, and WWW over real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine.Events
{
	/// <summary>
	/// Most of the state is static, with internal setters for time, screen size and the pointer so
	/// that code outside these classes can drive them. LoadLevel only queues a scene name.
	/// </summary>
	public delegate void UnityAction();
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition) { if (!condition) throw new Exception("Assertion failed"); }
	}
}

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at a sixtieth of a second however long a frame takes. realtimeSinceStartup is game
		/// time, not wall-clock time as in Unity.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float fixedDeltaTime { get { return 1f / 60f; } }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 960;
		/// <summary>
		/// A fixed value, not the device's.
		/// </summary>
		public static float dpi { get { return 326; } }
		public static int sleepTimeout;
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}

	/// <summary>Mouse button 0 and "Fire1" are the host's pointer; a held mouse is also one touch.</summary>
	public static class Input
	{
		internal static bool held, wasHeld;
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return held; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetButton(string name) { return name == "Fire1" && GetMouseButton(0); }
		public static bool GetButtonDown(string name) { return name == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string name) { return name == "Fire1" && GetMouseButtonUp(0); }
		public static int touchCount { get { return held ? 1 : 0; } }

		public static Touch[] touches
		{
			get
			{
				if (!held)
					return new Touch[0];
				return new[] { new Touch { position = mousePosition } };
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		/// <summary>Switches at the end of the frame, to a scene by name or by its place in the build order.</summary>
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }
		public static void LoadLevel(int index) { LoadLevel(EngineHost.scenes[index].Key); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			EngineHost.pendingOperation = new AsyncOperation();
			return EngineHost.pendingOperation;
		}

		/// <summary>
		/// Only prints the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	/// <summary>Kept in a JSON file: the environment variable UNITY_PLAYERPREFS sets its path.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Values reach the file only here, while Unity also saves them when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set, while in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public static class GUI
	{
		public static Color contentColor = Color.white;
		public static void Label(Rect position, string text) { }
	}

	public static class QualitySettings
	{
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	/// <summary>A real HTTP request (GET, or POST of the form); text and error once isDone.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			var request = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			request.ContinueWith(t =>
			{
				try
				{
					var response = t.Result;
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					text = "";
					error = (e.InnerException ?? e).Message;
				}
				done = true;
			});
		}
	}
}
