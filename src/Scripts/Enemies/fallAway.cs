/*
 * Breaks a rock open: Explode frees every rigidbody on it and its children to fall, pushes them
 * outward, shows squolmes, then hides the rock after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fallAway : MonoBehaviour {
	
	public GameObject squolmes;

	public IEnumerator Explode(){
		
		Debug.Log("Should be breaking open the rock now!");
		
		Rigidbody[] children = gameObject.GetComponentsInChildren<Rigidbody>();
		for( var i = 0; i < children.Length; i++) {
			children[i].isKinematic = false;
			children[i].useGravity = true;
			// This is a force of 15 from the rock's own position, reaching 2 units.
			children[i].AddExplosionForce(15, transform.position, 2);
		}
		squolmes.SetActive(true);
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
	
	public void OnTriggerEnter(Collider col){
	}
}
