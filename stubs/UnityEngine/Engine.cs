// Stand-in for the Unity engine: the frame loop and levels that the host drives, and the engine's static services.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		// The host's builder for each level, as its scene would make it.
		public static System.Action[] levels;
		internal static List<GameObject> doomed = new List<GameObject> ();

		public static void Load (int level) {
			foreach (var g in GameObject.all.ToArray ()) {
				Remove (g);
			}
			Application.next = -1;
			Application.loadedLevel = level;
			System.Console.WriteLine ("level " + level);
			levels [level] ();
		}

		// One frame of 1/60 s.
		public static void Frame () {
			var live = GameObject.all.ToArray ();
			foreach (var m in Behaviours (live)) {
				if (m.enabled && !m.started) {
					m.started = true;
					Call (m, "Start");
				}
			}
			Physics.Step ();
			foreach (var m in Behaviours (live)) {
				if (m.enabled && m.started) {
					Call (m, "Update");
				}
			}
			foreach (var g in doomed) {
				Remove (g);
			}
			doomed.Clear ();
			Input.keysUp.Clear ();
			Input.mouseDown = false;
			Input.touches.RemoveAll (t => t.phase == TouchPhase.Ended);
			foreach (var t in Input.touches) {
				t.phase = TouchPhase.Stationary;
			}
			if (Application.next >= 0) {
				Load (Application.next);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours (GameObject[] live) {
			foreach (var g in live) {
				// Only the object's own activeSelf is checked, unlike Unity, which also skips
				// behaviours whose parent is inactive.
				if (g.activeSelf) {
					foreach (var c in g.components.ToArray ()) {
						if (c is MonoBehaviour m) {
							yield return m;
						}
					}
				}
			}
		}

		internal static void Send (GameObject g, string message, object arg) {
			foreach (var c in g.components.ToArray ()) {
				if (c is MonoBehaviour m) {
					Call (m, message, arg);
				}
			}
		}

		static void Call (MonoBehaviour m, string message, params object[] args) {
			var method = m.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (m, args);
			}
		}

		static void Remove (GameObject g) {
			g.destroyed = true;
			foreach (var c in g.components) {
				c.destroyed = true;
			}
			GameObject.all.Remove (g);
		}
	}

	public static class Application {
		public static bool isEditor = false;
		public static string version = "1.0";
		public static int loadedLevel;
		// Set by Quit, for the host to stop.
		public static bool quitting;
		internal static int next = -1;

		public static void LoadLevel (int level) {
			next = level;
		}
		public static void Quit () {
			quitting = true;
		}
		public static void OpenURL (string url) {
			// Only prints the URL, unlike Unity, which opens it.
			System.Console.WriteLine (url);
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>
		/// Fixed at a sixtieth of a second times timeScale, unlike Unity, where it follows the real
		/// time the last frame took.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Screen {
		public static int width, height;
	}

	public enum KeyCode { A, D, S }

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public class Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host between frames.
	public static class Input {
		public static List<Touch> touches = new List<Touch> ();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysUp = new HashSet<KeyCode> ();
		public static bool mouseDown;
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) {
			return touches [index];
		}
		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}
		public static bool GetKeyUp (KeyCode key) {
			return keysUp.Contains (key);
		}
		public static bool GetMouseButtonDown (int button) {
			// Only button 0 can read as pressed, unlike Unity, which also reports buttons 1 and 2.
			return button == 0 && mouseDown;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static bool HasKey (string key) {
			return values.ContainsKey (key);
		}
		public static void DeleteKey (string key) {
			values.Remove (key);
		}
		public static void DeleteAll () {
			values.Clear ();
		}
		public static void SetInt (string key, int value) {
			values [key] = value;
		}
		public static void SetFloat (string key, float value) {
			values [key] = value;
		}
		public static void SetString (string key, string value) {
			values [key] = value;
		}
		public static int GetInt (string key) {
			return values.TryGetValue (key, out var v) && v is int i ? i : 0;
		}
		public static float GetFloat (string key) {
			return values.TryGetValue (key, out var v) && v is float f ? f : 0;
		}
		public static string GetString (string key) {
			return values.TryGetValue (key, out var v) && v is string s ? s : "";
		}
	}

	public static class Debug {
		public static void Log (object message) {
			System.Console.WriteLine (message);
		}
	}
}
