/*
 * Replaces the trigger with a pooled "crystalExplosion" spawned at its position, then hides the
 * trigger object.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class crystalTrigger : MonoBehaviour
{
	public void Explode()
	{
		GameObject explosion = SmartPool.Spawn("crystalExplosion");
		explosion.transform.position = transform.position;
		this.gameObject.SetActive(false);
	}

	public void Main()
	{
	}
}
