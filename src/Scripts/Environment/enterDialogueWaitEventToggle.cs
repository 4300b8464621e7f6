/*
 * When a raptor enters, toggles the dialogue manager's wait event, then by default deactivates
 * itself so it fires only once.
 */
using UnityEngine;

public class enterDialogueWaitEventToggle : MonoBehaviour {

	public bool disableAfterEnter = true;
	
	public void OnTriggerEnter(Collider col){
		if (col.tag == "raptor"){
		 dialogueManager.instance.SendMessage("WaitEventToggle");
			if (disableAfterEnter)
				gameObject.SetActive(false);
		}
	}
}
