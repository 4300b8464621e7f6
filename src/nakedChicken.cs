/*
 * Unity chicken projectile: Fire pushes it and flips the sprite toward the launch direction,
 * Update marks it lying once it nearly stops, and RaptorBite, only when lying, sends its color to
 * control.instance and despawns it through SmartPool.
 */
using UnityEngine;

[System.Serializable] 
public class nakedChicken : MonoBehaviour
{
	public nakedStates state;
	public string color = "white";
	private int bounces = 0;
	
	private SmartPool myPool;
	public tk2dSprite sprite;
	
	public void Awake()
	{
		myPool = gameObject.GetComponent<SmartPool>();
	}
	
	public void SetColor(string myColor)
	{
		color = myColor;
	}
	
	public void Fire(Vector3 dir)
	{
		rigidbody.AddForce(dir);
		// Resets the bounce count and state so each launch starts fresh.
		bounces = 0;
		collider.material.bounciness = 1;
		state = nakedStates.flying;
		Vector3 spriteScale = sprite.scale;
		if(dir.x < 0)
		{
			spriteScale.x = -1;
		}
		else
		{
			spriteScale.x = 1;
		}
		sprite.scale = spriteScale;
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if(state == nakedStates.flying)
		{
			bounces++;
			sprite.SetSprite("nakedChickenLaying");
		}
	}
	
	public void UnSpawn()
	{
		SmartPool.Despawn(gameObject);
	}
	
	public void Update()
	{
		if(state == nakedStates.flying)
		{
			// Both limits must hold: velocity (0.05, 0.5) stays flying, since |y| 0.5 is not below
			// 0.3.
			if(Mathf.Abs(rigidbody.velocity.x) < 0.1f)
			{
				if(Mathf.Abs(rigidbody.velocity.y) < 0.3f)
				{
					state = nakedStates.lying;
					sprite.SetSprite("nakedChickenLaying");
				}
			}
		}
	}
	
	public void RaptorBite()
	{
		if(state == nakedStates.lying)
		{
			control.instance.SendMessage("AteChicken", color);
			UnSpawn();
		}
	}
}
