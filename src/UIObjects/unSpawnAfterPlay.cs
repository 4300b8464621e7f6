/*
 * Plays a sprite animation when a pooled object is enabled and returns the object to its SmartPool
 * once the clip completes, optionally after a hidden delay.
 */
using UnityEngine;
using System.Collections;
public class unSpawnAfterPlay : MonoBehaviour {

public string animationName;
public float unspawnDelay;

private tk2dSpriteAnimator anim;
private SmartPool myPool;

public virtual void  Awake () {
	anim = (tk2dSpriteAnimator) this.gameObject.GetComponent(typeof(tk2dSpriteAnimator));
	myPool = (SmartPool) this.gameObject.GetComponent(typeof(SmartPool));
}

public virtual void  OnEnable () {
	anim.Play(animationName);
	// Assignment replaces any earlier handler, so reuse from the pool does not stack callbacks.
	anim.AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip){UnSpawn();};
}

public virtual void  UnSpawn () {
	if(unspawnDelay == 0) {SmartPool.Despawn(this.gameObject);}
	else {
		anim.renderer.enabled = false;
		StartCoroutine(DelayUnSpawn());
	}
}

public virtual void  SetAnimationName ( string name  ) {
	animationName = name;
	anim.Play(animationName);
	anim.AnimationCompleted = delegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip){UnSpawn();};
}

public virtual IEnumerator  DelayUnSpawn () {
	yield return new WaitForSeconds(unspawnDelay);
	// The renderer is restored before despawning so the object is visible when spawned again.
	anim.renderer.enabled = true;
	SmartPool.Despawn(this.gameObject);
}


//Back to MonoBehaviour
}
