/*
 * Catches a chicken that enters the trigger: it stops the chicken's sideways motion and snaps it
 * to the dropper. The chicken spends 0.2 seconds on layer 20, then returns to layer 9 as a ragdoll
 * so it falls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class dropperUnit : BaseUnit {
	
	//-----------

	public override void OnTriggerEnter (Collider other) {
		if (other.tag == "chicken")	StartCoroutine (DropChicken(other.gameObject));
	}
	public virtual IEnumerator DropChicken(GameObject chick) {
		chick.SendMessage("ChangeState","still");

		// Only the horizontal velocity is cleared, so the chicken keeps any vertical speed.
		Vector3 vel = chick.rigidbody.velocity; vel.x = 0; chick.rigidbody.velocity = vel;

		chick.transform.position = transform.position;
		chick.layer = 20;
		yield return new WaitForSeconds(0.2f);
		chick.layer = 9;
		chick.SendMessage("ChangeState","ragdoll");		
	}
}
