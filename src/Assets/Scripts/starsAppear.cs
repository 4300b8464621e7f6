/*
 * StarsAppear plays the default clip of the object's legacy Animation component; nothing else
 * runs.
 */
using System;
using UnityEngine;

[Serializable]
public class starsAppear : MonoBehaviour
{
	public starsAppear()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void StarsAppear()
	{
		animation.Play();
	}

	public virtual void Main()
	{
	}
}
