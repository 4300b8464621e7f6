// Stand-in for the tk2d 2D Toolkit plug-in (not here): the animation library, clips and frames (names only).
using System;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour { }

[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
}

[Serializable]
public class tk2dSpriteAnimationFrame { }
