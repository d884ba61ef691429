// The host's scenes: what the scripts look up in scene 0 (menu) and scene 1 (arena), each object with
// the components that they get, and the arena's prefabs. The editor's scenes are not written.
using System;
using UnityEngine;

/// <summary>
/// Each scene method runs inside Engine.Load while Engine.building is set, so no Awake runs as
/// objects and components are added; Load awakens them afterwards in creation order.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Thirty-eight names in button order; each names a child of "Languages" and its flag material
	/// "&lt;name&gt; flag".
	/// </summary>
	public static readonly string[] languages = {
		"English", "Spanish", "French", "German", "Arabic", "Italian", "Portuguese", "Farsi", "Chinese", "Japanese",
		"Korean", "Vietnamese", "Turkish", "Hindi", "Thai", "Russian", "Swahili", "Romanian", "Malaysian", "Greek",
		"Indonesian", "Polish", "Dutch", "Belarusian", "Danish", "Hungarian", "Latvian", "Lithuanian", "Norwegian", "Slovak",
		"Slovenian", "Ukrainian", "Swedish", "Bulgarian", "Czech", "Croatian", "Finnish", "Estonian" };

	/// <summary>
	/// The GameObject constructor adds the components in the order given, after the Transform, and
	/// appends the object to Engine.objects; the parent is set afterwards.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components) {
		GameObject o = new GameObject(name, components);
		if (parent) { o.transform.parent = parent.transform; }
		return o;
	}

	/// <summary>
	/// Gives the first component of type T, or null when none of the given types is one.
	/// </summary>
	static T Make<T>(string name, GameObject parent, params Type[] components) where T : Component {
		return Make(name, parent, components).GetComponent<T>();
	}

	public static void Menu() {
		StartMenu menu = Make<StartMenu>("Floor", null, typeof(StartMenu));
		menu.normal = new Font("normal");
		menu.hindi = new Font("hindi");
		menu.thai = new Font("thai");
		menu.other = new Font("other");
		menu.levelMat = new Material[] { new Material("level2"), new Material("level3") };
		Make("Main Camera", null, typeof(Camera), typeof(GoogleMobileAdsDemoScript));
		// With no parent the local Euler angles are also the world rotation, so the turret head's
		// forward is +x.
		Make("TurretHead", null).transform.localEulerAngles = new Vector3(0, 90, 0);
		Make("LoadingScreen", null);
		Make("LanguageButton", null, typeof(Renderer), typeof(MenuButton));
		MenuButton audio = Make<MenuButton>("audioButton", null, typeof(TextMesh), typeof(BoxCollider), typeof(MenuButton));
		audio.unticked = new Material("unticked");
		audio.ticked = new Material("ticked");
		audio.untickedYellow = new Material("untickedYellow");
		audio.tickedYellow = new Material("tickedYellow");
		Make("audioPlane", null, typeof(Renderer));
		Make("quitButton", null, typeof(TextMesh), typeof(MenuButton));
		// i runs 1 to 3, giving arena1 to arena3, each with title, lock and score children.
		for (int i = 1; i < 4; i++) {
			GameObject arena = Make("arena" + i, null, typeof(MenuButton));
			Make("title", arena, typeof(TextMesh));
			Make("lock", arena);
			Make("score", arena, typeof(TextMesh));
		}
		GameObject list = Make("Languages", null);
		foreach (string l in languages) {
			GameObject b = Make(l, list, typeof(LanguageButton));
			Make("name", b, typeof(TextMesh));
			Make<Renderer>("flag", b, typeof(Renderer)).material = new Material(l + " flag");
		}
		GameObject locked = Make("LockedScreen", null);
		foreach (string t in new string[] { "text1", "text2", "purchase", "restore", "ok" }) { Make(t, locked, typeof(TextMesh)); }
		Make("levelpic", locked, typeof(Renderer));
		foreach (string t in new string[] { "purchaseback", "restoreback", "okback" }) {
			LockedButton b = Make<LockedButton>(t, locked, typeof(Renderer), typeof(LockedButton));
			b.on = new Material("on");
			b.off = new Material("off");
		}
		// Passing typeof(RectTransform) makes the constructor use a RectTransform as the object's
		// transform instead of adding a separate component; every UI object here does so.
		Consent consent = Make<Consent>("Consent", null, typeof(RectTransform), typeof(Consent));
		GameObject dialog = Make("Dialog", consent.gameObject, typeof(RectTransform));
		Make("DialogText", dialog, typeof(RectTransform), typeof(UnityEngine.UI.Text));
		for (int i = 1; i < 3; i++) {
			UnityEngine.UI.Button b = Make<UnityEngine.UI.Button>("DialogButton" + i, dialog, typeof(RectTransform), typeof(UnityEngine.UI.Button));
			// b is declared inside the loop, so each lambda captures its own button and
			// ButtonPressed gets the one clicked; the host's click command calls this delegate.
			b.onClick = () => consent.ButtonPressed(b);
			Make("Text", b.gameObject, typeof(RectTransform), typeof(UnityEngine.UI.Text));
			// Only DialogButton2 gets an Image child.
			if (i == 2) { Make("Image", b.gameObject, typeof(RectTransform)); }
		}
	}

	/// <summary>
	/// Prefabs are built first; Resources.Add takes each out of the scene before the rest is made.
	/// </summary>
	public static void Arena() {
		Material spheremat = new Material("spheremat");
		GameObject sphere = Make("Sphere", null, typeof(Sphere), typeof(Rigidbody), typeof(BoxCollider), typeof(Renderer));
		sphere.GetComponent<Renderer>().material = spheremat;
		// The sphere leaves Engine.objects but is not destroyed, so it still tests true and stays
		// clonable through game.sphere and Resources.Load("Sphere").
		Resources.Add("Sphere", sphere);
		for (int i = 1; i < 4; i++) {
			GameObject level = Make("level" + i, null);
			Make<Laser>("laser", level, typeof(Laser), typeof(BoxCollider)).limit2 = 2;
			Make("column", level, typeof(Column));
			// Each level, with its laser and column children, leaves the scene the same way under
			// "prefabs/level1" to "prefabs/level3".
			Resources.Add("prefabs/level" + i, level);
		}
		Game game = Make<Game>("Game", null, typeof(Game), typeof(AudioSource));
		game.normal = new Font("normal");
		game.thai = new Font("thai");
		game.hindi = new Font("hindi");
		// Game gets the same Material instance as the prefab's renderer, and clones copy the
		// renderer shallowly, so a change to game.spheremat shows on the prefab and on every
		// sphere cloned from it.
		game.spheremat = spheremat;
		game.lasermat = new Material("lasermat");
		game.sphere = sphere;
		Make("Main Camera", null, typeof(Camera), typeof(GoogleMobileAdsDemoScript));
		Make("GUI Camera", null);
		Make("LoadingScreen", null);
		GameObject turret = Make("TurretHead", null);
		turret.transform.localEulerAngles = new Vector3(0, 90, 0);
		Make("Spawn", turret);
		GameObject gui = Make("GUI", null);
		foreach (string b in new string[] { "TotalPoints", "JumpButton", "RollButton", "JumpButtonBack", "RollButtonBack" }) {
			Type t = b == "TotalPoints" ? typeof(GUIText) : typeof(GUITexture);
			// Every GUI element sits at viewport (0.5, 0.5); TotalPoints is a GUIText, the rest
			// GUITextures, and only JumpButton and RollButton end in "Button" and so also get a
			// Button component.
			Make(b, gui, b.EndsWith("Button") ? new Type[] { t, typeof(Button) } : new Type[] { t }).transform.position = new Vector3(0.5f, 0.5f, 0);
		}
		CNJoystick joystick = Make<CNJoystick>("Joystick", gui, typeof(CNJoystick));
		AudioSource music = Make<AudioSource>("Floor", null, typeof(AudioSource), typeof(BoxCollider));
		music.clip = new AudioClip("music");
		// Play only marks the source as playing; the music counts as playing from the scene's
		// start.
		music.Play();
		BotControlScript man = Make<BotControlScript>("man", null, typeof(BotControlScript), typeof(Rigidbody), typeof(CapsuleCollider));
		man.movementJoystick = joystick;
		man.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.96f, 0);
		// Eight AudioSources are added in this order, which is the order
		// GetComponents<AudioSource>() gives them, after any the man already has.
		foreach (string c in new string[] { "hit", "jump1", "jump2", "jump3", "roll1", "roll2", "roll3", "pickup" }) {
			man.gameObject.AddComponent<AudioSource>().clip = new AudioClip(c);
		}
		foreach (string b in new string[] { "Hip", "Spine", "Head", "UpperArm_L", "LowerArm_L", "UpperLeg_L", "LowerLeg_L", "UpperArm_R", "LowerArm_R", "UpperLeg_R", "LowerLeg_R" }) {
			// Each bone is a child with its own Rigidbody, so GetComponent<Rigidbody>() on man
			// finds only the one on man itself.
			Make(b, man.gameObject, typeof(Rigidbody));
		}
		GameObject end = Make("endBlock", null);
		Make("score", end, typeof(TextMesh));
		Make("tryagain", end, typeof(TextMesh), typeof(BoxCollider), typeof(GameButton));
		Make("menu", end, typeof(TextMesh), typeof(BoxCollider), typeof(GameButton));
		// menu2 sits at the root, outside endBlock, so deactivating endBlock leaves it active.
		Make("menu2", null, typeof(TextMesh), typeof(BoxCollider), typeof(GameButton));
		Make("popup", null, typeof(TextMesh), typeof(Score));
	}
}
