/*
 * Pooled landmine that starts Explode when a collider tagged "baddie" enters its trigger. With
 * delay on, it plays the arming animation and counts delayAmount seconds of unpaused time. It then
 * shows the explosion sphere for a frame, spawns explosionType here through baddieManagerScript
 * and returns to the pool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class landmineTrigger : MonoBehaviour
{
	
	public GameObject explosionSphere;
	public string onAnimation;
	public string explosionType;
	public bool delay = true;
	public float delayAmount = 3;
	public string activateAnimation;

	private SmartPool myObjectPool;
	private tk2dSpriteAnimator anim;
	private float counter;
	private bool exploding;
	
	void Start()
	{
		anim = GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;
		myObjectPool = GameObject.Find("SmartPools/landminePoolGO").GetComponent(typeof(SmartPool)) as SmartPool;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag=="baddie" && !exploding)
			StartCoroutine(Explode());
			
	}
	
	public IEnumerator Explode()
	{
		// exploding blocks retriggering while the sequence runs. Unspawn clears it so a reused
		// mine can fire again.
		exploding = true;
		if(delay == true)
		{
			anim.Play(activateAnimation);
			counter = 0;
			while(counter < delayAmount)
			{
				if(!gameManager.gamePaused)
					counter += Time.deltaTime;
				yield return null;	
			}
		}
		explosionSphere.SetActive(true);
		yield return null;
		baddieManagerScript.instance.SpawnSomething(explosionType, transform.position);
		Unspawn();
	}
	
	public void Unspawn()
	{
		exploding = false;
		anim.Play(onAnimation);
		explosionSphere.SetActive(false);
		
		SmartPool.Despawn(this.gameObject);
	}
}
