using UnityEngine;
using System.Collections;

public class Sphere : MonoBehaviour {

	private bool stuck;
	public int points=100;

	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins at 25 degrees per second about the local y axis.
		transform.localEulerAngles+=new Vector3(0,Time.deltaTime*25,0);
		
	}

	IEnumerator DestroyAfterShrink() {
		
		yield return new WaitForSeconds(0.5f); 
		
		Destroy(gameObject);

	}

	public void getRid() {
		
		// Shrinks to zero over 0.5 s. DestroyAfterShrink destroys the object after the same 0.5 s,
		// so the shrink finishes first.
		iTween.ScaleTo(gameObject,iTween.Hash("x",0,"y",0,"z",0,"time",0.5f,"easetype",iTween.EaseType.linear));

		StartCoroutine(DestroyAfterShrink());
		
	}

	void OnCollisionEnter(Collision col) {
		
		if (!stuck) {
			
			if (col.collider.gameObject.name.Equals("Floor")) {
				
				// On touching "Floor", all movement and x/z rotation are frozen, leaving only the
				// y spin from Update.
				GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
				GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
				
			}
			
		}
		
	}

}
