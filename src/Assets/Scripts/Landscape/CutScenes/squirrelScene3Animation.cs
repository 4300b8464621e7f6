/*
 * Each time the object is enabled it waits three seconds through Wait.WaitForSecondsAndPause, then
 * plays its legacy Animation. The other methods switch to the run clip, mirror the sprite or
 * deactivate the object.
 */
using UnityEngine;
using System.Collections;

public class squirrelScene3Animation : MonoBehaviour {

public tk2dSpriteAnimator anim;

public void OnEnable () {
	StartCoroutine(PlayAnimation(3));
}

public IEnumerator PlayAnimation (float delay) {
   yield return StartCoroutine(Wait.WaitForSecondsAndPause(delay));
   animation.Play();
}

public void PlayRunAnimation () {
	anim.Play("squolmesRun");
}

public void FlipSprite () {
	anim.Sprite.FlipX = !anim.Sprite.FlipX;
}

public void UnSpawn () {
	gameObject.SetActive(false);
}
}
