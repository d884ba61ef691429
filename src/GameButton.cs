/*
 * Text buttons on the end screen: pressing turns the text cyan; releasing shows the loading
 * screen, loads scene 0 for names starting with "menu" (otherwise scene 1), and shows an
 * interstitial ad.
 */
using UnityEngine;

public class GameButton : MonoBehaviour {
	private bool levelLoading;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		

	}

	void OnMouseDown()
	{
		// levelLoading makes every press after the first release do nothing, so the scene is
		// loaded only once.
		if(levelLoading)return;
		GetComponent<TextMesh>().color = Color.cyan;
	}

	void OnMouseUp()
	{
		if(levelLoading)return;
		levelLoading = true;

		int level = 1;
		if(name.StartsWith("menu")) level = 0;
		GetComponent<TextMesh>().color = Color.white;
		GameObject.Find("Game").GetComponent<Game>().showLoading();
		Application.LoadLevel(level);
		GameObject.Find("Main Camera").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
	}
}
