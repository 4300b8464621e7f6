/*
 * Plays the raptor's sound effects on one AudioSource. Walk is set as the source's looping clip,
 * while the others use PlayOneShot, which plays over it without replacing the clip.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class raptorSounds : MonoBehaviour {

	public AudioClip walk;
	public AudioClip bite, swallow, jump, jumpDown, landing, layingEgg, eggCrack, nanobots, swish, hurtHit;

	/// <summary>
	/// Replaces the source clip and loops it until StopSounds or another Play call.
	/// </summary>
	public void PlayWalk () {
		audio.loop = true;
		audio.clip = walk;
		audio.volume = 1f;
		audio.Play ();
	}

	public void PlayBite () {
		audio.PlayOneShot(bite,1f);
	}

	public void PlaySwallow () {
		audio.PlayOneShot(swallow,1f);	
	}
	
	public void PlayJump () {
		// Jump sounds play at 0.1, much quieter than most effects.
		audio.PlayOneShot(jump,0.1f);
	}

	public void PlayJumpDown () {
		audio.PlayOneShot(jumpDown,0.1f);
	}
	
	public void PlayLanding () {
		audio.PlayOneShot(landing,1f);
	}
	
	public void PlayLayingEgg () {
		audio.PlayOneShot(layingEgg,0.5f);
	}

	/// <summary>
	/// An iterator, so calling it directly does nothing; it must be run with StartCoroutine to wait
	/// the delay and then play.
	/// </summary>
	public IEnumerator PlayEggCrack (float delay) {
		yield return new WaitForSeconds(delay);
		audio.PlayOneShot(eggCrack,1f);
	}
	
	public void PlayNanobots () {
		audio.PlayOneShot(nanobots,1f);
	}

	public void PlaySwish() {
		audio.PlayOneShot(swish,0.5f);
	}

	public void PlayHurtHit() {
 		audio.PlayOneShot(hurtHit,1f);
	}

	public void StopSounds () {
		audio.Stop();
	}

}
