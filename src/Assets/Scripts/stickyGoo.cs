/*
 * Slows raptors and chickens while they are inside this trigger. Each one is told when it enters
 * or leaves the goo, and every LateUpdate damps the horizontal speed of the bodies inside and cuts
 * any upward speed.
 */
using UnityEngine;

[System.Serializable]
public class stickyGoo : MonoBehaviour {


private System.Collections.Generic.List<Rigidbody> thingsInMe = new System.Collections.Generic.List<Rigidbody>();

public virtual void OnEnable (){
	Vector3 parentPos = transform.parent.localPosition;
	parentPos.y = 0;
	transform.parent.localPosition = parentPos;
	Vector3 rootPos = transform.parent.parent.position;
	// Snaps the root to a 0.1 grid on x: 3.47 becomes round(34.7) × 0.1 = 3.5.
	rootPos.x = Mathf.Round(transform.parent.parent.position.x * 10) * 0.1f;
	transform.parent.parent.position = rootPos;
}

 public virtual void OnTriggerEnter ( Collider col  ){
if (col.tag == "raptor" || col.tag == "chicken")
	 {
	if(col.isTrigger == false && col.rigidbody.isKinematic == false)
		{
		col.SendMessage("SteppedInGoo", true, SendMessageOptions.DontRequireReceiver);
		thingsInMe.Add(col.rigidbody);
		}
	}
	}

 public virtual void OnTriggerExit ( Collider col  ){
	if (col.tag == "raptor" || col.tag == "chicken")
	 {
		if(col.isTrigger == false)
		{
	col.SendMessage("SteppedInGoo", false, SendMessageOptions.DontRequireReceiver);	
	thingsInMe.Remove(col.rigidbody);
		}
	}
}

 public virtual void LateUpdate (){
	thingsInMe.RemoveAll(go => !go || !go.gameObject.activeInHierarchy); // a despawned or destroyed one sends no exit
foreach (Rigidbody go in thingsInMe)
	{
		Vector3 vel;
		if (go.gameObject.tag == "raptor"){
			vel = go.velocity;
			// Raptors keep 70% of their horizontal speed each frame (10, then 7, then 4.9), while
			// chickens keep 90%.
			vel.x = go.velocity.x * 0.7f;
			go.velocity = vel;
		}
		else{
	vel = go.velocity;
	vel.x = go.velocity.x * 0.9f;
	go.velocity = vel;

		}
		if (go.velocity.y > 0){
			vel = go.velocity;
			// Upward motion is cut to a tenth each frame, so jumps from the goo barely lift.
			vel.y = go.velocity.y * 0.1f;
			go.velocity = vel;
		}
	}
}
}
