/*
 * Holds movement settings, speed 3 and a world-up vector, but its Start and FixedUpdate bodies are
 * empty.
 */
using System;
using UnityEngine;

[Serializable]
public class batFly : MonoBehaviour
{
	public float speed;

	public Transform target;

	public Vector3 upVector;

	private float sineWave;

	public batFly()
	{
		speed = 3;
		upVector = new Vector3(0, 1, 0);
	}

	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Main()
	{
	}
}
