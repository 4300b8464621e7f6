/*
 * Toggles the horizontal or vertical flip of this object's tk2dBaseSprite; each Now variant does
 * exactly what its plain counterpart does.
 */
using UnityEngine;

[System.Serializable]
public class spriteFlipper : MonoBehaviour {

	public virtual void FlipX () {
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		sprite.FlipX = !sprite.FlipX;
	}

	public virtual void FlipXNow () {
		FlipX();
	}

	public virtual void FlipY () {
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		sprite.FlipY = !sprite.FlipY;
	}

	public virtual void FlipYNow () {
		FlipY();
	}
}
