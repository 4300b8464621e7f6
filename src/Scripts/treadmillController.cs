/*
 * Models a treadmill that, while running, sends a Charge message of 1 to its parents and children
 * at a fixed interval, and that wears down as it takes damage. TreadmillRunning starts or stops
 * the ChargeUp coroutine along with the belt and cord animations. Damage lowers health and
 * lengthens the interval at two thresholds, and GameOver restores the starting state.
 */
using UnityEngine;
using System.Collections;

public class treadmillController : MonoBehaviour 
{
	public float health = 100;
	float fullHealth;
	public tk2dAnimatedSprite beltAnim;
	public tk2dAnimatedSprite cordAnim;
	public GameObject peckTarget;
	
	tk2dAnimatedSprite anim;
	bool charging;
	/// <summary>
	/// Seconds between Charge messages: 0.2 normally, 0.5 below 66% of full health, 1 below 33%.
	/// </summary>
	float chargeRate = 0.2f;
	tk2dSprite sprite;
	
	public void Start () 
	{
		fullHealth = health;
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
		sprite = (tk2dSprite)GetComponent(typeof(tk2dSprite));
	}
	
	public void TreadmillRunning (bool running)
	{
		if (charging == false) // If not currently charging
		{
			if (running == true)  // And we want to charge
			{
				charging = true;
				// Started by name so that StopCoroutine("ChargeUp") below can stop it.
				StartCoroutine("ChargeUp");  // start charging!
				beltAnim.Play("treadmillRun");  // and turn the charging animation on
				cordAnim.Play("cordBulge");
			}
		}
		if (charging == true && running == false)  // If we want to stop charging and currently are
		{
			beltAnim.Play("treadmillStop");  // turn animation off
			cordAnim.Play("cordStop");
			charging = false;  // and stop charging!
			StopCoroutine("ChargeUp");
		}
		charging = running;
	}
	
	public IEnumerator ChargeUp ()
	{
		while (charging == true)
		{
			SendMessageUpwards("Charge", 1);
			BroadcastMessage("Charge", 1, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(chargeRate);
		}
	}
	
	public void Damage(float amt)
	{
		health -= amt;		
		// With full health 100, health under 66 gives the first broken sprite and a 0.5 s
		// interval. Under 33, both checks pass and the second overrides with a 1 s interval and
		// hides peckTarget. Health is not clamped at zero.
		if (health < fullHealth*0.66f)
		{
			sprite.SetSprite("treadmillBroken01");
			chargeRate = 0.5f;
		}
		if (health < fullHealth*0.33f)
		{
			sprite.SetSprite("treadmillBroken02");
			chargeRate = 1;
			peckTarget.SetActive(false);
		}
	}
	
	public void GameOver ()
	{
		sprite.SetSprite("treadmill001");
		health = fullHealth;
		peckTarget.SetActive(true);
		chargeRate = 0.2f;
	}
}
