/*
 * Each frame, pressing the A key asks the dialogue manager for its new-program alert.
 */
using UnityEngine;

public class NewProgAlert : MonoBehaviour {

	
	
	public virtual void Update () {
	
			if(Input.GetKeyDown(KeyCode.A)){dialogueManager.instance.SendMessage("NewProgramAlert");}}}
