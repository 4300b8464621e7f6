/*
 * Sends a named message to another object and hides all child renderers, while the object itself
 * stays active.
 */
using UnityEngine;

[System.Serializable]
public class transition : MonoBehaviour {
	public GameObject thingToMessage;
	public string messageName;
	
	public virtual void TransitionTime () {
		thingToMessage.SendMessage(messageName);
	}
	
	public virtual void AnimationDone () {
		var renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(var ren in renderers){
			ren.enabled=false;
		}
	}
}
