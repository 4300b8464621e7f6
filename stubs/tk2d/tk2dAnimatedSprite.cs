// Stand-in for the tk2d 2D Toolkit plug-in (not here): the older animated sprite. A played clip is a blank
// placeholder that ends one frame later (in a later frame's Update) and then fires animationCompleteDelegate.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;   // placeholder clips have no frame events

	/// <summary>Host-facing: the clip last played (Play() plays it again).</summary>
	public string clipName;

	bool playing;
	bool paused;
	int startFrame;

	public bool Playing { get { return playing; } }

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
		if (animationCompleteDelegate != null)
			animationCompleteDelegate(this, tk2dSpriteAnimation.ClipId(clipName));
	}
}
