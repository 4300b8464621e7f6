/*
 * Shows a mock crash screen: each enable fills the main text with a fixed message plus errorText,
 * then a coroutine spells out a countdown before sending BSODDone to the parent.
 */
using UnityEngine;
using System.Collections;

public class bsod : MonoBehaviour {
	
	private string bsodText;
	public string errorText;
	public TextMesh mainText;
	public TextMesh countdownText;
	
	// Use this for initialization
	void Awake () {
		// Set in Awake, which runs before this object's first OnEnable, so the message is ready
		// for it.
		bsodText = "Wowzers did you ever screw something up.\nIf you were attempting to make\nTHE BEST GAME EVER\nyou definitely did NOT.\nAll work will be lost and \nthe system will reboot.\nError : ";
	}
	
	public void OnEnable(){
		mainText.text = bsodText + errorText;
		countdownText.text = string.Empty;
		// Each re-enable starts a fresh countdown, and deactivating the object stops a running
		// one.
		StartCoroutine(Countdown());
	}
	
	public IEnumerator Countdown(){
		countdownText.text = "3";
		// There are eleven 0.25-second waits, about 2.75 seconds in all, and the text grows to
		// "3...2...1...".
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += "2";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += "1";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.25f));
		countdownText.text += ".";
		CountdownDone();
	}
	
	public void CountdownDone(){
		// SendMessage reaches BSODDone handlers on the parent's object and logs an error if none
		// exists.
		transform.parent.SendMessage("BSODDone");
	}
}
