/*
 * A pooled enemy whose behaviour is a string state machine run in Update. In "walk" it raycasts
 * for ground, flips the sprite when the pending direction differs, spins the wheel and sets
 * horizontal velocity. "spring" and "ragdoll" wait on velocity conditions before returning to
 * "walk", and "still" only accumulates time. Collisions and trigger calls write newDir, which only
 * the walk branch copies into myDir. Peck, RaptorBite and FlipUpsideDown go through BounceBack,
 * while Eaten and Explode end in UnSpawn, which resets fields and hands the object back to
 * SmartPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Wrecker:MonoBehaviour{

	//basic offyfeet variables
	public string color = "white";
	public string state = "walk";
	public float speed = 0.22f;
	public float edgeBreakSpeed = 0.35f;
	public float rotationSpeed = 15.0f;
	public float agression = 0.5f;
	public float peckDamage = 1f;
	public float flipYOffset = 1.6f;
	public AudioClip peckSound;
	public AudioClip eatenSound;
	public AudioClip runAwaySound;
	public AudioClip flyAwaySound;
	public Vector3 bounceForce = new Vector3(150f, 50f, 0f);
	/// <summary>
	/// Captured in Start so UnSpawn can restore speed before the pooled object is reused.
	/// </summary>
	float originalSpeed;
	/// <summary>
	/// Pending direction; applied to myDir on the next walk frame, so turns wait while in any other
	/// state.
	/// </summary>
	int newDir = -1;
	public int myDir = -1;
	public bool onGround;
	bool still;
	bool pecking;
	GameObject peckTarget;
	bool flee = false;
	/// <summary>
	/// Advanced only by the still case of Update and reset by BounceBack, so it reaches 0.9 only if
	/// the object stayed still and unpaused for most of BounceBack's one-second wait.
	/// </summary>
	float bounceBackCounter;
	float velRayCorrection;

	//references
	public tk2dSprite sprite;
	public GameObject wheelSprite;
	public tk2dSpriteAnimator anim;

	void Start () {
		originalSpeed = speed;
	}
	
	void Update () {
		if(!gameManager.gamePaused){
			switch (state){
				case "walk":	//walking mode
					// Lengthens the ground ray with vertical speed: at velocity.y of -4, the
					// correction is 4 * 0.16 / 4 = 0.16, so the ray reaches 0.41.
					velRayCorrection = Mathf.Abs(rigidbody.velocity.y * 0.16f / 4);
					// The mask sums two single-layer bits, so the ray counts hits on either layer
					// as ground.
					if(Physics.Raycast(transform.position + new Vector3(0f, 0f,0f),-Vector3.up,0.25f + velRayCorrection, 131072 + 1024)){
						onGround = true;
					}else{
						onGround = false;
					}
					if(!anim.IsPlaying(color + "ChickenRun")){
						anim.Play(color + "ChickenRun");
						// Both branches turn the wheel by myDir * rotationSpeed * deltaTime
						// degrees, e.g. -1 * 15 * 0.02 = -0.3 at 50 fps; the first also restarts
						// the run animation.
						wheelSprite.transform.localEulerAngles = new Vector3(wheelSprite.transform.localEulerAngles.x, wheelSprite.transform.localEulerAngles.y, wheelSprite.transform.localEulerAngles.z + (myDir * rotationSpeed * Time.deltaTime));
					}else{
						wheelSprite.transform.localEulerAngles = new Vector3(wheelSprite.transform.localEulerAngles.x, wheelSprite.transform.localEulerAngles.y, wheelSprite.transform.localEulerAngles.z + (myDir * rotationSpeed * Time.deltaTime));
					}
					//flip sprite and change dir
					if(newDir == 1 && myDir == -1){
						sprite.SendMessage("FlipXNow");
					}
					if(newDir == -1 && myDir == 1){
						sprite.SendMessage("FlipXNow");
					}
					myDir = newDir;
					if(onGround){	//on ground so move normal
						Vector3 walkVelocity = rigidbody.velocity;
						walkVelocity.x = myDir * speed;
						rigidbody.velocity = walkVelocity;
					}else{	//edge break speed so it's a little more lenient
						Vector3 edgeVelocity = rigidbody.velocity;
						edgeVelocity.x = myDir * edgeBreakSpeed;
						rigidbody.velocity = edgeVelocity;
					}
					//terminal velocity
					if(rigidbody.velocity.y < -2.75f){
						Vector3 fallVelocity = rigidbody.velocity;
						fallVelocity.y = -2.75f;
						rigidbody.velocity = fallVelocity;
					}
				break;
				case "peck":
				break;
				case "upsideDown":
				break;
				case "flee":
				break;
				case "still":
					bounceBackCounter += Time.deltaTime;
				break;
				case "spring":
					// Waits until upward speed drops under 0.3, near the top of the arc; onGround
					// is cleared so edgeBreakSpeed applies until the ray finds ground.
					if(rigidbody.velocity.y < 0.3f){
						gameObject.layer = 9;
						onGround = false;
						state = "walk";
					}
				break;
				case "ragdoll":		//ragdoll
					// The layer guards avoid reassigning the same layer every frame.
					if(rigidbody.velocity.y > 0.3f && gameObject.layer != 20){
						gameObject.layer = 20;
					}else if(rigidbody.velocity.y < 0.3f && gameObject.layer != 9){
						Debug.Log("coming out of ragdoll");
						gameObject.layer = 9;
					}
					// Ragdoll ends once horizontal speed is below walk speed and vertical speed is
					// near zero, or when physics puts the body to sleep.
					if(Mathf.Abs(rigidbody.velocity.x) < speed){
						if(Mathf.Abs(rigidbody.velocity.y) < 0.3f){
							state = "walk";
							Debug.Log("moving to slow so I am going back to walk state");
						}
					}
					if(rigidbody.IsSleeping()){
						state = "walk";
						Debug.Log("rigidbody is asleep so going back to walk state");
					}
				break;
			}
		}
	}

	public void OnCollisionEnter (Collision col) {
		if(col.collider.tag == "level"){
			Ray ray = new Ray();
			float heightOffset;
			RaycastHit rayHit = new RaycastHit();
			foreach (ContactPoint contact in col.contacts) {
				// Only steep contacts count as walls; rays toward myDir from heights 0.01, 0.05,
				// 0.09 and 0.13 must then hit this collider within 0.2, so floor contacts do not
				// turn it around.
				if(Mathf.Abs(contact.normal.x) > 0.6f){
					for (heightOffset = 0.01f; heightOffset < 0.15f; heightOffset += 0.04f) {
						ray.origin = transform.position;
						ray.origin = new Vector3(ray.origin.x, ray.origin.y + heightOffset, ray.origin.z);
						ray.direction = new Vector3(myDir, 0.0f, 0.0f);
						rayHit = new RaycastHit();
						if (col.collider.Raycast(ray, out rayHit, 0.2f)) {
							HitAWall();
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A plain method called by other code, not Unity's trigger callback; agression is the chance
	/// per entry of pecking, e.g. 0.5 means half the time.
	/// </summary>
	public void TriggerEnter (Collider other) {
		switch(other.tag){
			case "raptor":
				
				break;
			case "forceField":	//hit wall so change direction
				HitAWall();
				break;
			case "rob":
				break;
			case "peckTarget":	//something you can peck
				peckTarget = other.gameObject;
				if(Random.value < agression && !gameManager.gamePaused){
					Peck();
				}
				break;
			case "randomDirectionTrigger":	//pick a random direction going forward
				newDir = RandomDirection();
				break;
			case "stomp":
				
				break;
			case "venom":
				break;
		}
	}

	/// <summary>
	/// Resets what Eaten, Explode and RobIsDone changed, so a reused instance starts walking with
	/// gravity and collisions on.
	/// </summary>
	public void UnSpawn () {	//deactivate
		state = "walk";
		anim.Play(color + "ChickenRun");
		still = false;
		flee = false;
		rigidbody.detectCollisions = true;
		rigidbody.useGravity = true;
		speed = originalSpeed;
		rigidbody.velocity = Vector3.zero;
		
		takeABreakController.instance.SendMessage("EnemyDead",SendMessageOptions.DontRequireReceiver);
		baddieManagerScript.instance.RemoveEnemy(transform);
		SmartPool.Despawn(gameObject);
	}

	public void ChangeState (string newState) {	//change state
		state = newState;
	}

	public void SpringUp () {	//get springed
		state = "spring";
		Vector3 springVelocity = rigidbody.velocity;
		springVelocity.x = 0;
		rigidbody.velocity = springVelocity;
	}

	public void HitAWall () {	//hit a wall
		state = "walk";
		rigidbody.useGravity = true;
		// Any myDir other than 1 results in newDir 1.
		if(myDir == 1){
			newDir = -1;
		}else{
			newDir = 1;
		}
	}

	public void ChangeDirection () {	//change direction
		newDir = RandomDirection();
	}

	public int RandomDirection () {	//return a random direction
		return Random.value<0.5f?-1	:	1;
	}

	public void TurnAround () {	//send turn around message
		newDir = myDir * -1;
	}

	public void Eaten () {	//you're dead!
		state = "dead";
		anim.Play("chickenPoof");
		// The callback replaces any earlier completion delegate, and UnSpawn runs when the poof
		// finishes.
		anim.AnimationCompleted = (animator, clip) => UnSpawn();
		still = true;
	}

	public void RaptorBite () {
		StartCoroutine(BounceBack());
	}

	public void Explode () {
		control.instance.SendMessage("ComboCount");
		audio.PlayOneShot(eatenSound,1.0f);
		
		baddieManagerScript.instance.SpawnExplosion(transform.position);
		state = "dead";
		still = true;
		control.instance.SendMessage("Ate",5);
		UnSpawn();
	}

	public void Peck () {
		state = "peck";
		audio.PlayOneShot(peckSound,1.0f);
		
		still = true;
		rigidbody.velocity = Vector3.zero;
		StartCoroutine(BounceBack());
		peckTarget.SendMessageUpwards("Damage",peckDamage,SendMessageOptions.DontRequireReceiver);
	}

	public void FlipUpsideDown () {
		StartCoroutine(BounceBack());
	}

	public void RobIsDone () {
		state = "flee";
		flee = true;
		anim.Play(color + "ChickenFly");
		// With collisions and gravity off, the force carries it away; the integer Range gives x
		// from 50 to 99, times myDir.
		rigidbody.detectCollisions = false;
		rigidbody.useGravity = false;
		rigidbody.AddForce(new Vector3(Random.Range(50,100)*myDir,50,0));
	}

	IEnumerator BounceBack () {
		// The push follows control.instance.myDir, not this object's own direction.
		rigidbody.AddForce(bounceForce.x * control.instance.myDir, bounceForce.y, 0);
		
		bounceBackCounter = 0;
		state = "still";
		yield return new WaitForSeconds(1f);
		if(bounceBackCounter >= 0.9f){
			state = "walk";
		}
	}
}
