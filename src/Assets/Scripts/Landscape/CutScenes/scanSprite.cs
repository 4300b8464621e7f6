/*
 * Shows the sprite and plays its clip on PlayScan, then hides the renderer when the clip
 * completes, through the delegate set in Start.
 */
using UnityEngine;

public class scanSprite : MonoBehaviour {

tk2dAnimatedSprite anim;

public void Start () {
	anim = gameObject.GetComponent<tk2dAnimatedSprite>();
	anim.animationCompleteDelegate = (animatedSprite, clipId) => Hide();
}

public void PlayScan () {
	renderer.enabled = true;
	anim.Play();
}

public void Hide () {
	renderer.enabled = false;
}
}
