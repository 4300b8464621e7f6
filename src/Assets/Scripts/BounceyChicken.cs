/*
 * Runs a pooled chicken enemy as a string state machine: Update and FixedUpdate branch on state,
 * while TriggerEnter, OnCollisionEnter, animation delegates and coroutines change it. In "walk" it
 * never sets its own horizontal speed. Bounce-clip events count up to a leap that applies
 * leapForce, and leap-clip frame events pause and resume that clip to match the rise and fall.
 * Facing lives in myDir and is changed only by writing newDir, which Update applies with a FlipX
 * message. Being eaten, exploding or turning green ends in UnSpawn, which resets fields and hands
 * the object to SmartPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BounceyChicken : MonoBehaviour
{
	/// <summary>
	/// Picks behaviour in TriggerEnter ("brown" runs, "green" flies, white and brown turn green on
	/// venom) and prefixes clip names such as color + "ChickenRun".
	/// </summary>
	public string color = "white";
	/// <summary>
	/// Read by Update and FixedUpdate; values with no case, such as "dead" or "flee", make Update
	/// do nothing for this object.
	/// </summary>
	public string state = "walk";
	public string subState = "bounce";
	public float speed = 0.6f;
	/// <summary>
	/// Applied once per leap; x is multiplied by myDir, so the default pushes 100 toward the facing
	/// side and 150 up.
	/// </summary>
	public Vector3 leapForce = new Vector3(100,150,0);
	public float agression = 0.5f;
	public float peckDamage = 1;
	public float flipYOffset = 1.6f;
	public float runSpeedBoost = 1;
	public float maxFlyingPower = 3;
	public AudioClip peckSound;
	public AudioClip eatenSound;
	public AudioClip runAwaySound;
	public AudioClip flyAwaySound;
	/// <summary>
	/// Saved in Start so UnSpawn can drop any speed boost still applied when the object is
	/// despawned.
	/// </summary>
	protected float originalSpeed;
	protected float flyStartTime;
	protected bool running;
	/// <summary>
	/// newDir is the requested facing and myDir the facing the sprite shows; both start at -1, so
	/// no flip happens on the first frame.
	/// </summary>
	protected int newDir = -1;
	protected int myDir = -1;
	public bool onGround = false;
	protected bool justLanded = false;
	protected bool jumping = false;
	protected float jumpPower;
	protected float jumpCurve = 1.57f;
	protected float jumpStartTime;
	protected bool still = false;
	protected bool pecking = false;
	protected GameObject peckTarget;
	protected bool upsideDown = false;
	protected bool flee = false;
	protected int bounces = 0;
	protected int frame = 0;
	protected bool animPaused;
	protected float flingCounter;
	public tk2dAnimatedSprite sprite;
	public GameObject shock;
	public tk2dAnimatedSprite shockAnim;
	public tk2dAnimatedSprite anim;
	
	
	// Use this for initialization
	public virtual void Start ()
	{
		originalSpeed = speed;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{		
		// While paused, every state including the ground checks is frozen.
		if(!gameManager.gamePaused)
		{	
			//do state stuff
			switch(state)
			{
				case "walk":	
					
					//did it just land
					if(Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 132096))
					{
						//is this a new thing
						if(onGround == false)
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
						onGround = false;
						justLanded = false;
					}
					// Restarts the bounce clip whenever it stops and re-hooks the delegate that
					// counts bounces toward the next leap.
					if(subState == "bounce" && !this.anim.IsPlaying("bounceyBounce"))
					{
						this.anim.Play("bounceyBounce");
						this.anim.animationEventDelegate = BounceAnimationEvent;
					}
					if(subState == "leap")
					{
						
						if(!this.anim.IsPlaying("bounceyLeap"))
						{
							this.anim.Play("bounceyLeap");
							this.anim.animationEventDelegate = LeapAnimationEvent;
						}
						// frame comes from LeapAnimationEvent. Frame 0 moves to layer 20, frame 2
						// holds the pose while rising, frames 2 and 3 release it once falling, and
						// frame 5 holds on layer 9 until vertical speed is at least -0.3.
						switch(frame)
						{
						case 0:
							gameObject.layer = 20;
							break;
						case 2:
							//going up, so pause
							if(rigidbody.velocity.y > 0 && !animPaused)
							{
								anim.Pause();
								animPaused = true;
							}
							//going down, so resume
							if(rigidbody.velocity.y <= 0 && animPaused)
							{
								anim.Resume();
								animPaused = false;
							}
							break;
						case 3:	
							//going down, so resume
							if(rigidbody.velocity.y <= 0 && animPaused)
							{
								anim.Resume();
								animPaused = false;
							}
							break;
						case 5:
							if(!animPaused)
							{
								anim.Pause();
								animPaused = true;
								gameObject.layer = 9;
							}
							if(rigidbody.velocity.y >= -0.3f)
							{
								anim.Resume();
								animPaused = false;
							}
							break;
						}
					}
					
					//figure out which way this guy should be facing
					if(newDir == 1 && myDir == -1)
						sprite.SendMessage("FlipX");
					if(newDir == -1 && myDir == 1)
						sprite.SendMessage("FlipX");
					myDir = newDir;
					
					// Caps falling speed at 4; rising and horizontal speed are untouched.
					if(rigidbody.velocity.y < -4)
					{
						Vector3 velocity = rigidbody.velocity;
						velocity.y = -4;
						rigidbody.velocity = velocity;						
					}
				break;
				
				case "jump":
				break;
				
				case "peck":
				break;
				
				case "flyAway":
					//figure out which way this guy should be facing
					if(newDir == 1 && myDir == -1)
						sprite.SendMessage("FlipX");
					if(newDir == -1 && myDir == 1)
						sprite.SendMessage("FlipX");
					myDir = newDir;	
				
					//did it just land
					if(Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 1024))
					{
						state = "walk";
					}
					
					
					// Horizontal speed is forced toward myDir. Vertical speed follows sin(t +
					// 1.57) * maxFlyingPower, close to a cosine: with the default 3 it starts at
					// +3, crosses 0 near 1.57 s and nears -3 at 3.14 s.
					Vector3 tempV32 = rigidbody.velocity;
					tempV32.x = myDir * speed;
					rigidbody.velocity = tempV32;
					
					Vector3 tempV34 = rigidbody.velocity;
					tempV34.y = Mathf.Sin(Time.time - flyStartTime + 1.57f) * maxFlyingPower;
					rigidbody.velocity = tempV34;
				break;
				
				case "upsideDown":
				break;
				
				case "fling":
					flingCounter += Time.deltaTime;
					if(rigidbody.velocity.y >= 0.3f)
						gameObject.layer = 20;
					else
						gameObject.layer = 9;
					
					// The 0.25 s wait stops the ground ray, which still touches the floor right
					// after RaptorBite, from ending the fling before the body has left the ground.
					if(flingCounter >= 0.25f && Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 132096))
					{
						if(onGround == false)
						{
							Debug.Log ("just hit the ground and should go back to bouncing");
							onGround = true;
							anim.Play ("bounceyHit");
							state = "walk";
						}
					}
					break;
				
				case "still":
				break;			
				
				case "spring":
					// Rejoins "walk" with onGround cleared, so the walk check reports a fresh
					// landing.
					if(rigidbody.velocity.y < 0.3f)
					{
						gameObject.layer = 9;
						onGround = false;
						state = "walk";
					}
					break;
				
				case "ragdoll":
				if(rigidbody.velocity.y > 0.3f && gameObject.layer != 20)
					gameObject.layer = 20;
				else if(rigidbody.velocity.y < 0.3f && gameObject.layer != 9)
				{
					Debug.Log("coming out of ragdoll");
					gameObject.layer = 9;
				}
				
				// Leaves ragdoll once horizontal speed is under the walk speed and vertical speed
				// is under 0.3 in size, or once the body sleeps.
				if(Mathf.Abs(rigidbody.velocity.x) < speed &&  Mathf.Abs(rigidbody.velocity.y) < 0.3f )
				   state = "walk";
				
				if(rigidbody.IsSleeping())
				   state = "walk";
				break;
			}
		}
	}
	
	public virtual void FixedUpdate()
	{
		if(!gameManager.gamePaused)
		{
			switch(state)
			{
				case "jump":
				// jumpCurve starts at 1.57, giving 0.5 up, and grows 3 per second. jumpPower falls
				// below 0.1 once the curve passes about 2.94, roughly 0.46 s later. Inside
				// FixedUpdate, Time.deltaTime is the fixed step.
				jumpPower = Mathf.Sin(jumpCurve) * 0.5f;
				jumpCurve += Time.deltaTime *3;
				
				Vector3 velocity = rigidbody.velocity;
				velocity.y = jumpPower;
				rigidbody.velocity = velocity;
				
				if(jumpPower <0.1f || Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 132096))
				{
					jumping = false;
					state = "walk";
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// The fourth bounce-clip event calls Leap, which resets the count.
	/// </summary>
	public virtual void BounceAnimationEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		bounces++;
		if (bounces >= 4)
			Leap();
	}
	
	/// <summary>
	/// Swaps both delegates: frame events now feed frame, and clip completion calls LeapComplete to
	/// return to bouncing.
	/// </summary>
	public virtual void Leap()
	{
		Debug.Log("should be leaping");
		bounces = 0;
		
		this.rigidbody.AddForce(leapForce.x * myDir, leapForce.y, 0);
		
		subState = "leap";
		this.anim.Play("bounceyLeap");
		this.anim.animationEventDelegate = LeapAnimationEvent;
		this.anim.animationCompleteDelegate = delegate { LeapComplete(); };
	}
	
	public virtual void LeapAnimationEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame theFrame, int frameNum)
	{
		frame = frameNum;	
	}
	
	/// <summary>
	/// Clearing animPaused matters: left true, the frame-2 pause on the next leap would be skipped.
	/// </summary>
	public virtual void LeapComplete()
	{
		subState = "bounce";
		frame = 0;
		animPaused = false;
	}
	
	public virtual void OnCollisionEnter (Collision col)
	{
		if (col.collider.tag == "level")
		{
			//loop through each collision point
		  	Ray myRay = new Ray();
			for (var i = 0; i < col.contacts.Length; i++)
			{
				//ignore normals pointing closer to up or down
				if (Mathf.Abs(col.contacts[i].normal.x) > 0.6f)
				{
					// Probes at heights 0.01, 0.05, 0.09 and 0.13, each a 0.2 ray toward myDir
					// against the touched collider only, so contact from behind does not reverse
					// it. The first hit returns, so one collision reverses at most once.
					for(float lean = 0.01f; lean < 0.15f; lean += 0.04f)
					{
						myRay.origin = transform.position;
						Vector3 tempOrigin = myRay.origin;
						tempOrigin.y += lean;
						myRay.origin = tempOrigin;
						myRay.direction = new Vector3(myDir, 0, 0);
	
						RaycastHit hit = new RaycastHit();
						if(col.collider.Raycast(myRay, out hit, 0.2f))
						{
							HitAWall();
							return;
						}	
					}
				}
			}
		}
	}
	
	public virtual void TriggerEnter (Collider other)
	{
		switch (other.tag)
		{
			case "raptor":
				//run away
				if(color == "brown")
					StartCoroutine(RunAway(other.transform));
				// FlyAway sets "flyAway" before its first wait, so further raptor contacts during
				// the flight do not restart it.
				if(color == "green" && state == "walk")
					StartCoroutine(FlyAway(other.transform));
				break;
				
			case "forceField":
				shock.SetActive(true);
				// The shock hides itself when its clip ends; the chicken reverses and jumps in the
				// same call.
				shockAnim.animationCompleteDelegate = delegate { ShockComplete(); };
				HitAWall();
				StartCoroutine(Jump(false));
				break;	
				
			case "rob":
				StartCoroutine(Jump(false));
				break;
				
			case "peckTarget":
				if(state == "walk")
				{
					peckTarget = other.gameObject;
					// The default agression of 0.5 pecks on about half the contacts.
					if(Random.value < agression && gameManager.gamePaused == false)
						Peck();
				}
				break;
				
			case "randomDirectionTrigger":
				newDir = this.RandomDirection();
				break;	
				
			case "stomp":
				if(!upsideDown)
					StartCoroutine(FlipUpsideDown());
				break;
				
			case "venom":
				//die and make a green chicken
				if(color == "white" || color == "brown")
				{
					baddieManagerScript.instance.SpawnChicken("green", transform.position);
					UnSpawn();	
				}
				
				break;
		}
	}
	
	/// <summary>
	/// Resets everything a pooled instance may still carry (state, layer, physics flags,
	/// upside-down offset, speed boost, velocity) so the next spawn starts walking from defaults.
	/// </summary>
	public virtual void UnSpawn()
	{
		state = "walk";
		running = false;
		gameObject.layer = 9;
		anim.Play(color + "ChickenRun");
		still = false;
		flee = false;
		this.rigidbody.detectCollisions = true;
		this.rigidbody.useGravity = true;
		
		if(upsideDown)
		{
			sprite.SendMessage("FlipY");
			Vector3 position = sprite.transform.localPosition;
			position.y = sprite.transform.localPosition.y - flipYOffset;
			sprite.transform.localPosition = position;			
			upsideDown = false;
		}
		speed = originalSpeed;
		rigidbody.velocity = Vector3.zero;
		
		takeABreakController.instance.SendMessage("EnemyDead", SendMessageOptions.DontRequireReceiver);
		
		SmartPool.Despawn(gameObject);
	}
	
	/// <summary>
	/// With waitFrame true, the jump starts one frame later; FixedUpdate's "jump" case applies the
	/// rise.
	/// </summary>
	public virtual IEnumerator Jump(bool waitFrame)
	{
		if(waitFrame)
			yield return null;
		jumpStartTime = Time.time;
		jumpCurve = 1.57f;
		jumping = true;
		
		state = "jump";
		anim.Play(color + "ChickenFly");
	}
	
	public virtual void ChangeState(string newState)
	{
		state = newState;
	}
	
	public virtual void SpringUp()
	{
		//tell the update loop that it's being sprung up
		state = "spring";
		
		//zero out the x velocity
		Vector3 velocity = rigidbody.velocity;
		velocity.x = 0;
		rigidbody.velocity = velocity;
	}
	
	/// <summary>
	/// Only requests the opposite facing; Update does the flip.
	/// </summary>
	public virtual void HitAWall()
	{
		state = "walk";
		jumping = false;
		rigidbody.useGravity = true;
		
		if(myDir == 1)
			newDir = -1;
		else
			newDir = 1;
	}
	
	public virtual void ChangeDirection()
	{
		newDir = RandomDirection();
	}
	
	public virtual int RandomDirection()
	{
		return Random.value < 0.5f ? -1 : 1;
	}
	
	public virtual void TurnAround()
	{
		newDir = myDir * -1;
	}
	
	/// <summary>
	/// Stays in "dead" until the poof clip completes and its delegate calls UnSpawn.
	/// </summary>
	public virtual void Eaten()
	{
		state = "dead";
		this.anim.Play("chickenPoof");
		this.anim.animationCompleteDelegate = delegate { UnSpawn(); };
		still = true;
	}
	
	public virtual void RaptorBite()
	{
		// A grounded bite flings the chicken 50 along control.instance.myDir and 200 up; an
		// airborne bite kills it and reports its color.
		if(onGround)
		{
			state = "fling";
			anim.Play("bounceyFling");
			onGround = false;
			rigidbody.AddForce(50 * control.instance.myDir, 200, 0);
			flingCounter = 0;
		}
		else
		{
			state = "dead";
			control.instance.SendMessage("ComboCount");
			audio.PlayOneShot(eatenSound);
			// Stops this object's coroutines, such as RunAway or FlipUpsideDown, so none changes
			// state after death.
			StopAllCoroutines();
			this.anim.Play("chickenPoof");
			this.anim.animationCompleteDelegate = delegate { UnSpawn(); };
			still = true;
			control.instance.SendMessage("AteChicken", color);				
		}
	}
	
	public virtual void Explode()
	{
		control.instance.SendMessage("ComboCount");
		audio.PlayOneShot(eatenSound);
		baddieManagerScript.instance.SpawnExplosion(transform.position);
		state = "dead";
		still = true;
		control.instance.SendMessage("Ate", 5);
		UnSpawn();
	}
	
	public virtual void ShockComplete()
	{
		shock.SetActive(false);
	}
	
	/// <summary>
	/// Needs peckTarget, which TriggerEnter stores first; damage is sent as each peck starts.
	/// </summary>
	public virtual void Peck()
	{
		state = "peck";
		audio.PlayOneShot(peckSound);
		still = true;
		this.anim.Play(color + "ChickenPeck");
		this.anim.animationCompleteDelegate = delegate { PeckDone(); };
		peckTarget.SendMessageUpwards("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void PeckDone()
	{
		// Each finished peck rolls again, so chains are geometric: with 0.5, a started chain
		// averages 2 pecks.
		if(Random.value < agression && gameManager.gamePaused == false)
			Peck();
		else
		{
			state = "walk";
			still = false;
			this.anim.Play(color + "ChickenRun");
		}
	}
	
	/// <summary>
	/// Shifts the sprite up by flipYOffset and flips it, holds "upsideDown" for 3 s, then reverses
	/// both; UnSpawn undoes the offset if the object is despawned earlier.
	/// </summary>
	public virtual IEnumerator FlipUpsideDown()
	{
		upsideDown = true;
		audio.PlayOneShot(runAwaySound);
		state = "upsideDown";
		Vector3 position = sprite.transform.localPosition;
		position.y = sprite.transform.localPosition.y + flipYOffset;
		sprite.transform.localPosition = position;	
		sprite.SendMessage("FlipY");
		still = true;
		rigidbody.AddForce(new Vector3(0,150,0));
		this.anim.Play(color + "ChickenRun");
		this.rigidbody.detectCollisions = true;
		this.rigidbody.useGravity = true;
		
		yield return new WaitForSeconds(3);
		state = "walk";
		upsideDown = false;
		Vector3 tempV32 = sprite.transform.localPosition;
		tempV32.y = sprite.transform.localPosition.y - flipYOffset;
		sprite.transform.localPosition = tempV32;	
		sprite.SendMessage("FlipY");
		still = false;
		rigidbody.AddForce(new Vector3(0,50,0));
	}
	
	public virtual void RobIsDone()
	{
		state = "flee";
		flee = true;
		anim.Play(color + "ChickenFly");
		this.rigidbody.detectCollisions = false;
		this.rigidbody.useGravity = false;
		// The int Random.Range excludes its top, so the push is 50 to 99 toward myDir.
		rigidbody.AddForce(new Vector3(Random.Range(50,100) * myDir,50,0));
	}
	
	public virtual IEnumerator RunAway(Transform raptor)
	{
		// running keeps overlapping raptor contacts from stacking runSpeedBoost; the boost lasts
		// 3.5 s.
		if(!running)
		{
			audio.PlayOneShot(runAwaySound);
			running = true;
			if(raptor.position.x > transform.position.x)
				newDir = -1;
			else
				newDir = 1;
			
			speed += runSpeedBoost;
			anim.Play(color + "ChickenFly");
			yield return new WaitForSeconds(0.5f);
			anim.Play(color + "ChickenRun");
			yield return new WaitForSeconds(3);
			speed -= runSpeedBoost;
			running = false;
		}
	}
	
	public virtual IEnumerator FlyAway(Transform raptor)
	{
		state = "flyAway";
		audio.PlayOneShot(flyAwaySound);
		anim.Play(color + "ChickenFly");
		this.rigidbody.useGravity = false;
		flyStartTime = Time.time;
		
		if(raptor.position.x > transform.position.x)
				newDir = -1;
		else
				newDir = 1;
			
		// Boost covers the first 2 s; after 4 s gravity returns and state is set to "walk" even if
		// a landing already did so.
		speed += runSpeedBoost;
		yield return new WaitForSeconds(2);
		speed -= runSpeedBoost;
		yield return new WaitForSeconds(2);
			
		this.rigidbody.useGravity = true;
		
		state = "walk";
	}
}
