/*
 * Drives the unit sideways at 0.6 units per second, and a collision with layer 18 flips its
 * direction. When it stops touching layer 10, it freezes as kinematic, settles slightly and moves
 * itself to layer 10.
 */
using UnityEngine;

[System.Serializable]
public class bridgeUnit : BaseUnit {
	
	public int myDir = 1;
	public bool moving = true;
	public LayerMask layermask = 1 << 10;
	public RaycastHit[] hits;
	public int hitsLength;
	
	//-------------------------
	
	public override void Update () {
		if (moving) {
			Vector3 rVel = rigidbody.velocity; rVel.x = myDir*0.6f; rigidbody.velocity = rVel;
			LevelContactTest();
		}
	}
	public virtual void LevelContactTest () {
		// This sweeps 0.5 downward and stores the hits in hits and hitsLength.
		hits = rigidbody.SweepTestAll(new Vector3(0,-1,0), 0.5f);
		hitsLength = hits.Length;
		foreach (RaycastHit hit in hits) {
			if (hit.transform.gameObject.layer == 10)	return;
		}
	}
	public override void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.layer == 18)	myDir *= -1;
	}
	public override void OnCollisionExit (Collision collision) {
		if (collision.gameObject.layer == 10) {
			moving = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			// This nudges the unit 0.02 back against its direction of travel and 0.1 down.
			transform.Translate(myDir*-0.02f, -0.1f, 0);
			gameObject.layer = 10;
		}
	}
}
