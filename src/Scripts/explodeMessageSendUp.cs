/*
 * Passes Explode on to the parent, then swaps in the destroyed sprite, shows both smoke objects
 * and turns off its own collider.
 */
using UnityEngine;

public class explodeMessageSendUp : MonoBehaviour {

	public GameObject smoke1, smoke2;
	
	
	public virtual void Explode () {
		gameObject.transform.parent.SendMessage("Explode");	
		((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("armControlPanelDestroyed");
		smoke1.SetActive(true); smoke2.SetActive(true);
		((Collider)gameObject.GetComponent(typeof(Collider))).enabled = false;
		Debug.Log(Time.time);

	}
}
