/*
 * Turns on the assigned transition object when PlayTransition is called.
 */
using UnityEngine;

[System.Serializable]
public class shotManager : MonoBehaviour {
	public GameObject transition;
	
	public virtual void PlayTransition () {
		transition.SetActive(true);
	}
}
