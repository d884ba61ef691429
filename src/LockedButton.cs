using UnityEngine;

public class LockedButton : MonoBehaviour {
	
	public Material on;
	public Material off;
	private GameObject theparent;
	
	// Use this for initialization
	void Start () {
		
		// The text object has this object's name without "back", e.g. "okback" finds "ok".
		theparent=GameObject.Find(name.Replace("back",string.Empty));
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown() {
		
		GetComponent<Renderer>().material=on;
		theparent.GetComponent<TextMesh>().color=Color.cyan;
		
	}

	void OnMouseUp() {
		
		if (theparent.name.Equals("purchase")) {
			
		} else if (theparent.name.Equals("restore")) {
			
		} else if (theparent.name.Equals("ok")) {
	
			GameObject.Find("Floor").GetComponent<StartMenu>().showLocked(false,0);
				
		}
		
		// The material and text colour are reset for every button, whichever branch ran.
		GetComponent<Renderer>().material=off;
		theparent.GetComponent<TextMesh>().color=Color.white;
		
	}
	
}
