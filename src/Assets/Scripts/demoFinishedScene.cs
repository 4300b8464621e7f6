/*
 * Returns to the first build scene (index 0) when Escape, Return or Space is pressed.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class demoFinishedScene : MonoBehaviour
{
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			Application.LoadLevel(0);
		}
	}

	public void Main()
	{
	}
}
