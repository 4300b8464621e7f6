/*
 * Drives a boss enemy: on enable it drops in at a random x that has no baddie below it, then
 * patrols sideways and fires a bullet from each surviving arm plus a missile while the player is
 * below it. Landmines hurt it only after the arms counter reaches zero through ArmDead; at zero
 * health it sets off a chain of explosions and tells the game it was won. The state string orders
 * the phases: "entering", then "fighting" (checked by Update and FireAtPlayer), then "dead".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bigAngryController : MonoBehaviour {
	public float bulletSpeed = -20f;
	public Vector3 speed = new Vector3(0.5f, 0.5f, 0);
	public string state;
	public int myDir = 1;
	public int health = 3;
	public Vector3 missleOffset;
	public GameObject leftArm;
	public GameObject rightArm;
	public Transform leftPoint;
	public Transform rightPoint;
	public int arms = 2;
	public bool vaulnerable;
	public Vector2 armsAlive = new Vector2 (1, 1);

	Vector3 movement;
	bool foundPosition = false;
	RaycastHit hitInfo;

	void  OnEnable ()
	{
		StartCoroutine (EnterScreen ());
		AngryCubesGame.instance.SendMessage ("PlaySound", 8);
	}

	public IEnumerator EnterScreen ()
	{	
		state = "entering";
		foundPosition = false;
		// ChooseStartPos runs alongside the descent and resets y to 0.26 on every frame it
		// re-rolls x, so the descent restarts until a clear spot is found.
		StartCoroutine (ChooseStartPos ());

		while (foundPosition == false) {
			Debug.Log ("in the enter while loop");
			movement = speed * Time.deltaTime;
			// Only the vertical part is applied, so x stays where ChooseStartPos put it.
			movement.x = 0;
			transform.Translate (movement);

			if (transform.localPosition.y < 0.15f) {
				foundPosition = true;
				state = "fighting";
				StartCoroutine (FireAtPlayer (.5f));
			}

			yield return null;
		}
	}

	public void Update ()
	{
		if (state == "fighting") {

			// Last frame's movement.x acts as a lookahead, so direction flips just before leaving
			// the -0.42 to 0.29 band.
			if (transform.localPosition.x + movement.x > 0.29f || transform.localPosition.x + movement.x < -0.42f) {
				myDir *= -1;
			}

			//using ray in the moving direction to check if I can move in that direction / check if there is someone in front and reverse
			if (rigidbody.SweepTest (new Vector3 (myDir, 0, 0), out hitInfo, 0.01f)) {
				// Both baddies reverse: this one steps back at once and the other gets ChangeDir;
				// the move below still runs, so it moves twice this frame.
				if (hitInfo.collider.tag == "baddie") {
					myDir *= -1;
					movement.x = speed.x * Time.deltaTime * myDir;
					transform.Translate (movement.x, 0, 0);
					hitInfo.transform.gameObject.SendMessage ("ChangeDir");
				}
			}

			movement.x = speed.x * Time.deltaTime * myDir;
			transform.Translate (movement.x, 0, 0);
		}
	}

	public void OnTriggerEnter (Collider col)
	{
		// While not vulnerable, mines pass through with no effect and are not despawned.
		if (vaulnerable == false) {
			//do nothing
		} else {
			if (col.tag == "landmine") {
				SmartPool.Despawn (col.gameObject);
				AngryCubesGame.instance.SendMessage ("PlaySound", 4);
				health--;
				// With health starting at 3, the third mine hit starts Dead.
				if (health == 0) {
			
					StartCoroutine (Dead ());
				}
			}
		}
	}

	public void ChangeDir ()
	{
		myDir *= -1;
	}

	public IEnumerator ChooseStartPos ()
	{	
		int find = 1;

		// 1 means a baddie is below, so only that result re-rolls; 0 or 2 accepts the spot.
		while (find == 1) {
			transform.localPosition = new Vector3 (Random.Range (-0.34f, 0.24f), 0.26f, 0);
			find = checkInFront ();
			yield return null;
		}
	}

	public IEnumerator FireAtPlayer (float d)
	{
		while (state == "fighting") {
			// When the player is not below, the loop only waits one frame and checks again.
			if (checkInFront () == 2) {
				Debug.Log ("player in front");
				//if not dead shoot bullets left and right; 
				if (armsAlive.x == 1) {
					FireBullet (leftPoint);
				}
			
				if (armsAlive.y == 1) {
					FireBullet (rightPoint);
				}
			
				FireMissle ();
				yield return new WaitForSeconds (d);
			}
			yield return null;
		}
	}

	public int checkInFront ()
	{	
		// Looks down 1 unit; the first baddie or Player hit in array order decides: 1 baddie, 2
		// player, 0 neither.
		RaycastHit[] hits = Physics.RaycastAll (this.transform.position, new Vector3 (0, -1, 0), 1f);
		foreach (RaycastHit h in hits) {
			if (h.collider.tag == "baddie") {
				return 1;
			} else if (h.collider.tag == "Player") {
				return 2;
			}
		}
		return 0;
	}

	public void FireMissle ()
	{	
		GameObject b = SmartPool.Spawn ("missle");
		AngryCubesGame.instance.SendMessage ("PlaySound", 7);
		b.transform.localPosition = transform.localPosition + missleOffset;
		b.SendMessage ("Fire");
	}

	public void FireBullet (Transform t)
	{	
		GameObject b = SmartPool.Spawn ("bullet");
		AngryCubesGame.instance.SendMessage ("PlaySound", 3);
		((tk2dSprite)b.GetComponent (typeof(tk2dSprite))).SetSprite ("bullet2");
		b.tag = "baddie";
		b.transform.position = t.position;
		// The bullet starts 0.025 below the arm point, at local z -0.25.
		float tmp = b.transform.localPosition.y - .025f;
		Vector3 myp = b.transform.localPosition;
		myp.y = tmp; b.transform.localPosition = myp;
		tmp = -0.25f;
		myp = b.transform.localPosition;
		myp.z = tmp; b.transform.localPosition = myp;
		b.rigidbody.velocity = new Vector3 (0, bulletSpeed, 0);
	}

	public IEnumerator Dead ()
	{	
		Debug.Log ("Dead");
		// Only the renderer is hidden, so coroutines keep running; "dead" stops movement and the
		// firing loop.
		this.renderer.enabled = false;
		state = "dead";

		//spawn a bunch of explosions around in random places
		int numOfEx = 10;
		int exp = 0;
		// Ten explosions 0.1 s apart, so gameWon is sent about 1 s after death.
		while (exp < numOfEx) {
			exp++;
			GameObject a = SmartPool.Spawn ("cubesExplosion");
			AngryCubesGame.instance.SendMessage ("PlaySound", 9);
			a.transform.localPosition = this.transform.localPosition;
			a.transform.localPosition = a.transform.localPosition + new Vector3 (Random.Range (-0.1f, 0.1f), Random.Range (-0.1f, 0.1f), 0);
			((tk2dAnimatedSprite)a.GetComponent (typeof(tk2dAnimatedSprite))).Play ("pinkExplosion");
			StartCoroutine (DespawnExp (a));	
			yield return new WaitForSeconds (.1f);
		}

		AngryCubesGame.instance.SendMessage ("gameWon");
	}

	public IEnumerator DespawnExp (GameObject e)
	{
		yield return new WaitForSeconds (.35f);
		SmartPool.Despawn (e);
	}

	public void ArmDead (string arm)
	{
		arms -= 1;
		// arms starts at 2, so two calls make it vulnerable; names other than "left" or "right"
		// still lower the count.
		if (arms == 0) {
			vaulnerable = true;
		}

		if (arm == "left") {
			armsAlive.x = 0;
		}
	
		if (arm == "right") {
			armsAlive.y = 0;
		}
	}
}
