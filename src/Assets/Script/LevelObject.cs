using UnityEngine;

[System.Serializable]
public class LevelObject {
	public int duration;//Duration in seconds
	
	public float chickenGenRate;//How quickly chickens generate in seconds
	public AnimationCurve rateCurve;//Allows chicken generation rates to be plugged in as a variable
	
	public AnimationCurve typeCurve;//guide to what types of enemies will generate at what frequencies
	public EnemyProbability[] chickenProb;// swap in probabilities depending on the phase of the level
	

	public ExplicitEnemySpawn[] explicitEnemyMoments;//timing that specific enemies will appear
	
	public float snailRate; // rate in seconds between snail spawns
	public SnailProbability snailProb;// snail probability model
	
	public float baitGenRate;
	public int startEggNum;
	public GameObject[] spawnPoints;
	
	public GameObject[] includedObjects;
	public GameObject[] inactiveObjects;
}
