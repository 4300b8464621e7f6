/*
 * Makes the object jitter by easing its rotation and scale toward random targets. A coroutine
 * started on enable picks new targets every frequency.x seconds and resets t. Update lerps toward
 * those targets with t rising at frequency.y per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class glitchMovement : MonoBehaviour
{
	public Vector2 frequency = new Vector2( 0.5f, 0.5f );
	public float scaleModifier = 5f;
	public float myValue;
	private Vector3 targetRotation;
	private Vector3 targetScale;
	private float t;

	void OnEnable()
	{
		StartCoroutine(GlitchMotion());
	}

	void Update()
	{
		transform.eulerAngles = Vector3.Lerp( transform.eulerAngles, targetRotation, t );
		transform.localScale = Vector3.Lerp( transform.localScale, targetScale, t );
		
		t += Time.deltaTime * frequency.y;
	}

	public IEnumerator GlitchMotion()
	{
		while(gameObject.activeSelf)
		{
			t=0;
			// Each noise sample is fed back as the next x coordinate. A result near 0 to 1 gives
			// up to 360 degrees per axis and a scale of up to scaleModifier.
			myValue = Mathf.PerlinNoise(myValue, Random.value);
			targetRotation = Vector3.one * myValue * 360;
			targetScale = Vector3.one * myValue * scaleModifier;
			
			yield return new WaitForSeconds(frequency.x);
		}
	}
}
