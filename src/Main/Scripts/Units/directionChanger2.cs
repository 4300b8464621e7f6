/*
 * Each chicken leaving the trigger toggles the gate and plays its up or down animation. The wall
 * collider is active only while the gate is up.
 */
using UnityEngine;

[System.Serializable]
public class directionChanger2 : MonoBehaviour {
	public tk2dAnimatedSprite anim;
	public GameObject wallCollider;
	private bool up = false;

	public void OnTriggerExit (Collider other) {
		if (other.tag == "chicken")	ChangeGate();
	}
	public void ChangeGate () {
		if (up)	anim.Play("dirDown");
		else	anim.Play("dirUp");
		up = !up;
		wallCollider.SetActive(up);
	}
}
