/*
 * Sends HitLevelEdge to any collider entering this trigger, with no error if nothing receives it.
 */
using UnityEngine;

[System.Serializable]
public class levelEdge : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		Debug.Log("something entered the level edge");
		col.SendMessage("HitLevelEdge", SendMessageOptions.DontRequireReceiver);
	}
}
