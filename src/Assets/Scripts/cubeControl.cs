/*
 * Moves the player cube with the input axes inside a fixed box, fires pooled bullets in timed
 * bursts while Space is held, and handles hits from enemies. Update reads input each frame and
 * drives FireBullet through the shared bulletCount and bulletTimer fields. OnTriggerEnter lowers
 * health, updates the hearts display and starts Die when health runs out. Die plays an explosion,
 * reports the death to the game singleton and deactivates the player.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cubeControl : MonoBehaviour {
	public int health = 4;
	public float movementScale = 1f;
	public float bulletSpeed = 10f;
	public hearts healthHearts;

	Vector3 movement;
	bool firing;
	int bulletCount;
	float bulletTimer;

	public void Update ()
	{
		movement = new Vector3 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical"), 0);
		movement *= movementScale;
		// Scaling by frame time makes the speed per second; for example axis 1, scale 1 at 60 fps
		// moves about 0.0167 units per frame.
		movement *= Time.deltaTime;
		//borders are hardcoded
		if (this.transform.localPosition.x >= 0.29f) {
			// Only movement that pushes further out is dropped, so the cube can still slide along
			// an edge and may pass it by up to one frame's step.
			if (movement.x > 0) {
				movement.x = 0;
			}
		}

		if (this.transform.localPosition.x <= -0.42f) {
			if (movement.x < 0) {
				movement.x = 0;
			}
		}

		if (this.transform.localPosition.y >= 0.22f) {
			if (movement.y > 0) {
				movement.y = 0;
			}
		}

		if (this.transform.localPosition.y <= -0.24f) {
			if (movement.y < 0) {
				movement.y = 0;
			}
		}

		this.transform.Translate (movement);

		if (Input.GetKey (KeyCode.Space)) {
			firing = true;
		} else {
			firing = false;
			// Releasing Space resets the burst, so the next press fires at once.
			bulletCount = 0;
			bulletTimer = 0;
		}

		if (firing == true) {
			//fire a bullet every .33 seconds / bullet count of 3 - then pause for a second
			if (bulletCount < 3) {
				// A zero timer marks the start of a burst. The reset below is followed by adding
				// this frame's time, so the timer is not zero on the next frame. Shots come at 0,
				// 0.33 and 0.66 s, then count is 3 and the else branch waits about a second before
				// starting a new burst.
				if (bulletTimer == 0) {
					FireBullet ();
				}
				if (bulletTimer >= 0.33f) {
					FireBullet ();
					bulletTimer = 0;
				}
				bulletTimer += Time.deltaTime;
			} else {
				if (bulletTimer >= 1) {
					bulletCount = 0;
					bulletTimer = 0;
				} else {
					bulletTimer += Time.deltaTime;
				}
			}
		}
	}

	public IEnumerator OnTriggerEnter (Collider col)
	{	
		if (col.tag == "baddie" && health > 0) {
			Debug.Log ("ive been hit");

			((tk2dSprite)this.gameObject.GetComponent (typeof(tk2dSprite))).SetSprite ("playerHurt");
			// The enemy goes back to the pool; the health > 0 check ignores hits once the player
			// is dead.
			SmartPool.Despawn (col.gameObject);
			health--;
			//update health 
			healthHearts.SendMessage ("RemoveHealth");
			AngryCubesGame.instance.SendMessage ("PlaySound", 5);
			if (health<= 0) {
				StartCoroutine (Die ());
			} 
			yield return new WaitForSeconds (0.5f);
			((tk2dSprite)this.gameObject.GetComponent (typeof(tk2dSprite))).SetSprite ("square1");
		}
	}

	public void FireBullet ()
	{	
		bulletCount++;
		GameObject b = SmartPool.Spawn ("bullet");
		AngryCubesGame.instance.SendMessage ("PlaySound", 2);
		((tk2dSprite)b.GetComponent (typeof(tk2dSprite))).SetSprite ("bullet1");
		b.tag = "landmine";
		b.transform.localPosition = this.transform.localPosition;
		// The bullet starts 0.025 above the player at z -0.25, then travels straight up at
		// bulletSpeed.
		float tmp = b.transform.localPosition.y + .025f;
		Vector3 myp = b.transform.localPosition;
		myp.y = tmp; b.transform.localPosition = myp;
		tmp = -0.25f;
		myp = b.transform.localPosition;
		myp.z = tmp; b.transform.localPosition = myp;
		b.rigidbody.velocity = new Vector3 (0, bulletSpeed, 0);
	}

	public IEnumerator Die ()
	{	
		Debug.Log ("I am dead");
		GameObject e = SmartPool.Spawn ("cubesExplosion");
		AngryCubesGame.instance.SendMessage ("PlaySound", 6);
		e.transform.localPosition = this.transform.localPosition;
		((tk2dAnimatedSprite)e.GetComponent (typeof(tk2dAnimatedSprite))).Play ("blueExplosion");

		yield return new WaitForSeconds (.35f);
		// The explosion is returned to the pool after 0.35 s, before the game is told and the
		// player deactivated.
		SmartPool.Despawn (e);
		AngryCubesGame.instance.SendMessage ("PlayerDead");
		this.gameObject.SetActive (false);
	}
}
