/*
 * Links a tile coordinate to the unit placed there: its type, level and scene object.
 */
using UnityEngine;

[System.Serializable]
public class UnitRef {
    public Vector2 tileID;
    public UnitType type;
    public int level;
    public GameObject gameObject;
    
    /// <summary>
    /// Describes an empty tile at the origin with level 0 and no object.
    /// </summary>
    public UnitRef()
    {
        tileID = Vector2.zero;
        type = UnitType.empty;
        level = 0;
        gameObject = null;
    }
    
    public UnitRef(Vector2 id, UnitType t, int lev, GameObject go) {
        tileID = id;
        type = t;
        level = lev;
        gameObject = go;
    }
    
    
}
