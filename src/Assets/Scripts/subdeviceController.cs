/*
 * Plays one of two named tk2d animations on this object's animated sprite when told to Activate or
 * Deactivate.
 */
using UnityEngine;

[System.Serializable]
public class subdeviceController : MonoBehaviour {

public string activeAnimation;
public string deactiveAnimation;
private tk2dAnimatedSprite anim;

public virtual void OnEnable (){
	anim = (tk2dAnimatedSprite) gameObject.GetComponent(typeof(tk2dAnimatedSprite));
}

public virtual void Activate (){
	anim.Play(activeAnimation);
}

public virtual void Deactivate (){
	anim.Play(deactiveAnimation);
}

}
