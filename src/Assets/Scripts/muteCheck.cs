/*
 * Copies gameManager.mute onto the global AudioListener volume; OnEnable can only silence it,
 * while Mute sets it to 0 or 1.
 */
using UnityEngine;

[System.Serializable]
public class muteCheck : MonoBehaviour {

	public void OnEnable () {
        if (gameManager.mute) {
            AudioListener.volume = 0;
        }

	}

    public void Mute() {
        if (gameManager.mute) {
            AudioListener.volume = 0;
        } else {
            AudioListener.volume = 1;
        }
    }
}
