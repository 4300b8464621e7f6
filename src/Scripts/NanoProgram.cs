/*
 * When the raptor bites this object, it records its upgrade, may unlock a unit and grant eggs,
 * then notifies several managers and hides itself.
 */
using UnityEngine;

public class NanoProgram : MonoBehaviour {

public int upgradeNumber;
public string upgradeName;
public bool makeNewUnitAvailableInUI;
public int giveEggs;

	
	public virtual void RaptorBite() {
		saveDataManager.instance.SendMessage("NewUpgrade", "upg" + upgradeNumber);
		
		if (makeNewUnitAvailableInUI) {uiManager.instance.SendMessage("MakeNewUnitAvailable");}
		// Each egg is sent to Ate as 100, so giveEggs of 3 sends 300.
		if (giveEggs>0) {control.instance.SendMessage("Ate",giveEggs*100);}
		control.instance.SendMessage("AteChicken", "program");
		globalLight.instance.SendMessage("GreenFlash");
		dialogueManager.instance.SendMessage("WaitEventToggle");
		gameObject.SetActive(false);

		
	}

}
