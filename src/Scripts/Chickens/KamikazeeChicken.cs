/*
 * A kamikaze chicken that explodes on a single hit instead of pecking again. Touching a "rob"
 * trigger, or a successful peck, deals peckDamage and then calls Explode. Explode spawns a big
 * explosion, counts a combo and calls UnSpawn. UnSpawn resets the pooled instance back to a
 * walking state before it notifies the managers and despawns.
 */
using System;
using UnityEngine;

[Serializable]
public class KamikazeeChicken : BasicChicken
{
	public tk2dSpriteAnimation chickenAnimationLib;

	public tk2dSpriteAnimation bigExplosionsLib;

	public GameObject explosionTrigger;

	public KamikazeeChicken()
	{
	}

	/// <summary>
	/// Picks the reaction from the collider's tag. A null tag, or a tag not listed here, does
	/// nothing.
	/// </summary>
	public override void TriggerEnter(Collider other)
	{
		string tag = other.tag;
		if (tag != null)
		{
			if (tag == "raptor")
			{
				// Only brown chickens run and only green chickens fly. Other colours ignore the
				// raptor.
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
				// The damage is cast to int, so a peckDamage of 2.7 deals 2. The chicken then
				// explodes at once, so it hits only one time.
				other.gameObject.SendMessage("DamageHealth", (int)peckDamage);
				Explode();
			}
			else if (tag == "peckTarget")
			{
				if (state == "walk")
				{
					peckTarget = other.gameObject;
					// agression works as a probability. With 0.3, about 30% of entries into a peck
					// target cause a peck, and only while walking and not paused.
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
				StartCoroutine(FlipUpsideDown());
			}
			else if (tag == "venom" && (color == "white" || color == "brown"))
			{
				// Venom turns a white or brown chicken into a new green one at the same position,
				// then removes this one.
				baddieManagerScript.instance.SpawnChicken("green", transform.position);
				UnSpawn();
			}
		}
	}

	/// <summary>
	/// Needs peckTarget, which TriggerEnter sets just before calling this. The damage is sent
	/// upward without requiring a receiver, then the chicken explodes.
	/// </summary>
	public override void Peck()
	{
		state = "peck";
		still = true;
		rigidbody.velocity = Vector3.zero;
		peckTarget.SendMessageUpwards("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);
		Explode();
	}

	public override void Explode()
	{
		baddieManagerScript.instance.SpawnSomething("bigExplosion", transform.position);
		control.instance.SendMessage("ComboCount");
		UnSpawn();
	}

	/// <summary>
	/// Puts back every field that fleeing, flipping or pecking may have changed, so the next spawn
	/// from the pool starts clean. After that it tells the break controller and baddie manager that
	/// the enemy is gone.
	/// </summary>
	public override void UnSpawn()
	{
		state = "walk";
		explosionTrigger.SetActive(false);
		anim.Play(color + "ChickenRun");
		still = false;
		flee = false;
		rigidbody.detectCollisions = true;
		rigidbody.useGravity = true;
		// Undoes an upside-down flip by flipping the sprite back and subtracting flipYOffset, the
		// same amount that Throw adds.
		if (upsideDown)
		{
			sprite.SendMessage("FlipYNow");
			float y = sprite.transform.localPosition.y - flipYOffset;
			Vector3 position = sprite.transform.localPosition;
			position.y = y;
			sprite.transform.localPosition = position;
			upsideDown = false;
		}
		speed = originalSpeed;
		rigidbody.velocity = Vector3.zero;
		takeABreakController.instance.SendMessage("EnemyDead", SendMessageOptions.DontRequireReceiver);
		baddieManagerScript.instance.RemoveEnemy(transform);
		SmartPool.Despawn(gameObject);
	}

	public override void RobIsDone()
	{
		Explode();
	}
}
