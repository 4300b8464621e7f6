// Stand-in for DrawCurve from the Vectrosity samples (not here): keeps the control points it is given; nothing is drawn.
// The host sets cam; use is the last DrawCurve woken.
using System.Collections.Generic;
using UnityEngine;

public class DrawCurve : MonoBehaviour
{
	public static Camera cam;
	public static DrawCurve use;

	/// <summary>Host-facing: the last position given for each control point.</summary>
	public List<Vector2> points = new List<Vector2>();

	void Awake()
	{
		use = this;
	}

	public void UpdateLine(int objectNumber, Vector2 pos, GameObject go)
	{
		while (points.Count <= objectNumber) points.Add(new Vector2());
		points[objectNumber] = pos;
	}
}
