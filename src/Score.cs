using UnityEngine;

public class Score : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// Fades out and rises 3 units over 1 second, then is destroyed at the same moment.
		Destroy(gameObject,1f);
		iTween.FadeTo(gameObject,iTween.Hash("alpha",0,"time",1f,"easetype",iTween.EaseType.linear));
		iTween.MoveBy(gameObject,iTween.Hash("y",3f,"time",1f,"easetype",iTween.EaseType.linear));
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
