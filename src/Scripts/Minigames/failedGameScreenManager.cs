/*
 * Plays a fake game launch: enabling it resets the screen and stops music, the logo appears after
 * half a second, LogoDone swaps to the menu and its music, and Crash shows the BSOD.
 */
using UnityEngine;
using System.Collections;

public class failedGameScreenManager : MonoBehaviour {
	
	public GameObject logo;
	public GameObject gameMenu;
	public AudioClip gameMusic;
	public GameObject BSOD;
	
	// Use this for initialization
	public void OnEnable () {
		// Everything is hidden first, so each re-enable restarts the sequence from the beginning.
		logo.SetActive(false);
		gameMenu.SetActive(false);
		BSOD.SetActive(false);
		musicManager.instance.StopMusic();
		StartCoroutine(StartLogo());
	}
	
	public IEnumerator StartLogo(){
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		logo.SetActive(true);
	}	
	
	public void LogoDone(){
		logo.SetActive(false);
		gameMenu.SetActive(true);
		audio.clip = (gameMusic);
		audio.Play();
	}
	
	public void Crash(){
		audio.Stop ();
		gameMenu.SetActive(false);
		BSOD.SetActive(true);
	}
	
	public void BSODDone(){
		dialogueManager.instance.LaptopScreenDone();
	}
}
