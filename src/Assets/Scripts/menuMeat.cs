/*
 * RaptorBite hides the meat and tells titleControl AteMeat. It then sends the configured message
 * to titlescreenController, with no error if nothing receives it.
 */
using UnityEngine;

[System.Serializable]
public class menuMeat : MonoBehaviour
{
	public string message;
	public void RaptorBite()
	{
		renderer.enabled = false;
		titleControl.instance.SendMessage("AteMeat");
		titlescreenController.instance.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
