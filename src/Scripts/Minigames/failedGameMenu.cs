/*
 * Relays a Crash call to the parent object's Crash handlers.
 */
using UnityEngine;

public class failedGameMenu : MonoBehaviour {
	
	public void Crash(){
		transform.parent.gameObject.SendMessage("Crash");
	}
}
