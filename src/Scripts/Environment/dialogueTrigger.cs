/*
 * When a collider tagged raptor enters, sends this trigger's dialogueEvent string to the dialogue
 * manager.
 */
using UnityEngine;

public class dialogueTrigger : MonoBehaviour {

	public string dialogueEvent;
	
	public void OnTriggerEnter(Collider col){
		if (col.tag == "raptor"){
			dialogueManager.instance.SendMessage("DialogueEvent", dialogueEvent);
		}
	}
}
