/*
 * A snail that rides a chicken. When knocked off, it falls, lands and runs along the ground until
 * it reattaches to a chicken or is bitten. DamageSnail launches it in the raptor's direction with
 * poppingOff set. Update finds the landing with a short downward raycast and switches to running.
 * While running, it moves at speed in newDir, turns at walls through OnCollisionEnter, and has its
 * fall speed capped. As it rises after a pop, it passes through colliders on layer 10 and records
 * them, turning those collisions back on when it starts falling or resets. Kill turns collisions
 * off, waits 4 seconds, and Reset returns the snail to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OrangeSnail : BasicSnail
{
	public float speed;

	public bool poppingOff;

	public bool running;

	/// <summary>
	/// Colliders whose collisions with this snail are turned off. Each one must be re-enabled
	/// before the list is cleared.
	/// </summary>
	protected List<Collider> ignoredColliders;

	public bool onGround;

	public int newDir;

	/// <summary>
	/// RaptorBite kills the snail only while this is true.
	/// </summary>
	public bool vaulnerable;

	public OrangeSnail()
	{
		speed = 0.7f;
		ignoredColliders = new List<Collider>();
		newDir = -1;
	}

	public override void DamageSnail()
	{
		// Turns the sprite upside down. The landing checks flip it back when scale.y is not 1.
		sprite.FlipY = !sprite.FlipY;
		audio.PlayOneShot(popSound, 1f);
		rigidbody.isKinematic = false;
		// Sets the vertical velocity to 2 before the force is added, so the pop always goes
		// upward.
		int y = 2;
		Vector3 velocity = rigidbody.velocity;
		velocity.y = y;
		rigidbody.velocity = velocity;
		// The x force takes the raptor's direction. For example, myDir -1 with detachForce.x 30
		// gives -30.
		rigidbody.AddForce(new Vector3(control.instance.myDir * detachForce.x, detachForce.y, 0f));
		newDir = control.instance.myDir;
		transform.parent = myPool;
		onGround = false;
		poppingOff = true;
	}

	/// <summary>
	/// Like DamageSnail, but running stops and collisions are turned off, so the snail falls
	/// through everything until Reset runs 4 seconds later.
	/// </summary>
	public override IEnumerator Kill()
	{
		sprite.FlipY = !sprite.FlipY;
		running = false;
		audio.PlayOneShot(popSound, 1f);
		rigidbody.isKinematic = false;
		int y = 2;
		Vector3 velocity = rigidbody.velocity;
		velocity.y = y;
		rigidbody.velocity = velocity;
		rigidbody.AddForce(new Vector3(control.instance.myDir * detachForce.x, detachForce.y, 0f));
		rigidbody.detectCollisions = false;
		yield return new WaitForSeconds(4f);
		Reset();
	}

	/// <summary>
	/// Undoes every change made by popping, running and Kill, including the ignored collisions and
	/// the flipped sprite, then despawns the snail.
	/// </summary>
	public override void Reset()
	{
		rigidbody.detectCollisions = true;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		running = false;
		poppingOff = false;
		onGround = false;
		vaulnerable = false;
		foreach (Collider ignored in ignoredColliders)
		{
			Physics.IgnoreCollision(collider, ignored, false);
		}
		ignoredColliders.Clear();
		if (sprite.scale.y != 1f)
		{
			sprite.FlipY = !sprite.FlipY;
		}
		transform.parent = myPool;
		SmartPool.Despawn(gameObject);
	}

	public virtual void Update()
	{
		if (gameManager.gamePaused)
		{
			return;
		}
		if (poppingOff)
		{
			// The ray starts 0.08 above the pivot and reaches 0.25 down, so it finds ground within
			// 0.17 below the pivot. It only counts while the snail is falling or level.
			if (rigidbody.velocity.y <= 0f && Physics.Raycast(transform.position + new Vector3(0f, 0.08f, 0f), -Vector3.up, 0.25f, 132096))
			{
				// The first grounded frame turns a pop into a run and makes the snail vulnerable.
				if (!onGround)
				{
					poppingOff = false;
					running = true;
					vaulnerable = true;
					onGround = true;
					if (sprite.scale.y != 1f)
					{
						sprite.FlipY = !sprite.FlipY;
					}
				}
			}
			else
			{
				onGround = false;
			}
			// While popping, the sprite faces the way the snail travels. A zero x velocity counts
			// as left.
			if (rigidbody.velocity.x > 0f)
			{
				myDir = 1;
				Vector3 scale = sprite.scale;
				scale.x = 1f;
				sprite.scale = scale;
			}
			else
			{
				myDir = -1;
				Vector3 scale = sprite.scale;
				scale.x = -1f;
				sprite.scale = scale;
			}
		}
		if (running)
		{
			// Once a running snail starts falling, it collides again with the layer 10 colliders
			// it passed through while rising.
			if (!onGround && rigidbody.velocity.y <= 0f && ignoredColliders.Count > 0)
			{
				foreach (Collider ignored in ignoredColliders)
				{
					Physics.IgnoreCollision(collider, ignored, false);
				}
				ignoredColliders.Clear();
			}
			if (rigidbody.velocity.y >= 0f && Physics.Raycast(transform.position + new Vector3(0f, 0.08f, 0f), -Vector3.up, 0.25f, 132096))
			{
				if (!onGround)
				{
					if (poppingOff)
					{
						poppingOff = false;
					}
					onGround = true;
					if (sprite.scale.y != 1f)
					{
						sprite.FlipY = !sprite.FlipY;
					}
				}
			}
			else
			{
				onGround = false;
			}
			myDir = newDir;
			// Flips whenever scale.x differs from -newDir. For example, newDir 1 with scale.x 1
			// causes a flip.
			if (-newDir != sprite.scale.x)
			{
				sprite.FlipX = !sprite.FlipX;
			}
			float x = myDir * speed;
			Vector3 velocity = rigidbody.velocity;
			velocity.x = x;
			rigidbody.velocity = velocity;
			// Limits the fall speed to 2.75.
			if (rigidbody.velocity.y < -2.75f)
			{
				Vector3 fallVelocity = rigidbody.velocity;
				fallVelocity.y = -2.75f;
				rigidbody.velocity = fallVelocity;
			}
		}
	}

	public override void OnCollisionEnter(Collision col)
	{
		if (col.collider.tag == "level")
		{
			Ray ray = default(Ray);
			int i = 0;
			ContactPoint[] contacts = col.contacts;
			// Only contacts with a mostly sideways normal (|x| > 0.6) count. For those, rays of
			// length 0.2 are cast in myDir at heights 0.01, 0.05, 0.09 and 0.13 against that
			// collider, and the first hit turns the snail around.
			for (int length = contacts.Length; i < length; i++)
			{
				if (Mathf.Abs(contacts[i].normal.x) <= 0.6f)
				{
					continue;
				}
				for (float offsetY = 0.01f; offsetY < 0.15f; offsetY += 0.04f)
				{
					ray.origin = transform.position;
					float y = ray.origin.y + offsetY;
					Vector3 origin = ray.origin;
					origin.y = y;
					ray.origin = origin;
					ray.direction = new Vector3(myDir, 0f, 0f);
					RaycastHit hitInfo = default(RaycastHit);
					if (col.collider.Raycast(ray, out hitInfo, 0.2f))
					{
						HitAWall();
						return;
					}
				}
			}
		}
	}

	public override void HitAWall()
	{
		newDir *= -1;
		myDir = newDir;
		// A kinematic snail only changes its stored direction. A physics snail also has its x
		// velocity mirrored.
		if (!rigidbody.isKinematic)
		{
			float x = rigidbody.velocity.x * -1f;
			Vector3 velocity = rigidbody.velocity;
			velocity.x = x;
			rigidbody.velocity = velocity;
		}
	}

	public override void AttachToChicken(GameObject chick)
	{
		chick.SendMessage("SetSnail", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public override void IAcceptYou()
	{
		// Stops the vulnerability coroutine and the running, so the snail is not vulnerable and no
		// longer moves under its own control.
		StopCoroutine("MakeVaulnerable");
		vaulnerable = false;
		running = false;
	}

	public override void OnTriggerEnter(Collider col)
	{
		if (poppingOff)
		{
			// While rising during a pop, the snail passes through layer 10 colliders and records
			// each one in ignoredColliders.
			if (rigidbody.velocity.y > 0f && col.gameObject.layer == 10)
			{
				Physics.IgnoreCollision(collider, col, true);
				ignoredColliders.Add(col);
			}
			if (col.tag == "chicken")
			{
				AttachToChicken(col.gameObject);
			}
		}
		if (running && col.tag == "chicken")
		{
			AttachToChicken(col.gameObject);
		}
	}

	/// <summary>
	/// Checks every 0.25 seconds until the snail is grounded, then makes it vulnerable.
	/// </summary>
	public virtual IEnumerator MakeVaulnerable()
	{
		while (!onGround)
		{
			yield return new WaitForSeconds(0.25f);
		}
		vaulnerable = true;
	}

	public virtual IEnumerator DelayRun()
	{
		yield return new WaitForSeconds(0.2f);
		running = true;
	}

	/// <summary>
	/// Bites on a snail that is not vulnerable are ignored.
	/// </summary>
	public override void RaptorBite()
	{
		if (vaulnerable)
		{
			StartCoroutine(Kill());
		}
	}
}
