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

	private int curExp;

	public IEnumerator DoDamage1()
	{
		while (curExp < explosions.Length)
		{
			explosions[curExp].SetActive(true);
			curExp++;
			yield return new WaitForSeconds(0.1f);
		}
		if (curExp >= explosions.Length)
		{
			curExp = 0;
			GameObject[] array = smoke;
			for (int i = 0; i < array.Length; i++)
			{
				array[i].SetActive(true);
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.75f);
			GameObject[] array2 = explosions;
			for (int j = 0; j < array2.Length; j++)
			{
				array2[j].SetActive(false);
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
			GameObject[] array = smoke2;
			for (int i = 0; i < array.Length; i++)
			{
				array[i].SetActive(true);
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.75f);
			GameObject[] array2 = explosions2;
			for (int j = 0; j < array2.Length; j++)
			{
				array2[j].SetActive(false);
			}
		}
	}

	public void GameOver()
	{
		GameObject[] array = explosions;
		int num = 0;
		while (num < array.Length)
		{
			array[num].SetActive(false);
			num++;
		}
		GameObject[] array2 = smoke;
		int num2 = 0;
		while (num2 < array2.Length)
		{
			array2[num2].SetActive(false);
			num2++;
		}
		GameObject[] array3 = explosions2;
		int num3 = 0;
		while (num3 < array3.Length)
		{
			array3[num3].SetActive(false);
			num3++;
		}
		GameObject[] array4 = smoke2;
		int num4 = 0;
		while (num4 < array4.Length)
		{
			array4[num4].SetActive(false);
			num4++;
		}
	}

	public void Main()
	{
	}
}
