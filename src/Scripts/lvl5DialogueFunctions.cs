/*
 * Level 5 dialogue coroutines that hold dialogue by setting waitForEvent or calling
 * WaitEventToggle. They run a scripted time-travel arrival, show midRob, and wait for the raptor
 * to reach midRob's trigger before midRob leaves.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

public class lvl5DialogueFunctions : MonoBehaviour {

public GameObject midRob;
public GameObject midRobTrigger;
public GameObject glitch;

	/// <summary>
	/// The wait flag is cleared after a fixed 2 seconds, whatever the lights coroutine started
	/// alongside is doing.
	/// </summary>
	public virtual IEnumerator FrancisDidntTravel () {
		dialogueManager.instance.waitForEvent = true;
		glitch.SetActive(true);
		StartCoroutine(globalLight.instance.TimeTravelLights(1.8f,true));
		control.instance.gameObject.SetActive(true);
		control.instance.timeTravelIn = true;
		control.instance.timeTravel.SetActive(true);
		yield return new WaitForSeconds(2);
		dialogueManager.instance.waitForEvent = false;
	}

	public virtual IEnumerator MidRobAppear () {
		dialogueManager.instance.waitForEvent = true;
		midRob.SetActive(true);
		yield return new WaitForSeconds(1);
		dialogueManager.instance.waitForEvent = false;

	}
	
	
	public virtual IEnumerator MidRobWaitForRaptor () {
		midRobTrigger.SetActive(true);
		dialogueManager.instance.WaitEventToggle();
		// Polls midRob's raptorInTrigger every 0.2 seconds; WaitEventToggle is called once before
		// and once after.
		while(!midRob.GetComponent<midRobControl>().raptorInTrigger){yield return new WaitForSeconds(0.2f);}
		Debug.Log("raptor is at the trigger time to get outta here!");
		midRob.SendMessage("TimeTravelOut");
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
		dialogueManager.instance.WaitEventToggle();
	}
	
 

}
