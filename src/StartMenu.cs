/*
 * Drives the start menu: language choice, localized labels, the locked-arena and language dialogs,
 * saved scores and an idle turret sweep. Awake fills the language list with native names, picks
 * the saved or system language through SmartLocalization's LanguageManager, and calls setTexts.
 * setTexts localizes each label, chooses a font and a per-language scale, and copies the matching
 * flag onto the language button. dialogShown is the flag MenuButton checks to ignore presses while
 * a dialog is open. The show methods set it at once and clear it shortly after hiding. Start then
 * hides both dialogs, removes locks for unlocked arenas and shows stored scores.
 */
using UnityEngine;
using ArabicSupport;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class StartMenu : MonoBehaviour {
	
	/// <summary>
	/// Set by showLocked to level-2, so arena 2 gives 0 and arena 3 gives 1. This is the same
	/// offset unlock reverses with i+2 and levelMat is indexed by.
	/// </summary>
	public int lockedIndex;
	/// <summary>
	/// Direction of the turret sweep in Update. It starts false, so the turret first turns toward
	/// 45 degrees.
	/// </summary>
	private bool up;
	public Font normal;
	public Font hindi;
	public Font thai;
	public Font other;
	public bool dialogShown;
	private GameObject languageDialog;
	private GameObject lockedDialog;
	private GameObject turret;
	private string[,] languages;
	private LanguageManager lm;
	
	/// <summary>
	/// Indexed by level-2 in showLocked: index 0 is arena 2 and index 1 is arena 3.
	/// </summary>
	public Material[] levelMat;

	/// <summary>
	/// Takes a lock index as text, so "0" unlocks arena 2 and "1" arena 3. It stores the arenaN
	/// key, closes the locked dialog if it is open and hides that arena's lock icon.
	/// </summary>
	private void unlock(string s) {
		
		// A non-numeric string makes int.Parse throw before anything is saved.
		int i=int.Parse(s);
		PlayerPrefs.SetInt("arena" + (i+2),1);
		
		if (lockedDialog.activeInHierarchy) { showLocked(false,0); }
		
		GameObject.Find("arena" + (i+2)).transform.FindChild("lock").gameObject.SetActive(false);
		
	}

	void Awake() {
		
		// Both lockable arenas are marked unlocked on each launch, before Start checks these keys
		// to hide the lock icons.
		PlayerPrefs.SetInt("arena2",1);
		PlayerPrefs.SetInt("arena3",1);
		
		// Found in Awake while still active, because GameObject.Find cannot locate it once it is
		// deactivated.
		lockedDialog=GameObject.Find("LockedScreen"); 

        // Object name, native name, language code
        
		languages=new string[,] { 
			
			{"English","English","en"},
			{"Spanish","español","es"},
			{"French","français","fr"},
			{"German","Deutsch","de"},
			{"Arabic","العربية","ar"},
		
			{"Italian","italiano","it"},
			{"Portuguese","português","pt"},
			{"Farsi","فارسی","fa"},
			{"Chinese","中国的","zh-CHS"},
			{"Japanese","日本の","ja"},
		
			{"Korean","한국의","ko"},
			{"Vietnamese","Việt","vi"},
			{"Turkish","Türk","tr"},
			{"Hindi","हिंदी","hi"},
			{"Thai","ภาษาไทย","th"},
		
			{"Russian","русский","ru"},
			{"Swahili","Kiswahili","sw"},
			{"Romanian","român","ro"},
			{"Malaysian","Melayu","ms"},
			{"Greek","ελληνικά","el"},
			
			{"Indonesian","Indonesia","id"},
			{"Polish","polski","pl"},
			{"Dutch","Nederlands","nl"},
			{"Belarusian","беларускі","be"},
			{"Danish","dansk","da"},
			
			{"Hungarian","magyar","hu"},
			{"Latvian","Latvijas","lv"},
			{"Lithuanian","Lietuvos","lt"},
			{"Norwegian","norsk","no"},
			{"Slovak","slovenská","sk"},
			
			{"Slovenian","slovenščina","sl"},
			{"Ukrainian","Український","uk"},
			{"Swedish","Svenska","sv"},
			{"Bulgarian","български","bg"},
			{"Czech","čeština","cs"},
			
			{"Croatian","hrvatski","hr"},
			{"Finnish","suomalainen","fi"},
			{"Estonian","eesti","et"}
			
		};
		
		// 38 is the row count of the languages table. Each row's object must exist and be active,
		// or Find returns null and this throws.
		for (int i=0;i<38;i++) {
			
			GameObject.Find(languages[i,0]).transform.FindChild("name").GetComponent<TextMesh>().text=languages[i,1];
			
		}
		
		// Shape the Arabic and Farsi names for display
		
		GameObject.Find("Arabic").transform.FindChild("name").GetComponent<TextMesh>().text=ArabicFixer.Fix
			(GameObject.Find("Arabic").transform.FindChild("name").GetComponent<TextMesh>().text);
		
		GameObject.Find("Farsi").transform.FindChild("name").GetComponent<TextMesh>().text=ArabicFixer.Fix
			(GameObject.Find("Farsi").transform.FindChild("name").GetComponent<TextMesh>().text);
		 
		// Setup LanguageManager
		
		lm=LanguageManager.Instance;
		
		// Set the language depending on whether this is the first time the game is being played. If it is, use the device's own system language. If this is not the first time,
		// load the language the player previously chose.
		
		if (!PlayerPrefs.HasKey("language")) {
			
			// When the detected code is unsupported, no language key is saved, so the next launch
			// repeats this detection.
			string str=lm.GetSupportedSystemLanguage().languageCode;
			if (lm.IsLanguageSupported(str)) { lm.ChangeLanguage(str); PlayerPrefs.SetString("language",str); }
			
		} else { lm.ChangeLanguage(PlayerPrefs.GetString("language")); } 
		
		// Now we can set all the texts.
		
		setTexts();

	}
	
	/// <summary>
	/// Lets other scripts read the current language's text for key t from LanguageManager.
	/// </summary>
	public string getText(string t) { 
		
		return lm.GetTextValue(t);
		
	}
			
	private void setTexts() {
		
		// Set all the texts for this menu according to what the selected language is.
		
		lockedDialog.SetActive(true);
		
		// During the Awake call languageDialog is still null, since Start assigns it. On later
		// calls from changeLanguage it is activated so GameObject.Find, which skips inactive
		// objects, can reach the flag entries. lockedDialog is opened above for the same reason,
		// because labels such as text1 and purchase are its children.
		if (languageDialog) { languageDialog.SetActive(true);
		}
		
		// Find the text object for the selected language from the list, and use its material as the material for the Language Button to act as the flag.
		
		for (int i=0;i<38;i++) {
			
			// Matches the saved code against the third column. The language button then copies
			// that entry's flag material.
			if (languages[i,2].Equals(PlayerPrefs.GetString("language"))) {
				
				GameObject.Find("LanguageButton").GetComponent<Renderer>().material=GameObject.Find(languages[i,0]).transform.FindChild("flag").GetComponent<Renderer>().material;
				
			}
			
		}
		
        if (languageDialog) { languageDialog.SetActive(false);
		}
		
		// Localisation key, object name, text mesh size
		
		string[,] s=new string[,] {
			
			{"Audio","audioButton","0.03"},
			{"Purchase","purchase","0.009"},
			{"Restore","restore","0.0075"},
			{"OK","ok","0.012"},
			
			{"Arena","text1","0.012"},
			{"Locked","text2","0.012"},
			
			{"Arena","arena1","0.02"},
			{"Arena","arena2","0.02"},
			{"Arena","arena3","0.02"}
			
		};
		
		// Thai and Hindi get their own fonts, and every other language starts with normal.
		Font f=normal;
		
		if (PlayerPrefs.GetString("language").Equals("th")) { f=thai; 
		} else if (PlayerPrefs.GetString("language").Equals("hi")) { f=hindi; }
		
		// 9 is the row count of s, and rows 6 to 8 are the arena buttons.
		for (int i=0;i<9;i++) {
			
			string str=lm.GetTextValue(s[i,0]);
			
			// Arena labels append the digit from the object name: "arena2".Substring(5,1) is "2",
			// which gives the localized word followed by " 2".
			if (i==6 || i==7 || i==8) { str=lm.GetTextValue(s[i,0]) + " " + int.Parse(s[i,1].Substring(5,1));	}
			
			// Row 3 is the OK label. Its spaces become line breaks in every language except the
			// five listed.
			if (i==3 && !PlayerPrefs.GetString("language").Equals("ko") // Korean
						&& !PlayerPrefs.GetString("language").Equals("pl") // Polish
						&& !PlayerPrefs.GetString("language").Equals("be") // Belarusian
						&& !PlayerPrefs.GetString("language").Equals("sk") // Slovak
						&& !PlayerPrefs.GetString("language").Equals("hr") // Croatian
			) { str=str.Replace(" ","\n"); }
			
			if (PlayerPrefs.GetString("language").Equals("ar") || PlayerPrefs.GetString("language").Equals("fa")) { str=ArabicFixer.Fix(str); }
			
			GameObject go;
			
			// Arena rows write to the child "title" of the named object, while other rows use the
			// named object itself.
			if (i==6 || i==7 || i==8) { go=GameObject.Find(s[i,1]).transform.FindChild("title").gameObject;
			} else { go=GameObject.Find(s[i,1]); }
						
			bool builtIn=false;
			
			// For these codes, each row uses the other font instead of the one chosen above.
			foreach(string st in new string[] { "en","es","it","fr","de","nl","da","no","sv","fi","et" } ){ 
				
				if (st.Equals(PlayerPrefs.GetString("language"))) { builtIn=true; }
				
			}
			
			if (builtIn) { f=other; }

			go.GetComponent<TextMesh>().font=f; 
			// The renderer takes the font's own material so the glyph texture matches the font.
			go.GetComponent<Renderer>().material=f.material;
			go.GetComponent<TextMesh>().text=str;
			
			// InvariantCulture keeps "0.012" parsing as a decimal even where the device uses a
			// comma as the separator.
			float fl=float.Parse(s[i,2], System.Globalization.CultureInfo.InvariantCulture);
		
			// Exceptions for specific languages
									
			string[,] lis=new string[,] {
				
				{"es","3","0.01"},
				{"es","4","0.01"},
				{"es","5","0.01"},
				
				{"fr","3","0.007"},
				{"fr","4","0.01"},
				{"fr","5","0.01"},
				
				{"de","2","0.005"},
				{"de","3","0.0085"},
				
				{"pt","3","0.008"},
				
				{"ja","3","0.01"},
				{"ja","5","0.0075"},
				
				{"ko","3","0.006"},
				
				{"tr","3","0.009"},
				
				{"ru","3","0.006"},
				
				{"ms","3","0.008"},
				
				{"el","3","0.009"},

				{"pl","3","0.006"},
				
				{"nl","3","0.011"},
				{"nl","4","0.008"},
				{"nl","5","0.008"},
				
				{"be","3","0.0065"},
				
				{"da","3","0.009"},
				
				{"no","2","0.0065"},
				
				{"sk","3","0.0065"},

				{"uk","3","0.01"},
				{"uk","5","0.01"},
				
				{"sv","3","0.009"},
				
				{"bg","3","0.009"},
				
				{"hr","3","0.0095"},
				
				{"fi","3","0.0095"},
				
				{"et","3","0.0095"}
				
			};
			
			// 31 is the row count of lis. Each row is matched by language code and s row index.
			for (int q=0;q<31;q++) {
				
				// Example: with language "fr", row 3 (OK) is scaled to 0.007 instead of 0.012.
				if (PlayerPrefs.GetString("language").Equals(lis[q,0]) && i==int.Parse(lis[q,1])) {
					
					fl=float.Parse(lis[q,2], System.Globalization.CultureInfo.InvariantCulture);
					
				} 
			
			} 			

			// A z scale of 0 flattens the text mesh, and x and y share the chosen size.
			go.transform.localScale=new Vector3(fl,fl,0);
		
		}
		
		Destroy(GameObject.Find("audioButton").GetComponent<BoxCollider>());
		// A newly added BoxCollider is sized to the current renderer bounds, so the audio button's
		// click area follows its new label.
		GameObject.Find("audioButton").AddComponent<BoxCollider>();
			
		// Closes the dialog that was opened at the start of this method for the Find calls.
		lockedDialog.SetActive(false);
				
	}
	
	/// <summary>
	/// A name with no matching row changes nothing.
	/// </summary>
	public void changeLanguage(string objectName) {
		
		// Called from LanguageButton script. Change the language, save it to Player Prefs, and then set the texts on this menu.
		
		for (int i=0;i<38;i++) {
			
			if (languages[i,0].Equals(objectName)) {
				
				lm.ChangeLanguage(languages[i,2]);
				PlayerPrefs.SetString("language",languages[i,2]);
				
				setTexts();
				
			}
						
		}
	
	}
	
	/// <summary>
	/// Delaying the reset by 0.01 s keeps MenuButton ignoring input for a short moment after a
	/// dialog closes.
	/// </summary>
	IEnumerator Off() {
		
		yield return new WaitForSeconds(0.01f);
			
		dialogShown=false;
		
	}
	
	public void showLanguages(bool b) {
		
		if (b) { dialogShown=true;
		} else { StartCoroutine(Off()); }
		
		languageDialog.SetActive(b);
		
	}

	public void showLocked(bool b,int level) {
		
		// lockedIndex and levelMat both use level-2, so level must be 2 or 3 here.
		if (b) { lockedIndex=level-2; 
			
			dialogShown=true;
			
			string locked=lm.GetTextValue("Arena") + " " + level;
			// The title reads the localized arena word plus the level, and the purchase text puts
			// the Purchase word on a line above the same phrase.
			string purchase=lm.GetTextValue("Purchase") + "\n" + lm.GetTextValue("Arena") + " " + level;
			
			if (PlayerPrefs.GetString("language").Equals("ar") || PlayerPrefs.GetString("language").Equals("fa")) { 
			
				locked=ArabicFixer.Fix(locked);
				purchase=ArabicFixer.Fix(purchase);
				
			} 
					
			lockedDialog.transform.FindChild("text1").GetComponent<TextMesh>().text=locked;
			lockedDialog.transform.FindChild("levelpic").GetComponent<Renderer>().material=levelMat[level-2];
			lockedDialog.transform.FindChild("purchase").GetComponent<TextMesh>().text=purchase;
			
		} else { StartCoroutine(Off()); }
			
		// Runs in both branches, and when hiding only the delayed reset of dialogShown follows.
		lockedDialog.SetActive(b);
		
	}
		
	// Use this for initialization
	void Start () {	
				
		int i=0;
		
		// Checks only arena2 and arena3, so arena1 has no lock check here.
		for (int j=2;j<4;j++) {
				
			if (PlayerPrefs.HasKey("arena" + j)) { 
				
				GameObject.Find("arena" + j).transform.FindChild("lock").gameObject.SetActive(false);
				i++;
				
			}
			
		}
		
		if (i<2) 
		{
			
		}

		turret=GameObject.Find("TurretHead");
			
		// Time scale may still be 0 from ShowInterstitial, so the menu resets it to 1.
		Time.timeScale=1;

		// Must be found before it is hidden, since GameObject.Find skips inactive objects.
		languageDialog=GameObject.Find("Languages"); languageDialog.SetActive(false);
		lockedDialog.SetActive(false);
				
		for (int k=1;k<4;k++) {
		
			// score1 to score3 hold each arena's saved score, and an arena without one hides its
			// score label.
			if (!PlayerPrefs.HasKey("score" + k)) {
				
				GameObject.Find("arena" + k).transform.FindChild("score").gameObject.SetActive(false);
				
			} else {
				
				GameObject.Find("arena" + k).transform.FindChild("score").gameObject.GetComponent<TextMesh>().text=PlayerPrefs.GetInt("score" + k).ToString();
				
			}
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Sweeps the turret's local y angle between about 45 and 135 degrees at 3 degrees per
		// second, reversing once a bound is passed.
		if (up) {
			turret.transform.localEulerAngles+=new Vector3(0,Time.deltaTime*3,0);
			
			if (turret.transform.localEulerAngles.y>135) { up=false; }
		} else {
			turret.transform.localEulerAngles-=new Vector3(0,Time.deltaTime*3,0);
		
			if (turret.transform.localEulerAngles.y<45) { up=true; }
		}
		
	}
	
}
