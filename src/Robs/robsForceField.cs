/*
 * Forwards its deactivation to the dialogue system as an event.
 */
using UnityEngine;

public class robsForceField : MonoBehaviour {

public void Deactivate () {
	dialogueManager.instance.DialogueEvent("ffDown");
}
}
