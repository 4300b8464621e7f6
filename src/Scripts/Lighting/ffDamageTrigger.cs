using UnityEngine;

public class ffDamageTrigger : MonoBehaviour {

	private float cooldown;

	public void OnTriggerEnter(Collider col){
		if (col.tag == "chicken" && Time.time - cooldown > .75f){
			SendMessageUpwards("DepleteCharge", 1); //this basically re-creates the old single kill damage
			cooldown = Time.time;
			if (gameManager.level < 3){ //because the real first time the chicken enters a ff we pause. the rest are just because he's up close and personal
				dialogueManager.instance.SendMessage("DialogueEvent", "chickenHitFF");
			}
		}
	}
}
