/*
 * Asks each chicken-tagged collider that leaves this trigger to turn around.
 */
using UnityEngine;

[System.Serializable]
public class baitTrigger : MonoBehaviour {

	public void OnTriggerExit (Collider other) {
		if (other.tag == "chicken")	other.gameObject.SendMessage("TurnAround", SendMessageOptions.DontRequireReceiver);
	}
}
