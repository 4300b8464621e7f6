/*
 * Draws a two-point Vectrosity line from eye to target. FireLaser shows it for eight steps 0.025 s
 * apart, moving target 0.05 units along its own -x each step. It then hides the line and puts the
 * target back.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class lasers : MonoBehaviour
{
	public Transform eye;
	public Transform target;
	public Material lineMaterial;
	
	private Vector3[] linePoints = new Vector3[2];
	private Vectrosity.VectorLine laser;
	private Vector3 targetStart;
	// Use this for initialization
	void Start ()
	{
		linePoints[0] = eye.position;
		linePoints[1] = target.position;
		
		laser = new Vectrosity.VectorLine("laser",linePoints, lineMaterial, 2f);
		laser.active = false;
		targetStart = target.localPosition;
		
	}
	
	public IEnumerator FireLaser()
	{
		laser.active = true;
		// The start position is captured again on every fire. The eight steps sweep 0.4 units
		// before the target is restored.
		targetStart = target.localPosition;
		int firing = 0;
		while(firing < 8)
		{
			linePoints[0] = eye.position;
			linePoints[1] = target.position;
			laser.Draw3D();
			target.Translate(-0.05f, 0 ,0);
			firing++;
			yield return new WaitForSeconds(0.025f);
		}
		
		laser.active = false;
		target.localPosition = targetStart;
	}
}
