/*
 * On enable, tints every tk2dSprite on this object and its children with rustColor.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class rust : MonoBehaviour
{
public Color rustColor;

public virtual void OnEnable () 
{
	tk2dSprite[] sprites = this.gameObject.GetComponentsInChildren<tk2dSprite>();
	foreach ( tk2dSprite sprite in sprites )
	{
		sprite.color = rustColor;
	}
}

public virtual void Main () 
{
}

} // class rust
