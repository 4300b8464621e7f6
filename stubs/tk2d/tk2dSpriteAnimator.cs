// Stand-in for the tk2d 2D Toolkit plug-in (not here): the sprite animator. A played clip is a blank
// placeholder that ends one frame later (in a later frame's Update) and then fires AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	/// <summary>Host-facing: the clip last played (Play() plays it again).</summary>
	public string clipName;

	bool playing;
	bool paused;
	int startFrame;

	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	// Every name is a (blank) clip.
	public int GetClipIdByName(string name)
	{
		return tk2dSpriteAnimation.ClipId(name);
	}

	public bool IsPlaying(string name)
	{
		return playing && clipName == name;
	}

	public void Play()
	{
		Play(clipName);
	}

	public void Play(string name)
	{
		clipName = name;
		playing = true;
		paused = false;
		startFrame = Time.frameCount;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		if (paused) startFrame = Time.frameCount;
		paused = false;
	}

	public void Stop()
	{
		playing = false;
		paused = false;
	}

	void Update()
	{
		if (!playing || paused || Time.frameCount <= startFrame) return;
		playing = false;
		if (AnimationCompleted != null)
			AnimationCompleted(this, new tk2dSpriteAnimationClip { name = clipName });
	}
}
