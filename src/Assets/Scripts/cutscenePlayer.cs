/*
 * Plays a cutscene as a timed sequence of shot objects. Each entry activates its shot, hands the
 * shot the entry through DisplayYourself and waits the entry's duration; when all entries are
 * done, gameManager gets CutsceneDone.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class cutscenePlayer : MonoBehaviour
{
	private allCutscenes cutscenes;

	public GameObject[] cutsceneShots;

	private GameObject currentShot;

	public virtual void Start()
	{
		cutscenes = (allCutscenes) gameObject.GetComponent(typeof(allCutscenes));
	}

	public virtual System.Collections.IEnumerator PlayCutscene(CutsceneObject[] cutscene)
	{
		for (int shotIndex = 0; shotIndex < cutscene.Length; shotIndex++)
		{
			currentShot = cutsceneShots[cutscene[shotIndex].shot];
			if (!currentShot.activeSelf)
			{
				currentShot.SetActive(true);
			}
			currentShot.SendMessage("DisplayYourself", cutscene[shotIndex]);
			yield return new WaitForSeconds(cutscene[shotIndex].duration);
			// A shot stays active across consecutive entries that use it, so its OnEnable does not
			// clear earlier text; shots 0, 0, 2 keep shot 0 up for two entries.
			if (cutscene.Length > shotIndex + 1 && cutscene[shotIndex + 1].shot != cutscene[shotIndex].shot)
			{
				currentShot.SetActive(false);
			}
		}
		currentShot.SetActive(false);
		if (gameManager.level == 0)
		{
			Lumos.Event("watched opening cutscene");
		}
		gameManager.instance.SendMessage("CutsceneDone");
	}

	public virtual void StopPlaying()
	{
		GameObject shot;
		int i = 0;
		GameObject[] shots = cutsceneShots;
		int len = shots.Length;
		while (i < len)
		{
			shot = shots[i];
			shot.SetActive(false);
			i++;
		}
	}

	public virtual void Main()
	{
	}
}
