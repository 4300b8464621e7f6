// Stand-in for the tk2d 2D Toolkit plug-in (not here): the sprite animator. A played clip is a blank
// placeholder that ends one frame later (in a later frame's Update) and then fires AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	readonly tk2dClip clip = new tk2dClip();

	/// <summary>Host-facing: the clip last played (Play() plays it again).</summary>
	public string clipName { get { return clip.name; } }
	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }
	// Every name is a (blank) clip.
	public int GetClipIdByName(string name) { return tk2dClip.ClipId(name); }
	public bool IsPlaying(string name) { return clip.IsPlaying(name); }
	public void Play() { clip.Play(clip.name); }
	public void Play(string name) { clip.Play(name); }
	public void Pause() { clip.Pause(); }
	public void Resume() { clip.Resume(); }
	public void Stop() { clip.Stop(); }

	void Update()
	{
		if (clip.Ends() && AnimationCompleted != null)
			AnimationCompleted(this, new tk2dSpriteAnimationClip { name = clip.name });
	}
}
