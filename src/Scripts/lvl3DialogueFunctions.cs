/*
 * Holds dialogue with an arrow shown until a teleporter is among the current units, checking once
 * per second.
 */
using UnityEngine;
using System.Collections;

public class lvl3DialogueFunctions : MonoBehaviour {

	public GameObject arrow;

	public virtual IEnumerator WaitForTeleporter () {
		dialogueManager.instance.waitForEvent = true;
		arrow.SetActive(true);
	 	while (dialogueManager.instance.waitForEvent){
			// While waiting, eggs at 1 or fewer get 100 added on each check.
			if (control.numOfEggs <= 1){control.instance.SendMessage("Ate",100);}
			
		
			foreach (UnitRef units in stage.instance.currentUnits){
			
				if(units.type == UnitType.teleporter){
					dialogueManager.instance.waitForEvent = false;
					arrow.SetActive(false);
				}
			}
			yield return new WaitForSeconds(1);		
		}
		
	}
}
