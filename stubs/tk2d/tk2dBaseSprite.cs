// Stand-in for the tk2d 2D Toolkit plug-in (not here): a sprite keeps the state the game sets and reads
// (colour, scale, flips, sprite name and id); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	static readonly Dictionary<string, int> spriteIds = new Dictionary<string, int>();

	public Color color = new Color(1f, 1f, 1f, 1f);
	public Vector3 scale = new Vector3(1f, 1f, 1f);
	public int spriteId;
	/// <summary>Host-facing: the name of the sprite last set by name.</summary>
	public string spriteName;

	// As in tk2d, a flip is the sign of the scale on that axis.
	public bool FlipX
	{
		get { return scale.x < 0f; }
		set { scale.x = value ? -System.Math.Abs(scale.x) : System.Math.Abs(scale.x); }
	}

	public bool FlipY
	{
		get { return scale.y < 0f; }
		set { scale.y = value ? -System.Math.Abs(scale.y) : System.Math.Abs(scale.y); }
	}

	// Every name is a (blank) sprite: a stable id per name.
	public int GetSpriteIdByName(string name) { return tk2dClip.IdOf(spriteIds, name); }

	public void SetSprite(string name)
	{
		spriteName = name;
		spriteId = GetSpriteIdByName(name);
	}
}
