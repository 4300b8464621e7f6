/*
 * Drives a falling-block enemy. EnterScreen resets it, places it at a random spot above the play
 * area where no other "baddie" is below, and moves it until it switches to "fighting". In that
 * state, Update moves it sideways and bounces it off the edges and off other baddies, while
 * FireAtPlayer drops bullets whenever the player is directly below. Landmine triggers lower
 * health, and Dead plays the explosion and returns the object to SmartPool. The state string is
 * shared by the coroutines and Update and decides what runs each frame.
 */
using UnityEngine;
using System.Collections;
    
[System.Serializable]
public class cube_enemy : MonoBehaviour {
	
	public float bulletSpeed = -20;
	public Vector3 speed = new Vector3(0.5f,0.5f,0);
	public string state;
	
	public int myDir = 1;
	
	public int startHealth =3;
	public int health =3;
	
	Vector3 movement;
	bool foundPosition= false;
	
	RaycastHit hitInfo;
	
	/// <summary>
	/// Runs once per spawn: collider and health are reset here because pooled instances come back
	/// with values from their last use. ChooseStartPos runs alongside and may keep moving the cube
	/// while this loop also moves it.
	/// </summary>
	public virtual IEnumerator EnterScreen(){
		state = "entering"; 
		collider.enabled = true;
		health = startHealth;
		foundPosition = false;
		StartCoroutine(ChooseStartPos());
		// Each frame moves only by speed.y. Either branch ends the loop, so entry stops on the
		// first frame localPosition.y is at least -.05.
		while(foundPosition == false) {
			movement = speed * Time.deltaTime;
			movement.x = 0;
			transform.Translate(movement);
			
			if(transform.localPosition.y>=.19f && Random.value<=.95f) {
				foundPosition = true;
				state = "fighting";
				StartCoroutine(FireAtPlayer(.5f));
			}
			else if(transform.localPosition.y>=-.05f) {
				foundPosition = true;
				state = "fighting";
				StartCoroutine(FireAtPlayer(.5f));
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Only acts while fighting. It clears the rigidbody's vertical velocity so physics can't push
	/// the cube up or down.
	/// </summary>
	public virtual void Update () {
		if(state == "fighting") {
			var velocity = rigidbody.velocity;
			velocity.y= 0;
			rigidbody.velocity = velocity;
			
			// Tests the position after the last frame's step against the bounds -.42 and .29, so
			// the cube turns before crossing them.
			if(transform.localPosition.x +movement.x>.29f || transform.localPosition.x +movement.x <-.42f) {
				myDir*=-1;
			}
			
			// On touching another baddie within .01, both turn around: this one flips and steps
			// back at once, and the other is told through ChangeDir.
			if(rigidbody.SweepTest(new Vector3(myDir,0,0),out hitInfo,.01f) && hitInfo.collider.tag=="baddie") {
				myDir*=-1;
				movement.x = speed.x * Time.deltaTime * myDir;
				transform.Translate(movement.x,0,0);
				hitInfo.transform.gameObject.SendMessage("ChangeDir");
			}
			
			movement.x = speed.x * Time.deltaTime * myDir;
			transform.Translate(movement.x,0,0);
		}
	}
	
	/// <summary>
	/// Runs as a coroutine so the hurt sprite can be held for .25 s before it changes back.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter (Collider col) {
		if(col.tag=="landmine") {
			((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("squareHurt");
			SmartPool.Despawn(col.gameObject);
			health -=1;
			AngryCubesGame.instance.SendMessage("PlaySound",4);
			if(health<=0) {
				StartCoroutine(Dead());
			} else {
				yield return new WaitForSeconds(.25f);
				((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("square2");
			}
		}
	}
	
	public virtual void ChangeDir () {
		
		myDir *=-1;
	}

	
	
	/// <summary>
	/// Keeps trying random x values at y .26 each frame until checkInFront stops reporting a baddie
	/// below (a result other than 1).
	/// </summary>
	public virtual IEnumerator ChooseStartPos() {
		var find = 1;
		while(find==1) {
			transform.localPosition = new Vector3(Random.Range(-.34f,.24f),.26f,0);
			find = checkInFront();
			yield return null;
		}
	}

	/// <summary>
	/// When the player is below, it fires and then waits d seconds plus one frame. Otherwise it
	/// checks again the next frame. It stops once state leaves "fighting".
	/// </summary>
	public virtual IEnumerator FireAtPlayer(float d) {
		while(state == "fighting") {
			if (checkInFront() ==2) {
				FireBullet();
				yield return new WaitForSeconds(d);
			}
			yield return null;
		}
	
	}
	
	/// <summary>
	/// Casts a ray 1 unit straight down. The first hit in the array whose tag is "baddie" or
	/// "Player" decides the result: 1, 2, or 0 if neither.
	/// </summary>
	public virtual int checkInFront() {
		var front = Physics.RaycastAll (transform.position, new Vector3(0,-1,0), 1);
		var e = front.GetEnumerator();
		while (e.MoveNext()) {
			var hit = (RaycastHit)e.Current;
			if (hit.collider.tag=="baddie") {return 1;}
			if (hit.collider.tag=="Player") {return 2;}
		}
		return 0;
	}
	
	public virtual void FireBullet() {
		AngryCubesGame.instance.SendMessage("PlaySound",3);
		var bullet = SmartPool.Spawn("bullet");
		((tk2dSprite)bullet.GetComponent(typeof(tk2dSprite))).SetSprite("bullet2");
		// The bullet is pooled, so its sprite, tag, position and velocity are all set again on
		// every shot.
		bullet.tag = "baddie";
		bullet.transform.localPosition = transform.localPosition;
		var bulletPos = bullet.transform.localPosition;
		bulletPos.y = bulletPos.y-.025f;
		bulletPos.z = -.25f;
		bullet.transform.localPosition = bulletPos;
		bullet.rigidbody.velocity = new Vector3 (0,bulletSpeed,0);
	}
	
	/// <summary>
	/// The collider is turned off first so no more triggers arrive during the .35 s explosion.
	/// </summary>
	public virtual IEnumerator Dead() {
		((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("square2");
		collider.enabled=false;
		var explosion = SmartPool.Spawn("cubesExplosion");
		AngryCubesGame.instance.SendMessage("PlaySound",6);
		explosion.transform.localPosition = transform.localPosition;
		((tk2dAnimatedSprite)explosion.GetComponent(typeof(tk2dAnimatedSprite))).Play("pinkExplosion");
		renderer.enabled = false;
		yield return new WaitForSeconds(.35f);
		// The renderer is turned back on before despawning, so the pooled object is visible when
		// it is reused.
		renderer.enabled = true;
		AngryCubesGame.instance.SendMessage("EnemyDead");
		SmartPool.Despawn(explosion);
		SmartPool.Despawn(gameObject);
	}
	
}
