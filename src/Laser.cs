/*
 * Moves the object back and forth along one world axis, between its starting coordinate and
 * limit2, at a speed tied to the Game object's turretSpeed.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

	private Game game;
	private bool up;
	public float limit2;
	private float limit1;
	/// <summary>
	/// 0, 1 or 2 selects x, y or z. It indexes both the step array and the position vector.
	/// </summary>
	public int axis;
	private float upLimit;
	private float downLimit;
	private Vector3 v;

	// Use this for initialization
	void Start () {
		
		game = GameObject.Find("Game").GetComponent<Game>();
		
		limit1=transform.position[axis];
			
		if (limit1>limit2) {
			
			up=false;
			downLimit=limit2;
			upLimit=limit1;
			
		} else {
			
			up=true;
			downLimit=limit1;
			upLimit=limit2;
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		float[] f=new float[3];
		// Example: a turretSpeed of 6 gives a step of 1 unit per second.
		f[axis]=Time.deltaTime*(game.turretSpeed / 6);
		v=new Vector3(f[0],f[1],f[2]);
		
		if (up) {
			
			transform.position+=v;
			
			v=transform.position;
			
			// Direction flips only after a limit is passed, so the object can overshoot by up to
			// one frame's step.
			if (v[axis]>upLimit) { up=false; }
			
		} else {
			
			transform.position-=v;
			
			v=transform.position;
			
			if (v[axis]<downLimit) { up=true; }
			
		}
		
	}
}
