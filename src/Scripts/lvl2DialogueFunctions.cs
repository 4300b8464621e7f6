/*
 * Level 2 dialogue coroutines. One holds dialogue with an arrow shown until any current unit
 * reaches level 2. The other pans the camera to the nano program and back.
 */
using UnityEngine;
using System.Collections;

public class lvl2DialogueFunctions : MonoBehaviour {

	public GameObject arrow;
	public GameObject nanoProgram;


	public virtual IEnumerator WaitForBarrierUpgrade () {
		dialogueManager.instance.waitForEvent = true;
		arrow.SetActive(true);
	 	while (dialogueManager.instance.waitForEvent){

			// This is checked once per second: when eggs are 1 or fewer, 100 more are sent to Ate.
			if (control.numOfEggs <= 1){control.instance.SendMessage("Ate",100);}
			
			foreach (UnitRef units in stage.instance.currentUnits){
				if(units.level == 2){
					dialogueManager.instance.waitForEvent = false;
					arrow.SetActive(false);
				}
			}
			yield return new WaitForSeconds(1);		
		}
		
	}
	
	
	/// <summary>
	/// The dialogue wait flag is toggled before the pan; this coroutine doesn't toggle it back.
	/// </summary>
	public virtual IEnumerator PanToNanoProgram () {
		dialogueManager.instance.WaitEventToggle();
		cameraMoves.instance.PanToTransform(nanoProgram.transform);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(2));
		cameraMoves.instance.PanToRaptor();
	}

}
