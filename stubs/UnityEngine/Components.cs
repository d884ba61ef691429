// Stand-in for the Unity engine's components (not the engine): drawing, sound and physics are inert
// holders of what the scripts set; the Animator walks the player's states.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string,float> floats = new Dictionary<string,float>();

		public Material(string name) { this.name = name; }

		public void SetFloat(string property, float value) { floats[property] = value; }

		public float GetFloat(string property) { return floats.TryGetValue(property, out float f) ? f : 0; }
	}

	public class Font : Object {
		public Material material;

		public Font(string name) { this.name = name; material = new Material(name); }
	}

	public class Renderer : Component {
		/// <summary>
		/// Reading material gives this one shared instance, unlike Unity, which makes a copy for
		/// the renderer on first access.
		/// </summary>
		public Material material = new Material("Default-Material");
	}

	[RequireComponent(typeof(Renderer))]
	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
		public Font font;
	}

	public class GUIText : Behaviour {
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Color color = Color.white;

		// The inset is placed at the object's position, in viewport units.
		public bool HitTest(Vector2 p) {
			Vector3 o = transform.position;
			return new Rect(o.x * Screen.width + pixelInset.x, o.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(p);
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Found by the name "Main Camera" here, unlike Unity, which looks for the MainCamera tag.
		/// </summary>
		public static Camera main { get { GameObject o = GameObject.Find("Main Camera"); return o ? o.GetComponent<Camera>() : null; } }

		// A plain 60 degree perspective looking along z from the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = p.z * (float)Math.Tan(Math.PI / 6);
			float w = h * Screen.width / Screen.height;
			return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public enum ForceMode { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	// No simulation: forces change the velocity, contacts come from the host.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode) {
			// Force mode treats the mass as 1, unlike Unity, which divides by the body's mass.
			velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }

	public class CapsuleCollider : Collider {
		public float height = 2;
		public Vector3 center;
	}

	public class Collision {
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	// The player's animator controller: Idle and Locomotion by Speed, Jump, Jump2 and Roll by their bools.
	public class Animator : Behaviour {
		public float speed = 1;
		public string state = "Idle";
		Dictionary<string,float> floats = new Dictionary<string,float>();
		Dictionary<string,bool> bools = new Dictionary<string,bool>();

		public static int StringToHash(string name) {
			int h = 17;
			foreach (char c in name) { h = h * 31 + c; }
			return h;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		// Moves towards the value over about dampTime.
		public void SetFloat(string name, float value, float dampTime, float deltaTime) {
			floats.TryGetValue(name, out float f);
			floats[name] = f + (value - f) * Math.Min(1, deltaTime / dampTime);
		}

		public void SetBool(string name, bool value) { bools[name] = value; }

		/// <summary>
		/// Always false here, unlike Unity, where transitions take time.
		/// </summary>
		public bool IsInTransition(int layer) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) {
			return new AnimatorStateInfo { nameHash = StringToHash("Base Layer." + state) };
		}

		internal void Step() {
			floats.TryGetValue("Speed", out float s);
			bools.TryGetValue("Jump", out bool jump);
			bools.TryGetValue("Roll", out bool roll);
			string moving = s > 0.1f ? "Locomotion" : "Idle";
			if (state == "Idle" || state == "Locomotion") {
				state = jump ? (state == "Locomotion" ? "Jump" : "Jump2") : roll ? "Roll" : moving;
			} else if (!(state == "Roll" ? roll : jump)) {
				state = moving;
			}
		}
	}
}
