/*
 * Caches the sprite animator in Awake. It can play a named clip, play myName plus "Lay"
 * ("squolmesLay" by default), or forward StartBrainScan to myJar.
 */
using UnityEngine;

public class squirrelsScene1Animation : MonoBehaviour {

public GameObject myJar;
public string myName = "squolmes";

private tk2dSpriteAnimator anim;
private tk2dSprite sprite;

public void Awake () {
	anim = gameObject.GetComponent<tk2dSpriteAnimator>();
}

public void PlayAnimation (string name) {
	anim.Play(name);
}

public void StartBrainScan () {
	myJar.SendMessage("StartBrainScan");
}

public void SquirrelLay () {
	anim.Play(myName + "Lay");
}
}
