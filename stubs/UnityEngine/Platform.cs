// Stand-in for the Unity engine's device and platform services: the screen, touch input (set by the
// host), the application's folders, URL and quit calls, PlayerPrefs (kept in a file so values last
// between runs), Resources and shaders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public static class Screen {
		public static int width { get { return 640; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		/// <summary>The touches of this frame, set by the host.</summary>
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}

	public static class Application {
		public static int targetFrameRate;
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-runner");
		static string cachePath = Path.Combine(Path.GetTempPath(), "ball-runner");

		/// <summary>A folder on this machine; a host or test may point it elsewhere.</summary>
		public static string persistentDataPath {
			get { return Folder(dataPath); }
			set { dataPath = value; }
		}

		public static string temporaryCachePath {
			get { return Folder(cachePath); }
			set { cachePath = value; }
		}

		static string Folder(string path) {
			if(!string.IsNullOrEmpty(path)) Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>No store opens here: the address is reported.</summary>
		public static void OpenURL(string url) {
			Engine.Report("open url: " + url);
		}

		public static void Quit() {
			Engine.quitRequested = true;
		}
	}

	/// <summary>
	/// Ints and strings by key, saved to playerprefs.json in the persistent data folder on each change.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string file;

		static Dictionary<string, object> Values() {
			string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
			if(path != file) {
				file = path;
				values = new Dictionary<string, object>();
				if(File.Exists(path)) {
					foreach(KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))) {
						values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
					}
				}
			}
			return values;
		}

		static void Set(string key, object value) {
			Values()[key] = value;
			Save();
		}

		static void Save() {
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key) {
			return Values().ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			object value;
			return Values().TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Set(key, value);
		}

		public static string GetString(string key, string defaultValue = "") {
			object value;
			return Values().TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value) {
			Set(key, value);
		}

		public static void DeleteKey(string key) {
			if(Values().Remove(key)) Save();
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		/// <summary>Reads Resources/&lt;path&gt;.json beside the program; null when it is missing.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string source = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if(systemTypeInstance != typeof(TextAsset) || !File.Exists(source)) return null;
			TextAsset asset = new TextAsset();
			asset.name = path;
			asset.text = File.ReadAllText(source);
			return asset;
		}
	}

	public static class Shader {
		public static void WarmupAllShaders() {
		}
	}
}
