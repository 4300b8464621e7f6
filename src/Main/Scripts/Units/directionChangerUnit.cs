/*
 * Holds an arriving chicken at its centre while a spin animation plays. Arrivals alternate: one
 * chicken is reversed after a single spin, and the next keeps its direction after two spins. The
 * chicken then walks again.
 */
using UnityEngine;

[System.Serializable]
public class directionChangerUnit : MonoBehaviour {
	
	public tk2dAnimatedSprite anim;
	private bool flipDirection = true;
	private bool spinning = false;
	private GameObject curChicken;
	
	//-------------------------
	
	public void GameStarted () {
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		collider.enabled = false;		
	}
	public void OnTriggerEnter (Collider other) {
		if (other.tag == "chicken" && !spinning) {
			if (flipDirection) {
				anim.Play("spin");
				// Assigning the completion callback replaces any earlier one, so only this handler
				// runs when the clip ends.
				anim.animationCompleteDelegate = (sprite, clipId) => StopSpinning();
				other.gameObject.SendMessage("ChangeDirection");
				other.transform.position = transform.position;
				other.gameObject.SendMessage("ChangeState","still");
			} else {
				anim.Play("spin");
				anim.animationCompleteDelegate = (sprite, clipId) => PlayAgain();
				other.transform.position = transform.position;
				other.gameObject.SendMessage("ChangeState","still");
			}
			spinning = true;
			curChicken = other.gameObject;
			// Toggled for each accepted chicken, so the first arrival is reversed and the second
			// is not.
			flipDirection = !flipDirection;
		}
	}
	public void PlayAgain () {
		anim.Play("spin");
		anim.animationCompleteDelegate = (sprite, clipId) => StopSpinning();
	}
	public void StopSpinning () {
		spinning = false;
		curChicken.SendMessage("ChangeState", "walk");
	}	
}
