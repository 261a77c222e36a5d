// Stand-in for the Unity engine (UnityEngine): the frame loop, input, time, screen, levels, PlayerPrefs and Resources.
// Engine is the stand-in's own host-facing side, not Unity API: run a frame, move the mouse, press and release keys, make a prefab.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static string levelToLoad;

		// One frame: Start where due, Update, coroutines, end of frame, then destruction and the level load.
		public static void Frame() {
			foreach (MonoBehaviour b in behaviours()) {
				if (b.running && !b.started) {
					b.started = true;
					b.call("Start");
				}
			}
			foreach (MonoBehaviour b in behaviours()) {
				if (b.running && b.started) {
					b.call("Update");
				}
			}
			resume(false);
			resume(true);
			foreach (Object o in doomed.ToArray()) {
				o.destroyNow();
			}
			doomed.Clear();
			if (levelToLoad != null) {
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in objects.ToArray()) {
					if (go.transform.parent == null && !go.persistent && !go.prefab) {
						go.destroyNow();
					}
				}
			}
			Input.down.Clear();
			Input.up.Clear();
		}

		// The mouse's position in screen pixels, from the bottom left.
		public static void MoveMouse(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
		}

		// A key or mouse button goes down; the next frame sees it as pressed in that frame.
		public static void Press(KeyCode key) {
			Input.held.Add(key);
			Input.down.Add(key);
		}

		public static void Release(KeyCode key) {
			Input.held.Remove(key);
			Input.up.Add(key);
		}

		// Makes an object a prefab: a template outside the scene that only Instantiate copies.
		public static GameObject Prefab(GameObject go) {
			go.prefab = true;
			return go;
		}

		static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour b) {
						all.Add(b);
					}
				}
			}
			return all;
		}

		static void resume(bool atEndOfFrame) {
			foreach (Coroutine c in routines.ToArray()) {
				if (c.atEndOfFrame == atEndOfFrame) {
					c.step();
				}
			}
		}
	}

	public enum KeyCode {
		None = 0,
		Escape = 27,
		A = 97,
		Mouse0 = 323
	}

	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	public static class Time {
		public static float deltaTime { get { return 1f / 30; } }
	}

	public static class Screen {
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";

		// As in Unity, the level changes at the end of the frame, and every object not kept by DontDestroyOnLoad goes.
		public static void LoadLevel(string name) {
			Engine.levelToLoad = name;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	// Kept in memory for the process.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
	}

	// PNG pictures and WAV sounds from the game's Resources folder, then from the folder that PROGRAM_RESOURCES names.
	public static class Resources {
		public static Object Load(string path) {
			foreach (string dir in new[] { Path.Combine(AppContext.BaseDirectory, "Resources"), Environment.GetEnvironmentVariable("PROGRAM_RESOURCES") }) {
				if (string.IsNullOrEmpty(dir)) {
					continue;
				}
				string file = Path.Combine(dir, path);
				if (File.Exists(file + ".png")) {
					Texture2D t = Texture2D.decode(File.ReadAllBytes(file + ".png"));
					t.name = Path.GetFileName(path);
					return t;
				}
				if (File.Exists(file + ".wav")) {
					return new AudioClip { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}
}
