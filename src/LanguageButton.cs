/*
 * While pressed, turns this language entry's label yellow. On release it restores the label,
 * closes the language list and switches the menu language.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown() {
		
		transform.FindChild("name").GetComponent<TextMesh>().color=Color.yellow;
	
	}

	void OnMouseUp() {
		
		transform.FindChild("name").GetComponent<TextMesh>().color=Color.white;
		
		GameObject.Find("Floor").GetComponent<StartMenu>().showLanguages(false);
		// The object name must equal a first-column entry in StartMenu's languages table, or
		// nothing changes.
		GameObject.Find("Floor").GetComponent<StartMenu>().changeLanguage(gameObject.name);
	
	}

}
