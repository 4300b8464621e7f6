using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fallblockControl : MonoBehaviour {

	//a timer to track how long we've been on a block
	private float fallDuration;
	private float standTime;
	
	//for moving back into place after the trigger
	private Vector3 myPos;
	
	// Use this for initialization
	void Awake () {
		fallDuration = 2;
	}
	
	public void OnEnable(){
		myPos = transform.position;
	}
	
	public void TriggerStay(Collider col){
		//to make sure it doesn't fall on awakening in other scenes
		//otherwise unity throws a tantrum
		if (col.tag == "raptor" && col.isTrigger == false){
			
			//count how long the raptor has been standing on the rock
			if (!gameManager.gamePaused)
				standTime += Time.deltaTime;
			//shake the rock in place
			transform.position = new Vector3(myPos.x + Random.Range (-.005f, .005f),
												myPos.y + Random.Range (-.005f, .005f), 
												myPos.z);
			
			//we've gone past the point of no return
			if (standTime > fallDuration){
				transform.position = myPos; //just in case the rock somehow moves during this
				gameObject.SendMessage("Fall");
			}
		}
	}
	
	public void TriggerExit(Collider col){
		if (col.tag == "raptor"){
			standTime = 0;
			transform.position = myPos;
		}
	}
	
	//let it fall off the screen then stop it
	public IEnumerator Fall(){
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		rigidbody.detectCollisions = false;
		foreach (GameObject spawn in GameObject.FindGameObjectsWithTag("spawnPoint")){
			spawn.SendMessage("FindFlow");
		}
		while (transform.position.y > -100){
			yield return new WaitForSeconds(1);
		}
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
	}
	
	//put the rock back in place so it can EAT RAPTOR again
	public void Reset(){
		transform.position = myPos;
		standTime = 0;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		rigidbody.detectCollisions = true;
	}
	
	public void GameFinished(){
		Reset();
	}
}
