/*
 * A mechanical chicken that can be thrown and explodes when it lands or hits another chicken.
 * Throw sets the exploding flag. The trigger handlers then call Explode on contact with a
 * "chicken", or with level, wall or ground once the vertical velocity is zero or less. While it is
 * inside a "timeLordDropOff" trigger, it is counted in gameManager.mechChickens. inTimeLordPen
 * makes each increment pair with exactly one decrement, whether the chicken leaves through
 * OnTriggerExit or through UnSpawn. An instance with replaceWithPool set swaps itself for a pooled
 * copy one frame after it is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MechChicken : BasicChicken
{
	public bool replaceWithPool;

	/// <summary>
	/// Set by Throw and cleared by UnSpawn. While true, touching a chicken or the ground causes an
	/// explosion.
	/// </summary>
	protected bool exploding;

	/// <summary>
	/// True between an entry into the drop-off trigger and the matching exit or despawn. It guards
	/// the mechChickens counter.
	/// </summary>
	protected bool inTimeLordPen;

	public MechChicken()
	{
	}

	public virtual void OnEnable()
	{
		StartCoroutine(Replace());
	}

	public virtual IEnumerator Replace()
	{
		// Waits one frame, so the replacement spawns on the next frame and not inside OnEnable.
		yield return null;
		if (replaceWithPool)
		{
			baddieManagerScript.instance.SpawnSomething("mechChicken", transform.position);
			gameObject.SetActive(false);
		}
	}

	public override void DoDamage(float amt)
	{
		// When a snail is attached, it takes the killing blow: the snail dies and health refills.
		// For example, health 5 and amt 7 gives -2, the snail is removed, and health goes back to
		// totalHealth.
		health -= amt;
		if (health <= 0f)
		{
			if (hasSnail)
			{
				KillSnail();
				health = totalHealth;
				return;
			}
			state = "dead";
			StopAllCoroutines();
			still = true;
			SpawnFeathers(15);
			control.instance.gameObject.audio.PlayOneShot(inAirHitSound, 1f);
			GameObject inAirPop = SmartPool.Spawn("inAirHit");
			control.instance.SendMessage("Ate", 10);
			inAirPop.transform.position = transform.position;
			int raptorDir = control.instance.myDir;
			Vector3 scale = inAirPop.GetComponent<tk2dSprite>().scale;
			// Sets the hit effect's x scale to the raptor's direction, so -1 mirrors it.
			scale.x = raptorDir;
			inAirPop.GetComponent<tk2dSprite>().scale = scale;
			Explode();
		}
	}

	public override void RaptorBite()
	{
		// An attached snail blocks one bite. Without a snail, the chicken is eaten and reports its
		// colour, and it unspawns without an explosion.
		if (hasSnail)
		{
			KillSnail();
			return;
		}
		state = "dead";
		StopAllCoroutines();
		still = true;
		audio.PlayOneShot(eatenSound, 1f);
		control.instance.SendMessage("AteChicken", color);
		UnSpawn();
	}

	public override void Throw(int dir)
	{
		state = "upsideDown";
		upsideDown = true;
		// Raises the sprite by flipYOffset while upside down. UnSpawn subtracts this again.
		float y = sprite.transform.localPosition.y + flipYOffset;
		Vector3 position = sprite.transform.localPosition;
		position.y = y;
		sprite.transform.localPosition = position;
		sprite.SendMessage("FlipYNow");
		// The push has a horizontal force of 50 times dir and an upward force of 120.
		rigidbody.AddForce(50 * dir, 120f, 0f);
		exploding = true;
		still = true;
	}

	public override void UnSpawn()
	{
		exploding = false;
		// Decrements the pen counter if the chicken is removed while still inside, so the count
		// does not stay too high.
		if (inTimeLordPen)
		{
			inTimeLordPen = false;
			gameManager.mechChickens--;
		}
		base.UnSpawn();
	}

	public override void Explode()
	{
		baddieManagerScript.instance.SpawnSomething("bigExplosion", transform.position);
		state = "dead";
		still = true;
		dialogueManager.instance.SendMessage("DialogueEvent", "Explode");
		UnSpawn();
	}

	public override void OnTriggerStay(Collider other)
	{
		if (exploding && other.tag == "chicken")
		{
			Explode();
		}
		else if (exploding && (other.tag == "level" || other.tag == "wall" || other.tag == "ground") && rigidbody.velocity.y <= 0f)
		{
			Explode();
		}
	}

	public override void OnTriggerEnter(Collider other)
	{
		if (exploding && other.tag == "chicken")
		{
			Explode();
			return;
		}
		// An exploding chicken that touches level, wall or ground while still rising matches this
		// branch but does nothing. The tag dispatch in the else branch runs only when this
		// combined condition fails.
		if (exploding && (other.tag == "level" || other.tag == "wall" || other.tag == "ground"))
		{
			if (rigidbody.velocity.y <= 0f)
			{
				Explode();
				return;
			}
		}
		else
		{
			string tag = other.tag;
			if (tag != null)
			{
				float x;
				Vector3 velocity;
				if (tag == "raptor")
				{
					if (color == "brown")
					{
						StartCoroutine(RunAway(other.transform));
					}
					if (color == "green")
					{
						StartCoroutine(FlyAway(other.transform));
					}
				}
				else if (tag == "forceField")
				{
					HitAWall();
					StartCoroutine(Jump(false));
				}
				else if (tag == "rob")
				{
					// Contact with "rob" makes this chicken jump rather than damage it.
					StartCoroutine(Jump(false));
				}
				else if (tag == "peckTarget")
				{
					// Chickens inside the pen never peck.
					if (state == "walk" && !inTimeLordPen)
					{
						peckTarget = other.gameObject;
						if (UnityEngine.Random.value < agression && !gameManager.gamePaused)
						{
							Peck();
						}
					}
				}
				else if (tag == "randomDirectionTrigger")
				{
					newDir = RandomDirection();
				}
				else if (tag == "stomp")
				{
					if (!upsideDown)
					{
						StartCoroutine(FlipUpsideDown());
					}
				}
				else if (tag == "venom")
				{
					if (color == "white" || color == "brown")
					{
						baddieManagerScript.instance.SpawnChicken("green", transform.position);
						UnSpawn();
					}
				}
				else if (tag == "timeLordDropOff")
				{
					if (!inTimeLordPen)
					{
						inTimeLordPen = true;
						gameManager.mechChickens++;
						// Takes the raptor's direction. The sprite, and any snail, are flipped
						// only when the direction really changes. Then x velocity becomes myDir *
						// speed, for example -1 * 0.5 = -0.5.
						newDir = control.instance.myDir;
						if (newDir == 1 && myDir == -1)
						{
							sprite.SendMessage("FlipXNow");
							if (hasSnail)
							{
								mySnail.SendMessage("FlipXNow", newDir);
							}
						}
						if (newDir == -1 && myDir == 1)
						{
							sprite.SendMessage("FlipXNow");
							if (hasSnail)
							{
								mySnail.SendMessage("FlipXNow", newDir);
							}
						}
						myDir = newDir;
						x = myDir * speed;
						velocity = rigidbody.velocity;
						velocity.x = x;
						rigidbody.velocity = velocity;
					}
				}
				else if (tag == "scrapShooterDropOff" && exploding)
				{
					UnSpawn();
					other.SendMessage("ChargeUp", 100);
				}
			}
		}
	}

	public override void OnTriggerExit(Collider other)
	{
		if (other.tag == "timeLordDropOff" && inTimeLordPen)
		{
			inTimeLordPen = false;
			gameManager.mechChickens--;
		}
	}

	public override void RobIsDone()
	{
		// Outside the pen, it flies off with collisions and gravity turned off. The x force is a
		// random int from 50 to 99 times myDir, and the y force is 50.
		if (!inTimeLordPen)
		{
			state = "flee";
			flee = true;
			anim.Play(color + "ChickenFly");
			rigidbody.detectCollisions = false;
			rigidbody.useGravity = false;
			rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(50, 100) * myDir, 50f, 0f));
		}
	}
}
