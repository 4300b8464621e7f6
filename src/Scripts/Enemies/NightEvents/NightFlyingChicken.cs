/*
 * A night flyer that moves sideways at a fixed speed and sometimes drops a "nightEgg" while
 * something in layerMask lies within 10 units below it. Each unpaused frame it rolls eggDropPerSec
 * * deltaTime, which averages eggDropPerSec drops per second (0.2 is about one every 5 seconds).
 * If a roll finds nothing below and the flyer has moved more than 3 units from its enable
 * position, it despawns. HitLevelEdge also despawns it, but only after its first 5 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class NightFlyingChicken : MonoBehaviour
{
	public float speed;

	public float eggDropPerSec;

	public int myDir;

	public LayerMask layerMask;

	public Vector3 startposition;

	private float enabledTime;

	public NightFlyingChicken()
	{
		speed = 0.6f;
		eggDropPerSec = 0.2f;
		myDir = -1;
	}

	public virtual void OnEnable()
	{
		enabledTime = Time.time;
		startposition = transform.position;
	}

	public virtual void Update()
	{
		if (!gameManager.gamePaused)
		{
			if (UnityEngine.Random.value < eggDropPerSec * Time.deltaTime)
			{
				RaycastHit raycastHit = default(RaycastHit);
				if (Physics.Raycast(transform.position, -Vector3.up, out raycastHit, 10f, layerMask))
				{
					Debug.DrawLine(transform.position, raycastHit.point, Color.red, 999f);
					SmartPool.Spawn("nightEgg").transform.position = transform.position;
				}
				else if (Mathf.Abs(transform.position.x - startposition.x) > 3)
				{
					Debug.Log("Despawn the night flyer");
					SmartPool.Despawn(gameObject);
				}
			}
			// Sets only the x velocity, so vertical motion is left to the physics.
			float x = speed * myDir;
			Vector3 velocity = rigidbody.velocity;
			velocity.x = x;
			rigidbody.velocity = velocity;
		}
	}

	public virtual void HitLevelEdge()
	{
		// Edge hits within 5 seconds of enabling are ignored.
		if (!(Time.time > enabledTime + 5f))
		{
			return;
		}
		Debug.Log("Despawn the night flyer");
		SmartPool.Despawn(gameObject);
	}
}
