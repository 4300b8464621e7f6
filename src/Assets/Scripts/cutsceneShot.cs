/*
 * Shows cutscene dialogue in a shot's text meshes, typing each line out one character per
 * letterAppearTime; enabling the shot blanks all of its meshes.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cutsceneShot : MonoBehaviour
{
	public float letterAppearTime;

	public TextMesh[] text;
	
	public cutsceneShot()
	{
		letterAppearTime = 0.05f;
	}

	public virtual void OnEnable()
	{
		TextMesh textMesh;
		int i = 0;
		TextMesh[] textMeshes = text;
		int len = textMeshes.Length;
		while (i < len)
		{
			textMesh = textMeshes[i];
			textMesh.text = string.Empty;
			i++;
		}
	}

	public virtual void DisplayYourself(CutsceneObject info)
	{
		// textBoxIdentity selects which mesh in text receives the line.
		StartCoroutine_Auto(WriteString(info.dialogue, text[info.textBoxIdentity]));
	}

	public virtual System.Collections.IEnumerator WriteString(string str, TextMesh txt)
	{
		string tempStr = string.Empty;
		int ind = 0;
		txt.text = string.Empty;
		// The loop ends once every character is shown, so an empty string writes nothing and a
		// 3-letter line takes three waits.
		while (tempStr != str)
		{
			tempStr = RuntimeServices.op_Addition(tempStr, str[ind]);
			txt.text = tempStr;
			ind++;
			if (ind > str.Length)
			{
				break;
			}
			yield return new WaitForSeconds(letterAppearTime);
		}
	}

	public virtual void Main()
	{
	}
}
