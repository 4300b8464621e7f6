/*
 * Plays one-shot UI sounds through this object's AudioSource, one method per clip, and is reached
 * through a static instance. Most clips play at full volume; the egg and time lord purchase sounds
 * use half.
 */
using UnityEngine;

public class uiSoundManager : MonoBehaviour {

[System.NonSerialized]
public static uiSoundManager instance;

public AudioClip robTalk;
public AudioClip francisTalk;
public AudioClip timeLordTalk;

public AudioClip pauseSound;
public AudioClip unPauseSound;
public AudioClip eggEarned;

public AudioClip timeLordPurchase;

public AudioClip aButtonPress;

/// <summary>
/// Each enable overwrites instance, so the last enabled manager receives every call.
/// </summary>
public virtual void  OnEnable () {
	uiSoundManager.instance = this;
}

public virtual void  PlayRobTalk () {
	audio.PlayOneShot(robTalk, 1.0f);
}

public virtual void  PlayFrancisTalk () {
	audio.PlayOneShot(francisTalk, 1.0f);
}

public virtual void  PlayTimeLordTalk () {
	audio.PlayOneShot(timeLordTalk, 1.0f);
}

/// <summary>
/// true plays the pause clip and false plays the unpause clip.
/// </summary>
public virtual void  PlayPauseSound ( bool pause  ) {
	if(pause) {this.audio.PlayOneShot(pauseSound, 1.0f);}
	else {this.audio.PlayOneShot(unPauseSound, 1.0f);}
}

public virtual void  PlayEggEarned () {
	audio.PlayOneShot(eggEarned, 0.5f);
}

public virtual void  PlayTimeLordPurchased () {
	this.audio.PlayOneShot(this.timeLordPurchase, 0.5f);
}

public virtual void  PlayAButtonPress () {
	audio.PlayOneShot(aButtonPress, 1.0f);
}


//Back to MonoBehaviour
}
