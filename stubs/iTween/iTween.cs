// Stand-in for the iTween animation library: MoveBy, ScaleTo and FadeTo run as tweens in the stand-in
// engine's frames with Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutQuad }

	string kind;
	Hashtable args;
	float time = 1;
	float delay;
	double elapsed;
	/// <summary>
	/// Stays linear unless easetype is given, where iTween defaults to easeOutExpo; only two ease
	/// types exist here.
	/// </summary>
	EaseType ease;
	bool running;
	Vector3 from;
	Vector3 to;

	// Keys are read case-insensitively.
	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) { h[args[i]] = args[i + 1]; }
		return h;
	}

	public static void MoveBy(GameObject target, Hashtable args) { Add(target, "move", args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }

	public static void FadeTo(GameObject target, Hashtable args) { Add(target, "fade", args); }

	public static void Stop(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
	}

	/// <summary>
	/// Only time, delay and easetype are read here; other iTween keys such as oncomplete or
	/// includechildren are ignored, so no callback ever runs and FadeTo never fades children.
	/// </summary>
	static void Add(GameObject target, string kind, Hashtable args) {
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = t.Get("time", 1);
		t.delay = t.Get("delay", 0);
		object e = args["easetype"];
		if (e != null) { t.ease = e is EaseType x ? x : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true); }
	}

	float Get(string key, float value) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value; }

	// The tweened value: the position, the scale, or the alpha in x.
	Vector3 Value {
		get {
			if (kind == "move") { return transform.position; }
			if (kind == "scale") { return transform.localScale; }
			GUIText g = GetComponent<GUIText>();
			return new Vector3(g ? g.color.a : GetComponent<Renderer>().material.color.a, 0, 0);
		}
		set {
			if (kind == "move") { transform.position = value; }
			else if (kind == "scale") { transform.localScale = value; }
			else if (GetComponent<GUIText>()) { GetComponent<GUIText>().color.a = value.x; }
			else { GetComponent<Renderer>().material.color.a = value.x; }
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < delay - 1e-6) { return; }
		if (!running) {
			running = true;
			from = Value;
			if (kind == "move") { to = from + new Vector3(Get("x", 0), Get("y", 0), Get("z", 0)); }
			else if (kind == "scale") { to = new Vector3(Get("x", from.x), Get("y", from.y), Get("z", from.z)); }
			else { to = new Vector3(Get("alpha", from.x), 0, 0); }
		}
		float p = (float)((elapsed - delay) / time);
		if (p > 1 - 1e-6f) { p = 1; }
		float k = ease == EaseType.linear ? p : p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
		Value = from + (to - from) * k;
		if (p >= 1) { enabled = false; Destroy(this); }
	}
}
