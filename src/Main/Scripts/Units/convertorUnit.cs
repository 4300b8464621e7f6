/*
 * A chicken entering this idle unit is moved to its centre and stilled while a spin animation
 * plays. After delay seconds the chicken is unspawned, and a landmine is requested from the baddie
 * manager just below the unit.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class convertorUnit : BaseUnit {
	
	public float delay = 5f;
	public bool spinning = false;
	public tk2dAnimatedSprite anim;
	
	protected GameObject curChicken;
	
	//------------------
	
	public override void GameStarted () {
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		collider.enabled = false;
	}
	public override void OnTriggerEnter (Collider other) {
		// The spinning flag admits one chicken at a time, and others entering meanwhile are
		// ignored.
		if (other.tag == "chicken" && !spinning) {
			anim.Play("spin");
			other.transform.position = transform.position;
			other.gameObject.SendMessage("ChangeState","still");
			spinning = true;
			curChicken = other.gameObject;
			StartCoroutine(StartDelay());
		}
	}
	public virtual IEnumerator StartDelay () {
		yield return new WaitForSeconds(delay);
		StartCoroutine(StopSpinning());
	}
	public virtual IEnumerator StopSpinning () {
		anim.Stop(); anim.SetSprite("directionChangerFront01");
		curChicken.SendMessage("UnSpawn");
		Vector3 minePos = transform.position;
		minePos.y = minePos.y - 0.2f;
		baddieManagerScript.instance.SendMessage("SpawnLandmine", minePos);
		yield return new WaitForSeconds(0.5f);
		// Half a second passes before the unit accepts another chicken.
		spinning = false;
	}
}
