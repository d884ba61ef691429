/*
 * Runs one level. Awake localizes the three menu labels (text, font, scale) and rebuilds their box
 * colliders. Start loads the level prefab named in PlayerPrefs, places the score display and picks
 * a first target. Update pulses two materials' cutoff and, until finished, turns the turret toward
 * a random angle, fires a sphere there, then waits over a second before picking the next target.
 * addPoints raises the total with a quick fade.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {

	private bool matup = true;
	private bool matup2 = true;

	private SmartLocalization.LanguageManager lm;
	public Font normal;

	public Font thai;
	public Font hindi;

	public GameObject[] levels;

	public void showLoading()
	{
		loading.SetActive(true);
		gui.SetActive(false);
	}

	// Use this for initialization
	void Awake () {

		menu = GameObject.Find("menu2");
		//lang manager

		lm = SmartLocalization.LanguageManager.Instance;
		lm.ChangeLanguage(PlayerPrefs.GetString("language"));

		string gShowLabel = "Gyroscope";
		if(PlayerPrefs.GetInt("gyroscopeOn")!=1)gShowLabel="Joystick";
		// Each row holds a localization key, a GameObject name and a default scale written as a
		// string.
		string[,] langStrings = new string[,]{{"Try Again","tryagain","0.0085"},{"Menu","menu","0.0085"},{"Menu","menu2","0.025"}};
		Font newFont = normal;
		if(PlayerPrefs.GetString("language").Equals("th"))
		{
			newFont = thai;
		}
		else if(PlayerPrefs.GetString("language").Equals("hi"))
		{
			newFont = hindi;
		}
		for(int i=0;i<3;i++)
		{
			string s = lm.GetTextValue(langStrings[i,0]);

			if(PlayerPrefs.GetString("language").Equals("ar")||PlayerPrefs.GetString("language").Equals("fa"))
			{
				s = ArabicSupport.ArabicFixer.Fix(s);
			}

			GameObject txtMesh = GameObject.Find(langStrings[i,1]);

			// Languages in this list keep the TextMesh's own font; all others get newFont (normal
			// unless "th" or "hi").
			bool built_in = false;
			string[] latins = new string[]{"en","es","it","fr","de","nl","da","no","sv","fi","et"};
			for(int g=0;g<latins.Length;g++)
			{
				if(latins[g].Equals(PlayerPrefs.GetString("language")))
				{
					built_in = true;
				}
			}
			if(!built_in)
			{
				txtMesh.GetComponent<TextMesh>().font = newFont;
				txtMesh.GetComponent<Renderer>().material = newFont.material;
			}

			txtMesh.GetComponent<TextMesh>().text = s;


			// Parsed with the invariant culture so "0.0085" reads the same whatever the device
			// locale.
			float pSize = float.Parse(langStrings[i,2], System.Globalization.CultureInfo.InvariantCulture);

			// The second column is "0" in every row, so overrides apply only to row 0
			// ("tryagain"), e.g. "de" scales it to 0.007 instead of 0.0085; the loop bound 13 must
			// match the row count.
			string[,] textSizes = new string[,]{{"es","0","0.0045"},{"de","0","0.007"},{"pt","0","0.0075"},{"ja","0","0.005"},
	{"nl","0","0.004"},{"be","0","0.00575"},{"lt","0","0.007"},{"uk","0","0.0075"},{"sv","0","0.0065"},{"bg","0","0.007"},
	{"hr","0","0.007"},{"fi","0","0.005"},{"et","0","0.006"}};

			for(int j=0;j<13;j++)
			{
				if(PlayerPrefs.GetString("language").Equals(textSizes[j,0])
					&&i==int.Parse(textSizes[j,1])){pSize = float.Parse(textSizes[j,2], System.Globalization.CultureInfo.InvariantCulture);}
			}

			txtMesh.transform.localScale = new Vector3(pSize,pSize,0);
		}

		// A newly added BoxCollider sizes itself to the object's current bounds, so the
		// replacement fits the localized text.
		Destroy(menu.GetComponent<BoxCollider>());
		menu.AddComponent<BoxCollider>();

		Destroy(GameObject.Find("menu").GetComponent<BoxCollider>());
		GameObject.Find("menu").AddComponent<BoxCollider>();
		Destroy(GameObject.Find("tryagain").GetComponent<BoxCollider>());
		GameObject.Find("tryagain").AddComponent<BoxCollider>();
	}

	// Use this for initialization
	void Start () {

		levelNo = PlayerPrefs.GetInt("level");
		Instantiate(Resources.Load("prefabs/level"+levelNo));

		if(levelNo==3){GameObject.Find("man").transform.position = new Vector3(0.06910482f,0.725512f,-0.4847538f);}
		gui = GameObject.Find("GUI");
		loading = GameObject.Find("LoadingScreen");
		loading.SetActive(false);

		// Puts the menu label near the top-right corner, 5 units in front of the main camera.
		menu.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.99f,Screen.height*0.98f,5));

		lasermat.SetFloat("_Cutoff",0.5f);
		spheremat.SetFloat("_Cutoff",0.4f);

		totalPoints = GameObject.Find("TotalPoints").GetComponent<GUIText>();

		totalPoints.fontSize = (int)(Screen.width*0.075f);
		// The offset is measured from screen centre, e.g. width 1920 gives font size 144 and
		// places the text 21.6 pixels in from the top-left corner.
		totalPoints.pixelOffset = new Vector2(0-Screen.width/2+totalPoints.fontSize*0.15f,Screen.height/2-totalPoints.fontSize*0.15f);

		total = 0;
		totalPoints.text = ""+total;

		turret = GameObject.Find("TurretHead");
		spawn = GameObject.Find("Spawn");

		newTarget();
	}

	/// <summary>
	/// Each target raises turretSpeed by 0.2 and picks an angle in [45, 135). Force shrinks away
	/// from 70–110: 125 gives abs 15, percentage 0.4, bMax 127; 45 gives bMax 65, so force is
	/// exactly 65.
	/// </summary>
	void newTarget()
	{
		turretSpeed+=0.2f;
		degrees = Random.Range(minDegrees,maxDegrees);

		if(turret.transform.localEulerAngles.y<degrees)
		{
			up = true;
		}
		else up = false;

		float abs = 0f;

		if(degrees>110)
		{
			abs = degrees-110;
		}
		else if(degrees<70)
		{
			abs = 70-degrees;
		}

		percentage= abs/25;
		percentage = 1.0f-percentage;

		float bMax = absoluteMin+(absoluteMax-absoluteMin)*percentage;
		
		force = Random.Range(absoluteMin,bMax);

		start = true;
	}

	public void addPoints(int p)
	{
		// Running fades are stopped first; the text fades out for 0.1 s, changePoints swaps the
		// number while it is hidden, then it fades back in.
		iTween.Stop(totalPoints.gameObject);
		total+=p;
		iTween.FadeTo(totalPoints.gameObject,iTween.Hash("alpha",0,"time",0.1f,"easetype",iTween.EaseType.linear));
		iTween.FadeTo(totalPoints.gameObject,iTween.Hash("alpha",1,"delay",0.1f,"time",0.1f,"easetype",iTween.EaseType.linear));
		StartCoroutine(changePoints());
	}

	IEnumerator changePoints()
	{
		yield return new WaitForSeconds(0.1f);
		totalPoints.text = ""+total;
	}

	float minDegrees = 45f;
	float maxDegrees = 135;
	float absoluteMax = 220f;
	float absoluteMin = 65f;

	float degrees = 10f;

	private GameObject menu;
	private GameObject loading;
	private GameObject gui;

	private float percentage;

	private float shootTimer = 0;

	private bool up = false;
	private bool up2 = false;
	private bool start = false;

	private GameObject turret;
	private float force = 0f;

	public GameObject sphere;
	private GameObject spawn;

	private float timer = 0;

	public int levelNo = 0;

	public float turretSpeed = 3f;

	/// <summary>
	/// The sphere is pushed by an impulse along the spawn's forward axis and parented under Game;
	/// clearing start begins the cooldown in Update.
	/// </summary>
	private void shoot()
	{
		GetComponent<AudioSource>().Play();

		GameObject sp = (GameObject)GameObject.Instantiate(sphere,spawn.transform.position,spawn.transform.rotation);
		sp.GetComponent<Rigidbody>().AddForce(spawn.transform.forward*force,ForceMode.Impulse);
		sp.transform.parent = this.transform;
		shootTimer = 0;
		start = false;
	}

	private GUIText totalPoints;
	public int total = 0;

	public bool finished = false;

	public Material spheremat;
	public Material lasermat;

	// Update is called once per frame
	void Update () {

		// Sphere cutoff swings between 0.4 and 0.75 at 0.25 per second, and laser cutoff between
		// 0.3 and 0.5 at 0.5 per second; this runs even after finished.
		if(matup)
		{
			spheremat.SetFloat("_Cutoff",spheremat.GetFloat("_Cutoff")+Time.deltaTime*0.25f);
			if(spheremat.GetFloat("_Cutoff")>0.75)matup = false;
		}
		else
		{
			spheremat.SetFloat("_Cutoff",spheremat.GetFloat("_Cutoff")-Time.deltaTime*0.25f);
			if(spheremat.GetFloat("_Cutoff")<0.4)matup = true;
		}

		if(matup2)
		{
			lasermat.SetFloat("_Cutoff",lasermat.GetFloat("_Cutoff")+Time.deltaTime*0.5f);
			if(lasermat.GetFloat("_Cutoff")>0.5)matup2 = false;
		}
		else
		{
			lasermat.SetFloat("_Cutoff",lasermat.GetFloat("_Cutoff")-Time.deltaTime*0.5f);
			if(lasermat.GetFloat("_Cutoff")<0.3)matup2 = true;
		}

		if(finished)return;
		if(start)
		{
			bool shootNow = false;
			// The shot fires once localEulerAngles.y reaches or passes the target in the turning
			// direction; otherwise the turret turns by turretSpeed degrees per second.
			if(up)
			{
				Vector3 angles = turret.transform.localEulerAngles;

				if(angles.y>=degrees)
				{
					shootNow = true;
				}
			}
			else
			{
				Vector3 angles = turret.transform.localEulerAngles;

				if(angles.y<=degrees)
				{
					shootNow = true;
				}
			}

			if(shootNow)
			{
				shoot();
			}
			else
			{
				if(up)turret.transform.localEulerAngles+=new Vector3(0,Time.deltaTime*turretSpeed,0);
				else turret.transform.localEulerAngles-=new Vector3(0,Time.deltaTime*turretSpeed,0);
			}
		}
		else
		{
			// After more than 1 s of cooldown a new target and force are chosen.
			if((shootTimer+=Time.deltaTime)>1.0f)
			{
				newTarget();
			}
		}

	}
}
