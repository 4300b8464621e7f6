/*
 * Plays one background track at a time through the required AudioSource: each play method swaps in
 * a clip, sets it to loop, usually sets volume, and restarts playback. Awake publishes the
 * component as a static instance so other scripts can call it without a reference. The
 * turnOffMusic flag gates most play methods, and ToggleMusic flips it while stopping or resuming
 * the current clip. Pitch set through ChangePitch stays on the source across clip changes, because
 * no play method resets it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[System.Serializable]
public class musicManager : MonoBehaviour {

    [System.NonSerialized]
    public static musicManager instance;

    public AudioClip titleMusic;
    public AudioClip cutsceneMusic1;
    public AudioClip level1StartMusic;
    public AudioClip level1LoopMusic;
    public AudioClip robFinishMusic;
    public AudioClip loseMusic;
    public AudioClip boss1StartMusic;
    public AudioClip boss1Music;
    public AudioClip boss1WinMusic;
    public AudioClip darkPianoMusic;

    public bool turnOffMusic;

    public void Awake() {
        instance = this;
        // Music starts enabled on each load, whatever was set in the inspector.
        turnOffMusic = false;
    }

    public void StopMusic() {
        this.audio.Stop();
    }

    /// <summary>
    /// Resuming calls Play on whatever clip was last assigned, so it starts that track from its
    /// beginning rather than where it stopped.
    /// </summary>
    public void ToggleMusic() {
        if (turnOffMusic) { 
            this.audio.Play();
            turnOffMusic = false;
        } else {
            this.audio.Stop();
            turnOffMusic = true;
        }
    }

    /// <summary>
    /// Unlike the other play methods this does not check turnOffMusic, so title music plays even
    /// while music is toggled off; it also leaves volume at its last value.
    /// </summary>
    public void PlayTitleMusic() {
        this.audio.clip = titleMusic;
        this.audio.loop = true;
        this.audio.Play();
    }

    /// <summary>
    /// Volume is not set here, so it keeps whatever the previous track used.
    /// </summary>
    public void PlayCutsceneStartMusic() {
        if (!turnOffMusic) {
            this.audio.clip = cutsceneMusic1;
            this.audio.loop = true;
            this.audio.Play();
        }
    } 

    public void StartLevelMusic() {
        if (!turnOffMusic) {
            this.audio.clip = level1StartMusic;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }

    public void StartBoss1Music() {
        if (!turnOffMusic) {
            this.audio.clip = boss1StartMusic;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }

    public void Boss1WinMusic() {
        if (!turnOffMusic) {
            this.audio.clip = boss1WinMusic;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }


    public void LoopLevelMusic() {
        if (!turnOffMusic) {
            this.audio.clip = level1LoopMusic;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }

    public void LoopBoss1Music() {
        if (!turnOffMusic) {
            this.audio.clip = boss1Music;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }

    public void RobFinishedMusic() {
        if (!turnOffMusic) {
            this.audio.clip = robFinishMusic;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }

    public void LoseMusic() {
        if (!turnOffMusic) {
            this.audio.clip = loseMusic;
            this.audio.loop = true;
            this.audio.volume = 0.3f;
            this.audio.Play();
        }
    }

    public void DarkMusic() {
        if (!turnOffMusic) {
            this.audio.clip = darkPianoMusic;
            this.audio.loop = true;
            // The piano track plays at 0.5, louder than the 0.3 used by the level, boss, win and
            // lose tracks.
            this.audio.volume = 0.5f;
            this.audio.Play();
        }
    }

    public void ChangePitch(float amt){
        this.audio.pitch = amt;
    }
}
