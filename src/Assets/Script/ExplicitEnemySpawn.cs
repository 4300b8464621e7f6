/*
 * Serializable data pairing a spawn time with an enemy name and a position.
 */
using UnityEngine;

[System.Serializable]
public class ExplicitEnemySpawn {
	public float time;
	public string name;
	public Vector3 position;
	
	public ExplicitEnemySpawn(float t, string n, Vector3 pos) {
		time = t;
		name = n;
		position = pos;
	}
}
