/*
 * Drives a pooled enemy chicken through a string state machine that Update switches on each
 * unpaused frame. Direction changes are requested through newDir and applied by the walk and run
 * states, which flip the sprite once per change. A first raptor bite plays an unfold animation
 * whose completion switches to the faster run state with random turns and jumps, and a later bite
 * kills it. Trigger tags, collisions and messages such as Peck or FlipUpsideDown set the state,
 * and UnSpawn resets the shared fields before returning the object to the pool.
 */
using System;
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

[Serializable]
public class ArmorChicken : MonoBehaviour
{
/// <summary>
/// Tint given to every feather particle system in SpawnFeathers.
/// </summary>
public Color actualColor;

/// <summary>
/// Prefix for the walk animation name and the value sent with AteChicken; the run, jump and peck
/// animations use fixed armor names instead.
/// </summary>
public string color = "armor";

/// <summary>
/// States not listed in Update's switch, such as "dead", make Update do nothing.
/// </summary>
public string state = "walk";

public float speed = 0.4f;

public float runSpeed = 1.5f;

public Vector3 runJumpForce = new Vector3(50f, 100f, 0f);

/// <summary>
/// Chance from 0 to 1 of pecking when entering a peck target, and of pecking again after each peck.
/// </summary>
public float agression = 0.5f;

public float peckDamage = 1.0f;

/// <summary>
/// Added to the sprite's local y when flipped upside down and subtracted on restore, so each flip
/// must be undone exactly once.
/// </summary>
public float flipYOffset = 1.6f;

public AudioClip peckSound;

public AudioClip eatenSound;

protected float originalSpeed;

protected float flyStartTime;

/// <summary>
/// Requested direction; Update copies it into myDir after flipping the sprite, so a flip is sent
/// only on the frame the two differ.
/// </summary>
protected int newDir = -1;

protected int myDir = -1;

public bool onGround;

/// <summary>
/// True only on the first grounded frame after being airborne.
/// </summary>
protected bool justLanded;

protected bool jumping;

protected float jumpPower;

protected float jumpCurve = 1.57f;

protected float jumpStartTime;

protected bool still;

protected bool pecking;

protected GameObject peckTarget;

protected bool upsideDown;

protected bool flee;

protected bool unfolded;

protected GameObject mySnail;

public bool hasSnail;

public tk2dSprite sprite;

public tk2dSpriteAnimator anim;

public Transform snailSnap;

public virtual void Start () 
{
	originalSpeed = speed;
}

public virtual void Update () 
{
	if ( !gameManager.gamePaused )
	{
		switch ( state )
		{
		case "walk":
		{
			// Ray starts 0.08 above the position and is 0.16 long, so it reaches 0.08 below the
			// feet.
			if ( Physics.Raycast ( this.transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, 0.16f, 132096) )
			{
				if ( !onGround )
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
			if ( !anim.IsPlaying ( color + "ChickenRun" ) )
			{
				anim.Play ( color + "ChickenRun" );
			}
			if ( newDir == 1 && myDir == - 1 )
			{
				sprite.SendMessage ("FlipXNow");
				if ( hasSnail )
				{
					// The snail is told the new direction, not just asked to flip.
					mySnail.SendMessage ("FlipXNow", newDir);
				}
			}
			if ( newDir == - 1 && myDir == 1 )
			{
				sprite.SendMessage ("FlipXNow");
				if ( hasSnail )
				{
					mySnail.SendMessage ("FlipXNow", newDir);
				}
			}
			myDir = newDir;
			// Only x is driven: with speed 0.4 and myDir -1 it becomes -0.4, while y is left to
			// physics apart from the fall clamp below.
			float x = myDir * speed;
			Vector3 velocity = this.rigidbody.velocity;
			velocity.x = ( x );
			this.rigidbody.velocity = velocity;
			// Falling speed is capped at 2.75 units per second downward.
			if ( this.rigidbody.velocity.y < - 2.75f )
			{
				float y = - 2.75f;
				Vector3 fallVelocity = this.rigidbody.velocity;
				fallVelocity.y = ( y );
				this.rigidbody.velocity = fallVelocity;
			}
			break;
		}
		case "run":
		{
			if ( Physics.Raycast ( this.transform.position + new Vector3(0f, 0.08f, 0f), -Vector3.up, 0.16f, 132096) )
			{
				if ( !onGround )
				{
					onGround = true;
					justLanded = true;
				}
				else 
				{
					justLanded = false;
					// Odds scale with frame time, so this gives about half a turn per second; at
					// 60 fps each frame has about a 0.8% chance.
					if ( UnityEngine.Random.value < ( 0.5f * Time.deltaTime ) )
					{
						TurnAround ();
					}
					if ( UnityEngine.Random.value < ( 0.25f * Time.deltaTime ) )
					{
						StartCoroutine ( Jump (true) );
					}
				}
			}
			else 
			{
				// Running off an edge triggers a jump on the first airborne frame.
				if ( onGround )
				{
					StartCoroutine ( Jump (true) );
				}
				onGround = false;
				justLanded = false;
			}
			if ( !anim.IsPlaying ( "armorOpenRun" ) )
			{
				anim.Play ( "armorOpenRun" );
			}
			if ( newDir == 1 && myDir == - 1 )
			{
				sprite.SendMessage ("FlipXNow");
			}
			if ( newDir == - 1 && myDir == 1 )
			{
				sprite.SendMessage ("FlipXNow");
			}
			myDir = newDir;
			float x = myDir * runSpeed;
			Vector3 velocity = this.rigidbody.velocity;
			velocity.x = ( x );
			this.rigidbody.velocity = velocity;
			if ( this.rigidbody.velocity.y < - 2.75f )
			{
				float y = - 2.75f;
				Vector3 fallVelocity = this.rigidbody.velocity;
				fallVelocity.y = ( y );
				this.rigidbody.velocity = fallVelocity;
			}
			break;
		}
		case "jump":
		{
			// Landing ends the jump and returns to run, which then drives x velocity again.
			if ( Physics.Raycast ( this.transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, 0.16f, 132096) )
			{
				jumping = false;
				state = "run";
			}
			break;
		}
		case "peck":
		{
			break;
		}
		case "unfold":
		{
			if ( !anim.IsPlaying ( "armorChickenUnfold" ) )
			{
				anim.Play ( "armorChickenUnfold" );
				// Plays only if not already playing; the completion callback Unfolded switches to
				// run.
				anim.AnimationCompleted = delegate { Unfolded (); };
			}
			break;
		}
		case "upsideDown":
		{
			break;
		}
		case "flee":
		{
			break;
		}
		case "still":
		{
			break;
		}
		case "spring":
		{
			// Stays in spring until upward speed drops below 0.3, then restores layer 9 and
			// resumes walking.
			if ( this.rigidbody.velocity.y < ( 0.3f ) )
			{
				this.gameObject.layer = 9;
				onGround = false;
				state = "walk";
			}
			break;
		}
		case "ragdoll":
		{
			// Layer 20 while rising faster than 0.3, layer 9 otherwise; ragdoll ends once both
			// speeds are small or the body sleeps.
			if ( this.rigidbody.velocity.y > ( 0.3f ) && ( this.gameObject.layer ) != ( 20 ) )
			{
				this.gameObject.layer = 20;
			}
			else 
			{
				if ( this.rigidbody.velocity.y < ( 0.3f ) && ( this.gameObject.layer ) != ( 9 ) )
				{
					Debug.Log ("coming out of ragdoll");
					this.gameObject.layer = 9;
				}
			}
			if ( Mathf.Abs ( this.rigidbody.velocity.x ) < ( speed ) )
			{
				if ( Mathf.Abs ( this.rigidbody.velocity.y ) < ( 0.3f ) )
				{
					state = "walk";
				}
			}
			if ( this.rigidbody.IsSleeping () )
			{
				state = "walk";
			}
			break;
		}
		}
	}
}

public virtual void OnCollisionEnter ( Collision col ) 
{
	if ( ( col.collider.tag ) == ( "level" ) )
	{
		RaycastHit hit = new RaycastHit();
		Ray wallHit = new Ray();
		foreach ( ContactPoint contact in col.contacts )
		{
			// Only contacts whose normal is mostly horizontal count as a possible wall.
			if ( Mathf.Abs ( contact.normal.x ) > ( 0.6f ) )
			{
				// Casts four rays, at heights 0.01, 0.05, 0.09 and 0.13 above the position, 0.2
				// long in the facing direction and against only the touched collider; the first
				// hit turns the chicken around.
				for ( float offsetY = 0.01f; offsetY < 0.15f; offsetY += 0.04f )
				{
					wallHit.origin = this.transform.position;
					float y = wallHit.origin.y + offsetY;
					Vector3 origin = wallHit.origin;
					origin.y = ( y );
					wallHit.origin = origin;
					wallHit.direction = new Vector3(myDir, 0, 0);
					hit = new RaycastHit();
					if ( col.collider.Raycast (wallHit, out hit, 0.2f) )
					{
						HitAWall ();
						return ;
					}
				}
			}
		}
	}
}

public virtual void TriggerEnter ( Collider other ) 
{
	switch ( other.tag )
	{
	case "raptor":
	{
		break;
	}
	case "forceField":
	{
		HitAWall ();
		StartCoroutine ( Jump (false) );
		break;
	}
	case "rob":
	{
		StartCoroutine ( Jump (false) );
		break;
	}
	case "peckTarget":
	{
		// The target is stored whenever walking, even if the aggression roll fails.
		if ( state == "walk" )
		{
			peckTarget = other.gameObject;
			if ( UnityEngine.Random.value < ( agression ) && !gameManager.gamePaused )
			{
				Peck ();
			}
		}
		break;
	}
	case "randomDirectionTrigger":
	{
		newDir = RandomDirection ();
		break;
	}
	case "stomp":
	{
		StartCoroutine ( FlipUpsideDown () );
		break;
	}
	}
}

/// <summary>
/// Optionally waits one frame, then pushes in the facing direction and chains the jump animation
/// into the flip animation.
/// </summary>
public virtual IEnumerator Jump ( bool waitFrame ) 
{
	if ( waitFrame )
	{
		yield return null;
	}
	state = "jump";
	this.rigidbody.AddForce ( new Vector3( ( runJumpForce.x ) * myDir, runJumpForce.y, 0 ));
	anim.Play ( "armorOpenJump" );
	anim.AnimationCompleted = delegate { PlayFlip (); };
	yield break;
}

/// <summary>
/// Clears every state field and undoes the upside-down offset before despawning, so a reused pooled
/// instance starts walking upright at its original speed.
/// </summary>
public virtual void UnSpawn () 
{
	state = "walk";
	still = false;
	flee = false;
	unfolded = false;
	this.rigidbody.detectCollisions = true;
	this.rigidbody.useGravity = true;
	if ( upsideDown )
	{
		sprite.SendMessage ("FlipYNow");
		float y = sprite.transform.localPosition.y - flipYOffset;
		Vector3 position = sprite.transform.localPosition;
		position.y = ( y );
		sprite.transform.localPosition = position;
		upsideDown = false;
	}
	speed = originalSpeed;
	this.rigidbody.velocity = Vector3.zero;
	takeABreakController.instance.SendMessage ("EnemyDead", SendMessageOptions.DontRequireReceiver);
	baddieManagerScript.instance.RemoveEnemy (this.transform);
	SmartPool.Despawn (this.gameObject);
}

public virtual void Unfolded () 
{
	unfolded = true;
	state = "run";
	// Cleared so the unfold callback does not fire on later animations.
	anim.AnimationCompleted = null;
}

public virtual void PlayFlip () 
{
	anim.AnimationCompleted = null;
	anim.Play ("armorOpenFlip");
}

public virtual void ChangeState ( string newState ) 
{
	state = newState;
}

/// <summary>
/// Only stops horizontal motion; the spring state in Update waits for the rise to slow.
/// </summary>
public virtual void SpringUp () 
{
	state = "spring";
	int x = 0;
	Vector3 velocity = this.rigidbody.velocity;
	velocity.x = ( x );
	this.rigidbody.velocity = velocity;
}

/// <summary>
/// Reverses relative to the current direction; the change is applied on the next walk or run frame.
/// </summary>
public virtual void HitAWall () 
{
	this.rigidbody.useGravity = true;
	if ( myDir == 1 )
	{
		newDir = -1;
	}
	else 
	{
		newDir = 1;
	}
}

public virtual void ChangeDirection () 
{
	newDir = RandomDirection ();
}

public virtual int RandomDirection () 
{
	return UnityEngine.Random.value < 0.5f ? -1 : 1;
}

public virtual void TurnAround () 
{
	newDir = myDir * -1;
}

public virtual void Eaten () 
{
	state = "dead";
	still = true;
	UnSpawn ();
}

public virtual void RaptorBite () 
{
	// unfolded is set at once, so a bite during the unfold animation hits the state check below
	// and is ignored.
	if ( !unfolded )
	{
		Debug.Log ("I am bitten and unfolding");
		state = "unfold";
		SpawnFeathers (10);
		unfolded = true;
	}
	else 
	{
		if ( state != "unfold" )
		{
			Debug.Log ("I have been eaten!!");
			state = "dead";
			SpawnFeathers (10);
			control.instance.SendMessage ("ComboCount");
			this.audio.PlayOneShot (eatenSound, 1f);
			StopAllCoroutines ();
			still = true;
			control.instance.SendMessage ("AteChicken", color);
			UnSpawn ();
		}
	}
}

public virtual void Explode () 
{
	control.instance.SendMessage ("ComboCount");
	this.audio.PlayOneShot (eatenSound, 1f);
	baddieManagerScript.instance.SpawnExplosion (this.transform.position);
	state = "dead";
	SpawnFeathers (10);
	still = true;
	control.instance.SendMessage ("Ate", 5);
	UnSpawn ();
}

public virtual void Peck () 
{
	state = "peck";
	this.audio.PlayOneShot (peckSound, 1f);
	still = true;
	anim.Play ("armorOpenPeck");
	anim.AnimationCompleted = delegate { PeckDone (); };
	// Damage goes to the target or its parents; PeckDone then rolls aggression again, so pecks can
	// chain.
	peckTarget.SendMessageUpwards ("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);
}

public virtual void PeckDone () 
{
	if ( UnityEngine.Random.value < ( agression ) && !gameManager.gamePaused )
	{
		Peck ();
	}
	else 
	{
		state = "walk";
		still = false;
		anim.Play ("armorOpenRun");
	}
}

/// <summary>
/// Holds the upside-down state for three seconds, then reverses the sprite offset and flip and
/// gives a small upward push; Update does nothing in that state.
/// </summary>
public virtual IEnumerator FlipUpsideDown () 
{
	upsideDown = true;
	state = "upsideDown";
	float y = sprite.transform.localPosition.y + flipYOffset;
	Vector3 position = sprite.transform.localPosition;
	position.y = ( y );
	sprite.transform.localPosition = position;
	sprite.SendMessage ("FlipYNow");
	still = true;
	this.rigidbody.AddForce ( new Vector3(0, 150, 0));
	anim.Play ("armorOpenRun");
	this.rigidbody.detectCollisions = true;
	this.rigidbody.useGravity = true;
	yield return new WaitForSeconds (3);
	state = "walk";
	upsideDown = false;
	y = sprite.transform.localPosition.y - flipYOffset;
	position = sprite.transform.localPosition;
	position.y = ( y );
	sprite.transform.localPosition = position;
	sprite.SendMessage ("FlipYNow");
	still = false;
	this.rigidbody.AddForce ( new Vector3(0, 50, 0));
}

public virtual void RobIsDone () 
{
	state = "flee";
	flee = true;
	anim.Play ("armorOpenFlip");
	this.rigidbody.detectCollisions = false;
	this.rigidbody.useGravity = false;
	// Integer Range gives a horizontal force of 50 to 99 in the facing direction, with gravity and
	// collisions off.
	this.rigidbody.AddForce ( new Vector3( UnityEngine.Random.Range (50, 100) * myDir, 50, 0));
}

/// <summary>
/// Tints every child particle system, but emits amt particles only from the root system.
/// </summary>
public virtual void SpawnFeathers ( int amt ) 
{
	GameObject feathers = null;
	feathers = SmartPool.Spawn ("featherPop");
	feathers.transform.position = this.transform.position;
	foreach ( ParticleSystem particle in feathers.GetComponentsInChildren<ParticleSystem>() )
	{
		particle.startColor = actualColor;
	}
	feathers.GetComponent<ParticleSystem>().Emit (amt);
}
} // class ArmorChicken
