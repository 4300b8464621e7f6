/*
 * Each enable plays the flesh particles and pushes every bone upward with random force; pressing U
 * replays it. Integer Range keeps the sideways force within -10 to 9.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class raptorDeathController : MonoBehaviour
{
public GameObject[] bones;

public ParticleSystem fleshParticles;

public virtual void OnEnable () 
{
	Die ();
}

public virtual void Die () 
{
	fleshParticles.Play ();
	foreach ( GameObject bone in bones )
	{
		bone.rigidbody.AddForce ( UnityEngine.Random.Range (- 10, 10), UnityEngine.Random.Range (50, 150), 0);
	}
}

public virtual void Update () 
{
	if ( Input.GetKeyDown (KeyCode.U) )
	{
		Die ();
	}
	;
}

public virtual void Main () 
{
}

} // class raptorDeathController
