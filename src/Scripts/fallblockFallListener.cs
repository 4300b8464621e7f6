/*
 * Relays a Fall message to fallblockTutObject; no error if nothing there handles it.
 */
using UnityEngine;

public class fallblockFallListener : MonoBehaviour 
{
	public GameObject fallblockTutObject;
	
	public void Fall ()
	{
		fallblockTutObject.SendMessage("Fall", SendMessageOptions.DontRequireReceiver);
	}
}
