/*
 * Gives press feedback for a button in the locked-arena dialog: it swaps in the "on" material and
 * turns the paired text cyan, then restores both on release.
 */
using UnityEngine;

public class LockedButton : MonoBehaviour {
	
	public Material on;
	public Material off;
	private GameObject textObject;
	
	// Use this for initialization
	void Start () {
		
		// The paired text is found by removing "back" from this object's name, so "okback" gives
		// "ok".
		textObject=GameObject.Find(name.Replace("back",string.Empty));
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown() {
		
		GetComponent<Renderer>().material=on;
		textObject.GetComponent<TextMesh>().color=Color.cyan;
		
	}

	void OnMouseUp() {
		
		if (textObject.name.Equals("purchase")) {
			
		} else if (textObject.name.Equals("restore")) {
			
		} else if (textObject.name.Equals("ok")) {
	
			// Releasing "ok" closes the dialog. When hiding, showLocked ignores its level
			// argument.
			GameObject.Find("Floor").GetComponent<StartMenu>().showLocked(false,0);
				
		}
		
		GetComponent<Renderer>().material=off;
		textObject.GetComponent<TextMesh>().color=Color.white;
		
	}
	
}
