/*
 * When a chicken-tagged collider enters its trigger while loaded, this unit plays its spring
 * animation and launches the chicken upward, then stays unloaded for reloadTime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class springerUnit:BaseUnit
{
	public float reloadTime;
	private float upForce;
	private bool loaded;
	public springerUnit():base()
	{
		this.reloadTime=5.0f;
		this.upForce=150.0f;
		this.loaded=true;
	}

	public new IEnumerator OnTriggerEnter (Collider other)
	{
		if (other.tag=="chicken"&&this.loaded==true) {
			// Clearing the flag first makes other chickens entering during the wait pass through
			// unsprung.
			this.loaded=false;
			StartCoroutine(this.SpringChicken(other.gameObject));			
			yield return new WaitForSeconds(this.reloadTime);
			this.loaded=true;
		}
	}

	public override void UnSpawn ()
	{
		// A unit unspawned mid-reload comes back ready.
		this.loaded=true;
		base.UnSpawn ();
	}

	public override IEnumerator SpringChicken (GameObject chick){
		
		(gameObject.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite).Play("spring");
		
		//change layer to prevent further collisions
		chick.layer=20;
		//apply a little "upping" force
		chick.rigidbody.AddForce(0,this.upForce,0);
		//set min Y
		var minUpward=0.5f;
		var velocity = chick.rigidbody.velocity;
		// Sets vertical speed to exactly 0.5 rather than clamping it.
		velocity.y=minUpward;
		chick.rigidbody.velocity = velocity;
		chick.SendMessage("SpringUp");
		yield return null;
	}
}
