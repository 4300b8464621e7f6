/*
 * Holds the animation and sound steps for a cutscene chicken, each one public so cutscene events
 * can call it by name.
 */
using UnityEngine;
using System.Collections;

public class cutsceneChicken : MonoBehaviour
{
    public tk2dAnimatedSprite anim;
    public GameObject nanoTransition;

	public virtual void StopWalking () {
		anim.Stop();
		anim.SetSprite("chickenCrow02");
	}

	
	public virtual void NanobotSound () {
		audio.Play();
		Debug.Log("should be playing sound");
	}
	
	public virtual IEnumerator Mutate () {
	 	// Shows the armored frame, then plays the sprite object's own audio half a second later.
	 	anim.SetSprite("armorChickenRun02");
	 	yield return new WaitForSeconds(.5f);
	 	anim.gameObject.audio.Play();
	}
	
	public virtual void Unfold () {
		anim.Play("armorChickenUnfold");
		// Replaces the completion delegate so the run loop starts when the unfold ends.
		anim.animationCompleteDelegate = delegate {
			Run();
		};
	}

	
	public virtual void Run () {
		anim.Play("armorOpenRun");
	}
	
	public virtual void StartTransition () {
		nanoTransition.SetActive(true);
	}
}
