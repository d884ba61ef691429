/*
 * Clicking the JumpButton or RollButton object lights the matching back texture through the
 * BotControlScript on "man", and releasing dims it. keydown follows the press.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public bool keydown = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown()
	{
		keydown = true;

		// The object is matched against a fresh Find result; any other object only toggles
		// keydown.
		if(this.gameObject == GameObject.Find("JumpButton"))
		{
			GameObject.Find("man").GetComponent<BotControlScript>().changeAlpha("Jump",true);
		}
		else if(this.gameObject == GameObject.Find("RollButton"))
		{
			GameObject.Find("man").GetComponent<BotControlScript>().changeAlpha("Roll",true);
		}
	}

	void OnMouseUp()
	{
		if(this.gameObject == GameObject.Find("JumpButton"))
		{
			GameObject.Find("man").GetComponent<BotControlScript>().changeAlpha("Jump",false);
		}
		else if(this.gameObject == GameObject.Find("RollButton"))
		{
			GameObject.Find("man").GetComponent<BotControlScript>().changeAlpha("Roll",false);
		}
		keydown = false;
	}
}
