/*
 * When charged, it toggles the dialogue manager's wait event and then deactivates its own object.
 */
using UnityEngine;
public class treadmillTutorialTrigger : MonoBehaviour {

public virtual void  Charge ( int amt  ) {
	Debug.Log ("The Treadmill Tutorial Trigger Works!!");
	dialogueManager.instance.SendMessage("WaitEventToggle");
	base.gameObject.SetActive(false);
}


//Back to MonoBehaviour
}
