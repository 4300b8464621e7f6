/*
 * Launches the raptor after three charge steps. Each step needs the grounded, non-trigger raptor
 * to stay in the trigger for five OnTriggerStay calls. After a step, raptorOn blocks more counting
 * until CheckRaptorOn decides the raptor has left.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bouncerUnit : MonoBehaviour {
	
	public AudioClip charge01Sound;
	public AudioClip charge02Sound;
	public AudioClip bounceSound;
	public tk2dSprite bow;
	public Transform platform;
	private bool raptorOn;
	private int chargeLevel;
	private GameObject raptor;
	private int raptorOnPlatformCount;
	
	//---------------------------
	
	public void Explode () {
		Debug.Log("bouncer is exploded");
		GameObject obj = null;
		// Five scrap pieces are spawned from SmartPool at the bouncer, each with a random upward
		// force and spin.
		for (int i = 0; i < 5; i++) {
	        obj = SmartPool.Spawn("scrap");
	        obj.transform.position = transform.position;
	        obj.rigidbody.AddForce(new Vector3(Random.Range(-50,50), Random.Range(150,250), 0));
        	obj.rigidbody.AddRelativeTorque(new Vector3(0,0,Random.Range(-180,180)));
        }
        gameObject.SetActive(false);
	}
	public void OnTriggerStay (Collider col) {
		if (raptor == null)	raptor = control.instance.gameObject;
		if (!raptorOn && col.tag == "raptor" && !col.isTrigger && control.instance.onGround) {
			raptorOnPlatformCount++;
			// Five stay callbacks make one charge step, so a full launch takes three separate
			// landings on the platform.
			if (raptorOnPlatformCount >= 5) {
				Debug.Log(col.transform.name);
				raptorOnPlatformCount = 0;
				raptorOn = true;
				Charge();
				StartCoroutine(CheckRaptorOn());
			}	
		}
	}
	/// <summary>
	/// Polls every 0.2 seconds within 0.4 of the platform. A poll that finds the raptor sets checks
	/// to 0, and it then becomes 1. So two misses in a row after a hit clear raptorOn, and three
	/// misses do if the raptor is never found.
	/// </summary>
	public IEnumerator CheckRaptorOn() {
		int checks = 0;
		Collider[] hits = null;
		int i = 0;
		while (raptorOn) {
			hits = Physics.OverlapSphere(platform.position, 0.4f);
			i = 0;
			while (i < hits.Length) {
				if (hits[i].gameObject == raptor) {
					checks = 0;
					break;
				}
				i++;				
			}
			checks++;
			if (checks >= 3) {
				raptorOn = false;
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	public void Charge () {
		switch (chargeLevel) {
		case 0 :
			chargeLevel++;
			animation.Play("bouncerCharge01");
			bow.SetSprite("bouncerBow02");
			audio.PlayOneShot(charge01Sound,1f);
			break;
		case 1 :
			chargeLevel++;
			animation.Play("bouncerCharge02");
			bow.SetSprite("bouncerBow03");
			audio.PlayOneShot(charge02Sound,1f);
			break;
		// On the third step, vertical velocity is zeroed so that the 250 upward force gives the
		// same launch whether the raptor was falling or rising.
		case 2 :
			chargeLevel = 0;
			Vector3 vel = control.instance.rigidbody.velocity; vel.y = 0; control.instance.rigidbody.velocity = vel;
			control.instance.rigidbody.AddForce(0,250,0);
			audio.PlayOneShot(bounceSound,1f);
			animation.Play("bouncerFire");
			bow.SetSprite("bouncerBow01");
			break;
		}
	}
}
