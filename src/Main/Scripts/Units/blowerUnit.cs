/*
 * Knocks a chicken that enters the trigger into ragdoll and pushes it horizontally away from the
 * unit's centre. If the chicken is rising, the upward push is dropped. If it is falling, its fall
 * is cancelled before the push.
 */
using UnityEngine;

[System.Serializable]
public class blowerUnit : BaseUnit {
	
	public Vector3 pushAmount = new Vector3(100, 50, 0);
	protected int myDir = 1;
	
	//-------------------------------
	
	public override void OnTriggerEnter (Collider other) {
		if (other.tag == "chicken") {
			// Chickens exactly level with the unit's centre are pushed left.
			if (other.transform.position.x > transform.position.x)	myDir = 1; else myDir = -1;
			other.SendMessage("ChangeState","ragdoll");
			Vector3 tempPush = pushAmount;
			tempPush.x *= myDir;
			if (other.rigidbody.velocity.y > 0)	tempPush.y = 0;
			else if (other.rigidbody.velocity.y < 0)	{
				Vector3 vel = other.rigidbody.velocity; vel.y = 0; other.rigidbody.velocity = vel;
			}
			other.rigidbody.AddForce(tempPush);
		}
	}
}
