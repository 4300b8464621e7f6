/*
 * Maps a charge percentage to one of five meter sprites. For example, 50 shows meter02 and 1.5
 * shows meter00.
 */
using UnityEngine;

[System.Serializable]
public class meterSet : MonoBehaviour {

	public tk2dSprite sprite;
	
	//----------

	public void SetMeterPercent (float charge) {
		if (charge >= 88)	sprite.SetSprite("meter04");
		else if (charge >= 63)	sprite.SetSprite("meter03");
		else if (charge >= 38)	sprite.SetSprite("meter02");
		else if (charge >= 2)		sprite.SetSprite("meter01");
		else	sprite.SetSprite("meter00");
	}
}
