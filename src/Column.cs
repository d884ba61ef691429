using UnityEngine;

public class Column : MonoBehaviour {
	private float timer = 0;
	private bool left = false;

	// Use this for initialization
	private Game game;
	void Start () {
		game = GameObject.Find("Game").GetComponent<Game>();
	}
	
	// Update is called once per frame
	void Update () {
		// The column turns one way for 10 seconds, then reverses.
		if((timer+=Time.deltaTime)>10)
		{
			timer = 0;
			left = !left;
		}

		float amount = 0f;
		// Rotation rate follows the turret speed, so it speeds up with every shot.
		if(left)amount = Time.deltaTime*game.turretSpeed;
		else amount = 0-Time.deltaTime*game.turretSpeed;

		transform.Rotate(new Vector3(0,0,amount));
	}
}
