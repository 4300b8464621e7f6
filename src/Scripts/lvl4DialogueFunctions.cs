/*
 * Level 4 dialogue hooks: pan the camera to the nano jar, activate the jar and drop the invisible
 * walls. A kamikaze chicken is spawned from the pool at the second spawn point while a teleporter
 * is told to recharge.
 */
using UnityEngine;

public class lvl4DialogueFunctions : MonoBehaviour {

public Transform nanojarCamTarget;
public GameObject invisibleWalls;
public GameObject nanoJar;
public Transform spawnPoint2;
public TeleporterUnit teleporterToTurnOff;

	 public virtual void CameraPanNanojar () {
		cameraMoves.instance.SendMessage("PanToTransform", nanojarCamTarget);
	}  

	public virtual void NanoJarActivate() {
		// Removes the current dialogue, toggles the wait flag and pans back to the raptor before
		// the jar is activated.
		StartCoroutine(dialogueManager.instance.RemoveCurrentDialogue(false));
		dialogueManager.instance.WaitEventToggle();
		cameraMoves.instance.SendMessage("PanToRaptor");
		nanoJar.SendMessage("Activate");
		invisibleWalls.SetActive(false);
	}
	


	public virtual void SpawnKamikazee () {
		Debug.Log("spawn the kamikazee");
		GameObject kami = SmartPool.Spawn("kamikazeeChicken");
		takeABreakController.instance.EnemyAdded();
		kami.transform.position = spawnPoint2.position;
		teleporterToTurnOff.SendMessage("Recharge");

		// Toggled last, after the chicken is placed and the recharge message is sent.
		dialogueManager.instance.WaitEventToggle();
	}

}
