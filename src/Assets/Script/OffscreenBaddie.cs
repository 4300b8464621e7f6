/*
 * Records an enemy that is off screen: its type, the screen edge it lies past, its transform and
 * its screen position.
 */
using UnityEngine;

[System.Serializable]
public class OffscreenBaddie {
    public string type;
    public int quadrant; //0 = top, 1 = bottom, 2 = left, 3 = right
    public Transform transform;
    public Vector2 screenPos;
    
    public OffscreenBaddie(string t, int quad, Transform trans, Vector2 sp) {
        type = t;
        quadrant = quad;
        transform = trans;
        screenPos = sp;
    }
}
