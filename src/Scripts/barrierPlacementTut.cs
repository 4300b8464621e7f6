/*
 * When an object named peckTarget enters this trigger, toggles the dialogue wait and disables this
 * object.
 */
using UnityEngine;

public class barrierPlacementTut : MonoBehaviour 
{
	public void OnTriggerEnter(Collider col)
	{
		if (col.transform.name == "peckTarget")
		{
			dialogueManager.instance.SendMessage("WaitEventToggle");
			gameObject.SetActive(false);
		}
	}
}
