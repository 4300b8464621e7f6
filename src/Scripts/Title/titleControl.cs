/*
 * Drives a side-scrolling raptor from keyboard and axis input. Start caches sprite animators and
 * colliders. Update then runs a fixed sequence each frame: ground check, facing flip, bite, jump,
 * drop-through, air attack, horizontal movement and animation choice. State flags such as biting,
 * eating, layingEgg and jumpAttacking are set by input or by calls like AteMeat, and cleared by
 * completion methods that animation callbacks invoke. Coroutines restore collision and camera
 * state after a jump or a drop through a one-way platform.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class titleControl : MonoBehaviour {
	
	[System.NonSerialized]
	public static titleControl instance;
	
	public bool flipCamera = true;
	
	public float speed = 1.0f;
	public float highSpeed = 2.0f;
	public float jetPackAmt = 3.5f;
	private float initialJumpForce = 50.0f;
	private float secondaryJumpForce = 10.0f;
	private float jumpInputTime = 0.25f;
    private float jumpInitialInputGap = 0.05f;
    private float jetPackInputTime = 0.25f;
	private float rayDist = 0.16f;
	public bool onGround = false;
	private tk2dAnimatedSprite anim;
	private tk2dAnimatedSprite eatenChickenAnim;
	public Camera cam;
	public Transform camTarget;
	public Collider biteSensor;
	public Collider jumpAttackSensor;
	public Collider laserEyesSensor;
	
	private string currentAnimation;
	private float myVelocity;
	private BoxCollider boxcollider;
	public bool biting;
	public int myDir = -1;
	private bool applySecondaryJumpForce;
	public GameObject eatenChicken;
	public GameObject raptorEgg;
	public GameObject nanobots;
	public GameObject stompTrigger;
	public GameObject slash;
	private tk2dAnimatedSprite raptorEggAnim;
	public GameObject combo;
    public GameObject carryMouth;
    public bool carryingMechChicken;
	public bool landmine = true;
	private uiManager ui;
    private bool overJumpThru;
	private RaycastHit raycastInfo;
	/// <summary>
	/// Layers the two ground raycasts in Update test against; a hit on any other layer does not
	/// count as standing.
	/// </summary>
	private int layerMask = 199680;
	
	private int arrowTaps;
	private bool speedRun;
	
	private bool stomping;
	
	private bool onTreadmill;
	private GameObject currentTreadmill;
	
	[System.NonSerialized]
	public static bool eating;
	[System.NonSerialized]
	public static int fullness;
	private string whatAmIEating;

	public bool powerUpReady;

	private bool layingEgg;
	private bool layingEggQuick;
	
	private bool jumpAttacking;
	
	private Vector3 startPos;
	
	private BoxCollider bc;
	
	private bool jumping;
	private float jumpStartTime;
	
	private int incomingUpgradeNum;
	
	private bool treadmillCooldown;
	
	private float comboCounter;
	private float comboStartTime;
	[System.NonSerialized]
	public static bool bitePause;
	
	/// <summary>
	/// eatenChicken, raptorEgg and biteSensor are dereferenced here, so they must be assigned in
	/// the inspector before Start runs.
	/// </summary>
	public void Start () {
		instance = this;
		boxcollider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
		anim = GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
		eatenChickenAnim = eatenChicken.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
		raptorEggAnim = raptorEgg.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
		bc = biteSensor.GetComponent(typeof(BoxCollider)) as BoxCollider;
		startPos = transform.localPosition;
	}
	
	public void Update () {
		
		// Rising faster than 0.3 counts as airborne without any raycast, and ignoring layer 8 lets
		// the raptor pass upward through one-way platforms.
		if (rigidbody.velocity.y >= 0.3f) {
			onGround = false;
			Physics.IgnoreLayerCollision(10, 8); // ignore collisions between raptor and one-way platforms
		} else {
			Physics.IgnoreLayerCollision(10, 8, false); // STOP ignoring collisions between raptor and one-way platforms
			// Each ray starts 0.08 above the pivot and reaches rayDist 0.16, so it detects ground
			// down to 0.08 below the pivot. The rays start at x offsets -0.28 and +0.08, and a hit
			// from either counts, so standing on a ledge edge still grounds the raptor.
			if (Physics.Raycast(transform.position + new Vector3(-0.28f, 0.08f, 0), -Vector3.up, rayDist, layerMask) || Physics.Raycast(transform.position + new Vector3(0.08f, 0.08f, 0), -Vector3.up, rayDist, layerMask)){ //were on ground
				// Landing actions run once, on the air-to-ground transition, not on every grounded
				// frame.
				if(!onGround){
					onGround = true;
					SendMessage("PlayLanding");
					BroadcastMessage("JetpackOff", SendMessageOptions.DontRequireReceiver);
					speedRun = false;
					jumpAttacking = false;
					BiteComplete();
				}	
			} else {
				onGround = false;
				Physics.IgnoreLayerCollision(10, 8); // ignore collisions between raptor and one-way platforms
			}
		}
		
		
		//flip if needed
		if (myDir != 1) {
			if (Input.GetAxis("Horizontal") > 0 && !layingEgg) {
				gameObject.SendMessage("FlipXNow");
				// The body shift of -0.2 here and +0.2 on a left turn cancel out; changing one
				// without the other makes repeated turns drift the raptor.
				transform.Translate(-0.2f, 0, 0);
				eatenChicken.SendMessage("FlipXNow");
				raptorEgg.SendMessage("FlipXNow");
				slash.SendMessage("FlipXNow");
				BroadcastMessage("TurnRight", SendMessageOptions.DontRequireReceiver);
				if (flipCamera) 
					camTarget.Translate(0.2f, 0, 0);
				// Collider and sensor x positions are set absolutely, so they cannot accumulate.
				// The slash is translated relatively by ±0.4, so its two offsets must stay equal
				// and opposite.
				boxcollider.center = new Vector3(0.09f, boxcollider.center.y, boxcollider.center.z);
				biteSensor.transform.localPosition = new Vector3(0.33f, biteSensor.transform.localPosition.y, biteSensor.transform.localPosition.z);
				laserEyesSensor.transform.localPosition = new Vector3(0.74f, laserEyesSensor.transform.localPosition.y, laserEyesSensor.transform.localPosition.z);
				jumpAttackSensor.transform.localPosition = new Vector3(0.2f, jumpAttackSensor.transform.localPosition.y, jumpAttackSensor.transform.localPosition.z);
				slash.transform.Translate(0.4f, 0, 0);
				myDir = 1;
			}
		}
		if (myDir != -1) {
			if (Input.GetAxis("Horizontal") < 0 && !layingEgg) {
				gameObject.SendMessage("FlipXNow");
				transform.Translate(0.2f, 0, 0);
				eatenChicken.SendMessage("FlipXNow");
				raptorEgg.SendMessage("FlipXNow");
				slash.SendMessage("FlipXNow");
				BroadcastMessage("TurnLeft", SendMessageOptions.DontRequireReceiver);
				if (flipCamera) camTarget.Translate(-0.2f, 0, 0);
				boxcollider.center = new Vector3(-0.1f, boxcollider.center.y, boxcollider.center.z);
				biteSensor.transform.localPosition = new Vector3(-0.21f, biteSensor.transform.localPosition.y, biteSensor.transform.localPosition.z);
				laserEyesSensor.transform.localPosition = new Vector3(-0.62f, laserEyesSensor.transform.localPosition.y, laserEyesSensor.transform.localPosition.z);
				jumpAttackSensor.transform.localPosition = new Vector3(-0.21f, jumpAttackSensor.transform.localPosition.y, jumpAttackSensor.transform.localPosition.z);
				slash.transform.Translate(-0.4f, 0, 0);
				myDir = -1;
			}
		}
		
		//bite
		if (onGround && Input.GetKeyDown(KeyCode.S) && !eating && !layingEgg) {
            // While carrying a mech chicken, S releases it instead of biting.
            if (!carryingMechChicken)
            {
                // Skipping when the bite clip is already playing keeps a second press from
                // restarting the bite.
                if (currentAnimation != "raptorBite")
                {
                    biting = true;
                    biteSensor.enabled = true;
                }
            }
            else
            {
                carryingMechChicken = false;
                carryMouth.renderer.enabled = false;
                baddieManagerScript.instance.SpawnExplodingMech(myDir, this.transform.position);
            }
		}
		
		//Jump
		if (onGround && Input.GetButtonDown("Jump") && !layingEgg && !jumping && !Input.GetKeyDown(KeyCode.DownArrow)) {
			jumping = true;
			SendMessage("PlayJump");
			jumpStartTime = Time.time;
			// Zeroing vertical speed before the fixed 140 upward force keeps jump height the same
			// however fast the raptor was moving vertically.
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
            rigidbody.AddForce(new Vector3(0,140,0));
			StartCoroutine(JumpCollisionGap());
			// Lifting by 0.16 leaves the ground 0.16 below the pivot, past the rays' 0.08 reach,
			// so the next frame's ground check does not re-ground the raptor at once.
			transform.Translate(0, 0.16f, 0);
			onGround = false;
		}
		// jumping is cleared only here, so holding Jump through a landing blocks a new jump until
		// the button is released.
		if (jumping) {
			//stop jump if not holding jump
            if (!Input.GetButton("Jump")) {
				jumping = false;
				applySecondaryJumpForce = false;
			}
		}
		
		//flip jetpack off
		if (!onGround) {
			if(rigidbody.velocity.y < 0) {
				BroadcastMessage("JetpackOff", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		//drop down
		if (onGround && Input.GetKeyDown(KeyCode.DownArrow) && !Physics.Raycast(transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, rayDist, 131072)) {
			onGround = false;
			SendMessage("PlayJumpDown");
			this.transform.position = new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z);
			camTarget.localPosition = new Vector3(camTarget.localPosition.x, camTarget.localPosition.y + 0.2f, camTarget.localPosition.z);
			StartCoroutine(TweenCamTarget());
			Physics.IgnoreLayerCollision(11, 8, true);
			Physics.IgnoreLayerCollision(10, 8, true);
			StartCoroutine(ResetPlatformCollisions(0.25f));
		}
		
		
		
		// In the air, S starts a jump attack; a carried mech chicken is released first.
		if (!onGround && Input.GetKeyDown(KeyCode.S)) {
			if (carryingMechChicken) {
                carryingMechChicken = false;
                carryMouth.renderer.enabled = false;
                baddieManagerScript.instance.SpawnExplodingMech(myDir, this.transform.position);
            }
			
			jumpAttacking = true;
			biteSensor.enabled = true;
		}
		
		//X move
		if (!eating && !layingEgg) {
			myVelocity = Input.GetAxis("Horizontal") * speed;
			if (onTreadmill) {
				if (myVelocity != 0) {
					//tell treadmill to speed up
					currentTreadmill.SendMessage("TreadmillRunning", true);
				} 
				if (myVelocity == 0) {
					//not moving
					currentTreadmill.SendMessage("TreadmillRunning", false);
				}
			} else {
				if (CheckWalls() == false) rigidbody.velocity = new Vector3(myVelocity, rigidbody.velocity.y, rigidbody.velocity.z);
				else rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
			}
		}
		
		//animations
		if (layingEgg) {
			if (currentAnimation != "raptorLayEgg"){
				currentAnimation = "raptorLayEgg";
				SendMessage("PlayLayingEgg");
				SendMessage("PlayEggCrack", 2.4f);
				anim.Play(currentAnimation);	
				// Nothing in Update clears layingEgg; it stays set until LayingComplete is called.
				gameManager.instance.SoftPause(true, false);
				BroadcastMessage("PlayAnimation", "LayEgg", SendMessageOptions.DontRequireReceiver);
				raptorEgg.renderer.enabled = true;
				raptorEggAnim.Play("eggLaying");
				ui.SendMessage("DialogueEvent", "layingEgg");
			} 
		} else if (biting) {
			if(currentAnimation != "raptorBite"){
				SendMessage("PlayBite");
				currentAnimation = "raptorBite";
				anim.Play(currentAnimation);
				BroadcastMessage("PlayAnimation", "Bite", SendMessageOptions.DontRequireReceiver);
				// Assigning the completion delegate replaces any earlier one, so only the latest
				// clip's callback fires.
				anim.animationCompleteDelegate = (sprite, clipId) => BiteComplete();
			}
		} else if (eating) {
			if (currentAnimation != "raptorEat"){
				currentAnimation = "raptorEat";
				SendMessage("PlaySwallow");
				anim.Play(currentAnimation);
				BroadcastMessage("PlayAnimation", "Eat", SendMessageOptions.DontRequireReceiver);
				anim.animationCompleteDelegate = (sprite, clipId) => EatComplete();
				
				eatenChicken.renderer.enabled = true;
				// The clip name is built from whatAmIEating; after AteMeat it is "eatenred".
				eatenChickenAnim.Play("eaten" + whatAmIEating);
				eatenChickenAnim.animationCompleteDelegate = (sprite, clipId) => HideEatenChicken();
			}
		} else if (currentAnimation != "raptorIdle" && Input.GetAxis("Horizontal") == 0 && onGround) {
			currentAnimation = "raptorIdle";
			anim.Play(currentAnimation);
			BroadcastMessage("PlayAnimation", "Idle", SendMessageOptions.DontRequireReceiver);
		} else if (currentAnimation != "raptorRun" && Input.GetAxis("Horizontal") != 0 && onGround) {
			currentAnimation = "raptorRun";
			anim.Play(currentAnimation);
			BroadcastMessage("PlayAnimation", "Run", SendMessageOptions.DontRequireReceiver);
		} else if (jumpAttacking && !stomping){
			if (currentAnimation != "raptorJumpSlash") {
				currentAnimation = "raptorJumpSlash";
				anim.Play(currentAnimation);
				slash.renderer.enabled = true;
				(slash.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Play("slash");
				SendMessage("PlaySwish");
				anim.animationCompleteDelegate = (sprite, clipId) => JumpAttackComplete();
			}
		} else if (currentAnimation != "raptorJump" && !onGround && !jumpAttacking && !stomping){
			currentAnimation = "raptorJump";
			anim.Play(currentAnimation);
			BroadcastMessage("PlayAnimation", "Jump", SendMessageOptions.DontRequireReceiver);
		} 
	}
	
	/// <summary>
	/// Disables every attack sensor and hides the slash. It runs on landing, at the end of the bite
	/// clip, from JumpAttackComplete and from AteMeat.
	/// </summary>
	public void BiteComplete () {
		biting = false;
		biteSensor.enabled = false;
		jumpAttackSensor.enabled = false;
		laserEyesSensor.enabled = false;
		slash.renderer.enabled = false;
	}
	
	/// <summary>
	/// Physics contacts are off for 0.05 seconds at takeoff, complementing the upward shift in
	/// Update.
	/// </summary>
	public IEnumerator JumpCollisionGap () {
		rigidbody.detectCollisions = false;
		yield return new WaitForSeconds(0.05f);
		rigidbody.detectCollisions = true;
	}
	
	/// <summary>
	/// Lowers camTarget 0.01 per frame until about 0.2 has been covered, about 20 frames. It then
	/// snaps to the starting y minus 0.2 so float rounding cannot leave it slightly off. Because
	/// the drop-down raised it 0.2 just before, it ends at its pre-drop height.
	/// </summary>
	public IEnumerator TweenCamTarget () {
		float amtMoved = 0;
		float finalValue = camTarget.localPosition.y;
		while (amtMoved > -0.2f) {
			Vector3 newPos = camTarget.localPosition;
			newPos.y = camTarget.localPosition.y - 0.01f;
			camTarget.localPosition = newPos;
			amtMoved -= 0.01f;
			yield return null;
		} 
		Vector3 finalPos = camTarget.localPosition;
		finalPos.y = finalValue - 0.2f;
		camTarget.localPosition = finalPos;
	}
	
	/// <summary>
	/// Called with 0.25 from the drop-down; it clears both layer pairs that branch set to ignore
	/// layer 8.
	/// </summary>
	public IEnumerator ResetPlatformCollisions (float delay) {
		yield return new WaitForSeconds(delay);
		Physics.IgnoreLayerCollision(10, 8, false); // STOP ignoring collisions between raptor and one-way platforms
		Physics.IgnoreLayerCollision(11, 8, false);
	}
	
	/// <summary>
	/// Sweeps the rigidbody 0.05 in the facing direction. It returns true only when the first hit
	/// is on layer 18, so other obstacles never stop horizontal movement here.
	/// </summary>
	public bool CheckWalls () {
		bool result = false;
		RaycastHit hit = new RaycastHit();
		if (rigidbody.SweepTest(new Vector3(myDir,0,0), out hit, 0.05f)) {
			if (hit.transform.gameObject.layer == 18) result = true; // WALLS
			else result = false; 
		} else {
			result = false;
		} return result;
	}
		
	/// <summary>
	/// Clears both egg flags so movement, flipping and the normal animation branches resume.
	/// </summary>
	public void LayingComplete () {
		layingEgg = false;
		layingEggQuick = false;
	}
	
	/// <summary>
	/// Cleared by the eat clip's completion delegate; while set, biting and horizontal input are
	/// ignored.
	/// </summary>
	public void EatComplete () {
		eating = false;
	}
	
	public void HideEatenChicken () {
		eatenChicken.renderer.enabled = false;
	}
	
	/// <summary>
	/// Runs when the jump-slash clip ends, clearing the air-attack state and hiding the slash
	/// through BiteComplete.
	/// </summary>
	public void JumpAttackComplete () {
		jumpAttacking = false;
		BiteComplete();
	}
	
	/// <summary>
	/// Ending the bite here lets the eat branch take over on the next Update, since biting would
	/// otherwise outrank eating.
	/// </summary>
	public void AteMeat () {
		eating = true;
		whatAmIEating = "red";
		BiteComplete();
	}
	
}
