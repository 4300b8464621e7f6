/*
 * Component exposing two EnemyProbability fields to the inspector. It holds no logic.
 */
using UnityEngine;

public class drawerTest : MonoBehaviour
{
	public EnemyProbability Enemy;
	public EnemyProbability newEnemy;
}
