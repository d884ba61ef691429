/*
 * Handles the main menu's buttons, each told apart by its GameObject name: audio toggle, language
 * picker, quit and arena launchers. A press turns the label cyan, or for audio swaps in a yellow
 * checkbox material. A release performs the action and restores white. Both handlers do nothing
 * while a Consent object exists or StartMenu reports a dialog as shown. The audioOn preference is
 * created at 1 on first run and drives both the checkbox material and AudioListener volume. An
 * arena launch stores the chosen level, loads scene 1 and asks the Main Camera's ad script for an
 * interstitial.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public Material unticked;
	public Material ticked;
	public Material untickedYellow;
	public Material tickedYellow;
	private GameObject loading;

	void Awake () {
	
		// GameObject.Find only sees active objects, and every Awake runs before any Start, so the
		// loading screen is found here before the arena3 button's Start hides it.
		loading=GameObject.Find("LoadingScreen");
	
	}

	// Use this for initialization
	void Start () {
		
		if (gameObject.name.Equals("audioButton")) {
			
			// On first run audio defaults to on, before doAudio reads the key.
			if (!PlayerPrefs.HasKey("audioOn")) { PlayerPrefs.SetInt("audioOn",1); }
			
			doAudio();
			
		} else if (gameObject.name.Equals("arena3")) {
						
			loading.SetActive(false);
			
		}
		
	}
	
	void doAudio() {
		
		if (PlayerPrefs.GetInt("audioOn")==1) { 
			
			GameObject.Find("audioPlane").GetComponent<Renderer>().material=ticked;
			AudioListener.volume=1;
		
		} else {
			
			GameObject.Find("audioPlane").GetComponent<Renderer>().material=unticked;
			AudioListener.volume=0;
					
		}
	
	}
	
	void OnMouseDown() {
		
		if (GameObject.Find("Consent")) { return; }
		if (GameObject.Find("Floor").GetComponent<StartMenu>().dialogShown) { return; }
		
		// The language button gets no cyan or white text feedback. Every other button does.
		bool high=true;
		
		if (gameObject.name.Equals("LanguageButton")) {
			
			high=false;			
			
		} else if (gameObject.name.Equals("audioButton")) {
			
			if (PlayerPrefs.GetInt("audioOn")==1) { 
			
				GameObject.Find("audioPlane").GetComponent<Renderer>().material=tickedYellow;
				
			} else {
				
				GameObject.Find("audioPlane").GetComponent<Renderer>().material=untickedYellow;
				
			}
		
		}
		
		if (high) {
		
			// Arena buttons colour their child "title" text, while other buttons colour their own
			// TextMesh.
			if (gameObject.name.StartsWith("arena")) { transform.FindChild("title").GetComponent<TextMesh>().color=Color.cyan;
			} else { GetComponent<TextMesh>().color=Color.cyan; }
		
		}
		 
	}

	void OnMouseUp() {
		
		if (GameObject.Find("Consent")) { return; }
		if (GameObject.Find("Floor").GetComponent<StartMenu>().dialogShown) { return; }

		bool high=true;
		
		if (gameObject.name.Equals("LanguageButton")) {
			
			high=false; GameObject.Find("Floor").GetComponent<StartMenu>().showLanguages(true);
			
		} else if (gameObject.name.Equals("audioButton")) {
			
			// Flips the stored flag, so 1 becomes 0 and any other value becomes 1. doAudio then
			// applies it to the material and volume.
			int i=1; if (PlayerPrefs.GetInt("audioOn")==1) { i=0; }
			PlayerPrefs.SetInt("audioOn",i);
			
			doAudio();
							
		} else if (gameObject.name.Equals("quitButton")) {
									
			Application.Quit();
				
		} else if (gameObject.name.StartsWith("arena")) {
			
			bool locked=false;
			
			// Example: "arena2".Substring(5) is "2", giving level 2.
			int level=int.Parse(gameObject.name.Substring(5));
			
			// Only arenas 2 and 3 can be locked, and only when their arenaN preference key is
			// missing.
			if (level==2 || level==3) { if (!PlayerPrefs.HasKey("arena" + level)) { locked=true; } }
			
			if (!locked) { 
							
				loading.SetActive(true);
			
				// Setting dialogShown makes all menu buttons ignore presses while the next scene
				// loads.
				GameObject.Find("Floor").GetComponent<StartMenu>().dialogShown=true;
				// The chosen arena is saved before LoadLevel so the value persists into scene 1.
				PlayerPrefs.SetInt("level",level);
				Application.LoadLevel(1);	

				// If an ad has loaded, it pauses time and mutes audio until it closes.
				GameObject.Find("Main Camera").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
				
			} else { 
				
				GameObject.Find("Floor").GetComponent<StartMenu>().showLocked(true,level);
				 				
			}
		
		}
		
		if (high) {
		
			if (gameObject.name.StartsWith("arena")) { transform.FindChild("title").GetComponent<TextMesh>().color=Color.white;
			} else { GetComponent<TextMesh>().color=Color.white; }
		
		}		
	}
		
}
