// Stand-in for the tk2d 2D Toolkit plug-in (not here): the animation library, clips and frames.
// Every clip name is a blank placeholder clip with a stable id.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	static readonly Dictionary<string, int> clipIds = new Dictionary<string, int>();

	internal static int ClipId(string name)
	{
		name = name ?? "";
		int id;
		if (!clipIds.TryGetValue(name, out id))
		{
			id = clipIds.Count;
			clipIds[name] = id;
		}
		return id;
	}
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
}
