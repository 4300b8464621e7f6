/*
 * Lets a curve point be dragged: each drag frame moves it and reports its index and cursor
 * position to DrawCurve.
 */
using System;
using UnityEngine;

[Serializable]
public class CurvePointControl : MonoBehaviour
{
	/// <summary>
	/// Index passed to UpdateLine to say which curve point moved.
	/// </summary>
	public int objectNumber;
	public GameObject controlObject;
	public GameObject controlObject2;
	
	public virtual void OnMouseDrag()
	{
		transform.position = DrawCurve.cam.ScreenToViewportPoint(Input.mousePosition);
		DrawCurve.use.UpdateLine(objectNumber, (Vector2)Input.mousePosition, gameObject);
	}
	
}
