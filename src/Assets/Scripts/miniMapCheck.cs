/*
 * Enables this object's camera on enable only while gameManager.miniMapOn is set.
 */
using UnityEngine;

[System.Serializable]
public class miniMapCheck : MonoBehaviour {

    public void OnEnable() {
        this.gameObject.GetComponent<Camera>().enabled = gameManager.miniMapOn;
    }
	
}
