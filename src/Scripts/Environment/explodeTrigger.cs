/*
 * Tells whatever enters this trigger to explode, choosing the receiver by tag; objects without an
 * Explode method are skipped without error.
 */
using UnityEngine;

public class explodeTrigger : MonoBehaviour {

	public void OnTriggerEnter(Collider col){
		if (col.tag == "biteTarget"){
			col.transform.parent.gameObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		}
		if (col.tag == "crystal"){
			col.SendMessage ("Explode", SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		// Every tag except crystal reaches this line, so a biteTarget is sent Explode on both its
		// parent and itself.
		col.transform.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
	}
}
