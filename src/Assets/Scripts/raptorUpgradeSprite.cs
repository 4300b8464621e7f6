/*
 * Plays sprite animations named by joining upgradeName and an action name, and forwards turn
 * requests to this object and its children.
 */
using UnityEngine;

[System.Serializable]
public class raptorUpgradeSprite : MonoBehaviour {

	public string upgradeName;
	tk2dSpriteAnimator anim;

	public void Start () {
		anim = (tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator));
	}

	public void PlayAnimation(string animationName) {
		// Example: upgradeName "wings" and "Walk" look up "wingsWalk"; a negative id means no such
		// clip, so nothing plays.
		if(anim.GetClipIdByName (upgradeName + animationName) >= 0)
			anim.Play (upgradeName + animationName);
	}

	public void TurnRight () {
		// Both turn methods send the same flip message, and no receiver is required.
		BroadcastMessage("FlipXNow", SendMessageOptions.DontRequireReceiver);
	}

	public void TurnLeft () {
		BroadcastMessage("FlipXNow", SendMessageOptions.DontRequireReceiver);
	}

}
