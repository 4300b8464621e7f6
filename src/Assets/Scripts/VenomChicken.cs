/*
 * Runs a pooled chicken that walks at a fixed speed and, on a repeating timer, briefly enables a
 * venom trigger while emitting particles. The timer is armed on the first unpaused Update. UnSpawn
 * cancels it and resets the object before returning it to SmartPool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VenomChicken : BasicChicken
{
	/// <summary>
	/// Passed to InvokeRepeating as seconds: 5 gives a first spew 5 s after the first unpaused
	/// frame, then one every 5 s.
	/// </summary>
	public float spewPerMinute;
	public GameObject venomTrigger;
	public ParticleSystem venomParticles;
	private bool spewInvoked;
	
	public override void Update ()
	{		
		if(!gameManager.gamePaused)
		{		
			// Arms the timer once per spawn; UnSpawn clears the flag.
			if(!spewInvoked)
			{
				spewInvoked = true;
				InvokeRepeating("Spew", spewPerMinute, spewPerMinute);
			}
			
			//do state stuff
			switch(state)
			{
				case "walk":	
					
					//did it just land
					if(Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 1024))
					{
						//is this a new thing
						if(onGround == false)
						{
							onGround = true;
							justLanded = true;
							anim.Play(color + "ChickenRun");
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
					
					//figure out which way this guy should be facing
					if(newDir == 1 && myDir == -1)
						sprite.SendMessage("FlipX");
					if(newDir == -1 && myDir == 1)
						sprite.SendMessage("FlipX");
					myDir = newDir;
					
					// Horizontal velocity is overwritten each frame, and falling is capped at 4.
					float xVel = myDir * speed;
					Vector3 newVel = rigidbody.velocity;
					newVel.x = xVel;
					rigidbody.velocity = newVel;
					
					if(rigidbody.velocity.y < -4)
					{
						Vector3 velocity = rigidbody.velocity;
						velocity.y = -4;
						rigidbody.velocity = velocity;						
					}				
				break;
				
				case "jump":
				break;
				
				case "spew":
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
					
					
					Vector3 tempV32 = rigidbody.velocity;
					tempV32.x = myDir * speed;
					rigidbody.velocity = tempV32;
					
					Vector3 tempV34 = rigidbody.velocity;
					tempV34.y = Mathf.Sin(Time.time - flyStartTime + 1.57f) * maxFlyingPower;
					rigidbody.velocity = tempV34;
				break;
				
				case "upsideDown":
				break;
				
				case "flee":
				break;
				
				case "still":
				break;
				
				case "dead":
				break;
			}
		}
	}
	
	public override void Spew()
	{
		// The trigger stays active for 0.1 s, until SpewDone turns it off and returns to "walk".
		state = "spew";
		Debug.Log("Spewing!");
		venomTrigger.SetActive(true);
		venomParticles.Emit(100);
		StartCoroutine(SpewDone());
	}
	
	/// <summary>
	/// Hides the base SpewDone with new, so a call through a BasicChicken reference reaches the
	/// base method; Spew starts this coroutine directly.
	/// </summary>
	public new IEnumerator SpewDone()
	{
	    yield return new WaitForSeconds(0.1f);
		venomTrigger.SetActive(false);
		state = "walk";
	}
	
	public override void UnSpawn()
	{
		// Cancelling every Invoke and clearing the flag lets a reused instance arm its spew timer
		// again.
		spewInvoked = false;
		CancelInvoke();
		state = "walk";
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
}
