/*
 * Records the egg count on the first Update, then toggles the dialogue wait and disables itself
 * once the count rises above it.
 */
using UnityEngine;

public class listenForEggEarned : MonoBehaviour {

	bool assignedStartEggs;
	int startEggs;
	
	public void Update () 
	{
		if (assignedStartEggs == false) 
		{ 
			startEggs = control.numOfEggs; 
			assignedStartEggs = true; 
		}
		if (control.numOfEggs > startEggs)
		{
			dialogueManager.instance.SendMessage("WaitEventToggle");
			gameObject.SetActive(false);
		}
	}
}
