// Stand-in for the tk2d 2D Toolkit plug-in (not here): the older animated sprite. A played clip is a blank
// placeholder that ends one frame later (in a later frame's Update) and then fires animationCompleteDelegate.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;   // placeholder clips have no frame events

	readonly tk2dClip clip = new tk2dClip();

	/// <summary>Host-facing: the clip last played (Play() plays it again).</summary>
	public string clipName { get { return clip.name; } }
	public bool Playing { get { return clip.playing; } }
	public bool IsPlaying(string name) { return clip.IsPlaying(name); }
	public void Play() { clip.Play(clip.name); }
	public void Play(string name) { clip.Play(name); }
	public void Pause() { clip.Pause(); }
	public void Resume() { clip.Resume(); }
	public void Stop() { clip.Stop(); }

	void Update()
	{
		if (clip.Ends() && animationCompleteDelegate != null)
			animationCompleteDelegate(this, tk2dClip.ClipId(clip.name));
	}
}
