/*
 * Copies a Vector3, replacing only the axes given, e.g. v.With(y: 0).
 */
using UnityEngine;

public static class vectorExtensions {

	public static Vector3 With (this Vector3 v, float? x = null, float? y = null, float? z = null) {
		return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
	}
}
