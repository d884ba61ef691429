// The jobs of the game (shared/jobs.md), each run through the example's scenes and commands, with
// PlayerPrefs in a file of the test's own.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh instance, so it has its own prefs file and output capture; tests run one
/// at a time because culture, console writer and engine objects are static.
/// </summary>
public class GameTests : IDisposable {
	/// <summary>
	/// Created empty, so a Launch without lines is a first launch; later launches in the same test
	/// read what the game saved. File.Delete in Dispose does not throw if the test already deleted
	/// the file.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();

	public void Dispose() { File.Delete(prefs); }

	// A launch under this system language, with these PlayerPrefs lines when any are given.
	void Launch(string culture = "", params string[] lines) {
		// An empty name is the invariant culture; "de-DE" stands for a German system.
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
		if (lines.Length > 0) { File.WriteAllLines(prefs, lines); }
		// Output accumulates over every launch in the test; assertions search it for OpenURL and
		// InterstitialOpened lines.
		Console.SetOut(output);
		Program.Start(prefs);
	}

	void Arena(int level) {
		// Consent is preset so no dialog blocks the click; closead dismisses the interstitial that
		// pauses the arena.
		Launch("", "HasConsent=1");
		Run("click arena" + level, "closead");
	}

	static void Run(params string[] commands) {
		foreach (string c in commands) { Program.Run(c); }
	}

	// The component on the object at this path, e.g. "arena1/title".
	static T At<T>(string path) {
		// Splits at the first slash only: "Consent/Dialog/DialogText" gives root "Consent" and
		// child path "Dialog/DialogText".
		string[] p = path.Split('/', 2);
		Transform t = GameObject.Find(p[0]).transform;
		return (p.Length > 1 ? t.FindChild(p[1]) : t).GetComponent<T>();
	}

	static object Field(Component c, string name) {
		// A renamed field makes GetField return null, so this throws NullReferenceException
		// instead of failing an assertion.
		return c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
	}

	// Runs frames until the turret shoots; the sphere that it shot.
	static GameObject Shot() {
		Game game = At<Game>("Game");
		// At most 2000 frames of 0.02 s (40 s); a shot is the frame where start is false and
		// shootTimer is exactly 0.
		for (int i = 0; i < 2000; i++) {
			Run("wait 0.02");
			if (!(bool)Field(game, "start") && (float)Field(game, "shootTimer") == 0) { break; }
		}
		return Engine.objects.Last(o => o.name == "Sphere(Clone)");
	}

	/// <summary>
	/// Labels and scores come from the prefs lines, not the invariant culture. 3500 frames of 0.02
	/// s (70 s) must see the turret head's yaw swing from 45 to 135 within a tenth of a degree.
	/// </summary>
	[Fact]
	public void MenuOpensInTheSavedLanguageWithBestScoresAndTheSwingingTurret() {
		Launch("", "HasConsent=1", "language=fr", "score1=42");
		Assert.Equal("Arène 3", At<TextMesh>("arena3/title").text);
		Assert.Equal("Son", At<TextMesh>("audioButton").text);
		Assert.Equal("other", At<TextMesh>("audioButton").font.name);
		Assert.False(At<Transform>("arena2/lock").gameObject.activeSelf);
		Assert.False(At<Transform>("arena3/lock").gameObject.activeSelf);
		Assert.Equal("42", At<TextMesh>("arena1/score").text);
		Assert.False(At<Transform>("arena2/score").gameObject.activeSelf);
		float min = 360, max = 0;
		for (int i = 0; i < 3500; i++) {
			Run("wait 0.02");
			float y = At<Transform>("TurretHead").localEulerAngles.y;
			min = Math.Min(min, y);
			max = Math.Max(max, y);
		}
		Assert.InRange(min, 44.9f, 45);
		Assert.InRange(max, 135, 135.1f);
	}

	/// <summary>
	/// With the dialog up, an arena click leaves level 0 and DialogButton1 only opens a page;
	/// DialogButton2 accepts, and the relaunch reads the saved consent.
	/// </summary>
	[Fact]
	public void ConsentShowsOnFirstLaunchAndBlocksTheMenuUntilAccepted() {
		Launch();
		Assert.Equal(45, At<UnityEngine.UI.Text>("Consent/Dialog/DialogText").fontSize);
		Run("click arena1", "click DialogButton1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Contains("OpenURL: http://www.google.com/intl/en/policies/privacy/partners/", output.ToString());
		Assert.NotNull(GameObject.Find("Consent"));
		Run("click DialogButton2");
		Assert.Null(GameObject.Find("Consent"));
		Launch();
		Assert.Null(GameObject.Find("Consent"));
		Run("click arena1");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// The system culture is saved as its two-letter code; after the file is deleted, the invariant
	/// culture gives "Audio" and saves no language key.
	/// </summary>
	[Fact]
	public void FirstLaunchTakesTheSystemLanguageWhereSupported() {
		Launch("de-DE");
		Assert.Equal("Ton", At<TextMesh>("audioButton").text);
		Assert.Equal(0.03f, At<Transform>("audioButton").localScale.x);
		Assert.Equal("de", PlayerPrefs.GetString("language"));
		File.Delete(prefs);
		Launch();
		Assert.Equal("Audio", At<TextMesh>("audioButton").text);
		Assert.False(PlayerPrefs.HasKey("language"));
	}

	/// <summary>
	/// The open language list swallows the arena click; a chosen language closes the list, changes
	/// font and flag, and survives a relaunch into the arena's end block.
	/// </summary>
	[Fact]
	public void ChosenLanguageRelabelsTheMenuAndTheArenaAndIsKept() {
		Launch("", "HasConsent=1");
		Run("click LanguageButton", "click arena1");
		Assert.Equal(0, Application.loadedLevel);
		Run("click Arabic");
		Assert.Equal("\uFE95\uFEEE\uFEBC\uFEDF\uFE8D", At<TextMesh>("audioButton").text);
		Run("click LanguageButton", "click Thai");
		Assert.Null(GameObject.Find("Languages"));
		Assert.Equal("เสียง", At<TextMesh>("audioButton").text);
		Assert.Equal("thai", At<TextMesh>("arena1/title").font.name);
		Assert.Equal("Thai flag", At<Renderer>("LanguageButton").material.name);
		Launch();
		Assert.Equal("เสียง", At<TextMesh>("audioButton").text);
		Run("click arena1");
		Assert.Equal("ลองอีกครั้ง", At<TextMesh>("endBlock/tryagain").text);
		Assert.Equal("thai", At<TextMesh>("endBlock/tryagain").font.name);
	}

	/// <summary>
	/// Separate OnMouseDown and OnMouseUp calls expose the pressed tickedYellow state; the release
	/// turns sound off, and the relaunch keeps it off.
	/// </summary>
	[Fact]
	public void AudioButtonTurnsSoundOffAndOnAndKeepsIt() {
		Launch("", "HasConsent=1");
		Assert.Equal(1, AudioListener.volume);
		Engine.Send(GameObject.Find("audioButton"), "OnMouseDown", null);
		Assert.Equal("tickedYellow", At<Renderer>("audioPlane").material.name);
		Engine.Send(GameObject.Find("audioButton"), "OnMouseUp", null);
		Assert.Equal("unticked", At<Renderer>("audioPlane").material.name);
		Launch();
		Assert.Equal(0, AudioListener.volume);
		Run("click audioButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("ticked", At<Renderer>("audioPlane").material.name);
	}

	[Fact]
	public void QuitButtonEndsTheGame() {
		Launch("", "HasConsent=1");
		Run("click quitButton");
		Assert.True(Application.quit);
	}

	/// <summary>
	/// Press and release alone show the loading screen and save level=2 before any frame; one
	/// second then loads scene 1 with the level2 prefab. The interstitial holds timeScale and
	/// volume at 0 until closead, which brings volume back only when audioOn is not 0.
	/// </summary>
	[Fact]
	public void ChoosingAnArenaLoadsItBehindTheInterstitial() {
		Launch("", "HasConsent=1");
		Engine.Send(GameObject.Find("arena2"), "OnMouseDown", null);
		Engine.Send(GameObject.Find("arena2"), "OnMouseUp", null);
		Assert.NotNull(GameObject.Find("LoadingScreen"));
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Run("wait 1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("level2(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(90, At<Transform>("TurretHead").localEulerAngles.y);
		Run("closead");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Launch("", "HasConsent=1", "audioOn=0");
		Run("click arena3", "closead");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0.06910482f, GameObject.Find("man").transform.position.x);
		// Unity fixes no Start order: arena3's Start, which hides the loading screen, may come first.
		Engine.scenes[0] = () => {
			Scenes.Menu();
			GameObject arena3 = Engine.objects.Find(o => o.name == "arena3");
			Engine.objects.Remove(arena3);
			Engine.objects.Insert(0, arena3);
		};
		Engine.Load(0);
		Run("click arena1");
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// Times from closead: at 0.5 s the test checks the laser, the cutoff and the half-faded popup,
	/// and at 1 s that the popup is gone; the column's z falls from 9.5 to 9.8 s and rises from
	/// 10.2 to 10.5 s.
	/// </summary>
	[Fact]
	public void ArenaRunsTheTurretLasersColumnsMaterialsAndPopup() {
		Arena(1);
		GUIText points = At<GUIText>("TotalPoints");
		Assert.Equal("0", points.text);
		Assert.Equal(144, points.fontSize);
		Game game = At<Game>("Game");
		float cutoff = game.lasermat.GetFloat("_Cutoff");
		Run("wait 0.5");
		Assert.InRange(GameObject.Find("laser").transform.position.x, 0.2f, 0.3f);
		Assert.NotEqual(cutoff, game.lasermat.GetFloat("_Cutoff"));
		Assert.Equal(1.5f, At<Transform>("popup").position.y, 3);
		Assert.Equal(0.5f, At<Renderer>("popup").material.color.a, 3);
		Run("wait 0.5");
		Assert.Null(GameObject.Find("popup"));
		Column column = At<Column>("column");
		Run("wait 8.5");
		float z = column.transform.localEulerAngles.z;
		Run("wait 0.3");
		Assert.True(column.transform.localEulerAngles.z < z);
		Run("wait 0.4");
		z = column.transform.localEulerAngles.z;
		Run("wait 0.3");
		Assert.True(column.transform.localEulerAngles.z > z);
		GameObject sphere = Shot();
		// The shot must point along the turret yaw a: at a yaw of 90, sin is 1 and cos is 0, so
		// the velocity runs along +x. Precision 3 compares after rounding to three decimals.
		double a = At<Transform>("TurretHead").localEulerAngles.y * Math.PI / 180;
		Vector3 v = sphere.GetComponent<Rigidbody>().velocity;
		double force = Math.Sqrt(v.sqrMagnitude);
		Assert.InRange(force, 65, 220);
		Assert.Equal(Math.Sin(a), v.x / force, 3);
		Assert.Equal(Math.Cos(a), v.z / force, 3);
		float speed = game.turretSpeed;
		Run("wait 1.1");
		Assert.Equal(speed + 0.2f, game.turretSpeed, 3);
	}

	/// <summary>
	/// Touch 1 at x 1400 leaves runspeed at 0; touch 0 dragged 200 pixels right runs the man at
	/// 1.71 facing +x, and its Ended phase returns him to Idle.
	/// </summary>
	[Fact]
	public void JoystickDragRunsThePlayerAndLiftingStops() {
		Arena(1);
		BotControlScript man = At<BotControlScript>("man");
		Run("touch 1 1400 500 Began", "wait 0.02", "touch 1 1600 500 Moved", "wait 0.1");
		Assert.Equal(0f, (float)Field(man, "runspeed"));
		Run("touch 0 200 200 Began", "wait 0.02", "touch 0 400 200 Moved", "wait 0.5");
		Assert.Equal(1.71f, (float)Field(man, "runspeed"), 2);
		Assert.Equal("Locomotion", man.GetComponent<Animator>().state);
		Assert.Equal(1f, man.transform.forward.x, 3);
		Run("touch 0 400 200 Ended", "wait 0.5");
		Assert.Equal(0f, (float)Field(man, "runspeed"));
		Assert.Equal("Idle", man.GetComponent<Animator>().state);
	}

	[Fact]
	public void JumpShortensAndLiftsTheCapsuleLongerWhenRunning() {
		Arena(1);
		GameObject man = GameObject.Find("man");
		CapsuleCollider capsule = man.GetComponent<CapsuleCollider>();
		Run("keydown UpArrow", "wait 0.2", "keyup UpArrow");
		Assert.Equal(1.1f, capsule.height);
		Assert.Equal(1.4f, capsule.center.y);
		Assert.False(man.GetComponent<Rigidbody>().useGravity);
		// Skip(1).Take(3) checks the sources at indices 1 to 3.
		Assert.Contains(man.GetComponents<AudioSource>().Skip(1).Take(3), s => s.isPlaying);
		Run("wait 0.7");
		Assert.Equal(2f, capsule.height);
		Assert.True(man.GetComponent<Rigidbody>().useGravity);
		Run("touch 0 200 200 Began", "wait 0.02", "touch 0 400 200 Moved", "wait 0.2", "touch 3 1400 150 Began", "wait 0.02");
		Assert.Equal(1f, At<GUITexture>("JumpButtonBack").color.a);
		Run("touch 3 1400 150 Ended", "wait 0.78");
		Assert.Equal(0.25f, At<GUITexture>("JumpButtonBack").color.a);
		Assert.Equal(1.1f, capsule.height);
		Run("wait 0.3");
		Assert.Equal(2f, capsule.height);
	}

	[Fact]
	public void RollLowersTheCapsuleThenRestoresIt() {
		Arena(1);
		GameObject man = GameObject.Find("man");
		CapsuleCollider capsule = man.GetComponent<CapsuleCollider>();
		Run("keydown DownArrow", "wait 0.5", "keyup DownArrow");
		Assert.Equal(1.25f, capsule.height);
		Assert.Equal(0.5f, capsule.center.y);
		Assert.Contains(man.GetComponents<AudioSource>().Skip(4).Take(3), s => s.isPlaying);
		Run("wait 1.2");
		Assert.Equal(2f, capsule.height);
		Run("touch 0 1700 150 Began", "wait 0.2");
		Assert.Equal(1f, At<GUITexture>("RollButtonBack").color.a);
		Assert.Equal(1.25f, capsule.height);
	}

	[Fact]
	public void TouchingASphereScoresItOnceAndItShrinksAway() {
		Arena(1);
		GameObject sphere = Shot();
		Run("collide Sphere(Clone) Floor");
		Rigidbody body = sphere.GetComponent<Rigidbody>();
		Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, body.constraints);
		float y = sphere.transform.localEulerAngles.y;
		Run("collide man Sphere(Clone)");
		Assert.NotEqual(y, sphere.transform.localEulerAngles.y);
		Assert.True(GameObject.Find("man").GetComponents<AudioSource>()[7].isPlaying);
		Assert.False(sphere.GetComponent<Collider>().enabled);
		Run("wait 0.08", "collide man Sphere(Clone)");
		GUIText points = At<GUIText>("TotalPoints");
		Assert.Equal("100", points.text);
		Assert.Equal(0f, points.color.a, 3);
		Assert.Equal(0.8f, sphere.transform.localScale.x, 3);
		Run("wait 0.2");
		Assert.Equal(1f, points.color.a);
		Assert.Equal(100, At<Game>("Game").total);
		Run("wait 0.2");
		// Relies on the object's bool conversion, which is false once the object is destroyed.
		Assert.True(!sphere);
	}

	[Fact]
	public void HitEndsTheRunKeepsTheBestScoreAndSlidesInTheEndBlock() {
		// The 100 from one sphere beats the saved 50; the relaunch at the end scores 0 and must
		// leave 100 stored.
		Launch("", "HasConsent=1", "score1=50");
		Run("click arena1", "closead");
		Shot();
		Run("collide man Sphere(Clone)", "wait 0.2", "trigger man laser");
		GameObject man = GameObject.Find("man");
		Assert.False(man.GetComponent<Animator>().enabled);
		Assert.False(man.GetComponent<Collider>().enabled);
		Assert.True(At<Rigidbody>("Hip").detectCollisions);
		Assert.False(At<AudioSource>("Floor").isPlaying);
		Assert.True(At<AudioSource>("man").isPlaying);
		Assert.True(At<Game>("Game").finished);
		Assert.Null(GameObject.Find("GUI"));
		Assert.Equal("100", At<TextMesh>("endBlock/score").text);
		Assert.Equal(100, PlayerPrefs.GetInt("score1"));
		float angle = At<Transform>("TurretHead").localEulerAngles.y;
		// The end block waits at x 0 for 1.9 s with the turret frozen, then slides out to x 1.6 by
		// 3.3 s.
		Run("wait 1.9");
		Assert.Equal(0f, At<Transform>("endBlock").position.x);
		Assert.Equal(angle, At<Transform>("TurretHead").localEulerAngles.y);
		Run("wait 0.3");
		Assert.InRange(At<Transform>("endBlock").position.x, 0.05f, 0.15f);
		Run("wait 1.1");
		Assert.Equal(1.6f, At<Transform>("endBlock").position.x, 3);
		Launch();
		Run("click arena1", "closead", "trigger man laser");
		Assert.Equal(100, PlayerPrefs.GetInt("score1"));
	}

	[Fact]
	public void AfterTheRunButtonsReloadTheArenaOrGoBackToTheMenuOnce() {
		Arena(2);
		Run("trigger man laser", "click tryagain");
		Assert.Equal(0, Time.timeScale);
		Run("closead");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("level2(Clone)"));
		Assert.Equal("0", At<GUIText>("TotalPoints").text);
		Run("trigger man laser");
		// Split yields one piece more than the number of InterstitialOpened lines, so comparing
		// lengths counts how many opened: the two OnMouseUp sends must open only one.
		int ads = output.ToString().Split("InterstitialOpened").Length;
		GameObject menu = GameObject.Find("menu");
		Engine.Send(menu, "OnMouseUp", null);
		Engine.Send(menu, "OnMouseUp", null);
		Assert.NotNull(GameObject.Find("LoadingScreen"));
		Assert.Equal(ads + 1, output.ToString().Split("InterstitialOpened").Length);
		Run("wait 0.02");
		Assert.Equal(0, Application.loadedLevel);
		Run("closead", "click arena1", "closead", "trigger man laser", "click menu2");
		Assert.Equal(0, Application.loadedLevel);
	}
}
