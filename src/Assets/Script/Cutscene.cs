using UnityEngine;

[System.Serializable]
public class CutsceneObject {
    public int shot = 0;  //the image to use.  0 = no change
    public float duration;  //how long to display for
    public int textBoxIdentity = 0;  //0 is left, 1 is right
    public string dialogue;  //what is displayed
    
    public CutsceneObject(int s, float d, int t, string str) {
        shot = s;
        duration = d;
        textBoxIdentity = t;
        dialogue = str;
    }
}
