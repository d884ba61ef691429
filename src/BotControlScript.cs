/*
 * Drives the player character. Update turns touch buttons and arrow keys into jump and roll
 * requests, and times any jump or roll in progress by resizing the capsule collider. The
 * joystick's events set a run speed and facing direction. FixedUpdate feeds these to the Animator
 * and starts a jump or roll only from the Idle or Locomotion state. A trigger contact ends the
 * run: the animator stops, the limb rigidbodies start colliding, the Game is marked finished and
 * the level's best score is saved. Touching a "Sphere" collider adds that sphere's points to the
 * Game.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Start fetches this required Animator into anim, which FixedUpdate uses every physics step.
/// </summary>
[RequireComponent(typeof(Animator))]

public class BotControlScript : MonoBehaviour {
/// <summary>
/// Requested actions, set by touch or arrow keys and read in FixedUpdate; once gotHit is set they
/// are forced false every frame.
/// </summary>
private bool jumpBool = false;
private bool rollBool = false;

private GUITexture jumpButton;
private GUITexture jumpButtonBack;
private GUITexture rollButton;
private GUITexture rollButtonBack;

private Color on;
private Color off;

private Material jumpMat;
private Material rollMat;

/// <summary>
/// Each action has a flag plus a timer that Update advances while the flag is set; FixedUpdate sets
/// the flag and resets the timer when the action starts.
/// </summary>
private  float rollTimer = 0.0f;
private  bool rolling = false;

private  bool jumping = false;
private  float jumpTimer = 0.0f;

private  bool jumping2 = false;
private  float jump2Timer = 0.0f;

private float sensitivityX = 5.0f;
private	float sensitivityY = 5.0f;

private float runspeed = 0f;		

public float animSpeed = 1.5f;

public CNJoystick movementJoystick;

	private float joystickX=0;
	private float joystickY=0;

	/// <summary>
	/// Hashes of full "Layer.State" paths compared with nameHash in FixedUpdate; they must match
	/// the Animator controller's layer and state names exactly.
	/// </summary>
	static int idleState = Animator.StringToHash("Base Layer.Idle");
	static int locomotionState = Animator.StringToHash("Base Layer.Locomotion");
	static int jumpState = Animator.StringToHash("Base Layer.Jump");
	static int jump2State = Animator.StringToHash("Base Layer.Jump2");
	static int rollState = Animator.StringToHash("Base Layer.Roll");

private Game game;
public bool gotHit = false;

/// <summary>
/// Limb rigidbodies found by name in Start; their collisions stay off until OnTriggerEnter turns
/// them on.
/// </summary>
private ArrayList rigidbodies;
private Animator anim;
private AudioSource hitSound;
private AudioSource gotSound;
private AnimatorStateInfo currentBaseState;
/// <summary>
/// Three clips per action, one picked at random each time (Random.Range(0,3) yields 0, 1 or 2).
/// </summary>
private AudioSource[] jumpSound = new AudioSource[3];
private AudioSource[] rollSound = new AudioSource[3];

	void  Start ()
    {
		jumpButton = GameObject.Find("JumpButton").GetComponent<GUITexture>();
		jumpButtonBack = GameObject.Find("JumpButtonBack").GetComponent<GUITexture>();
		rollButton = GameObject.Find("RollButton").GetComponent<GUITexture>();
		rollButtonBack = GameObject.Find("RollButtonBack").GetComponent<GUITexture>();

		// Button size and gap scale with screen height, e.g. height 1080 gives size 240 and gap
		// 60, so the jump button sits at x = width/2 - 600, y = -480, and roll 300 pixels to its
		// right.
		float screenSize = Screen.height/4.5f;
		float space = screenSize*0.25f;

		jumpButton.pixelInset = new Rect(Screen.width/2-(space*2+screenSize*2),0-Screen.height/2+space,screenSize,screenSize);
		jumpButtonBack.pixelInset = new Rect(jumpButton.pixelInset.x,jumpButton.pixelInset.y,screenSize,screenSize);

		rollButton.pixelInset = new Rect(jumpButton.pixelInset.x+(screenSize+space),jumpButton.pixelInset.y,screenSize,screenSize);
		rollButtonBack.pixelInset = new Rect(rollButton.pixelInset.x,rollButton.pixelInset.y,screenSize,screenSize);

		on = new Color(1.0f,1.0f,1.0f,1.0f);
		off = new Color(1.0f,1.0f,1.0f,0.25f);

		jumpButtonBack.color = off;
		rollButtonBack.color = off;

		// movementJoystick must be assigned in the inspector before Start runs, or this
		// subscription throws.
		movementJoystick.JoystickMovedEvent += new JoystickMoveEventHandler(AnimateMovement);
        movementJoystick.FingerLiftedEvent += new FingerLiftedEventHandler(StoppedMoving);

		game = GameObject.Find("Game").GetComponent<Game>();

		AudioSource[] sources = GetComponents<AudioSource>();

		for(int i=0;i<sources.Length;i++)
		{
			Debug.Log(sources[i].clip.name);
		}

		// Assumes at least eight AudioSources on this object in this order: hit, three jumps,
		// three rolls, pickup.
		hitSound = sources[0];
		jumpSound[0] = sources[1];
		jumpSound[1] = sources[2];
		jumpSound[2] = sources[3];
		rollSound[0] = sources[4];
		rollSound[1] = sources[5];
		rollSound[2] = sources[6];
		gotSound = sources[7];

		// Each name must resolve to a GameObject with a Rigidbody, or Start throws.
		string[] rNames = new string[]{"Hip","Spine","Head","UpperArm_L","LowerArm_L","UpperLeg_L","LowerLeg_L","UpperArm_R","LowerArm_R","UpperLeg_R","LowerLeg_R"};
		rigidbodies = new ArrayList();

		for(int i=0;i<rNames.Length;i++)
		{
			rigidbodies.Add(GameObject.Find(rNames[i]).GetComponent<Rigidbody>());

			(rigidbodies[i] as Rigidbody).detectCollisions = false;
		}

		anim = GetComponent<Animator>();
	}
	
	/// <summary>
	/// Only "Jump" and "Roll" change a texture; onb picks the full-opacity or quarter-opacity
	/// colour, and other strings do nothing.
	/// </summary>
	public void changeAlpha(string s,bool onb)
	{
		Color color = on;
		if(!onb)color = off;

		if(s.Equals("Jump"))
		{
			jumpButtonBack.color = color;
		}
		if(s.Equals("Roll"))
		{
			rollButtonBack.color = color;
		}
	}

	void  Update ()
    {
		// Because of the else-if chain, a touch beginning on the jump back texture is tested
		// before roll, and any ending touch clears whichever flag is set first.
		foreach(Touch t in Input.touches)
		{
			if(t.phase==TouchPhase.Began && jumpButtonBack.HitTest(t.position))
			{
				jumpButtonBack.color = on;
				jumpBool = true;
			}
			else if(t.phase==TouchPhase.Ended && jumpBool)
			{
				jumpButtonBack.color = off;
				jumpBool = false;
			}else if(t.phase==TouchPhase.Began && rollButtonBack.HitTest(t.position))
			{
				rollBool = true;
				rollButtonBack.color = on;
			}
			else if(t.phase==TouchPhase.Ended && rollBool)
			{
				rollButtonBack.color = off;
				rollBool = false;
			}
		}

		// Arrow keys mirror the touch buttons.
		if(Input.GetKeyDown(
			KeyCode.UpArrow
			))
		{
			jumpBool = true;
		}
		else if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			jumpBool = false;
		}

		if(Input.GetKeyDown(
			KeyCode.DownArrow
			))
		{
			rollBool = true;
		}
		else if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			rollBool = false;
		}

		if(gotHit)
		{
			jumpBool = false;
			rollBool = false;
		}

		// Only one action is timed per frame, in priority jump, standing jump, roll.
		if(jumping)
		{
			jumpTimer+=Time.deltaTime;

			// Inside the window gravity is off and the collider is shortened to 1.1 and raised to
			// a centre of 1.4.
			if(jumpTimer>0.1f && jumpTimer <=2f)
			{
				GetComponent<Rigidbody>().useGravity = false;

				GetComponent<CapsuleCollider>().height = 1.1f;
				GetComponent<CapsuleCollider>().center = new Vector3(0,1.4f,0);


			}
			jumpTimer+=Time.deltaTime;

			// Past the limit the collider returns to height 2, centre 0.96, and gravity comes back
			// on.
			if(jumpTimer>2f)
			{
				GetComponent<CapsuleCollider>().height = 2f;
				GetComponent<CapsuleCollider>().center = new Vector3(0,0.96f,0);

				jumping = false;

				GetComponent<Rigidbody>().useGravity = true;
			}
		}

		else if(jumping2)
		{
			jump2Timer+=Time.deltaTime;

			// Same as the running jump, with a shorter window for the standing jump started from
			// Idle.
			if(jump2Timer>0.05f && jump2Timer <=1.5f)
			{
				GetComponent<Rigidbody>().useGravity = false;

				GetComponent<CapsuleCollider>().height = 1.1f;
				GetComponent<CapsuleCollider>().center = new Vector3(0,1.4f,0);


			}
			jump2Timer+=Time.deltaTime;

			if(jump2Timer>1.5f)
			{
				GetComponent<CapsuleCollider>().height = 2f;
				GetComponent<CapsuleCollider>().center = new Vector3(0,0.96f,0);

				jumping2 = false;

				GetComponent<Rigidbody>().useGravity = true;
			}
		}

		else if(rolling)
		{
			rollTimer+=Time.deltaTime;

			// A roll lowers the collider instead (height 1.25, centre 0.5) and leaves gravity
			// alone.
			if(rollTimer>0.15f && rollTimer <=3f)
			{
				GetComponent<CapsuleCollider>().height = 1.25f;
				GetComponent<CapsuleCollider>().center = new Vector3(0,0.5f,0);
			}
			rollTimer+=Time.deltaTime;

			if(rollTimer>3f)
			{
				GetComponent<CapsuleCollider>().height = 2f;
				GetComponent<CapsuleCollider>().center = new Vector3(0,0.96f,0);

				rolling = false;
			}
		}
	}

		/// <summary>
		/// Run speed is twice the squared stick deflection, e.g. (0.5, 0.5) gives sqrMagnitude 0.5
		/// and runspeed 1.0; full deflection (1, 0) gives 2.
		/// </summary>
		private void  AnimateMovement (Vector3 relativeMovement)
		{
		
			// Multiply run speed depending on how far our virtual joystick has been moved in any direction.
			runspeed = relativeMovement.sqrMagnitude*2;
		
			//determine movement on x and y axis
			joystickX = relativeMovement.x;
			joystickY = relativeMovement.y;
      	 
		}
		
		/// <summary>
		/// Only the speed is zeroed; joystickX and joystickY keep their last values, so the facing
		/// direction is kept.
		/// </summary>
		private void  StoppedMoving ()
		{
        	//stop running
        	runspeed = 0f;
		}
		
		void  FixedUpdate ()
    {
		// Damped over 0.1 s so the Speed parameter eases toward runspeed.
		anim.SetFloat("Speed", runspeed, 0.1f, Time.deltaTime);

		// Playback speed is runspeed - 0.5, never below 1: runspeed 2 gives 1.5, runspeed 1 gives
		// 1.
		float s = runspeed-0.5f;
		if(s<1f)s = 1f;

		anim.speed = s;

		//base
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);

		Vector3 dir = new Vector3(joystickX,0,joystickY);

		// Lerp clamps t to 1, so once deltaTime reaches 0.01 the character faces the stick
		// direction immediately.
		transform.forward = Vector3.Lerp(transform.forward,dir,Time.deltaTime*100);

		// New actions start only from Locomotion (running jump) or Idle (standing jump); jump wins
		// over roll, and an action already running is not restarted.
		if(currentBaseState.nameHash == locomotionState)
		{
			if(jumpBool)
			{
				if(!jumping)
				{
					anim.SetBool("Jump", true);
					jumpSound[Random.Range(0,3)].Play();
					jumping = true;
					jumpTimer = 0;
				}
			}
			else if(rollBool)
			{
				if(!rolling){
					anim.SetBool("Roll", true);
					rollSound[Random.Range(0,3)].Play();
					rolling = true;
					rollTimer = 0;
				}
			}
		}
		else if(currentBaseState.nameHash == idleState)
		{
			if(jumpBool)
			{
				if(!jumping2)
				{
					anim.SetBool("Jump", true);
					jumpSound[Random.Range(0,3)].Play();
					jumping2 = true;
					jump2Timer = 0;
				}
			}
			else if(rollBool)
			{
				if(!rolling){
					anim.SetBool("Roll", true);
					rollSound[Random.Range(0,3)].Play();
					rolling = true;
					rollTimer = 0;
				}
			}
		}
		else if(currentBaseState.nameHash == jumpState)
		{
			// Once the Jump state is fully entered, the bool is cleared so it is not still set
			// when the state ends.
			if(!anim.IsInTransition(0))
			{
				anim.SetBool("Jump", false);
			}
		}
		else if(currentBaseState.nameHash == jump2State)
		{
			if(!anim.IsInTransition(0))
			{
				anim.SetBool("Jump", false);
			}
		}
		else if(currentBaseState.nameHash == rollState)
		{
			if(!anim.IsInTransition(0))
			{
				anim.SetBool("Roll", false);
			}
		}

	}

	/// <summary>
	/// Started at the end of OnTriggerEnter; it waits 0.01 s, then releases all constraints on the
	/// Hip rigidbody.
	/// </summary>
	IEnumerator ClearHipConstraints()
	{
		yield return new WaitForSeconds(0.01f);
		GameObject.Find("Hip").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
	}

	/// <summary>
	/// Any trigger entry ends the run: the main collider and animator go off, velocity is zeroed,
	/// and the limb rigidbodies take over collisions.
	/// </summary>
	void OnTriggerEnter(Collider co)
	{
		GetComponent<Collider>().enabled = false;
		GetComponent<Animator>().enabled = false;
		GetComponent<Rigidbody>().detectCollisions = false;
		GetComponent<Rigidbody>().velocity = new Vector3();

		foreach(Rigidbody r in rigidbodies)
		{
			r.detectCollisions = true;
		}
		gotHit = true;

		hitSound.Play();

		GameObject.Find("Floor").GetComponent<AudioSource>().Stop();
		// Setting finished stops the turret logic in Game.Update.
		game.finished=true;

		GameObject.Find("GUI Camera").SetActive(false);
		GameObject.Find("GUI").SetActive(false);

		int p = game.total;

		int level = game.levelNo;
		// The best score is kept per level under "score" plus the level number, e.g. "score2"; it
		// is written only when missing or beaten, not on a tie.
		if(!PlayerPrefs.HasKey("score"+level))
		{
			PlayerPrefs.SetInt("score"+level,p);
		}
		else if(p>PlayerPrefs.GetInt("score"+level))
		{
			PlayerPrefs.SetInt("score"+level,p);
		}

		GameObject.Find("score").GetComponent<TextMesh>().text = ""+p;

		// After a 2 s delay the endBlock slides 1.6 units along x over 1.25 s.
		iTween.MoveBy(GameObject.Find("endBlock"),iTween.Hash("x",1.6,"easeType","easeInOutQuad","time",1.25,"delay",2));

		StartCoroutine(ClearHipConstraints());
	}

	/// <summary>
	/// The collider is disabled before getRid so this sphere cannot add its points again.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if(col.collider.name.StartsWith("Sphere"))
		{
			gotSound.Play();

			int points = col.gameObject.GetComponent<Sphere>().points;

			game.addPoints(points);

			
			col.collider.enabled=false;
			col.gameObject.GetComponent<Sphere>().getRid();


		}
	}

}
