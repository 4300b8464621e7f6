/*
 * Despawns whatever enters this trigger back to SmartPool, stopping its rigidbody first.
 */
using UnityEngine;

public class despawnOnHit : MonoBehaviour {
	

	
	public virtual void OnTriggerEnter(Collider col) {
		if(col.rigidbody){
			col.rigidbody.velocity = Vector3.zero;
		}
		SmartPool.Despawn(col.gameObject);
	}
	
}
