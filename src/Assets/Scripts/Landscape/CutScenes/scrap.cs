/*
 * Forwards raptor bites to control.instance unless NoBitePause has paused them for half a second.
 * On entering a drop-off trigger it returns to the pool and sends a charge of 100.
 */
using UnityEngine;
using System.Collections;

public class scrap : MonoBehaviour {

bool biteEnabled=true;

public void OnEnable () {
	biteEnabled = true;
}

public void RaptorBite () {
	if (biteEnabled) control.instance.SendMessage("GrabbedScrap", gameObject);
}

public IEnumerator NoBitePause () {
	biteEnabled=false;
	yield return new WaitForSeconds(0.5f);
	biteEnabled=true;
}

public void OnTriggerEnter (Collider col) {
	if (col.tag == "scrapShooterDropOff"){
		SmartPool.Despawn(gameObject);
		col.SendMessage("ChargeUp", 100);
	} 
}

}
