/*
 * Converts a position to a tile index on a 0.2-unit grid: (0.62, 1.05) gives (3, 5).
 */
using UnityEngine;

[System.Serializable]
public class tileInfo : MonoBehaviour {
public Vector2 tileID;

public static Vector2 GetTileID ( Vector2 pos  ){
	return new Vector2(Mathf.Round(pos.x /.2f), Mathf.Round(pos.y /.2f));

}
}
