/*
 * When a collider with the configured tag enters, it toggles the dialogue wait event and
 * deactivates this trigger object.
 */
using UnityEngine;
public class triggerWait : MonoBehaviour {

public string tagName;

public virtual void  OnTriggerEnter ( Collider col  ) {
	if(col.tag == tagName) {
	    dialogueManager.instance.SendMessage("WaitEventToggle");
	    base.gameObject.SetActive(false);
	}
}


//Back to MonoBehaviour
}
