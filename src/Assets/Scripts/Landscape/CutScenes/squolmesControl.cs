/*
 * Each frame it casts a ray from 0.08 above the pivot to 0.08 below it against layers 10 and 17.
 * It plays the idle clip on a hit and the fall clip otherwise.
 */
using UnityEngine;

public class squolmesControl : MonoBehaviour {

bool onGround=false;
tk2dSpriteAnimator anim;

public void OnEnable () {
	anim = gameObject.GetComponent<tk2dSpriteAnimator>();
}

public void Update () {
	if (Physics.Raycast(transform.position + new Vector3(0, 0.08f, 0), -Vector3.up, 0.16f, 1<<10 | 1<<17)){
		onGround = true;
		if (!anim.IsPlaying("squolmesIdle")) anim.Play("squolmesIdle");
	} else {
		if (!anim.IsPlaying("squolmesFall")) anim.Play("squolmesFall");
	}
}
}
