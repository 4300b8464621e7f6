/*
 * Launches a missile in three phases when F is pressed: an initial push, a drag-slowed coast, then
 * a final boost.
 */
using UnityEngine;
	using System.Collections;
	
	public class missleJS : MonoBehaviour {
		public Vector3 initialFireForce;
		public float initiationTime;
		public float initialDrag;
		public float secondaryTime;
		public Vector3 finalForce;
		
		public virtual IEnumerator Fire () {
			// Clearing drag and velocity first makes every launch start from rest.
			rigidbody.drag = 0;
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddForce(initialFireForce);
			yield return new WaitForSeconds(initiationTime);
			rigidbody.drag = initialDrag;
			yield return new WaitForSeconds(secondaryTime);
			rigidbody.drag = 0;
			rigidbody.AddForce(finalForce);
		}
		
		public virtual void Update () {
  		if(Input.GetKeyDown(KeyCode.F)){
  			StartCoroutine(Fire());
  		}
		}
	}
