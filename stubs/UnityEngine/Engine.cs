// Stand-in for the Unity engine's player loop (not the engine): scenes, the frame, messages by name,
// coroutines and destroys, and the static services that the scripts call (Time, Input, Screen,
// Application, Resources, PlayerPrefs, Debug, Random).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static Action[] scenes;
		internal static List<KeyValuePair<Object,double>> destroys = new List<KeyValuePair<Object,double>>();
		internal static bool building;
		static int pending = -1;
		static Dictionary<string,MethodInfo> methods = new Dictionary<string,MethodInfo>();

		// Drops the old scene, builds the new one, then Awake and Start of its active scripts in the order created.
		public static void Load(int index) {
			// Old objects are only marked destroyed; no OnDisable or OnDestroy is sent, unlike
			// Unity.
			foreach (GameObject o in objects) { o.destroyed = true; }
			objects.Clear();
			destroys.Clear();
			pending = -1;
			building = true;
			scenes[index]();
			building = false;
			Application.loadedLevel = index;
			foreach (GameObject o in objects.ToArray()) { Awaken(o); }
			Starts();
		}

		internal static void LoadLater(int index) { pending = index; }

		static IEnumerable<MonoBehaviour> Scripts() {
			foreach (GameObject o in objects.ToArray()) {
				if (!o.activeInHierarchy) { continue; }
				foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray()) {
					if (m.enabled && !m.destroyed && o.activeInHierarchy) { yield return m; }
				}
			}
		}

		static void Starts() {
			foreach (MonoBehaviour m in Scripts()) {
				if (!m.started) { m.started = true; Call(m, "Start", null); }
			}
		}

		internal static void Awake(MonoBehaviour m) {
			m.awoken = true;
			Call(m, "Awake", null);
		}

		internal static void Awaken(GameObject o) {
			if (building || !o.activeInHierarchy) { return; }
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray()) {
				if (!m.awoken) { Awake(m); }
			}
			foreach (Transform t in o.transform.children.ToArray()) { Awaken(t.gameObject); }
		}

		// One fixed step of 0.02 s of game time.
		public static void Step() {
			// FixedUpdate runs even at timeScale 0, when Unity runs none, and Update sees the same
			// fixed deltaTime.
			Time.clock += Time.deltaTime;
			Starts();
			foreach (MonoBehaviour m in Scripts()) { Call(m, "FixedUpdate", null); }
			foreach (GameObject o in objects.ToArray()) {
				Animator a = o.GetComponent<Animator>();
				if (a && a.enabled && o.activeInHierarchy) { a.Step(); }
			}
			foreach (MonoBehaviour m in Scripts()) { Call(m, "Update", null); }
			foreach (MonoBehaviour m in Scripts()) {
				foreach (MonoBehaviour.Routine r in m.routines.ToArray()) {
					if (Time.clock >= r.until - 1e-6) { Resume(m, r); }
				}
			}
			foreach (KeyValuePair<Object,double> d in destroys.ToArray()) {
				if (Time.clock >= d.Value - 1e-6) { destroys.Remove(d); Remove(d.Key); }
			}
			Input.touches = new Touch[0];
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			if (pending >= 0) { Load(pending); }
		}

		internal static void Resume(MonoBehaviour m, MonoBehaviour.Routine r) {
			if (!r.e.MoveNext()) { m.routines.Remove(r); return; }
			WaitForSeconds w = r.e.Current as WaitForSeconds;
			r.until = Time.clock + (w == null ? 0 : w.seconds);
		}

		public static void Remove(Object o) {
			o.destroyed = true;
			if (o is Component c) { c.gameObject.components.Remove(c); return; }
			Drop((GameObject)o, true);
			((GameObject)o).transform.parent = null;
		}

		// Takes an object and its children out of the scene.
		internal static void Drop(GameObject o, bool destroy) {
			objects.Remove(o);
			o.destroyed = destroy;
			foreach (Transform t in o.transform.children) { Drop(t.gameObject, destroy); }
		}

		// Sends a message to the enabled scripts of an active object, private methods too.
		public static void Send(GameObject o, string message, object arg) {
			if (!o.activeInHierarchy) { return; }
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray()) {
				if (m.enabled) { Call(m, message, arg); }
			}
		}

		static void Call(MonoBehaviour m, string message, object arg) {
			string key = m.GetType().FullName + "." + message;
			if (!methods.TryGetValue(key, out MethodInfo mi)) {
				mi = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = mi;
			}
			if (mi == null) { return; }
			// An exception from a script is rethrown and ends the step, unlike Unity, which logs
			// it and goes on with the other scripts.
			try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	public static class Time {
		internal static double clock;
		public static float timeScale = 1;
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { UpArrow, DownArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host for one frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static List<KeyCode> keysUp = new List<KeyCode>();

		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }

		public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
	}

	public static class Screen {
		public static int width;
		public static int height;
	}

	public static class Application {
		public static int loadedLevel;
		public static bool quit;

		public static void LoadLevel(int index) { Engine.LoadLater(index); }

		public static void Quit() { quit = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Resources {
		static Dictionary<string,Object> prefabs = new Dictionary<string,Object>();

		// The host registers a prefab: it leaves the scene and is only cloned from.
		public static void Add(string path, GameObject prefab) {
			Engine.Drop(prefab, false);
			prefabs[path] = prefab;
		}

		public static Object Load(string path) { return prefabs.TryGetValue(path, out Object o) ? o : null; }
	}

	// Kept as key=value lines in the file that the host names, written on each Set.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string,string> prefs = new Dictionary<string,string>();

		public static void Open(string path) {
			file = path;
			prefs.Clear();
			if (!File.Exists(path)) { return; }
			foreach (string l in File.ReadAllLines(path)) {
				int i = l.IndexOf('=');
				if (i > 0) { prefs[l.Substring(0, i)] = l.Substring(i + 1); }
			}
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		public static int GetInt(string key) { int.TryParse(GetString(key), out int i); return i; }

		public static string GetString(string key) { return prefs.TryGetValue(key, out string s) ? s : ""; }

		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) {
			prefs[key] = value;
			// The file is rewritten on each Set, where Unity saves on PlayerPrefs.Save or on
			// quitting.
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }

		/// <summary>
		/// Never returns max here, while Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
