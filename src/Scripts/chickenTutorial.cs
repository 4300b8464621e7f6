/*
 * Keeps its sprite animation looping; when RaptorBite arrives, reports a white chicken eaten,
 * toggles the dialogue wait and destroys itself.
 */
using UnityEngine;

public class chickenTutorial : MonoBehaviour 
{		
	public tk2dAnimatedSprite anim;
	
	public void OnEnable () 
	{
		anim = (tk2dAnimatedSprite)this.gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		
	}
	
	public void Update ()
	{
		// Restarts the clip whenever playback stops.
		if (anim.Playing== false) anim.Play();
	}
	
	public void RaptorBite ()
	{
		control.instance.SendMessage("AteChicken", "white");
		dialogueManager.instance.SendMessage("WaitEventToggle");
		Object.Destroy(gameObject);
	}
}
