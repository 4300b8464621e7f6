/*
 * When disabled after GameStarted has been called, reports its tether number to the boss
 * controller; before that, or with no controller, nothing is sent.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class tetherAnchor : MonoBehaviour
{
public int tetherNum;

public bool gameStarted;

public virtual void OnDisable () 
{
	if ( gameStarted && boss1Controller.instance != null )
	{
		boss1Controller.instance.SendMessage ("DamageTether", tetherNum, SendMessageOptions.DontRequireReceiver);
	}
	;
}

public virtual void GameStarted () 
{
	gameStarted = true;
}

public virtual void Main () 
{
}

} // class tetherAnchor
