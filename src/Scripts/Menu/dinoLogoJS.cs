/*
 * Plays the logo's punch animation and sound, and reports LogoDone to its parent when Done is
 * called.
 */
using UnityEngine;

public class dinoLogoJS : MonoBehaviour {

	public tk2dSpriteAnimator dinoSprite;
	public AudioClip punchSound;
	
	public void PlayDinopunch(){
		dinoSprite.Play ();
		audio.PlayOneShot(punchSound);
	}
	
	public void Done(){
		transform.parent.SendMessage("LogoDone");
	}
}
