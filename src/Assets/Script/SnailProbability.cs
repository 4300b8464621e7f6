/*
 * Serializable snail-type roller with two inspector sliders that act as cumulative thresholds
 * against one uniform roll in the 0 to 1 range.
 */
using UnityEngine;

[System.Serializable]
public class SnailProbability {
	[Range(0,1)]
	public float snail;
	[Range(0,1)]
	public float orangeSnail;
	
	
	public virtual string RollSnailType() {
		var roll = Random.value;
		string snailType;
		// With snail 0.6 and orangeSnail 1, a roll of 0.4 gives "snail" and 0.8 gives
		// "orangeSnail". A roll at or above both values logs an error and falls back to "snail".
		if(roll < this.snail){
			snailType = "snail";
		}
		else if(roll < this.orangeSnail) {
			snailType = "orangeSnail";
		}
		else {
			Debug.LogError("There is no probability higher than " + roll + " in your SnailProbability");
			snailType = "snail";
		}
		return snailType;
	}
}
