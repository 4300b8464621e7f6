/*
 * A pooled enemy chicken run by a string-keyed state machine. Update applies per-frame movement
 * for "fly", "walk", "stunned", "spring" and "ragdoll", FixedUpdate drives "jump" and despawns the
 * chicken below y 0, and trigger, collision and public message methods switch the state between
 * them. Direction changes are requested through newDir and applied only in Update, which flips the
 * sprite and any carried snail when newDir differs from myDir. While the game is paused, Update
 * parks the rigidbody velocity in storeVelocity and restores it on resume. The death paths all end
 * in UnSpawn, which resets what the states rely on before handing the object back to SmartPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable] 
public class greenChicken : MonoBehaviour
{
	/// <summary>
	/// Force added in RaptorBite; the X part is multiplied by the player's direction so the chicken
	/// is knocked the way the player faces.
	/// </summary>
	public float hitForceX = 50;
	public float hitForceY = 50;
	public Color actualColor;
	/// <summary>
	/// Prefix for every animation clip name, so "green" plays "greenChickenFly"; also checked
	/// against "white", "brown" and "mech".
	/// </summary>
	public string color = "green";
	/// <summary>
	/// Values with no case, such as "dead", fall through both switches and leave the chicken
	/// untouched until it is despawned.
	/// </summary>
	public string state = "fly";
	public float speed = 0.6f;
	public float totalHealth = 1;
	public float vertSpeed = 0.6f;
	public bool goUp;
	/// <summary>
	/// Set by the fly-state ground rays to -1, 0 or 1 and multiplied by vertSpeed.
	/// </summary>
	public int myVertDir;
	/// <summary>
	/// Seconds counted only while the stunned chicken is on the ground.
	/// </summary>
	public float stunTime = 2;
	/// <summary>
	/// Probability from 0 to 1, compared with Random.value before each peck.
	/// </summary>
	public float agression = 0.5f;
    public float peckDamage = 1;
	/// <summary>
	/// Local y shift added to the sprite when it is flipped upside down and subtracted when it is
	/// flipped back.
	/// </summary>
	public float flipYOffset = 1.6f;
	public float runSpeedBoost = 1;
	public float maxFlyingPower = 3;
	public bool hasSnail = false;
	
	
	public GameObject speedParticles;
	
	public AudioClip peckSound;
		public AudioClip eatenSound;
		public AudioClip runAwaySound;
		public AudioClip flyAwaySound;
		public AudioClip inAirHitSound;
	protected float health;
	protected float originalSpeed;
	protected float flyStartTime;
	/// <summary>
	/// Requested direction; myDir is the applied one. Both start at -1, so there is no flip on the
	/// first frame.
	/// </summary>
	protected int newDir = -1;
	protected int myDir = -1;
	protected bool running;
	public bool onGround;
	protected bool justLanded;
	protected bool jumping;
	protected float jumpPower;
	/// <summary>
	/// Starts at pi/2, so the first jumpPower is sin(pi/2) * 0.5 = 0.5, which then falls off.
	/// </summary>
	protected float jumpCurve = (Mathf.PI / 2);
	protected float jumpStartTime;
	protected bool still;
	protected bool pecking;
	protected GameObject peckTarget;
	protected bool upsideDown;
	protected bool flee;
	protected GameObject mySnail;
	/// <summary>
	/// RaptorBite also reads this to give a freshly stunned chicken 0.5 s of grace.
	/// </summary>
	protected float stunCounter;
	
	protected bool ignoringLevelColliders;
	
	protected float velRayCorrection;	//corrects where the grounding ray should start so that it's not too high on the way up
	
	public tk2dSprite sprite;
	public tk2dSpriteAnimator anim;
	
	public Transform snailSnap;
		/// <summary>
		/// Zero means no velocity is stored. A chicken paused while motionless stores nothing, and
		/// the check simply repeats each paused frame.
		/// </summary>
		private Vector3 storeVelocity;
	/// <summary>
	/// Captures the inspector speed and health so UnSpawn can restore them when the pooled object
	/// is reused.
	/// </summary>
	public void Start()
	{
		originalSpeed = speed;
		health = totalHealth;
	}
	
	
	
	
	public void Update() //THIS IS THE STATE MACHINE
	{
		if(gameManager.gamePaused)
		{
			// Only the first paused frame saves and zeroes the velocity; after that storeVelocity
			// is non-zero and is left alone.
			if(storeVelocity == Vector3.zero)
			{
				storeVelocity = rigidbody.velocity;
				rigidbody.velocity = Vector3.zero;
			}
			return;
		}
		else if(storeVelocity != Vector3.zero)
		{
			rigidbody.velocity = storeVelocity;
			storeVelocity = Vector3.zero;
		}
		
		// Level colliders are ignored only while flying, so any other state restores those
		// collisions before its case runs.
		if(state != "fly" && ignoringLevelColliders)
		{
			IgnoreLevelColliders(false);
		}
		switch(state)
		{
			case "fly":
				if(!ignoringLevelColliders)
				{
					IgnoreLevelColliders(true);
				}
				rigidbody.useGravity = false;
				myVertDir = 0;
				
				Debug.DrawRay(transform.position + new Vector3(0, 0.08f, 0), new Vector3(0, -0.4f, 0), Color.cyan, 0);
				// The ray starts 0.08 above the chicken and uses the mask of layers 17 and 10.
				// Ground within 0.4 makes it rise, and no ground within 0.5 makes it sink. Ground
				// between 0.4 and 0.5 leaves myVertDir at 0, so it hovers with the ground about
				// 0.32 to 0.42 below its position.
				if(Physics.Raycast(transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, 0.4f, 1 << 17 | 1 << 10))
					myVertDir = 1;
				if(!Physics.Raycast(transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, 0.5f, 1 << 17 | 1 << 10))
					myVertDir = -1;
				
				if (!anim.IsPlaying(color + "ChickenFly") && !running)
				{
					anim.Play(color + "ChickenFly");
				}
				
				// Flips only on a real change of direction; the snail is told the new direction so
				// it can follow.
				if(newDir == 1 && myDir == -1)
				{
					sprite.SendMessage("FlipXNow");
					if(hasSnail)
					{
						mySnail.SendMessage("FlipXNow", newDir);
					}
				}
				if(newDir == -1 && myDir == 1)
				{
					sprite.SendMessage("FlipXNow");
					if(hasSnail)
					{
						mySnail.SendMessage("FlipXNow", newDir);
					}
				}
				myDir = newDir;
				
				// For example, speed 0.6 and myDir -1 give an x velocity of -0.6.
				float xSpeed = myDir * speed;
				Vector3 flyVelocity = rigidbody.velocity;
				flyVelocity.x = xSpeed;
				rigidbody.velocity = flyVelocity;
				
				float ySpeed = vertSpeed * myVertDir;
				
				flyVelocity = rigidbody.velocity;
				flyVelocity.y = ySpeed;
				rigidbody.velocity = flyVelocity;
				
				// Caps the fall speed at -2.75. Here this only matters if vertSpeed exceeds 2.75.
				if(rigidbody.velocity.y < -2.75f)
				{
					flyVelocity = rigidbody.velocity;
					flyVelocity.y = -2.75f;
					rigidbody.velocity = flyVelocity;
				}
				break;
				
			case "walk":
				rigidbody.useGravity = true;
				// For example, rising at 2 raises the ray origin by 0.08 to 0.16, and falling at
				// -2 lowers it to 0.
				velRayCorrection = (rigidbody.velocity.y * (0.16f / 4));
				
				// A hit on the first grounded frame sets justLanded for that one frame only.
				if(Physics.Raycast(transform.position + new Vector3(0, 0.08f + velRayCorrection, 0), -Vector3.up, 0.16f, 1 << 17 | 1 << 10))
				{
					if(!onGround)
					{
						onGround = true;
						justLanded = true;
					}
					else
					{
						justLanded = false;
					}
				}
				else
				{
					if(onGround)
					{
						// Walking off a ledge waits one frame and then switches back to flying.
						StartCoroutine(Jump(true));
					}
						
					onGround = false;
					justLanded = false;
				}
				
				if (!anim.IsPlaying(color + "ChickenRun") && !running)
				{
					anim.Play(color + "ChickenRun");
				}
				
				if(newDir == 1 && myDir == -1)
				{
					sprite.SendMessage("FlipXNow");
					if(hasSnail)
					{
						mySnail.SendMessage("FlipXNow", newDir);
					}
				}
				if(newDir == -1 && myDir == 1)
				{
					sprite.SendMessage("FlipXNow");
					if(hasSnail)
					{
						mySnail.SendMessage("FlipXNow", newDir);
					}
				}
				myDir = newDir;
				
				float groundedXSpeed = myDir * speed;
				Vector3 walkVelocity = rigidbody.velocity;
				walkVelocity.x = groundedXSpeed;
				rigidbody.velocity = walkVelocity;
				
				if(rigidbody.velocity.y < -2.75f)
				{
					walkVelocity = rigidbody.velocity;
					walkVelocity.y = -2.75f;
					rigidbody.velocity = walkVelocity;
				}

				break;
				
			case "stunned":
				rigidbody.useGravity = true;
				// This check also includes layer 1, so the stunned chicken can land on more than
				// the walk and fly rays see.
				if(Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -Vector3.up, 0.2f, 1 << 17 | 1 << 10 | 1 << 1))
				{
					if(!anim.IsPlaying(color + "ChickenStunned"))
					{
						anim.Play(color + "ChickenStunned");
						
						SpawnFeathers(15);
						
						speedParticles.particleSystem.Stop();
					}
					
					// Counts only while grounded, so the stun lasts stunTime seconds after landing
					// rather than after the hit.
					stunCounter += Time.deltaTime;
				}
				else
				{
					if (!anim.IsPlaying(color + "ChickenBlur"))
					{
						anim.Play(color + "ChickenBlur");
					}
				}
				
				if(stunCounter >= stunTime)
				{
					state = "fly";
					speedParticles.SetActive(false);
					stunCounter = 0;
				}
				break;
				
			case "spring":
				// Waits until the spring's upward speed drops below 0.3, then puts the chicken on
				// layer 9 and lets it walk.
				if(rigidbody.velocity.y < 0.3f)
				{
					gameObject.layer = 9;
					onGround = false;
					state = "walk";
				}
				
				break;
				
			case "ragdoll":
				rigidbody.useGravity = true;
				// Sits on layer 20 while rising faster than 0.3 and goes back to layer 9
				// otherwise.
				if(rigidbody.velocity.y > 0.3f && gameObject.layer != 20)
				{
					gameObject.layer = 20;
				}
				else if (rigidbody.velocity.y < 0.3f && gameObject.layer != 9)
				{
					Debug.Log("coming out of ragdoll");
					gameObject.layer = 9;
				}
				
				// Returns to walking once horizontal speed is below walking speed and vertical
				// speed is near zero, or once the body sleeps.
				if(Mathf.Abs(rigidbody.velocity.x) < speed)
				{
					if(Mathf.Abs(rigidbody.velocity.y) < 0.3f)
					{
						state = "walk";
					}
				}
				
				if(rigidbody.IsSleeping())
				{
					state = "walk";
				}
				
				break;
				
			// These states hold still while coroutines or animation callbacks move the chicken on.
			case "jump":
				break;
				
			case "peck":
				break;
				
			case "upsideDown":
				break;
				
			case "flee":
				break;
				
			case "still":
				break;
		}
	}
	
	public void FixedUpdate()
	{
		if(!gameManager.gamePaused)
		{
			if(transform.position.y < 0)
			{
				UnSpawn();
			}
			switch(state)
			{
				case "jump":
				
					// jumpCurve grows by 3 radians per second. jumpPower drops below 0.1 once the
					// curve passes about 2.94, roughly 0.46 s after it starts at pi/2.
					jumpPower = Mathf.Sin(jumpCurve) * 0.5f;
					jumpCurve += Time.deltaTime * 3;
					
					Vector3 jumpVelocity = rigidbody.velocity;
					jumpVelocity.y = jumpPower;
					rigidbody.velocity = jumpVelocity;
					
					
					if(jumpPower < 0.1f || Physics.Raycast(transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, 0.16f, 1 << 17 | 1 << 10))
					{
						jumping = false;
						state = "fly";
					}

					break;
					
			}
		}
	}
	
	
	/// <summary>
	/// Reacts only to "level" contacts whose normal is mostly sideways. It casts 0.2-long rays
	/// along myDir from heights 0.01, 0.05, 0.09 and 0.13, and the first hit reverses direction and
	/// returns, so at most one reversal happens per collision.
	/// </summary>
	public void OnCollisionEnter(Collision col)
	{
		if(col.collider.tag == "level")
		{
			Ray hitRay = new Ray();
			
			foreach(ContactPoint contact in col.contacts)
			{
				if(Mathf.Abs(contact.normal.x) > 0.6f) //THE WALLS ARE TOO THIN TO COLLIDE UNLESS WE CHECK THE NORMAL X HERE
				{
					for(float i = 0.01f; i < 0.15f; i += 0.04f)
					{
						hitRay.origin = transform.position;
						Vector3 rayOrigin = hitRay.origin;
						rayOrigin.y += i;
						hitRay.origin = rayOrigin;
						hitRay.direction = new Vector3(myDir, 0, 0);
						RaycastHit hit = new RaycastHit();
						
						if (col.collider.Raycast(hitRay, out hit, 0.2f))
						{
				        	HitAWall();
				        	return;
			   			}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Dispatches on the other collider's tag. Raptor contacts are ignored, and the other tags
	/// bounce, turn, flip or transform the chicken.
	/// </summary>
	public void TriggerEnter(Collider other)
	{
		switch(other.tag)
		{
			case "raptor":
				return;
			case "forceField":
				HitAWall();
				
				StartCoroutine(Jump(false));
				break;
				
			case "rob":
				StartCoroutine(Jump(false));
				break;
				
			case "peckTarget":
				// Pecks only while walking, with chance agression, and not while paused.
				if(state == "walk")
				{
					peckTarget = other.gameObject;
					
					if(Random.value < agression && !gameManager.gamePaused)
					{
						Peck();
					}
				}
				break;
				
			case "randomDirectionTrigger":
				newDir = RandomDirection();
				break;
				
			case "stomp":
				if(!upsideDown)
					StartCoroutine(FlipUpsideDown());
				break;
				
			case "venom":
				// Venom turns a white or brown chicken into a new green one at the same spot, then
				// despawns this one.
				if(color == "white" || color == "brown")
				{
					baddieManagerScript.instance.SpawnChicken("green", transform.position);
					
					UnSpawn();
				}
				break;
		}
	}
	
	/// <summary>
	/// Resets the state, snail, stun, particles, health, speed and flip so a pooled copy starts
	/// clean. Mech chickens do not report EnemyDead. The chicken is removed from the manager before
	/// it is despawned.
	/// </summary>
	public void UnSpawn()
	{
		state = "fly";
		if(hasSnail)
		{
			// KillSnail needs mySnail while hasSnail is still true, so it runs before the flag is
			// cleared.
			KillSnail();
		}
		hasSnail = false;
		stunCounter = 0;
		speedParticles.SetActive(false);
		
		health = totalHealth;
		running = false;
		anim.Play(color + "ChickenFly");
		still = false;
		flee = false;
		rigidbody.detectCollisions = true;
		rigidbody.useGravity = true;
		// Undoes a flip cut short, for example when StopAllCoroutines ends FlipUpsideDown during
		// its 3 s wait.
		if(upsideDown)
		{
			sprite.SendMessage("FlipY");
			float yPos = sprite.transform.localPosition.y - flipYOffset;
			Vector3 spritePos = sprite.transform.localPosition;
			spritePos.y = yPos;
			sprite.transform.localPosition = spritePos;
			upsideDown = false;
		}
		speed = originalSpeed;
		rigidbody.velocity = Vector3.zero;
		
		if(color != "mech")
		{
			takeABreakController.instance.gameObject.SendMessage("EnemyDead", SendMessageOptions.DontRequireReceiver);
		}
		
		baddieManagerScript.instance.RemoveEnemy(transform);
		SmartPool.Despawn(gameObject);
	}
	
	/// <summary>
	/// Despite the name, only switches to flying. With waitFrame it does so one frame later.
	/// </summary>
	public IEnumerator Jump(bool waitFrame)
	{
		if(waitFrame)
			yield return null;
		
		state = "fly";
	}
	
	public void ChangeState(string newState)
	{
		state = newState;
	}
	
	/// <summary>
	/// Zeroes horizontal velocity; the "spring" case then waits for the rise to slow.
	/// </summary>
	public void SpringUp() //Called from springGreenChickenPad
	{
		state = "spring";
		Vector3 springVelocity = rigidbody.velocity;
		springVelocity.x = 0;
		rigidbody.velocity = springVelocity;
	}
	
	/// <summary>
	/// Reverses relative to myDir; any value other than 1 yields 1.
	/// </summary>
	public void HitAWall()
	{
		if(myDir == 1)
		{
			newDir = -1;
		}
		else
		{
			newDir = 1;
		}
	}
	
	public void ChangeDirection()
	{
		newDir = RandomDirection();
	}
	
	public int RandomDirection()
	{
		return (Random.value < 0.5f) ? -1 : 1;
	}
	
	public void TurnAround()
	{
		newDir = myDir * -1;
	}
	
	public void Eaten()
	{
		state = "dead";
		still = true;
		UnSpawn();
	}
	
	/// <summary>
	/// Has three outcomes. A carried snail takes the bite. A flying chicken is stunned, knocked the
	/// player's way and turned to face the player's direction. Anything else dies, except a stunned
	/// chicken that has spent less than 0.5 s grounded, for example with stunCounter at 0.3, which
	/// is left as it is.
	/// </summary>
	public void RaptorBite()
	{
		if(hasSnail)
		{
			KillSnail();
		}
		else if(state == "fly")
		{
			state = "stunned";
				
			SpawnFeathers(20);
			
			audio.PlayOneShot(inAirHitSound,1);
			
			cameraShake.instance.SendMessage("WeirdBump");
			
			speedParticles.SetActive(true);
			Vector3 particleAngles = speedParticles.transform.localEulerAngles;
			// Aims the speed particles to match the player's direction.
			if(control.instance.myDir == 1)
			{
				particleAngles.x = -45;
			}
			else
			{
				particleAngles.x = 230;
			}
			speedParticles.transform.localEulerAngles = particleAngles;
			speedParticles.particleSystem.Clear();
			speedParticles.particleSystem.Play();
			
			anim.Play(color + "ChickenBlur");
			// Resets velocity to a small upward value first, so earlier motion does not add to the
			// knock force.
			rigidbody.velocity = new Vector3(0, 1, 0);
			rigidbody.AddForce(new Vector3(hitForceX * control.instance.myDir, hitForceY, 0));
			
			//Flip twoards player
			if(myDir != control.instance.myDir)
			{
				newDir = myDir = control.instance.myDir;
				sprite.SendMessage("FlipXNow");
				if(hasSnail)
				{
					mySnail.SendMessage("FlipXNow", newDir);
				}
			}
		}
		else if(state != "stunned" || stunCounter >= 0.5f)
		{
			state = "dead";
			
			SpawnFeathers(6);
			
			control.instance.SendMessage("ComboCount");
			
			audio.PlayOneShot(eatenSound,1);
			StopAllCoroutines();
			still = true;
			
			control.instance.SendMessage("AteChicken", color);
			
			UnSpawn();
		}
	}
	
	/// <summary>
	/// A lethal hit on a snail carrier kills the snail and restores full health instead. With
	/// totalHealth 1, a hit of 1 leaves health at 0 and kills the chicken.
	/// </summary>
	public void DoDamage(float amt)
	{
		health -= amt;
		if(health <= 0)
		{
			if(hasSnail)
			{
				KillSnail();
				health = totalHealth;
			}
			else
			{
				state = "dead";
				//Spawn stuff
				StopAllCoroutines();
				still = true;
				SpawnFeathers(50);
				
				GameObject hit = SmartPool.Spawn("inAirHit");
				control.instance.SendMessage("Ate", 10);
				hit.transform.position = transform.position;
				tk2dSprite hitSprite = hit.GetComponent<tk2dSprite>();
				Vector3 hitScale = hitSprite.scale;
				// Mirrors the hit effect to the player's direction.
				hitScale.x = control.instance.myDir;
				hitSprite.scale = hitScale;
				cameraShake.instance.Bump();
				
				UnSpawn();
			}
		}
	}
	
	/// <summary>
	/// Kills the chicken outright, even if it is carrying a snail, and scores 5 where DoDamage
	/// scores 10.
	/// </summary>
	public void Explode() //When blownUp
	{
		if(hasSnail)
		{
			KillSnail();
		}
		
		SpawnFeathers(30);
		
		control.instance.SendMessage("ComboCount");
		
		audio.PlayOneShot(eatenSound,1);
		baddieManagerScript.instance.SpawnExplosion(transform.position);
		state = "dead";
		still = true;
		control.instance.SendMessage("Ate", 5);
		UnSpawn();
	}
	
	/// <summary>
	/// Damage is sent at once. The completion callback calls PeckDone, which may peck again with
	/// chance agression, so at 0.5 a peck run averages 2 pecks.
	/// </summary>
	public void Peck()
	{
			state = "peck";
			audio.PlayOneShot(peckSound,1);
			still = true;
			anim.Play(color + "ChickenPeck");
			anim.AnimationCompleted = (animator, clip) => PeckDone();
			peckTarget.SendMessageUpwards("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);
	}
	
	public void PeckDone()
	{
		if(Random.value < agression && !gameManager.gamePaused)
		{
			Peck();
		}
		else
		{
			state = "fly";
			still = false;
			anim.Play(color + "ChickenRun");
		}
	}
	
	/// <summary>
	/// Raises the sprite by flipYOffset and flips it, holds the "upsideDown" state for 3 s, then
	/// reverses both and resumes walking.
	/// </summary>
	public IEnumerator FlipUpsideDown()
	{
		upsideDown = true;
		audio.PlayOneShot(runAwaySound,1);
		state = "upsideDown";
		float yPos = sprite.transform.localPosition.y + flipYOffset;
		Vector3 spritePos = sprite.transform.localPosition;
		spritePos.y = yPos;
		sprite.transform.localPosition = spritePos;
		sprite.SendMessage("FlipY");
		still = true;
		rigidbody.AddForce(new Vector3(0, 150, 0));
		anim.Play(color + "ChickenRun");
		rigidbody.detectCollisions = true;
		rigidbody.useGravity = true;
		yield return new WaitForSeconds(3);
		state = "walk";
		upsideDown = false;
		yPos = sprite.transform.localPosition.y - flipYOffset;
		spritePos = sprite.transform.localPosition;
		spritePos.y = yPos;
		sprite.transform.localPosition = spritePos;
		sprite.SendMessage("FlipY");
		still = false;
		rigidbody.AddForce(new Vector3(0, 50, 0));
	}
	
	/// <summary>
	/// Fleeing turns off collisions and gravity. Random.Range with ints excludes the maximum, so
	/// the push is 50 to 99 along myDir.
	/// </summary>
	public void RobIsDone()//When being robbed
	{
		state = "flee";
		flee = true;
		anim.Play(color + "ChickenFly");
		rigidbody.detectCollisions = false;
		rigidbody.useGravity = false;
		rigidbody.AddForce(new Vector3(Random.Range(50, 100) * myDir, 50, 0));
	}
	
	/// <summary>
	/// Only the first snail is accepted. It is snapped to snailSnap, parented to this chicken and
	/// made kinematic so it rides along.
	/// </summary>
	public void SetSnail(GameObject snail)
	{
		if(!hasSnail)
		{
			hasSnail = true;
			mySnail = snail;
			snail.transform.position = snailSnap.position;
			snail.transform.parent = transform;
			snail.rigidbody.isKinematic = true;
			snail.SendMessage("IAcceptYou", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Detaches the snail before damaging it so it no longer follows the chicken.
	/// </summary>
	public void KillSnail()
	{
		hasSnail = false;
		mySnail.transform.parent = null;
		mySnail.SendMessage("DamageSnail");
	}
	
	/// <summary>
	/// Toggles collision against every collider in the stage list and records the result in the
	/// flag Update checks.
	/// </summary>
	public void IgnoreLevelColliders(bool ignore)
	{
		for(int i = 0; i < stage.instance.levelColliders.Count; i++)
		{
			Physics.IgnoreCollision(collider, stage.instance.levelColliders[i], ignore);
		}
		
		ignoringLevelColliders = ignore;
	}
	
	/// <summary>
	/// Tints every child particle system with actualColor, then emits amt particles from the root
	/// system only.
	/// </summary>
	public void SpawnFeathers(int amt)
	{
		GameObject feathers = null;
		
		feathers = SmartPool.Spawn("featherPop");
		
		feathers.transform.position = transform.position;
		
		foreach(ParticleSystem particles in feathers.GetComponentsInChildren<ParticleSystem>())
		{
			particles.startColor = actualColor;
		}
		
		feathers.GetComponent<ParticleSystem>().Emit(amt);
	}
}
