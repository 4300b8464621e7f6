/*
 * Each frame a short downward ray checks the surface below; the egg either passes through it or
 * records the hit point. On contact it spawns goo and a creature at that point, then returns
 * itself to the pool.
 */
using UnityEngine;

[System.Serializable]
public class blackEgg : MonoBehaviour {

	public LayerMask layerMask;
	RaycastHit raycastInfo;
	Vector3 colPoint;
	Collider newCol;

	void Update () {
		if(Physics.Raycast(transform.position,-Vector3.up,out raycastInfo,0.6f,layerMask)){
			// Only re-decides when the surface below changes, so each surface gets one coin flip.
			if(raycastInfo.collider != newCol){
				newCol = raycastInfo.collider;
				if(raycastInfo.transform.name == "fallblock"){
					Physics.IgnoreCollision(raycastInfo.collider,collider);
				}
				// Layer 17 is always landed on; other layers are passed through half the time.
				if(raycastInfo.transform.gameObject.layer != 17){
					if(Random.value > 0.5f){
						Physics.IgnoreCollision(raycastInfo.collider,collider);
					}else{
						colPoint = raycastInfo.point;
					}
				}else{
					colPoint = raycastInfo.point;
				}
			}
		}
	}

	void OnCollisionEnter (Collision col) {
		SmartPool.Spawn("blackGoo").transform.position = colPoint;
		baddieManagerScript.instance.SpawnChicken("fuzzyBlack", colPoint + new Vector3(0,0.1f,0));
		// Clears motion before the object goes back to the pool.
		rigidbody.velocity = Vector3.zero;
		SmartPool.Despawn(gameObject);
	}
}
