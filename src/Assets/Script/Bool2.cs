/*
 * Serializable pair of flags, x and y, editable in the Unity Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Bool2  {
	
	public  bool x;
	public bool y;
}
