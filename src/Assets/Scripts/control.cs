/*
 * Drives the player character. Each frame it reads keyboard input, moves a Rigidbody, finds the
 * ground with two short downward raycasts, mirrors the facing-dependent child offsets when the
 * direction changes, and starts one animation from a priority chain. A two-state machine picks the
 * per-frame routine: WalkUpdate handles normal play and FallBackUpdate handles knock-back, and the
 * public static hasControl flag, cleared by OnEnable and several coroutines, gates WalkUpdate.
 * Eggs are derived from a fullness total at 100 points per egg, so eating, combos and spending on
 * units or upgrades all move both numbers together. Laying an egg sets layingEgg, which the
 * animation chain turns into an egg clip whose completion callback releases nanobots; after a
 * delay those spawn or upgrade a unit and then clear the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class control : MonoBehaviour {
	/// <summary>
	/// Assigned in Start to the first control component on this GameObject, so it is null until
	/// Start has run.
	/// </summary>
	public static control instance;

	/// <summary>
	/// When true and the timeTravel object is active, TimeTravelIn shows and plays that object's
	/// animator partway through the entrance.
	/// </summary>
	public bool timeTravelIn = false;

	/// <summary>
	/// Kept equal to fullness / 100 by Ate and StartEggs, and every spending path subtracts cost
	/// from this and cost * 100 from fullness so the two stay in step.
	/// </summary>
	public static int numOfEggs;
	public enum states { walk, hurt, fallBack };
	/// <summary>
	/// Update runs FallBackUpdate for fallBack and WalkUpdate for walk, and it has no case for
	/// hurt.
	/// </summary>
	private states state = states.walk;
	public bool flipCamera = true;
	/// <summary>
	/// Multiplied by the horizontal axis in WalkUpdate, and highSpeed replaces it while
	/// rocketSkates is set.
	/// </summary>
	public float speed = 1;
	public float highSpeed = 2;
	/// <summary>
	/// Used as an upward velocity scaled by Time.smoothDeltaTime, so at about 60 fps it gives
	/// roughly 3.5 * 0.0167 ≈ 0.058 units per second each frame the jetpack is held.
	/// </summary>
	public float jetPackAmt = 3.5f;
	private float initialJumpForce = 50;
	private float secondaryJumpForce = 10;
	private float jumpInputTime = 0.25f;
	/// <summary>
	/// Number of seconds JumpCollisionGap turns off Rigidbody collision detection after a
	/// non-jetpack jump.
	/// </summary>
	private float jumpInitialInputGap = 0.05f;
	/// <summary>
	/// Number of seconds after jumpStartTime during which a held jump keeps overwriting velocity
	/// with the jetpack value.
	/// </summary>
	private float jetPackInputTime = 0.25f;
	/// <summary>
	/// Ground rays start 0.08 above the pivot, so this 0.16 length finds ground up to 0.08 below
	/// the pivot.
	/// </summary>
	private float rayDist = 0.16f;
	/// <summary>
	/// Changes to true only on the frame a ground ray first hits, and that frame is when landing
	/// effects are spawned.
	/// </summary>
	public bool onGround;
	public Camera cam;
	public Transform camTarget;
	public Collider biteSensor;
	public Collider jumpAttackSensor;
	public Collider laserEyesSensor;
	/// <summary>
	/// Set to +1 when facing right and -1 when facing left, and multiplied into spawn offsets, the
	/// tile probe and the wall sweep direction.
	/// </summary>
	public int myDir = -1;
	public GameObject eatenChicken;
	public GameObject raptorEgg;
	public GameObject nanobots;
	public GameObject eye;
	public GameObject target;
	public GameObject stompTrigger;
	public GameObject slash;
	private tk2dAnimatedSprite raptorEggAnim;
	//Powerups
	public GameObject combo;
	public GameObject timeTravel;
	public GameObject raptorScan;
	public GameObject raptorDie;
	public GameObject skates;
	/// <summary>
	/// This flag and the others like it below are set by SetRaptorUpgrade, and GameOver clears them
	/// together with their renderers.
	/// </summary>
	public bool rocketSkates = false;
	public GameObject tail;
	public bool jumpAttack = false;
	public GameObject jPack;
	public bool jetPack = false;
	public GameObject legs;
	public bool stompAttack = false;
	public GameObject head;
	public bool laserEyes = false;
	public GameObject carryMouth;
	/// <summary>
	/// GrabbedScrap accepts scrap only when neither carry flag is set, and the S key releases a
	/// mech chicken before it checks for scrap.
	/// </summary>
	public bool carryingMechChicken;
	public bool carryingScrap = false;
	private GameObject myScrap;
	/// <summary>
	/// Decremented by LayMine(true) when D is pressed on the ground, and reloaded from gameManager
	/// in OnEnable and UpdateEggsAndLandmines.
	/// </summary>
	public int landmines;
	/// <summary>
	/// Enables dashing on a double tap of an arrow key, and UnlockPassives sets it from saved
	/// passives.
	/// </summary>
	public bool dash = false;
	private uiManager ui;



	//Helpers
	bool applySecondaryJumpForce = false;
	Vector3 startPos;
	public tk2dSpriteAnimator anim;
	tk2dSprite sprite;
	tk2dSpriteAnimator eatenChickenAnim;
	/// <summary>
	/// Name of the clip most recently started. Each animation branch compares against it, so Play
	/// is called once per change instead of every frame.
	/// </summary>
	string currentAnimation;
	public float myVelocity;
	SphereCollider sphereCollider;
	public bool biting = false;
	bool overJumpThru = false;
	/// <summary>
	/// Shared hit result for the ground rays. The || short-circuits, so it holds the hit from the
	/// left ray when that ray succeeds, and otherwise from the right one.
	/// </summary>
	RaycastHit raycastInfo;
	int layerMask = 2231296; //Layer mask only allows us to interact with objects that are only on these layers;
	int arrowTaps = 0;
	bool speedRun = false;
	bool stomping = false;
	bool onTreadmill = false;
	GameObject currentTreadmill;
	public static bool eating = false;
	string whatAmIEating;
	/// <summary>
	/// Running point total at 100 points per egg. The remainder below 100 drives the yellow bar, so
	/// 330 shows as 3 eggs with the bar at 30.
	/// </summary>
	public static int fullness = 0;
	public bool powerUpReady = false;
	/// <summary>
	/// While set it blocks turning, horizontal movement, jumping, biting and W/D actions. It is
	/// cleared by NanobotProgramInit, LayingComplete, KnockBack or GameOver.
	/// </summary>
	bool layingEgg = false;
	/// <summary>
	/// Selects the short egg clip whose completion places a mine instead of releasing nanobots.
	/// </summary>
	bool layingEggQuick = false;
	bool jumpAttacking = false;
	BoxCollider bc;
	bool jumping = false;
	/// <summary>
	/// Time.time when the current jump began, compared against jetPackInputTime.
	/// </summary>
	float jumpStartTime;
	int incomingUpgradeNum;
	bool treadmillCooldown = false;
	/// <summary>
	/// comboCounter counts hits inside a 3-second window that starts at comboStartTime.
	/// </summary>
	float comboCounter;
	float comboStartTime;
	/// <summary>
	/// Raised for 0.1 seconds when a mech chicken is bitten, before it is carried.
	/// </summary>
	public static bool bitePause;
	/// <summary>
	/// Unit type the nanobots will spawn. SetUpgrade reads it and then resets it to empty.
	/// </summary>
	UnitType nanobotProgram = UnitType.empty;
	/// <summary>
	/// Filled by the W-key tile check. When upgradedUnit has a non-empty type, SetUpgrade sends
	/// UpgradeUnit to existingUnit's object instead of spawning a new unit.
	/// </summary>
	UnitRef existingUnit = new UnitRef();
	UnitRef upgradedUnit = new UnitRef();
	/// <summary>
	/// Raised by LaserHit and decayed by 0.5 per second in Update. Going above 1 while the player
	/// has control starts Gib.
	/// </summary>
	float laserHealth;
	public static bool withTimeLord;
	public static bool withSquolmes;
	/// <summary>
	/// Y of the ground hit on the landing frame, which is where SpawnJumpLandingDirt places the
	/// puffs.
	/// </summary>
	float floorHeight;
	/// <summary>
	/// Velocity recorded in WalkUpdate before this frame's horizontal velocity is applied, so the
	/// foot dirt spawned on a turn reflects the previous frame's speed.
	/// </summary>
	Vector3 lastFrameVel;
	/// <summary>
	/// The first egg of a session plays the long laying clip, and later eggs play the quick one.
	/// </summary>
	bool firstEggLaid = false;
	/// <summary>
	/// While true a jump adds an upward force of 40 instead of 140.
	/// </summary>
	bool inGoo = false;
	/// <summary>
	/// Cleared in every LateUpdate, so any value set during a frame lasts only until the end of
	/// that frame.
	/// </summary>
	public static bool inAirHit;
	public bool dashing;
	/// <summary>
	/// Set by the first arrow press and cleared 0.2 seconds later by DoubleTapReset, and a press
	/// while it is set counts as a double tap.
	/// </summary>
	bool rightDoubleTapListen;
	bool leftDoubleTapListen;

	/// <summary>
	/// WalkUpdate runs only while this is true. OnEnable, ProgramUpload and Gib clear it for their
	/// duration.
	/// </summary>
	public static bool hasControl = true;

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so OnEnable and the coroutine it
	/// starts use no field cached here.
	/// </summary>
	public virtual void Start()
	{
		ui = uiManager.instance;

		instance = gameObject.GetComponent(typeof(control)) as control;
		sphereCollider = gameObject.GetComponent(typeof(SphereCollider)) as SphereCollider;
		anim = GetComponent (typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;
		eatenChickenAnim = eatenChicken.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;
		raptorEggAnim = raptorEgg.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
		bc = biteSensor.GetComponent(typeof(BoxCollider)) as BoxCollider;
		// Local position restored by GameOver.
		startPos = transform.localPosition;
		sprite = gameObject.GetComponent (typeof(tk2dSprite)) as tk2dSprite;
	}

	/// <summary>
	/// Runs every time the object is enabled. It starts the entrance sequence, applies saved
	/// passives and reloads eggs and mines, with fullness set to eggs * 100 so 3 starting eggs
	/// become 300 points.
	/// </summary>
	public virtual void OnEnable()
	{
		StartCoroutine (TimeTravelIn(1));
		UnlockPassives ();

		hasControl = false;
		numOfEggs = gameManager.startWithEggs;
		fullness = gameManager.startWithEggs * 100;
		landmines = gameManager.landmines;
	}

	/// <summary>
	/// Hides the body at once. After the delay it hides only the child renderers that were enabled
	/// and remembers them, so exactly those are turned back on. Control returns after delay + 0.5 +
	/// 0.5 + 0.8 seconds of scaled time, which is 2.8 seconds for the delay of 1 used by OnEnable.
	/// </summary>
	public virtual IEnumerator TimeTravelIn(float delay)
	{
		GetComponent<Renderer>().enabled = false;
		Debug.Log("casey running time travel");

		yield return new WaitForSeconds(delay);

		// Renderers that were already disabled stay out of this list, so hidden powerup parts are
		// not revealed at the end.
		List<Renderer> activeChildren = new List<Renderer> ();

		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
		{
			if (r.enabled == true)
			{
				r.enabled = false;
				activeChildren.Add(r);
			}
		}

		yield return new WaitForSeconds(0.5f);

		if (timeTravelIn == true && timeTravel.activeSelf == true)
		{
			Debug.Log("should be seeing the time travel effect");
			timeTravel.GetComponent<Renderer>().enabled = true;
			(timeTravel.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Play();
		}

		yield return new WaitForSeconds(0.5f);

		GetComponent<Renderer>().enabled = true;

		foreach (Renderer r in activeChildren)
		{
			r.enabled = true;
		}

		// Deactivated whether or not the effect was shown, so later entrances show it only if
		// something reactivates it.
		timeTravel.SetActive(false);

		yield return new WaitForSeconds(0.8f);

		hasControl = true;
	}

	public virtual void GameStarted()
	{
		// Chosen so the first WalkUpdate comparisons fail and a real clip is started.
		currentAnimation = "idle";
		biteSensor.enabled = false;
		//Allow for the player to overlap with enemies
		Physics.IgnoreLayerCollision(11, 8);
	}

	/// <summary>
	/// Returns the character to its start position with no eggs, no powerups and all action flags
	/// cleared, and refreshes the egg display first.
	/// </summary>
	public virtual void GameOver()
	{
		numOfEggs = 0;
		uiManager.instance.SetEggNum();
		fullness = 0;
		rocketSkates = false;
		jumpAttack = false;
		jetPack = false;
		stompAttack = false;
		laserEyes = false;
		skates.GetComponent<Renderer>().enabled = false;
		tail.GetComponent<Renderer>().enabled = false;
		jPack.GetComponent<Renderer>().enabled = false;
		legs.GetComponent<Renderer>().enabled = false;
		head.GetComponent<Renderer>().enabled = false;
		carryingMechChicken = false;
		carryingScrap = false;
		carryMouth.GetComponent<Renderer>().enabled = false;
		transform.localPosition = startPos;
		biting = false;
		overJumpThru = false;
		arrowTaps = 0;
		speedRun = false;
		stomping = false;
		onTreadmill = false;
		eating = false;
		fullness = 0;
		powerUpReady = false;
		layingEgg = false;
		jumpAttacking = false;
		treadmillCooldown = false;
	}

	/// <summary>
	/// Runs every physics step regardless of pause or hasControl. It zeroes horizontal speed
	/// against a wall in the facing direction and caps falling speed at 4.
	/// </summary>
	public virtual void FixedUpdate()
	{
		//Velocity Clamping
		if (CheckWalls())
		{
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.With(x:0f);
		}
		
		if (GetComponent<Rigidbody>().velocity.y < -4)
		{
			GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.With(y:-4f);
		}
	}

	/// <summary>
	/// Input and state logic run only while the game is unpaused. The laser tint, time-scale toggle
	/// and double-tap detection also run in any state.
	/// </summary>
	public virtual void Update ()
	{
		if (gameManager.gamePaused == false)
		{
			switch (state)
			{
			case states.walk:
				if (hasControl == true)
					WalkUpdate ();
				break;
			case states.fallBack:
				FallBackUpdate ();
				break;
			}

			if (laserHealth > 0)
			{
				laserHealth -= Time.deltaTime * 0.5f;
				// Lerp is clamped, so the tint reaches full red once laserHealth is 1/3 and fades
				// back as it decays.
				sprite.color = Color.Lerp(Color.white, Color.red, laserHealth*3);
			}

			// T toggles the time scale between 1 and 0.25.
			if (Input.GetKeyDown(KeyCode.T))
			{
				if (Time.timeScale == 1)
				{
					Time.timeScale = 0.25f;
				}
				else
					Time.timeScale = 1;
			}

			// A first press opens a 0.2-second window and a second press inside it calls
			// DoubleTap. The flag is not cleared on a hit, so a third press in the same window
			// counts again.
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				if (rightDoubleTapListen == true)
				{
					DoubleTap(KeyCode.RightArrow);
				}

				else
				{
					rightDoubleTapListen = true;
					StartCoroutine("DoubleTapReset", KeyCode.RightArrow);
				}
			}

			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				if (leftDoubleTapListen == true)
				{
					DoubleTap(KeyCode.LeftArrow);
				}

				else
				{
					leftDoubleTapListen = true;
					StartCoroutine("DoubleTapReset", KeyCode.LeftArrow);
				}
			}
		}
	}

	public virtual void LateUpdate()
	{
		inAirHit = false;
	}

	/// <summary>
	/// Ground handling for knock-back, mirroring WalkUpdate but with hurt animations. While rising
	/// at 0.3 or more, collisions between layer 8 and layers 10 and 21 are ignored. On the landing
	/// frame it spawns dirt, plays the hurt-hit clip and sound, and rumbles the camera.
	/// </summary>
	public virtual void FallBackUpdate()
	{

		if (GetComponent<Rigidbody>().velocity.y >= 0.3f)
		{
			onGround = false;

			Physics.IgnoreLayerCollision(10, 8, true);
			Physics.IgnoreLayerCollision(21, 8, true);
		}
		else
		{
			Physics.IgnoreLayerCollision(10, 8, false);
			Physics.IgnoreLayerCollision(21, 8, false);
			// Two rays 0.36 apart, from x - 0.28 and x + 0.08 at 0.08 above the pivot, and either
			// one counts as ground.
			if (Physics.Raycast(transform.position + new Vector3(-0.28f, 0.08f, 0),-Vector3.up, out raycastInfo, rayDist, layerMask) || Physics.Raycast(transform.position + new Vector3(0.08f, 0.08f, 0),-Vector3.up, out raycastInfo, rayDist, layerMask))
			{
				if (onGround == false)
				{
					onGround = true;
					floorHeight = raycastInfo.point.y;
					SpawnJumpLandingDirt();
					if (currentAnimation != "raptorHurtHit")
					{
						currentAnimation = "raptorHurtHit";
						anim.Play(currentAnimation);
					}
					SendMessage ("PlayHurtHit");
					cameraShake.instance.SendMessage ("Rumble");
				}
			}
			else
			{
				onGround = false;
				Physics.IgnoreLayerCollision(10, 8, true);
				// In this airborne branch only layer 10 is ignored, and layer 21 stays collidable.
				Physics.IgnoreLayerCollision(21, 8, false);
				
				if (currentAnimation != "raptorHurt")
				{
					currentAnimation = "raptorHurt";
					anim.Play(currentAnimation);
				}
			}
		}

		// Bounciness 1 keeps the body bouncing during the fall-back.
		if (GetComponent<Collider>().material.bounciness != 1)
			GetComponent<Collider>().material.bounciness = 1;

		// Control returns only when both velocity components are below 0.1, and bounciness goes
		// back to 0 then so walking does not bounce.
		if (Mathf.Abs(GetComponent<Rigidbody>().velocity.x) < 0.1f)
			if (Mathf.Abs(GetComponent<Rigidbody>().velocity.y) < 0.1f)
		{
			Debug.Log("i hit the ground and now I feel better");
			state = states.walk;
			GetComponent<Collider>().material.bounciness = 0;
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so after KnockBack sets 0.6 a delay of 1 lasts about 1.67
	/// real seconds.
	/// </summary>
	public virtual IEnumerator ResetTimeScale(float delay)
	{
		yield return new WaitForSeconds(delay);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Per-frame player logic. It updates ground contact, handles turning, takes action input
	/// (bite, jump, drop-through, place unit, mine, stomp, air attack), applies horizontal
	/// velocity, and then starts the highest-priority animation that applies.
	/// </summary>
	public virtual void WalkUpdate ()
	{
		// Upward speed of 0.3 or more means airborne, and the layer pairs are ignored so the body
		// can rise through them.
		if (GetComponent<Rigidbody>().velocity.y >= 0.3f)
		{
			onGround = false;
			Physics.IgnoreLayerCollision(10, 8, true);
			Physics.IgnoreLayerCollision(21, 8, true);
		}
		else
		{
			Physics.IgnoreLayerCollision(10, 8, false);
			Physics.IgnoreLayerCollision(21, 8, false);
			if (Physics.Raycast(transform.position + new Vector3(-0.28f, 0.08f, 0),-Vector3.up, out raycastInfo, rayDist, layerMask) || Physics.Raycast(transform.position + new Vector3(0.08f, 0.08f, 0),-Vector3.up, out raycastInfo, rayDist, layerMask))
			{
				// Landing side effects run only on the transition from airborne, not on every
				// grounded frame.
				if (onGround == false)
				{
					onGround = true;
					floorHeight = raycastInfo.point.y;
					SpawnJumpLandingDirt();
					SendMessage ("PlayLanding");
					BroadcastMessage ("JetpackOff", SendMessageOptions.DontRequireReceiver);
					speedRun = false;
					jumpAttacking = false;
					// Landing ends any bite or air attack by disabling all attack sensors.
					BiteComplete();
					
					// A stomp started in the air resolves on landing through the one-frame stomp
					// trigger.
					if (stomping == true)
					{
						stomping = false;
						StartCoroutine(Stomp());
					}
				}
			}
			else
			{
				onGround = false;
				Physics.IgnoreLayerCollision(10, 8, true);
				Physics.IgnoreLayerCollision(21, 8, true);
			}
		}
		
		// Turns to face right when the axis is positive while facing left. The facing-dependent
		// parts are repositioned to absolute right-side offsets, and these are not plain negations
		// of the left-side ones, for example the bite sensor uses 0.33 here and -0.21 on the left.
		if ((myDir != 1 && Input.GetAxis("Horizontal") > 0) && layingEgg == false)
		{
			if (eating == false && biting == false)
			{
				currentAnimation = "raptorTurn";
				anim.Play("raptorTurn");
				BroadcastMessage ("PlayAnimation", "Turn", SendMessageOptions.DontRequireReceiver);
			}
			gameObject.SendMessage ("FlipXNow");
			// The body shifts 0.2 opposite to the new facing, and the left turn shifts it back by
			// the same 0.2, so a round trip cancels.
			transform.Translate(-0.2f,0,0);

			if(Mathf.Abs(lastFrameVel.x) > 1.5f)
				SpawnFootDirt();

			eatenChicken.SendMessage ("FlipXNow");
			raptorEgg.SendMessage ("FlipXNow");
			slash.SendMessage ("FlipXNow");
			raptorScan.SendMessage ("FlipXNow");
			BroadcastMessage ("TurnRight", SendMessageOptions.DontRequireReceiver);
			if (flipCamera == true)
				camTarget.Translate (0.2f,0,0);

			sphereCollider.center = sphereCollider.center.With(x:0.09f);
			biteSensor.transform.localPosition = biteSensor.transform.localPosition.With(x:0.33f);
			laserEyesSensor.transform.localPosition = laserEyesSensor.transform.localPosition.With(x:0.74f);
			jumpAttackSensor.transform.localPosition = jumpAttackSensor.transform.localPosition.With(x:0.2f);

			eye.transform.localPosition = eye.transform.localPosition.With(x:0.326f);

			target.transform.localPosition = target.transform.localPosition.With(x:0.91f);
			// The slash moves relative to itself by 0.4, and the opposite turn moves it back.
			slash.transform.Translate(0.4f, 0, 0);
			myDir = 1;
		}
		
		
		if ((myDir != -1) && (Input.GetAxis("Horizontal") < 0) && layingEgg == false)
		{
			if (eating == false && biting == false)
			{
				currentAnimation = "raptorTurn";
				anim.Play("raptorTurn");
				BroadcastMessage ("PlayAnimation", "Turn", SendMessageOptions.DontRequireReceiver);
			}
			
			gameObject.SendMessage ("FlipXNow");
			transform.Translate(0.2f,0,0);

			if(Mathf.Abs (lastFrameVel.x) > 1.5f)
				SpawnFootDirt();

			eatenChicken.SendMessage ("FlipXNow");
			raptorEgg.SendMessage ("FlipXNow");
			slash.SendMessage ("FlipXNow");
			raptorScan.SendMessage ("FlipXNow");
			BroadcastMessage ("TurnLeft", SendMessageOptions.DontRequireReceiver);
			if (flipCamera == true)
				camTarget.Translate (-0.2f,0,0);

			sphereCollider.center = sphereCollider.center.With(x:-0.1f);
			biteSensor.transform.localPosition = biteSensor.transform.localPosition.With(x:-0.21f);
			laserEyesSensor.transform.localPosition = laserEyesSensor.transform.localPosition.With(x:-0.62f);
			jumpAttackSensor.transform.localPosition = jumpAttackSensor.transform.localPosition.With(x:-0.21f);

			eye.transform.localPosition = eye.transform.localPosition.With(x:-0.326f);

			target.transform.localPosition = target.transform.localPosition.With(x:-0.41f);
			slash.transform.Translate(-0.4f, 0, 0);
			myDir = -1;
		}
		
		// Recorded after the turn checks and before horizontal velocity is set below.
		lastFrameVel = GetComponent<Rigidbody>().velocity;

		// S on the ground does one of three things in priority order: drops a carried mech chicken
		// as an exploding mech, throws scrap, or starts a bite. The laser sensor is enabled
		// alongside whichever of these happens.
		if (onGround == true && Input.GetKeyDown (KeyCode.S) && eating == false && layingEgg == false)
		{
			if (laserEyes == true)
			{
				laserEyesSensor.enabled = true;
			}

			if (carryingMechChicken == true)
			{
				carryMouth.GetComponent<Renderer>().enabled = false;
				baddieManagerScript.instance.SpawnExplodingMech(myDir, transform.position);
				carryingMechChicken = false;
				Debug.Log ("spawning exploding mech chicken because I was carrying one");
			}

			else if (carryingScrap == true)
			{
				ThrowScrap();
			}

			else if (currentAnimation != "raptorBite")
			{
				biting = true;
				biteSensor.enabled = true;
			}

		}

		// A jump is refused while one is still held and on a frame where Down is also pressed,
		// which leaves that frame to the drop-through check.
		if (onGround == true && Input.GetButtonDown ("Jump") && layingEgg == false && jumping == false && !Input.GetKeyDown (KeyCode.DownArrow))
		{
			jumping = true;

			SendMessage ("PlayJump");

			jumpStartTime = Time.time;

			if (jetPack == true)
			{
				// The jetpack sets the whole velocity, dropping horizontal speed for this frame.
				GetComponent<Rigidbody>().velocity = new Vector3(0, jetPackAmt * Time.smoothDeltaTime, 0);
				BroadcastMessage ("JetpackOn", SendMessageOptions.DontRequireReceiver);
			}

			else
			{
				// Vertical speed is zeroed before the impulse so every jump gets the same force.
				// That force is 140 normally, or 40 in goo.
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.With(y:0f);
				if (inGoo == false)
					GetComponent <Rigidbody>().AddForce(new Vector3(0,140, 0));
				else
					GetComponent <Rigidbody>().AddForce(new Vector3(0,40, 0));	

				StartCoroutine(JumpCollisionGap());
			}

			// Lifting by 0.16 moves the pivot past the 0.08 ground-ray reach, and onGround is
			// cleared with it.
			transform.Translate (0, 0.16f, 0);
			onGround = false;
			if (onTreadmill == true)
				StartCoroutine(GetOffTreadmill());
		}

		// While jump is held only the jetpack keeps acting. Releasing jump ends the jump, and for
		// a normal jump that release is what allows the next one.
		if (jumping == true)
		{
			if (Input.GetButton ("Jump"))
			{
				if (jetPack == true)
				{
					GetComponent<Rigidbody>().velocity = new Vector3(0, jetPackAmt * Time.smoothDeltaTime, 0);

					// For example, with jumpStartTime at 10.0, holding jump keeps overriding
					// velocity until 10.25 and then stops.
					if (Time.time - jumpStartTime >= jetPackInputTime)
						jumping = false;
				}


			}
			else
			{
				jumping = false;
				applySecondaryJumpForce = false;
				BroadcastMessage ("JetpackOff", SendMessageOptions.DontRequireReceiver);
			}
		}

		// Any downward motion in the air shuts the jetpack effect off.
		if (onGround == false)
			if (GetComponent<Rigidbody>().velocity.y < 0)
				BroadcastMessage ("JetpackOff", SendMessageOptions.DontRequireReceiver);

		// Down on the ground drops through when a ray against mask 131072 finds nothing below. The
		// body moves 0.2 down, the camera target moves 0.2 up and then eases back, and the layer
		// pairs stay ignored for 0.25 seconds.
		if (onGround == true && Input.GetKeyDown (KeyCode.DownArrow))
		{
			if (!Physics.Raycast(transform.position + new Vector3(0, 0.08f, 0),-Vector3.up, rayDist, 131072))
			{
				onGround = false;
				SendMessage ("PlayJumpDown");
				transform.position = transform.position.With(y:transform.position.y - 0.2f);
				// Offsetting the camera target by the same 0.2 the body dropped keeps the view
				// still, and TweenCamTarget then slides it back over about 20 frames.
				camTarget.localPosition = camTarget.localPosition.With(y:camTarget.localPosition.y + 0.2f);
				StartCoroutine(TweenCamTarget());
				Physics.IgnoreLayerCollision(11, 8, true);
				Physics.IgnoreLayerCollision(10, 8, true);
				Physics.IgnoreLayerCollision(21, 8, true);
				StartCoroutine(ResetPlatformCollisions(0.25f));
			}

			if (onTreadmill == true)
				StartCoroutine(GetOffTreadmill());
		}

		// W on the ground checks the tile behind the facing. An occupied tile goes to the upgrade
		// path, and that call's return value is not used here. A free tile buys the selected unit
		// at its listed egg price.
		if (Input.GetKeyDown (KeyCode.W) && onGround == true)
		{	
			existingUnit = new UnitRef();
			existingUnit = UnitPlacementCheck();
			int cost = 0;

			if (existingUnit.type != UnitType.empty)
			{
				CanWeUpgrade(existingUnit, uiManager.selectedUnit, true);
			}

			else if (cost <= numOfEggs)
			{
				// The price is looked up by the selected unit's enum value. For example, a price
				// of 2 with 5 eggs and 530 fullness leaves 3 eggs and 330.
				cost = uiManager.unitPrices[(int)uiManager.selectedUnit];
				if (cost <= numOfEggs)
				{
					numOfEggs-=cost;
					fullness -= cost * 100;
					uiManager.instance.SendMessage ("SetEggNum");
					Debug.Log ("the tile is free lets palce a unit");
					nanobotProgram = uiManager.selectedUnit;
					// Setting layingEgg hands off to the egg branch of the animation chain, which
					// eventually calls NanobotsRelease and then SetUpgrade.
					layingEgg = true;
				}
			}
		}

		// D lays a mine at a cost of one landmine. LayMine sets the quick-egg flags, and the egg
		// clip's completion places it.
		if (Input.GetKeyDown (KeyCode.D) && landmines > 0 && onGround == true)
		{
			LayMine(true);
		}

		// Down in the air with the stomp upgrade pushes the body down with a force of 200 and
		// marks a stomp, which resolves on landing.
		if (onGround == false && stompAttack == true && Input.GetKeyDown (KeyCode.DownArrow))
		{

			Debug.Log ("Stomp Attack Goo");
			GetComponent <Rigidbody>().AddForce(new Vector3(0,-200, 0));
			stomping = true;
		}

		// S in the air releases a carried item and also starts an air attack. The tail sensor is
		// used when the jumpAttack upgrade is owned, and the bite sensor otherwise.
		if (onGround == false && Input.GetKeyDown (KeyCode.S))
		{
			if (carryingMechChicken == true)
			{
				carryingMechChicken = false;
				carryMouth.GetComponent<Renderer>().enabled = false;
				baddieManagerScript.instance.SpawnExplodingMech(myDir, transform.position);
			}

			else if (carryingScrap == true)
			{

				ThrowScrap();
			}

			if (jumpAttack == true)
			{
				jumpAttacking = true;
				jumpAttackSensor.enabled = true;
			}

			else
			{
				jumpAttacking = true;
				biteSensor.enabled = true;
			}
		}

		// Horizontal speed is axis * speed, or axis * highSpeed with skates, and doubled while
		// dashing. For example, an axis of 1 with skates gives 2, or 4 while dashing.
		if (layingEgg == false)
		{
			if (rocketSkates == true)
				myVelocity = Input.GetAxis("Horizontal") *  highSpeed;
			else
				myVelocity = Input.GetAxis("Horizontal") *  speed;

			if (dashing == true)
			{
				myVelocity = myVelocity * 2;
			}

			// On a treadmill the body's velocity is left alone, and the treadmill is only told
			// whether there is input.
			if (onTreadmill == true)
			{
				if (myVelocity != 0)
					currentTreadmill.SendMessage ("TreadmillRunning", true);
				else
					currentTreadmill.SendMessage ("TreadmillRunning", false);
			}

			else if (!CheckWalls())
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.With(x: myVelocity);
			else
			{
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.With(x:0f);

			}
		}
		
		// One branch runs per frame, in this priority: stomp, egg laying, dash, bite, eating,
		// idle, run, air attack, and then the plain jump clip.
		if (stomping == true && currentAnimation != "raptorStompAttack")
		{
			currentAnimation = "raptorStompAttack";
			anim.Play(currentAnimation);
			BroadcastMessage ("PlayAnimation", "StompAttack", SendMessageOptions.DontRequireReceiver);
		}

		else if (layingEgg == true)
		{
			if (layingEggQuick == true)
			{
				if (currentAnimation != "raptorLayEggQuick")
				{
					currentAnimation = "raptorLayEggQuick";
					anim.Play(currentAnimation);
					BroadcastMessage ("PlayAnimation", "LayEggQuick", SendMessageOptions.DontRequireReceiver);
					// Assigning AnimationCompleted with = replaces any earlier callback, so the
					// latest started branch decides what happens at the end of the body clip.
					anim.AnimationCompleted = (animator, clip) => LayingComplete();
					raptorEgg.GetComponent<Renderer>().enabled = true;
					raptorEggAnim.Play ("eggLayingQuick");
					// In the quick path the egg clip's end places a mine, and the body clip's end
					// clears the laying flags through LayingComplete.
					raptorEggAnim.animationCompleteDelegate = (eggSprite, clipId) => SetMine();
				}
			}
			else
			{
				// The first egg stops the body and soft-pauses the game during the long clip.
				// Later eggs use the quick clip with a shorter crack delay. In both cases the egg
				// clip's end calls NanobotsRelease.
				if (firstEggLaid == false)
				{
					if (currentAnimation != "raptorLayEgg")
					{	
						GetComponent<Rigidbody>().velocity = Vector3.zero;
						currentAnimation = "raptorLayEgg";
						SendMessage ("PlayLayingEgg");
						SendMessage("PlayEggCrack",  2.4f);
						anim.Play (currentAnimation);
						gameManager.instance.SoftPause(true, false);
						BroadcastMessage ("PlayAnimation", "LayEgg", SendMessageOptions.DontRequireReceiver);
						raptorEgg.GetComponent<Renderer>().enabled = true;
						raptorEggAnim.Play ("eggLaying");
						raptorEggAnim.animationCompleteDelegate = (eggSprite, clipId) => NanobotsRelease();
						firstEggLaid = true;
					}
				}
				else
				{
					if (currentAnimation != "raptorLayEggQuick")
					{
						Debug.Log("should be playing egg quick");
						GetComponent<Rigidbody>().velocity = Vector3.zero;
						currentAnimation = "raptorLayEggQuick";
						SendMessage("PlayEggCrack",  0.3f);
						anim.Play(currentAnimation);
						gameManager.instance.SoftPause(true, false);
						BroadcastMessage ("PlayAnimation", "LayEggQuick", SendMessageOptions.DontRequireReceiver);
						raptorEgg.GetComponent<Renderer>().enabled = true;
						raptorEggAnim.Play ("eggLayingQuick");
						raptorEggAnim.animationCompleteDelegate = (eggSprite, clipId) => NanobotsRelease();
					}
				}
			}
		}
		else if (dashing == true)
		{
			if (currentAnimation != "raptorDash")
			{
				currentAnimation = "raptorDash";
				anim.Play(currentAnimation);
				StartCoroutine("StopDash");
			}
		}

		else if (biting == true)
		{
			if (currentAnimation != "raptorBite")
			{
				// With laser eyes the bite fires the laser instead of the bite sound, and the
				// clip's end disables all attack sensors.
				if (laserEyes == true)
				{
					BroadcastMessage ("FireLaser", SendMessageOptions.DontRequireReceiver);
				}
				else
					SendMessage ("PlayBite");
				currentAnimation = "raptorBite";
				anim.Play (currentAnimation);
				BroadcastMessage ("PlayAnimation", "Bite", SendMessageOptions.DontRequireReceiver);
				anim.AnimationCompleted = (animator, clip) => BiteComplete();
			}
		}
		
		else if (eating == true)
		{
			if (currentAnimation != "raptorEat")
			{
				currentAnimation = "raptorEat";
				SendMessage("PlaySwallow");
				anim.Play(currentAnimation);
				BroadcastMessage ("PlayAnimation", "Eat", SendMessageOptions.DontRequireReceiver);
				anim.AnimationCompleted = (animator, clip) => EatComplete();
				eatenChicken.GetComponent<Renderer>().enabled = true;
				eatenChickenAnim.Play("eaten" + whatAmIEating);
				eatenChickenAnim.AnimationCompleted = (animator, clip) => HideEatenChicken();
			}
		}
		
		else if (currentAnimation != "raptorIdle" && Input.GetAxis("Horizontal") == 0 && onGround == true)
		{
			currentAnimation = "raptorIdle";
			anim.Play(currentAnimation);
			BroadcastMessage ("PlayAnimation", "Idle", SendMessageOptions.DontRequireReceiver);
		}
		
		else if (currentAnimation != "raptorRun" && Input.GetAxis("Horizontal") != 0 && onGround == true && !anim.IsPlaying ("raptorTurn"))
		{
			currentAnimation = "raptorRun";
			anim.Play(currentAnimation);
			BroadcastMessage ("PlayAnimation", "Run", SendMessageOptions.DontRequireReceiver);
		}
		
		else if (jumpAttacking == true && !stomping)
		{
			if (jumpAttack == true && currentAnimation != "raptorJumpAttack")
			{
				currentAnimation = "raptorJumpAttack";
				anim.Play(currentAnimation);
				BroadcastMessage ("PlayAnimation", "JumpAttack", SendMessageOptions.DontRequireReceiver);
				BroadcastMessage ("JumpAttack", SendMessageOptions.DontRequireReceiver);
				anim.AnimationCompleted = (animator, clip) => JumpAttackComplete();
			}
			else if (jumpAttack == false && currentAnimation != "raptorJumpSlash")
			{
				currentAnimation = "raptorJumpSlash";
				anim.Play(currentAnimation);
				slash.GetComponent<Renderer>().enabled = true;
				(slash.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite).Play("slash");
				SendMessage ("PlaySwish");
				anim.AnimationCompleted = (animator, clip) => JumpAttackComplete();
			}
		}

		else if (currentAnimation != "raptorJump" && onGround == false && jumpAttacking == false && !stomping)
		{
			currentAnimation = "raptorJump";
			anim.Play(currentAnimation);
			BroadcastMessage ("PlayAnimation", "Jump", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Scans the recipes for the first one whose first type and level match the unit and whose
	/// second type matches the unit being added. A matching recipe that is locked returns false at
	/// once, and one that is unaffordable lets the scan continue. When doIt is true and a recipe is
	/// unlocked and affordable, it spends the price, records the upgraded unit and starts egg
	/// laying. With doIt false it only reports whether this would happen.
	/// </summary>
	public virtual bool CanWeUpgrade(UnitRef unit, UnitType unitTypeAdding, bool doIt)
	{
		if (unit.type == UnitType.empty)
		{
			Debug.Log ("There is no unit in the current space but this should never be called");
			return false;
		}

		else
		{
			UpgradedUnitRecipe recipe = null;
			Debug.Log ("checking if " + unit.type + unit.level + " combined with " + unitTypeAdding + " will make anything");
			int i;
			for (i = 0; i < gameManager.instance.unitRecipes.Length; i++)
			{	
				recipe = gameManager.instance.unitRecipes[i];
				if (unit.type == recipe.type1 && unit.level == recipe.level1)
				{
					Debug.Log ("recipe.type1 and recipe.level1 work");
					if (unitTypeAdding == recipe.type2)
					{
						Debug.Log ("recipe.type2 works");
						// upgradeStatus is indexed by the same position as unitRecipes, and a
						// value of 1 means the recipe is unlocked.
						if (saveDataManager.upgradeStatus[i] == 1)

						{
						

							if (numOfEggs >= recipe.price)
							{
								if (doIt == true)
								{
									Debug.Log ("We can upgrade this unit to a " + recipe.result + recipe.resultLevel);
									numOfEggs-=recipe.price;
									fullness -= recipe.price * 100;
									uiManager.instance.SendMessage ("SetEggNum");
									layingEgg = true;
									// The upgraded unit keeps the old unit's tile and object, and
									// SetUpgrade later sends it to that object.
									upgradedUnit = new UnitRef(unit.tileID, recipe.result, recipe.resultLevel, unit.gameObject);
									nanobotProgram = recipe.result;
								}
								return true;
							}
							else
								Debug.Log (numOfEggs + " isn't enough to afford " + recipe.price + " eggs");

						}
						else
						{
							Debug.Log ("This upgrade is not unlocked " + i);
							return false;
						}
					}
				}
			}
			Debug.Log ("this upgrade cannot work");
			return false;
		}

	}

	/// <summary>
	/// Probes the tile 0.1 behind the facing and 0.05 above the pivot, so at x = 2 facing right it
	/// samples x = 1.9. It returns the first current unit on that tile, or a new UnitRef when none
	/// matches.
	/// </summary>
	public virtual UnitRef UnitPlacementCheck()
	{
		UnitRef tempRef = new UnitRef();
		Vector2 tileID = tileInfo.GetTileID(new Vector2((transform.position.x - 0.1f * myDir), transform.position.y + 0.05f));
		Debug.Log ("checking tile " + tileID);
		int i;
		for (i = 0; i<stage.instance.currentUnits.Count; i++)
		{
			if(tileID == stage.instance.currentUnits[i].tileID)
			{
				tempRef = stage.instance.currentUnits[i];
				Debug.Log ("There is a unit already there! its a " + tempRef.type + tempRef.level);
				return tempRef;
			}


		}

		return tempRef;
	}

	/// <summary>
	/// Takes effect only from walk, so further hits during a fall-back are ignored. It cancels
	/// jumping, biting, air attacks, eating and egg laying, applies the given force on top of a
	/// small upward velocity, and slows time to 0.6 for one second of scaled time.
	/// </summary>
	public virtual void KnockBack(Vector3 vel)
	{
		if (state == states.walk)
		{
			Debug.Log ("Knock back!!");
			cameraShake.instance.SendMessage ("BigHit");
			state = states.fallBack;
			GetComponent<Rigidbody>().velocity =  new Vector3(0, 0.3f, 0);
			GetComponent<Rigidbody>().AddForce(vel);
			speedRun = false;
			jumpAttacking = false;
			BiteComplete();
			

			// A pending stomp still fires its trigger once when the knock-back interrupts it.
			if (stomping == true)
			{
				stomping = false;
				StartCoroutine(Stomp());
			}
			
			jumping = false;
			applySecondaryJumpForce = false;
			BroadcastMessage ("JetpackOff", SendMessageOptions.DontRequireReceiver);
			layingEgg = false;
			layingEggQuick = false;
			eating = false;
			Time.timeScale = 0.6f;
			StartCoroutine (ResetTimeScale(1));
			SendMessage ("PlayHurtHit");
			currentAnimation = "raptorHurt";
			anim.Play(currentAnimation);
		}
	}

	/// <summary>
	/// costEgg is false when a kamikazee chicken is eaten, so that mine is free. Both flags are set
	/// so the quick egg clip plays.
	/// </summary>
	public virtual void LayMine(bool costEgg)
	{
		if (costEgg == true)
			landmines--;
		layingEggQuick = true;
		layingEgg = true;
	}

	/// <summary>
	/// Resets every attack at once: all three sensors and the slash renderer are turned off, along
	/// with the biting flag.
	/// </summary>
	public virtual void BiteComplete()
	{
		biting = false;
		biteSensor.enabled = false;
		jumpAttackSensor.enabled = false;
		laserEyesSensor.enabled = false;
		slash.GetComponent<Renderer>().enabled = false;
	}

	public virtual void AteBait()
	{
		Ate (10);
	}

	/// <summary>
	/// fullness / 100 is integer division, so Floor receives an already-truncated value. For
	/// example, 295 + 10 = 305 gives a bar of 5 and 3 eggs, and the sound plays because the count
	/// changed from 2.
	/// </summary>
	public virtual void Ate(int amt)
	{
		fullness += amt;
		ui.SetYellowBar(fullness % 100);
		if (numOfEggs != Mathf.Floor(fullness / 100))
			uiSoundManager.instance.SendMessage("PlayEggEarned");
		numOfEggs = (int)Mathf.Floor(fullness / 100);
		ui.SetEggNum();
	}

	/// <summary>
	/// Same egg arithmetic as Ate, without the egg-earned sound.
	/// </summary>
	public virtual void StartEggs(int amt)
	{
		fullness += amt;
		uiManager.instance.SetYellowBar(fullness % 100);
		numOfEggs = (int)Mathf.Floor(fullness / 100);
		uiManager.instance.SetEggNum();
	}

	/// <summary>
	/// Mounting a treadmill needs the Up press to land on a frame that gets a trigger-stay
	/// callback. The body then snaps to the treadmill's snapPoint child and stops.
	/// </summary>
	public virtual void OnTriggerStay(Collider col)
	{
		if (col.tag == "treadmill" && Input.GetKeyDown(KeyCode.UpArrow) && onTreadmill == false)
		{
			currentTreadmill = col.gameObject;
			onTreadmill = true;
			Debug.Log ("On The Treadmill");
			Vector3 treadmillMarkerPosition = new Vector3();
			treadmillMarkerPosition = (currentTreadmill.transform.Find("snapPoint")).transform.position;
			transform.position = transform.position.With(x:treadmillMarkerPosition.x);
			transform.position = transform.position.With(y:treadmillMarkerPosition.y);
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}


		// Entering the drop-off while carrying a mech chicken hands it over as a spawned "mech"
		// chicken 0.4 ahead and 0.25 up.
		if (col.tag == "timeLordDropOff" && carryingMechChicken == true)
		{
			Debug.Log ("entered the time lord shop area");
				carryingMechChicken = false;
				carryMouth.GetComponent<Renderer>().enabled = false;
			Vector3 spawnPos = transform.position + new Vector3(0.4f * myDir, 0.25f, 0);
			baddieManagerScript.instance.SpawnChicken("mech", spawnPos);
		}
	}

	/// <summary>
	/// These static flags track whether the player is inside the tagged areas, and OnTriggerExit
	/// clears them.
	/// </summary>
	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag == "timeLordDropOff")
			withTimeLord = true;

		if (col.tag == "squolmesGame")
			withSquolmes = true;

	}

	public virtual void OnTriggerExit(Collider col)
	{
		if (col.tag == "timeLordDropOff")
			withTimeLord = false;
		
		if (col.tag == "squolmesGame")
			withSquolmes = false;

	}

	/// <summary>
	/// Stops the treadmill, drops the reference and raises treadmillCooldown for one second.
	/// </summary>
	public virtual IEnumerator GetOffTreadmill()
	{
		currentTreadmill.gameObject.SendMessage ("TreadmillRunning", false);
		currentTreadmill = null;
		onTreadmill = false;
		treadmillCooldown = true;
		yield return new WaitForSeconds(1);
		treadmillCooldown = false;
	}

	/// <summary>
	/// Moves the camera target down 0.01 per frame until about 0.2 has been moved. Float rounding
	/// can add one extra step, so the final assignment sets it exactly to the starting value minus
	/// 0.2.
	/// </summary>
	public virtual IEnumerator TweenCamTarget()
	{
		float amtMoved = 0;
		float finalValue = camTarget.localPosition.y;

		while (amtMoved > -0.2f)
		{
			camTarget.localPosition = camTarget.localPosition.With(y:camTarget.localPosition.y - 0.01f);
			amtMoved -= 0.01f;
			yield return null;
		}

		camTarget.localPosition = camTarget.localPosition.With(y:finalValue - 0.2f);

	}

	/// <summary>
	/// Called when the egg clip finishes. It hides the egg, plays the nanobot particles and queues
	/// the rise and follow-up animations, and the coroutine then applies the program.
	/// </summary>
	public virtual void NanobotsRelease()
	{
		Debug.Log ("nanobots release being called");
		raptorEgg.GetComponent<Renderer>().enabled = false;
		SendMessage ("PlayNanobots");
		nanobots.GetComponent<ParticleSystem>().Play();
		nanobots.GetComponent<Animation>().Play ("nanobotRaise");
		nanobots.GetComponent<Animation>().PlayQueued ("gotoSkates");
		StartCoroutine (NanobotProgramInit());
	}

	/// <summary>
	/// After 1.5 seconds it spawns or upgrades the unit, then waits for the nanobot animations to
	/// end. It stops the particles, clears the laying flags and lifts the soft pause.
	/// </summary>
	public virtual IEnumerator NanobotProgramInit()
	{
		yield return new WaitForSeconds(1.5f);
		SetUpgrade();

		while (nanobots.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}

		nanobots.GetComponent<ParticleSystem>().emissionRate = 100;
		nanobots.GetComponent<ParticleSystem>().Stop();

		layingEgg = false;
		layingEggQuick = false;
		gameManager.instance.SoftPause(false, false);
	}

	/// <summary>
	/// Places a landmine 0.1 behind the facing, the same offset used for unit placement.
	/// </summary>
	public virtual void SetMine()
	{
		raptorEgg.GetComponent<Renderer>().enabled = false;
		Vector3 spawnPos = transform.position;
		spawnPos.x -= 0.1f * myDir;
		baddieManagerScript.instance.SendMessage ("SpawnLandmine", spawnPos);
	}

	/// <summary>
	/// Starts egg laying without changing nanobotProgram, so the next SetUpgrade uses whatever
	/// program is already stored.
	/// </summary>
	public virtual void LayEggForUpgrade(int upgradeNum)
	{
		layingEgg = true;
		incomingUpgradeNum = upgradeNum;
	}

	public virtual void LayingComplete()
	{
		layingEgg = false;
		layingEggQuick = false;
	}

	public virtual void JumpAttackComplete()
	{
		jumpAttacking = false;
		BiteComplete();
	}

	/// <summary>
	/// Each chicken type adds its own points and picks the eaten clip. White adds (int)2.5 = 2
	/// points. A mech chicken is carried instead of eaten, kamikazee lays a free mine, and program
	/// waits one second, forces idle and starts the upload. BiteComplete runs last, after any
	/// waits.
	/// </summary>
	public virtual IEnumerator AteChicken(string chickType)
	{
		float eggValue = 2.5f;
		eating = true;
		whatAmIEating = chickType;

		if (chickType == "white")
		{
			Ate((int)eggValue);
		}

		else if (chickType == "mech")
		{
			// Clearing eating skips the eat animation, and the carried chicken appears after a
			// 0.1-second bite pause.
			eating = false;
			bitePause = true;
			yield return new WaitForSeconds(0.1f);
			bitePause = false;
			carryingMechChicken = true;
			carryMouth.GetComponent<Renderer>().enabled = true;
		}

		else if (chickType == "brown")
			Ate(5);

		else if (chickType == "green")
			Ate(10);

		else if (chickType == "armor")
		{
			Ate (10);
			whatAmIEating = "red";
		}
		
		else if (chickType == "venom")
		{
			Ate (20);
			whatAmIEating = "green";
		}
		
		else if (chickType == "kamikazee")
		{
			Ate (5);
			// eating is cleared so no eat clip plays, and LayMine(false) starts a free quick egg.
			eating = false;
			LayMine(false);
		}

		else if (chickType == "blocker")
		{
			Ate (100);
			whatAmIEating = "white";
		}

		else if (chickType == "chickaphant")
		{
			Ate (100);
			whatAmIEating = "white";
		}

		else if (chickType == "program")
		{
			whatAmIEating = "red";
			yield return new WaitForSeconds(1);
			ForceIdle();
			StartCoroutine(ProgramUpload());
		}

		else
		{
			Ate(5);
			whatAmIEating = "white";
		}

		BiteComplete();
	}

	public virtual void EatComplete()
	{
		eating = false;
	}

	public virtual void HideEatenChicken()
	{
		eatenChicken.GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Restores only the layer 10 and 21 pairs, and WalkUpdate also re-enables them whenever the
	/// body is not rising.
	/// </summary>
	public virtual IEnumerator ResetPlatformCollisions(float delay)
	{
		yield return new WaitForSeconds(delay);
		Physics.IgnoreLayerCollision(10, 8, false);
		Physics.IgnoreLayerCollision(21, 8, false);
	}

	/// <summary>
	/// The stomp trigger stays active for exactly one frame, and the camera is shaken.
	/// </summary>
	public virtual IEnumerator Stomp()
	{
		cam.SendMessage ("Shake");

		stompTrigger.SetActive (true);
		yield return null;
		stompTrigger.SetActive (false);
	}

	/// <summary>
	/// When upgradedUnit has a non-empty type, the upgrade goes to the existing unit's object.
	/// Otherwise barrier, teleporter or shooter spawns at 0.1 behind the facing, and any other type
	/// spawns nothing. All three fields are then reset so the next egg starts clean.
	/// </summary>
	public virtual void SetUpgrade()
	{
		Vector2 nanobotTarget = new Vector2(transform.position.x, transform.position.y);
		nanobotTarget.x -= 0.1f * myDir;

		if (upgradedUnit.type != UnitType.empty)
		{
			existingUnit.gameObject.SendMessage ("UpgradeUnit", upgradedUnit);
		}
		else
		{
			switch (nanobotProgram)
			{
			case UnitType.barrier:
				baddieManagerScript.instance.SpawnSomething ("barrier", nanobotTarget);
				break;
				
			case UnitType.teleporter:
				baddieManagerScript.instance.SpawnSomething ("teleporter", nanobotTarget);
				break;

			case UnitType.shooter:
				baddieManagerScript.instance.SpawnSomething ("scrapShooter", nanobotTarget);
				break;
			}

		}

		nanobotProgram = UnitType.empty;
		existingUnit = new UnitRef();
		upgradedUnit = new UnitRef();

	}

	/// <summary>
	/// Indexes 0 to 4 each turn on one upgrade flag and its renderer, and any other number does
	/// nothing.
	/// </summary>
	public virtual void SetRaptorUpgrade(int upgradeNum)
	{
		switch (upgradeNum)
		{
		case 0:
			rocketSkates = true;
			skates.GetComponent<Renderer>().enabled = true;
			break;
		case 1:
			jumpAttack = true;
			tail.GetComponent<Renderer>().enabled = true;
			break;
		case 2:
			jetPack = true;
			jPack.GetComponent<Renderer>().enabled = true;
			break;
		case 3:
			stompAttack = true;
			legs.GetComponent<Renderer>().enabled = true;
			break;
		case 4:
			laserEyes = true;
			head.GetComponent<Renderer>().enabled = true;
			break;
		}
	}

	/// <summary>
	/// Collision detection is off for jumpInitialInputGap seconds right after the jump impulse.
	/// </summary>
	public virtual IEnumerator JumpCollisionGap()
	{
		GetComponent<Rigidbody>().detectCollisions = false;
		yield return new WaitForSeconds(jumpInitialInputGap);
		GetComponent<Rigidbody>().detectCollisions = true;
	}

	/// <summary>
	/// Raises the transform by 0.1 for the sweep and lowers it back, so the test starts above the
	/// floor. A hit within 0.05 in the facing direction counts as a wall only when it is on layer
	/// 16 or 18.
	/// </summary>
	public virtual bool CheckWalls()
	{
		bool hitTheWall;
		RaycastHit hit = new RaycastHit();

		transform.position = transform.position.With(y:transform.position.y + 0.1f);
		if (GetComponent<Rigidbody>().SweepTest(new Vector3(myDir, 0, 0), out hit, 0.05f))
		{	
			if (hit.transform.gameObject.layer == 18 || hit.transform.gameObject.layer == 16)
				hitTheWall = true;
			else
				hitTheWall = false;
		}
		else
			hitTheWall = false;
		transform.position = transform.position.With(y:transform.position.y - 0.1f);
		return hitTheWall;
	}

	/// <summary>
	/// Removes control while the scan plays, for 1.5 seconds.
	/// </summary>
	public virtual IEnumerator ProgramUpload()
	{
		hasControl = false;
		gameObject.BroadcastMessage ("PlayScan", SendMessageOptions.DontRequireReceiver);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1.5f));
		hasControl = true;
	}

	/// <summary>
	/// Each call adds 2 * deltaTime and Update removes 0.5 per second. When it is called every
	/// frame, the net gain is 1.5 per second, so Gib starts after about 0.67 seconds. Gib clears
	/// hasControl before yielding, so it starts only once.
	/// </summary>
	public virtual void LaserHit()
	{
		laserHealth += Time.deltaTime * 2;
		if (laserHealth > 1 && hasControl == true)
			StartCoroutine(Gib());
	}

	/// <summary>
	/// Spawns a single puff only on the ground, flipped to match the facing.
	/// </summary>
	public virtual void SpawnFootDirt()
	{
		if (onGround == true)
		{
			GameObject dirt = SmartPool.Spawn ("footDirt");
			dirt.SendMessage ("SetAnimationName", "footDust");
			dirt.transform.position = transform.position;
			if (myDir == 1)
				dirt.GetComponent<tk2dSprite>().FlipX = true;
			else
				dirt.GetComponent<tk2dSprite>().FlipX = false;
		}
	}

	/// <summary>
	/// Spawns two mirrored puffs at floorHeight, nudged 0.1 depending on facing. A fall faster than
	/// 2 gives the large puff, and one faster than 0.5 gives the small puff. Otherwise no animation
	/// name is sent.
	/// </summary>
	public virtual void SpawnJumpLandingDirt()
	{
		GameObject dirtFlipped = SmartPool.Spawn ("footDirt");
		GameObject dirtRegular = SmartPool.Spawn ("footDirt");

		dirtFlipped.transform.position = (transform.position);
		dirtRegular.transform.position = (transform.position);

		dirtFlipped.GetComponent<tk2dSprite>().FlipX = true;
		dirtFlipped.transform.position = dirtFlipped.transform.position.With(y:floorHeight);

		dirtRegular.GetComponent<tk2dSprite>().FlipX = false;
		dirtRegular.transform.position = dirtRegular.transform.position.With(y:floorHeight);

		if (myDir == -1)
		{
			dirtFlipped.transform.position = dirtFlipped.transform.position.With(x:dirtFlipped.transform.position.x + 0.0f);
			dirtRegular.transform.position = dirtRegular.transform.position.With(x:dirtRegular.transform.position.x - 0.1f);
		}

		else
		{
			dirtFlipped.transform.position = dirtFlipped.transform.position.With(x:dirtFlipped.transform.position.x + 0.1f);
			dirtRegular.transform.position = dirtRegular.transform.position.With(x:dirtRegular.transform.position.x + 0.0f);
		}


		if (GetComponent<Rigidbody>().velocity.y < -2)
		{
			dirtFlipped.SendMessage("SetAnimationName", "footDust");
			dirtRegular.SendMessage("SetAnimationName", "footDust");
		}
		else if (GetComponent<Rigidbody>().velocity.y < -0.5f)
		{
			dirtFlipped.SendMessage("SetAnimationName", "footDustSmall");
			dirtRegular.SendMessage("SetAnimationName", "footDustSmall");
		}

		//Check if we're going to go threw a hole
		if (!Physics.Raycast(dirtFlipped.transform.position + new Vector3(0.2f, 0.02f, 0), -Vector3.up, 0.1f, 2229248))
			dirtFlipped.SendMessage ("UnSpawn");

		// Checks the mirror side for the left puff, 0.2 to the left.
		if (!Physics.Raycast(dirtRegular.transform.position + new Vector3(-0.2f, 0.02f, 0), -Vector3.up, 0.1f, 2229248))
			dirtRegular.SendMessage ("UnSpawn");
	}

	/// <summary>
	/// Explodes the character, moves the death object out to the parent so it stays visible, and
	/// hides every renderer under this object. After the wait it raises the boss-loss dialogue
	/// event.
	/// </summary>
	public virtual IEnumerator Gib()
	{
		Debug.Log ("calling Gib");
		baddieManagerScript.instance.SpawnSomething("bigExplosion", transform.position);
		raptorDie.transform.parent = transform.parent;
		raptorDie.SetActive(true);
		hasControl = false;

		foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
		{
			rend.enabled = false;
		}

		yield return StartCoroutine(Wait.WaitForSecondsAndPause(3));
		dialogueManager.instance.DialogueEvent("boss1Lose");
	}

	/// <summary>
	/// Sets the idle clip directly, bypassing the priority chain for one frame.
	/// </summary>
	public virtual void ForceIdle()
	{
		currentAnimation = "raptorIdle";
		anim.Play(currentAnimation);
		BroadcastMessage ("PlayAnimation", "Idle", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// A chain's window starts at its first hit and is not extended, so any hit more than 3 seconds
	/// after the start begins a new chain. Hits 5, 10 and 15 award 100, 200 and 300 points, which
	/// is 1, 2 and 3 eggs, and later hits award nothing.
	/// </summary>
	public virtual void ComboCount()
	{
		if ((Time.time - comboStartTime) > 3)
		{

			comboStartTime = Time.time;
			comboCounter = 0;
		}

		comboCounter++;
		if (comboCounter == 5)
		{
			Ate(100);
			combo.SendMessage ("ComboEarned", 5);
		}


		else if (comboCounter == 10)
		{
			Debug.Log ("Combo 10");
			Ate(200);
			combo.SendMessage ("ComboEarned", 10);
		}


		else if (comboCounter == 15)
		{
			Debug.Log ("Combo 15");
			Ate(300);
			combo.SendMessage ("ComboEarned", 15);
		}
	}

	public virtual void SteppedInGoo(bool inIt)
	{
		inGoo = inIt;
	}

	/// <summary>
	/// The scrap object is deactivated while carried and shown as the carry mouth.
	/// </summary>
	public virtual void GrabbedScrap(GameObject scrap)
	{
		if (carryingScrap == false && carryingMechChicken == false)
		{
			myScrap = scrap;
			carryingScrap = true;
			carryMouth.GetComponent<Renderer>().enabled = true;
			myScrap.SetActive(false);
		}
	}

	/// <summary>
	/// Reactivates the scrap 0.4 ahead and 0.25 up and throws it with a force of (50 * myDir, 120).
	/// </summary>
	public virtual void ThrowScrap()
	{
		carryingScrap = false;
		carryMouth.GetComponent<Renderer>().enabled = false;
		myScrap.SetActive(true);
		myScrap.transform.position = transform.position + new Vector3(0.4f * myDir, 0.25f, 0);
		myScrap.GetComponent <Rigidbody>().AddForce(50 * myDir, 120, 0);
		myScrap.SendMessage ("NoBitePause");
		myScrap = null;
	}

	public virtual IEnumerator StopDash()
	{
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		dashing = false;

	}

	/// <summary>
	/// Both arrows behave the same, and a double tap starts a dash only with the dash passive.
	/// </summary>
	public virtual void DoubleTap(KeyCode code)
	{
		switch (code)
		{
		case KeyCode.RightArrow:
			if (dash == true)
				dashing = true;
			break;

		case KeyCode.LeftArrow:
			if (dash == true)
				dashing = true;
			break;
		}
	}

	/// <summary>
	/// Closes the double-tap window for the given arrow after 0.2 seconds of scaled time.
	/// </summary>
	public virtual IEnumerator DoubleTapReset(KeyCode code)
	{
		yield return new WaitForSeconds(0.2f);

		switch (code)
		{
		case KeyCode.RightArrow:
			rightDoubleTapListen = false;
			break;
			
		case KeyCode.LeftArrow:
			leftDoubleTapListen = false;
			break;
		}
	}

	/// <summary>
	/// Starts at index 11, and only indexes 11 and 21 change anything. Index 11 grants dash at
	/// status 1 or 2, and index 21 grants skates only at status 1.
	/// </summary>
	public virtual void UnlockPassives()
	{
		for (int i = 11; i < saveDataManager.passivesStatus.Length; i++)
		{
			switch(i)
			{
				case 11:
				if (saveDataManager.passivesStatus[i] == 1 || saveDataManager.passivesStatus[i] == 2)
				{
					dash = true;
				}
				break;

				case 21: //Should be tier 3 rocket skates
				if (saveDataManager.passivesStatus[i] == 1)
				{
					rocketSkates = true;
					skates.GetComponent<Renderer>().enabled = true;
				}
				break;
				
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Reloads eggs, fullness and landmines from gameManager the same way OnEnable does, without
	/// the entrance sequence.
	/// </summary>
	public virtual void UpdateEggsAndLandmines()
	{

		numOfEggs = gameManager.startWithEggs;
		fullness = gameManager.startWithEggs * 100;
		landmines = gameManager.landmines;
	}
}
