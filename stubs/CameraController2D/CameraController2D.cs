// Stand-in for the CameraController2D camera plug-in (not here): keeps the target and speed it is given; the camera does not move.
using UnityEngine;

public class CameraController2D : MonoBehaviour
{
	public Transform target;
	public float moveSpeed;

	public void SetTarget(Transform target, float moveSpeed)
	{
		this.target = target;
		this.moveSpeed = moveSpeed;
	}
}
