// The host's part: registers the scenes, starts scene 0 with PlayerPrefs in playerprefs.txt, then runs
// the commands typed on standard input, one a line, until the input ends or the game quits.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using SmartLocalization;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Reads commands until Application.Quit sets Application.quit or standard input ends; the flag
	/// is checked before each read, so a command that quits the game is the last one run.
	/// </summary>
	static void Main() {
		Start("playerprefs.txt");
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			// Only format, argument and index errors count as a bad command, such as "wait x" or
			// "touch 0 1"; any other exception, including one rethrown from a game script by
			// Engine.Call, ends the program.
			try { Run(line); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
		}
	}

	// A launch: a fresh game state, then scene 0 after its Awake and Start.
	public static void Start(string prefsFile) {
		// Resets the statics that an earlier launch may have changed, so Start can be called again
		// for a fresh game; Load(0) comes last so scene 0's Awake and Start already see the reset
		// values and the opened prefs.
		Screen.width = 1920;
		Screen.height = 1080;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Application.quit = false;
		InterstitialAd.showing = null;
		LanguageManager.Instance.ChangeLanguage("en");
		PlayerPrefs.Open(prefsFile);
		Engine.scenes = new Action[] { Scenes.Menu, Scenes.Arena };
		Engine.Load(0);
	}

	public static void Run(string line) {
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) { return; }
		GameObject o = w.Length > 1 ? GameObject.Find(w[1]) : null;
		// Only wait, keydown, keyup and touch take a second word that is not an object name; for
		// every other command, show included, a named object that is missing or inactive stops it,
		// while a bare show lists everything.
		if (w.Length > 1 && w[0] != "wait" && w[0] != "keydown" && w[0] != "keyup" && w[0] != "touch" && !o) {
			Console.WriteLine("no active object " + w[1]);
			return;
		}
		// A contact needs the enabled colliders of two active objects.
		GameObject other = w.Length > 2 ? GameObject.Find(w[2]) : null;
		Collider a = o ? o.GetComponent<Collider>() : null;
		Collider b = other ? other.GetComponent<Collider>() : null;
		// For "collide man Floor" both objects must be found and the first Collider of each must
		// be enabled.
		if ((w[0] == "trigger" || w[0] == "collide") && !(a && a.enabled && b && b.enabled)) {
			Console.WriteLine("no contact");
			return;
		}
		switch (w[0]) {
			case "wait":
				// Seconds become fixed steps of 0.02 s, so "wait 1.5" runs 75 steps; Math.Round
				// sends halves to the even number. It counts steps, not game time: at timeScale
				// 0.5 those 75 steps move the clock 0.75 s.
				for (int i = (int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) / 0.02); i > 0 && !Application.quit; i--) { Engine.Step(); }
				break;
			case "click":
				// A UI button's onClick delegate is called directly; any other object gets
				// OnMouseDown and OnMouseUp with one step between, and either way one more step
				// follows.
				UnityEngine.UI.Button button = o.GetComponent<UnityEngine.UI.Button>();
				if (button) {
					button.onClick();
				} else {
					Engine.Send(o, "OnMouseDown", null);
					Engine.Step();
					Engine.Send(o, "OnMouseUp", null);
				}
				Engine.Step();
				break;
			case "keydown":
				// Input lasts one step: Engine.Step clears keysDown, keysUp and touches, so
				// several of these commands before a wait all land in its first step.
				Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
				break;
			case "keyup":
				Input.keysUp.Add(Enum.Parse<KeyCode>(w[1]));
				break;
			case "touch":
				// Arguments are finger id, x and y in screen pixels, then a phase name, as in
				// "touch 0 300 200 Began".
				Touch t = new Touch { fingerId = int.Parse(w[1]), position = new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)), phase = Enum.Parse<TouchPhase>(w[4]) };
				Input.touches = Input.touches.Append(t).ToArray();
				break;
			case "trigger":
				// trigger reaches only the first object, with the second's collider; collide sends
				// OnCollisionEnter to both, each with the other's collider.
				Engine.Send(o, "OnTriggerEnter", b);
				Engine.Step();
				break;
			case "collide":
				Engine.Send(o, "OnCollisionEnter", new Collision { collider = b });
				Engine.Send(other, "OnCollisionEnter", new Collision { collider = a });
				Engine.Step();
				break;
			case "closead":
				InterstitialAd.CloseShowing();
				break;
			case "show":
				if (o) { ShowObject(o); } else { Show(); }
				break;
			default:
				Console.WriteLine("unknown command " + w[0]);
				break;
		}
	}

	static string PathOf(GameObject o) {
		return o.transform.parent == null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;
	}

	// Every active object by path, with the text of its TextMesh or GUIText.
	static void Show() {
		// Objects print in creation order; prefabs registered with Resources.Add have left
		// Engine.objects and are not listed.
		foreach (GameObject o in Engine.objects) {
			if (!o.activeInHierarchy) { continue; }
			string line = PathOf(o);
			TextMesh m = o.GetComponent<TextMesh>();
			GUIText g = o.GetComponent<GUIText>();
			if (m) { line += " \"" + m.text.Replace("\n", "\\n") + "\" font=" + m.font; }
			if (g) { line += " \"" + g.text + "\""; }
			Console.WriteLine(line);
		}
		Console.WriteLine("scene=" + Application.loadedLevel + " timeScale=" + Format(Time.timeScale) + " volume=" + Format(AudioListener.volume));
	}

	// Each field of each component, private ones too.
	static void ShowObject(GameObject o) {
		foreach (Component c in o.GetComponents<Component>()) {
			// The walk climbs from the runtime type and stops before MonoBehaviour or Component,
			// so for a script no engine field such as enabled is listed; DeclaredOnly keeps each
			// field from printing once per level.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Console.WriteLine(c.GetType().Name + "." + f.Name + "=" + Format(f.GetValue(c)));
				}
			}
		}
	}

	static string Format(object v) {
		// Floats show at most five decimals in invariant culture: 0.333333 gives "0.33333" and 2
		// gives "2".
		if (v is float f) { return f.ToString("0.#####", CultureInfo.InvariantCulture); }
		// Arrays and lists print as bracketed items, nested ones too; strings are kept whole
		// though they are enumerable.
		if (v is IEnumerable e && !(v is string)) { return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]"; }
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
