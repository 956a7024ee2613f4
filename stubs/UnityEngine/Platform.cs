// Stands in for Unity 5's platform services: Time, Input, Screen, Handheld, Application, PlayerPrefs, Resources, TextAsset, Debug and the orthographic Camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	// a frame lasts 1/60 s times timeScale; realtimeSinceStartup counts unscaled frames
	public static class Time
	{
		internal const float FrameTime = 1f / 60f;
		internal static float _time, _deltaTime = FrameTime, _realtime;

		public static float deltaTime { get { return _deltaTime; } }
		public static float realtimeSinceStartup { get { return _realtime; } }
		// one fixed step per frame
		public static float fixedDeltaTime { get; set; } = FrameTime;
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { Escape = 27, B = 98, F5 = 286 }

	// the state the host set for the frame (EngineLoop)
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineLoop.KeysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && EngineLoop.MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineLoop._mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineLoop._mouseUp; }
		public static Vector3 mousePosition { get { return EngineLoop.MousePosition; } }
		public static Vector3 acceleration { get { return EngineLoop.Acceleration; } }
	}

	// a portrait phone screen
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Vibrate"); }
	}

	public enum SystemLanguage { English = 10, Korean = 23 }

	public static class Application
	{
		// the scene loads at the end of the frame
		public static void LoadLevel(string name) { EngineLoop._pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop._loading = new AsyncOperation(name); }
		public static string loadedLevelName { get { return EngineLoop.CurrentScene; } }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { EngineLoop.QuitRequested = true; }
		public static string persistentDataPath { get { return Path.Combine(EngineLoop._dataFolder, "files"); } }
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English; }
		}
	}

	// kept in a file under the data folder, written on each Set, so a second run sees it
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store _store;
		static string _path;

		internal static void Load(string path)
		{
			_path = path;
			_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return _store.Ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return _store.Strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			_store.Ints[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			_store.Strings[key] = value;
			Save();
		}

		static void Save() { File.WriteAllText(_path, JsonSerializer.Serialize(_store)); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		// a TextAsset from Resources/<path>.txt in the output folder; any other path is a prefab or art the stand-in lacks: a blank GameObject named after it, outside the scene
		public static Object Load(string path)
		{
			Object asset;
			if (_loaded.TryGetValue(path, out asset))
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			asset = File.Exists(file) ? new TextAsset(File.ReadAllBytes(file)) : (Object)new GameObject(Path.GetFileName(path), false);
			asset.name = Path.GetFileName(path);
			return _loaded[path] = asset;
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(byte[] bytes) { this.bytes = bytes; }

		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	// orthographic: screen pixels map to the world from its position, orthographicSize (half the screen height) and Screen
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// the enabled camera on the active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop._objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled)
							return cam;
					}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float unit = 2f * orthographicSize / Screen.height;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float unit = 2f * orthographicSize / Screen.height;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}
}
