/*
 * Plays a crystal explosion's effects: AnimateWaves starts every energy-wave animator, BluePulse
 * fades the global light through bluePulseColor, and ExplosionStart shakes the camera and lights,
 * then despawns after 0.6 seconds.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class crystalExplode : MonoBehaviour
{
	public tk2dSpriteAnimator[] energyWaves;

	public Color bluePulseColor;

	public void AnimateWaves()
	{
		tk2dSpriteAnimator[] waves = energyWaves;
		int i = 0;
		while (i < waves.Length)
		{
			waves[i].Play();
			i++;
		}
	}

	public IEnumerator ExplosionStart()
	{
		cameraShake.instance.WorldShake();
		StartCoroutine(globalLight.instance.TimeTravelLights(0.1f, false));
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.6f));
		// Coroutines this component started stop once its object is deactivated.
		SmartPool.Despawn(gameObject);
		gameObject.SetActive(false);
	}

	public void BluePulse()
	{
		StartCoroutine(globalLight.instance.ColorFadeInOut(0.2f, bluePulseColor));
	}

	public void Main()
	{
	}
}
