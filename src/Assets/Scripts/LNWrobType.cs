/*
 * Flips a seated figure's typing animation and sound on and off at random intervals, from one
 * endless coroutine that Start launches.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LNWrobType : MonoBehaviour
{
	public bool typing;

	public tk2dSpriteAnimator anim;

	public virtual void Start()
	{
		StartCoroutine_Auto(Type());
	}
	
	public LNWrobType()
	{
		typing = true;
	}

	public virtual System.Collections.IEnumerator Type()
	{
		float t = 1f;
		while (true)
		{
			if (UnityEngine.Random.value < 0.5f)
			{
				if (typing)
				{
					typing = false;
					anim.Stop();
					audio.Stop();
					// Integer Range excludes its max, so pauses last 1 or 2 seconds and typing
					// bursts last 3, 4 or 5.
					t = UnityEngine.Random.Range(1, 3);
				}
				else
				{
					typing = true;
					anim.Play("robTypeInChair");
					audio.Play();
					t = UnityEngine.Random.Range(3, 6);
				}
			}
			yield return new WaitForSeconds(t);
		}
	}

	public virtual void Main()
	{
	}
}
