/*
 * Level 6 cutscene coroutines that open and close a robot door, move midRob along z, pan the
 * camera, fade to a loss and wait for the raptor at a trigger. Three of them, RobEnterRobot,
 * CameraPanToMidRob and MidRobWaitForRaptor, bracket their steps between two WaitEventToggle calls
 * so the dialogue waits while they run. RobExitRobot and EndLoseState leave the flag alone.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

public class lvl6DialogueFunctions : MonoBehaviour {

public GameObject robotDoor;
public GameObject midRob;
public GameObject midRobTrigger;

	public virtual IEnumerator RobEnterRobot () {
		Debug.Log("door open");
		dialogueManager.instance.WaitEventToggle();
		robotDoor.animation.Play("doorOpen");
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		// Only z of the local position is replaced; x and y are kept.
		Vector3 closeToRaptor = midRob.transform.localPosition;
		closeToRaptor.z = 0.05f;
		midRob.transform.localPosition = closeToRaptor;
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		dialogueManager.instance.WaitEventToggle();
		
	}


		
	public virtual void RobotDoorClose () {
		Debug.Log("door close");
		robotDoor.animation.Play("doorClose");
	}

	public virtual IEnumerator CameraPanToMidRob() {
		dialogueManager.instance.WaitEventToggle();
		cameraMoves.instance.SendMessage("PanToTransform", midRob.transform);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(2));
		robotDoor.animation.Play("doorOpen");
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		Vector3 closeToRaptor = midRob.transform.localPosition;
		// This sets the same z value that RobExitRobot uses, after the camera has dwelt on midRob
		// for 2 seconds.
		closeToRaptor.z = -0.9f;
		midRob.transform.localPosition = closeToRaptor;
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		dialogueManager.instance.WaitEventToggle();
	}
	
	/// <summary>
	/// Removes the laserHit end cap, then waits 1.5 seconds before calling LoseGame.
	/// </summary>
	public virtual IEnumerator EndLoseState() {
		globalLight.instance.SendMessage("FadeToBlack", 1);
		VectorLine.RemoveEndCap("laserHit");
		
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1.5f));
		gameManager.instance.LoseGame();
		
	}

	
	/// <summary>
	/// Opens the door, sets midRob's z, and closes the door again 2 seconds later.
	/// </summary>
	public virtual IEnumerator RobExitRobot() {
		robotDoor.animation.Play("doorOpen");
		VectorLine.RemoveEndCap("laserHit");
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		Vector3 closeToRaptor = midRob.transform.localPosition;
		closeToRaptor.z = -0.9f;
		midRob.transform.localPosition = closeToRaptor;
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(2));
		robotDoor.animation.Play("doorClose");
	}


	/// <summary>
	/// Same wait as on level 5: polls raptorInTrigger every 0.2 seconds, then sends TimeTravelOut
	/// and waits 1 second before toggling back.
	/// </summary>
	public virtual IEnumerator MidRobWaitForRaptor () {
		midRobTrigger.SetActive(true);
		dialogueManager.instance.WaitEventToggle();
		while(!midRob.GetComponent<midRobControl>().raptorInTrigger){yield return new WaitForSeconds(0.2f);}
		Debug.Log("raptor is at the trigger time to get outta here!");
		midRob.SendMessage("TimeTravelOut");
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
		dialogueManager.instance.WaitEventToggle();
	}


}
