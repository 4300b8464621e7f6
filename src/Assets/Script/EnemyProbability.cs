/*
 * Picks an enemy type name from one uniform random roll. The fields are read as cumulative
 * thresholds, not separate chances: each is compared in declaration order, and the first one above
 * the roll wins.
 */
using UnityEngine;

[System.Serializable]
public class EnemyProbability {
	[Range(0,1)]
	public float white;
	[Range(0,1)]
	public float brown;//Standard
	[Range(0,1)]
	public float green;//Springer
	[Range(0,1)]
	public float mech;//chickenbot
	[Range(0,1)]
	public float blocker;//chickablock
	[Range(0,1)]
	public float armor;//armored
	[Range(0,1)]
	public float wrecker;
	[Range(0,1)]
	public float kamikazee;
	[Range(0, 1)]
	public float devourer;
	[Range(0, 1)]
	public float baby;
	[Range(0,1)]
	public float mother;
	[Range(0,1)]
	public float venom;
	[Range(0,1)]
	public float chickaphant;
	
	
	public virtual string RollEnemyType() {
		var roll = Random.value;
		string enemyType;
		// Example: with white 0.2 and brown 0.5, a roll of 0.3 fails white and returns "brown".
		// The order of these checks fixes which type wins.
		if(roll < this.white){
			enemyType = "white";
		}
		else if(roll < this.brown) {
			enemyType = "brown";
		}
		else if(roll < this.green) {
			enemyType = "green";
		}
		else if(roll < this.mech) {
			enemyType = "mech";
		}
		else if(roll < this.blocker) {
			enemyType = "blocker";
		}
		else if(roll < this.armor) {
			enemyType = "armor";
		}
		else if(roll < this.wrecker) {
			enemyType = "wrecker";
		}
		else if(roll < this.kamikazee) {
			enemyType = "kamikazee";
		}
		else if(roll < this.devourer) {
			enemyType = "devourer";
		}
		else if(roll < this.baby) {
			enemyType = "baby";
		}
		else if(roll < this.mother) {
			enemyType = "mother";
		}
		else if(roll < this.venom) {
			enemyType = "venom";
		}
		else if(roll < this.chickaphant) {
			enemyType = "chickaphant";
		}
		else {
			// If no threshold exceeds the roll, the error is logged and the result falls back to
			// "white".
			Debug.LogError("There is no probability higher than " + roll + " in your EnemyProbability");
			enemyType = "white";
		}
		return enemyType;
	}
}
