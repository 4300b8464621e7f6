/*
 * Shows the time lord with a time-travel effect when a collider tagged raptor enters this trigger,
 * and requests the shop dialogue. Both coroutines stagger renderer changes under the effect
 * sprite.
 */
using UnityEngine;
using System.Collections;
public class timeLordAppearTrigger : MonoBehaviour {

public GameObject timeLord;
public GameObject timeTravel;

private RaycastHit hitInfo;

private LayerMask mask = 1024;

public virtual void RaptorEnter () {
	if(!timeLord.activeSelf) { StartCoroutine(TimeLordAppear()); }
	// This is sent on every raptor entry, but only once gameManager reports more than 3 seconds
	// since start.
	if(gameManager.secondsSinceStart > 3) {dialogueManager.instance.SendMessage("DialogueEvent", "timeLordShop");}

}

public virtual IEnumerator  TimeLordAppear () {
	Debug.Log ("The Time lord should appear");
	timeLord.SetActive(true);
	// The time lord stays hidden for 0.25 s while the effect plays; the effect is switched off 0.6
	// s in.
	timeLord.renderer.enabled = false;
	timeTravel.renderer.enabled = true;
	((tk2dAnimatedSprite)this.timeTravel.GetComponent(typeof(tk2dAnimatedSprite))).Play("timeTravel");
	yield return new WaitForSeconds(0.25f);
	timeLord.renderer.enabled = true;
	yield return new WaitForSeconds(0.35f);
	timeTravel.renderer.enabled = false;
}

public virtual IEnumerator  TimeLordDissappear () {
	timeTravel.renderer.enabled = true;
	((tk2dAnimatedSprite)this.timeTravel.GetComponent(typeof(tk2dAnimatedSprite))).Play("timeTravel");
	yield return new WaitForSeconds(0.25f);
	timeLord.renderer.enabled = false;
	yield return new WaitForSeconds(0.35f);
	timeLord.SetActive(false);
}



public virtual void  OnTriggerEnter ( Collider col  ) {
	if(col.tag == "raptor") { RaptorEnter(); }
}


//Back to MonoBehaviour
}
