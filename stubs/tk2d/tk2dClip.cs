// Stand-in for the tk2d 2D Toolkit plug-in (not here): the clip state both animators share. A played clip is a
// blank placeholder that ends one frame later (in a later frame's Update); names get stable ids.
using System.Collections.Generic;
using UnityEngine;

sealed class tk2dClip
{
	static readonly Dictionary<string, int> clipIds = new Dictionary<string, int>();

	public string name;
	public bool playing;
	bool paused;
	int startFrame;

	internal static int IdOf(Dictionary<string, int> ids, string name)
	{
		name = name ?? "";
		int id;
		if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count;
		return id;
	}

	internal static int ClipId(string name) { return IdOf(clipIds, name); }

	public bool IsPlaying(string clip) { return playing && name == clip; }
	public void Play(string clip) { name = clip; playing = true; paused = false; startFrame = Time.frameCount; }
	public void Pause() { paused = true; }
	public void Resume() { if (paused) startFrame = Time.frameCount; paused = false; }
	public void Stop() { playing = false; paused = false; }

	// True once, in the first unpaused frame after the one it was played in.
	public bool Ends()
	{
		if (!playing || paused || Time.frameCount <= startFrame) return false;
		playing = false;
		return true;
	}
}
