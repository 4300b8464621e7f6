/*
 * Whenever the object is enabled, it triggers the camera shake named by shakeType, which is Rumble
 * by default.
 */
using UnityEngine;

public class ScreenShakeOnEnable : MonoBehaviour {

public string shakeType = "Rumble";

	
	public virtual void OnEnable () {
		cameraShake.instance.SendMessage(shakeType);
	}
}
