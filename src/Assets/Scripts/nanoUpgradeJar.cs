/*
 * Runs a one-time upgrade scene when the raptor's non-trigger collider enters: player control is
 * removed and the attached Animation plays, while the public methods carry out its steps on the
 * player, lights, goo and dialogue. dumpRaptor ends the scene by restoring the player with rocket
 * skates and an unlocked passive, then disables the trigger; Activate re-arms it.
 */
using UnityEngine;

[System.Serializable]
public class nanoUpgradeJar : MonoBehaviour {

    bool hasPlayed;

    public tk2dSpriteAnimator goo;
    public Collider trigger;

    public tk2dSpriteAnimator computerLights;


	public void OnTriggerEnter(Collider col){
        if (!hasPlayed && col.tag == "raptor" && !col.isTrigger) {
            
            control.hasControl = false;
            this.animation.Play();
        }
	}

    public void Explode(){
        Debug.Log("belljar has detected the explosion");
    }

    public void hideRaptor() {
        control.instance.renderer.enabled = false;
        computerLights.Play("compLightsFlash");
        
    }

    public void GreenFlash() {
        StartCoroutine(globalLight.instance.GreenFlash());
        cameraShake.instance.Rumble();
    }

    public void EmptyGoo() {
        goo.Play("gooEmpty");
    }

    public void SpawnKamikazee() {
        dialogueManager.instance.WaitEventToggle();
        Debug.Log(Time.time);
    }

    public void dumpRaptor() {
        control.instance.renderer.enabled = true;
        control.hasControl = true;
        // Pushes the player right and down as it is released.
        control.instance.SendMessage("KnockBack", new Vector3(150, -50, 0));
        control.instance.rocketSkates = true;
        control.instance.skates.renderer.enabled = true;

        saveDataManager.instance.NewPassiveUnlocked("pass21");

        computerLights.gameObject.SetActive(false);
        trigger.enabled = false;
        // hasPlayed blocks a replay even if Activate turns the trigger back on later.
        hasPlayed = true;
        dialogueManager.instance.WaitEventToggle();
      
    }

    public void Activate() {
        trigger.enabled = true;
        computerLights.gameObject.SetActive(true);
    }
}
