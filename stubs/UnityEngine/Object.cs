// Stand-in for the Unity engine's objects (not the engine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, with only the members that the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name; }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Destroyed at the end of the frame in which the delay has passed.
		public static void Destroy(Object obj, float t = 0) {
			Engine.destroys.Add(new KeyValuePair<Object,double>(obj, Time.clock + t));
		}

		public static Object Instantiate(Object original) {
			// Only a GameObject can be cloned here, unlike Unity, which also clones a component
			// with its object.
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// The clone is placed before its scripts get Awake.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject c = Clone((GameObject)original, null);
			c.name += "(Clone)";
			c.transform.position = position;
			c.transform.rotation = rotation;
			Engine.Awaken(c);
			return c;
		}

		static GameObject Clone(GameObject o, Transform parent) {
			GameObject c = new GameObject(o.name);
			c.active = o.active;
			c.transform.parent = parent;
			c.transform.position = o.transform.position;
			c.transform.localEulerAngles = o.transform.localEulerAngles;
			c.transform.localScale = o.transform.localScale;
			foreach (Component k in o.components.Skip(1)) {
				// The copy is shallow: arrays, lists and other references in a component's fields
				// are shared with the original, where Unity copies serialized arrays and lists.
				Component n = (Component)k.MemberwiseClone();
				n.gameObject = c;
				if (n is MonoBehaviour m) { m.awoken = m.started = false; m.routines = new List<MonoBehaviour.Routine>(); }
				c.components.Add(n);
			}
			foreach (Transform t in o.transform.children) { Clone(t.gameObject, c.transform); }
			return c;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types) { if (t != typeof(RectTransform)) { AddComponent(t); } }
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// An object that becomes active gets Awake at once, and Start before its first Update.
		public void SetActive(bool b) {
			// Deactivating sends no OnDisable and activating no OnEnable, unlike Unity.
			active = b;
			if (b) { Engine.Awaken(this); }
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type t) {
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) { AddComponent(r.type); }
			}
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m && !Engine.building && activeInHierarchy) { Engine.Awake(m); }
			return c;
		}

		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c)); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal class Routine { public IEnumerator e; public double until; }

		internal bool awoken;
		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		// Runs at once up to its first yield; WaitForSeconds counts game time.
		public void StartCoroutine(IEnumerator e) {
			Routine r = new Routine { e = e };
			routines.Add(r);
			Engine.Resume(this, r);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Transform : Component {
		/// <summary>
		/// A world position that a parent's move or rotation does not change, unlike Unity, where
		/// children move with their parent.
		/// </summary>
		public Vector3 position;
		Vector3 angles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }

		public Vector3 localEulerAngles {
			get { return new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)); }
			set { angles = value; }
		}

		Vector3 Inherited() { return parent == null ? new Vector3() : parent.rotation.eulerAngles; }

		public Quaternion rotation {
			// Euler angles add to the parent's, which matches Unity's composed rotations only
			// about a single axis.
			get { return new Quaternion(Inherited() + angles); }
			set { angles = value.eulerAngles - Inherited(); }
		}

		public Vector3 forward {
			get {
				Vector3 e = rotation.eulerAngles * (float)(Math.PI / 180);
				return new Vector3((float)(Math.Sin(e.y) * Math.Cos(e.x)), (float)-Math.Sin(e.x), (float)(Math.Cos(e.y) * Math.Cos(e.x)));
			}
			set {
				if (value.sqrMagnitude < 1e-10f) { return; }
				double d = 180 / Math.PI;
				rotation = new Quaternion(new Vector3((float)(-Math.Asin(value.y / Math.Sqrt(value.sqrMagnitude)) * d), (float)(Math.Atan2(value.x, value.z) * d), 0));
			}
		}

		public void Rotate(Vector3 eulers) { angles += eulers; }

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); }
			}
		}

		// Children by name, inactive ones too; "a/b" goes down a path.
		public Transform FindChild(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == n);
				if (t == null) { return null; }
			}
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}
}
