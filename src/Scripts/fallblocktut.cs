/*
 * Tutorial step: WaitingForFall shows two arrows and sets a flag; the next Fall counts it, hides
 * the arrows and toggles the dialogue wait.
 */
using UnityEngine;

public class fallblocktut : MonoBehaviour 
{
	public GameObject arrow1;
	public GameObject arrow2;
	int fallen;
	bool waitingForFall;
	
	public void WaitingForFall ()
	{
		// After two counted falls, resume the dialogue at once without showing arrows.
		if (fallen == 2)
		{
			dialogueManager.instance.SendMessage("WaitEventToggle");
		}
		else
		{
			waitingForFall = true;
			arrow1.SetActive(true);
			arrow2.SetActive(true);
		}
	}
	
	public void Fall ()
	{
		if (waitingForFall)
		{
			fallen++;
			dialogueManager.instance.SendMessage("WaitEventToggle");
			arrow1.SetActive(false);
			arrow2.SetActive(false);
			waitingForFall = false;
		}
	}
}
