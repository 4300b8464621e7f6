using UnityEngine;

[System.Serializable]
public class DialogueLine {
    public int character;//which of the two characters speaks
    public float duration;//how long until the text goes away
    public string @string; //the text dialogue
    
    public DialogueLine(int c, float d, string s) {
        character = c;
        duration = d;
        @string = s;
    }
}
