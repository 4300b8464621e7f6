/*
 * Once the game clock passes minuteToCallBlocker minutes, spawns one blocker chicken at the
 * origin. Two seconds later it plays the blocker's dialogue and pans the camera to it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class stage1BlockerCall : MonoBehaviour {

private bool calledBlocker;
public float minuteToCallBlocker = 1.5f;
private GameObject blocker;

public virtual void Update (){
	if (!calledBlocker && !(gameManager.secondsSinceStart/60 <= minuteToCallBlocker)){
		StartCoroutine_Auto(CallBlocker());	
	}
}
	
public virtual IEnumerator CallBlocker (){
		// The flag is set before the first yield, so the next Update cannot start a second spawn.
		calledBlocker = true;		
		blocker = baddieManagerScript.instance.SpawnChicken("blocker", Vector3.zero);
		yield return new WaitForSeconds(2);
		dialogueManager.instance.SendMessage("DialogueEvent", "blockerChickenAppear");
		cameraMoves.instance.SendMessage("PanToTransform", blocker.transform );
		
}
}
