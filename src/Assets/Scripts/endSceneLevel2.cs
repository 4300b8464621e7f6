/*
 * Runs the time-travel transitions around the level's ending. EndSceneStart brings in midRob
 * behind a time-travel effect, pans the camera and starts the endSceneLevel2 dialogue;
 * EndSceneDone plays the effect again, removes midRob and forces a game win.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class endSceneLevel2 : MonoBehaviour
{
	public Transform camTarget1;

	public Transform camTarget2;

	public GameObject timeTravel;

	public GameObject midRob;

	public GameObject littleGlitch;

	public virtual System.Collections.IEnumerator EndSceneStart()
	{
		Debug.Log("EndSceneStart has been called");
		musicManager.instance.DarkMusic();
		littleGlitch.SetActive(true);
		timeTravel.SetActive(true);
		timeTravel.renderer.enabled = true;
		((tk2dSpriteAnimator)timeTravel.GetComponent(typeof(tk2dSpriteAnimator))).Play();
		StartCoroutine_Auto(globalLight.instance.TimeTravelLights(1.8f, true));
		// Yielding the nested coroutine holds the sequence until it finishes, so midRob appears as
		// the effect ends while the light coroutine keeps running unawaited.
		yield return StartCoroutine_Auto(Wait.WaitForSecondsAndPause(0.5f));
		midRob.SetActive(true);
		timeTravel.SetActive(false);
		yield return StartCoroutine_Auto(Wait.WaitForSecondsAndPause(2));
		cameraMoves.instance.PanToTransform(camTarget1);
		dialogueManager.instance.SendMessage("DialogueEvent", "endSceneLevel2");
	}

	public virtual System.Collections.IEnumerator EndSceneDone()
	{
		timeTravel.SetActive(true);
		timeTravel.renderer.enabled = true;
		((tk2dSpriteAnimator)timeTravel.GetComponent(typeof(tk2dSpriteAnimator))).Play();
		// The same lighting call gets false here where EndSceneStart passes true.
		StartCoroutine_Auto(globalLight.instance.TimeTravelLights(1.8f, false));
		yield return StartCoroutine_Auto(Wait.WaitForSecondsAndPause(0.5f));
		midRob.SetActive(false);
		timeTravel.SetActive(false);
		yield return StartCoroutine_Auto(Wait.WaitForSecondsAndPause(1));
		gameManager.instance.SendMessage("ForceWinGame");
	}

	public virtual void Main()
	{
	}
}
