using UnityEngine;

[System.Serializable]
public class muteCheck : MonoBehaviour {

	public void OnEnable () {
        var mute = true;
        if (gameManager.mute == mute) {
            AudioListener.volume = 0;
        }

	}

    public void Mute() {
        var mute = true;
        if (gameManager.mute == mute) {
            AudioListener.volume = 0;
        } else {
            AudioListener.volume = 1;
        }
    }
}
