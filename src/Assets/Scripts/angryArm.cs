/*
 * Arm that takes a hit from each landmine entering its trigger and shows a hurt sprite for half a
 * second. At zero health it explodes, reports its side upward through ArmDead and deactivates
 * itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class angryArm : MonoBehaviour
{
	public int health;

	public string whichSideAmI;

	public angryArm()
	{
		health = 10;
	}

	public virtual System.Collections.IEnumerator OnTriggerEnter(Collider col)
	{
		if (col.tag == "landmine")
		{
			SmartPool.Despawn(col.gameObject);
			// Health starts at 10, so the tenth hit brings it to exactly 0 and starts Dead.
			health--;
			AngryCubesGame.instance.SendMessage("PlaySound", 4);
			((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("bigAngryArmHurt");
			if (health == 0)
			{
				StartCoroutine_Auto(Dead());
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
				((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("bigAngryArm");
			}
		}
	}

	public virtual System.Collections.IEnumerator Dead()
	{
		GameObject e = SmartPool.Spawn("cubesExplosion");
		e.transform.position = transform.position;
		((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite("bigAngryArm");
		((tk2dAnimatedSprite)e.GetComponent(typeof(tk2dAnimatedSprite))).Play("pinkExplosion");
		AngryCubesGame.instance.SendMessage("PlaySound", 6);
		renderer.enabled = false;
		yield return new WaitForSeconds(0.35f);
		// The renderer and normal sprite are restored before deactivation, so the arm looks whole
		// if it is reactivated.
		renderer.enabled = true;
		SendMessageUpwards("ArmDead", whichSideAmI);
		SmartPool.Despawn(e);
		gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
