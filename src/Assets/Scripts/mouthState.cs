/*
 * Relays mouth-open and mouth-closed calls to the boss controller as SetMouthState true or false.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class mouthState : MonoBehaviour
{
public virtual void SetMouthOpen () 
{
	boss1Controller.instance.SetMouthState (true);
}

public virtual void SetMouthClosed () 
{
	boss1Controller.instance.SetMouthState (false);
}

public virtual void Main () 
{
}

} // class mouthState
