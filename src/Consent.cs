/*
 * Shows a consent dialog until it is accepted once. Awake hides the object if PlayerPrefs has
 * "HasConsent"; otherwise it sizes the panel, dialog, text and two buttons from the screen height.
 * ButtonPressed, wired to both buttons, either opens a web page or stores consent and hides the
 * dialog.
 */
using UnityEngine;

public class Consent : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(PlayerPrefs.HasKey("HasConsent"))
		{
			gameObject.SetActive(false);
		}
		else
		{
			// Sizes track Screen.height, e.g. 1080 gives a 972×540 dialog and a 45-point text font
			// (45.9 truncated).
			SetupRect(GetComponent<RectTransform>(),new Vector2(Screen.width,Screen.height),Vector2.zero,-1,false,false);
			SetupRect(transform.FindChild("Dialog").GetComponent<RectTransform>(),new Vector2(Screen.height*0.9f,Screen.height*0.5f),Vector2.zero,-1,false,false);
			SetupRect(transform.FindChild("Dialog/DialogText").GetComponent<RectTransform>(),new Vector2(Screen.height*0.8f,Screen.height*0.4f),Vector2.zero,(int)(Screen.height*0.0425f),false,false);
			SetupRect(transform.FindChild("Dialog/DialogButton1").GetComponent<RectTransform>(),new Vector2(Screen.height*0.22f,Screen.height*0.06f),new Vector2(Screen.height*0.275f,Screen.height*0.01f),-1,true,false);
			SetupRect(transform.FindChild("Dialog/DialogButton2").GetComponent<RectTransform>(),new Vector2(Screen.height*0.35f,Screen.height*0.12f),new Vector2(0,Screen.height*-0.15f),-1,true,true);
		}
	}

	/// <summary>
	/// For buttons the label font is half the button height, e.g. 64.8 becomes 32; for text, a
	/// fontSize of -1 leaves the font unchanged.
	/// </summary>
	void SetupRect(RectTransform rect,Vector2 size,Vector2 pos,int fontSize,bool button,bool hasImage)
	{
		rect.sizeDelta = size;
		rect.anchoredPosition = pos;

		if(button)
		{
			rect.FindChild("Text").GetComponent<UnityEngine.UI.Text>().fontSize = (int)(rect.sizeDelta.y*0.5f);

			if(hasImage)
			{
				RectTransform imgR = rect.FindChild("Image").GetComponent<RectTransform>();
				imgR.anchoredPosition = new Vector2(Screen.height*0.025f,0);
				imgR.sizeDelta = new Vector2(Screen.height*0.07f,Screen.height*0.07f);
			}
		}
		else
		{
			if(fontSize!=-1)
			{
				rect.GetComponent<UnityEngine.UI.Text>().fontSize = fontSize;
			}
		}
	}

	public void ButtonPressed(UnityEngine.UI.Button button)
	{
		if(button.name.Equals("DialogButton1"))
		{
			Application.OpenURL("http://www.google.com/intl/en/policies/privacy/partners/");
		}
		else if(button.name.Equals("DialogButton2"))
		{
			// Only the key's presence is checked in Awake; the value 1 itself is never read.
			PlayerPrefs.SetInt("HasConsent",1);
			gameObject.SetActive(false);
		}
	}
}
