/*
 * Plays two staged damage effects, each a coroutine: the explosions in its set switch on one per
 * 0.1 seconds, then its smoke puffs do the same. After a further 0.75 seconds the explosions
 * switch off while the smoke stays on. GameOver switches every object in all four arrays off.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class damageController : MonoBehaviour
{
	public GameObject[] explosions;

	public GameObject[] smoke;

	public GameObject[] explosions2;

	public GameObject[] smoke2;

	/// <summary>
	/// Next explosion to reveal. DoDamage1 and DoDamage2 share it, so one started while the other
	/// is mid-sequence begins at that index.
	/// </summary>
	private int curExp;

	public IEnumerator DoDamage1()
	{
		// With three explosions they appear at 0, 0.1 and 0.2 seconds, and the smoke starts at
		// 0.3.
		while (curExp < explosions.Length)
		{
			explosions[curExp].SetActive(true);
			curExp++;
			yield return new WaitForSeconds(0.1f);
		}
		if (curExp >= explosions.Length)
		{
			// Reset before the smoke so the next sequence starts from the first explosion.
			curExp = 0;
			GameObject[] smokePuffs = smoke;
			for (int i = 0; i < smokePuffs.Length; i++)
			{
				smokePuffs[i].SetActive(true);
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.75f);
			GameObject[] blasts = explosions;
			for (int j = 0; j < blasts.Length; j++)
			{
				blasts[j].SetActive(false);
			}
		}
	}

	public IEnumerator DoDamage2()
	{
		while (curExp < explosions2.Length)
		{
			explosions2[curExp].SetActive(true);
			curExp++;
			yield return new WaitForSeconds(0.1f);
		}
		if (curExp >= explosions2.Length)
		{
			curExp = 0;
			GameObject[] smokePuffs = smoke2;
			for (int i = 0; i < smokePuffs.Length; i++)
			{
				smokePuffs[i].SetActive(true);
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.75f);
			GameObject[] blasts = explosions2;
			for (int j = 0; j < blasts.Length; j++)
			{
				blasts[j].SetActive(false);
			}
		}
	}

	public void GameOver()
	{
		GameObject[] blasts = explosions;
		int blastIndex = 0;
		while (blastIndex < blasts.Length)
		{
			blasts[blastIndex].SetActive(false);
			blastIndex++;
		}
		GameObject[] smokePuffs = smoke;
		int puffIndex = 0;
		while (puffIndex < smokePuffs.Length)
		{
			smokePuffs[puffIndex].SetActive(false);
			puffIndex++;
		}
		GameObject[] blasts2 = explosions2;
		int blast2Index = 0;
		while (blast2Index < blasts2.Length)
		{
			blasts2[blast2Index].SetActive(false);
			blast2Index++;
		}
		GameObject[] smokePuffs2 = smoke2;
		int puff2Index = 0;
		while (puff2Index < smokePuffs2.Length)
		{
			smokePuffs2[puff2Index].SetActive(false);
			puff2Index++;
		}
	}

	public void Main()
	{
	}
}
