/*
 * Builds three cutscene sequences in Awake: the opening, the lose scene and the first win scene.
 * Each is an array of steps, and each step holds a shot number, a display duration, a text box
 * side and the dialogue text. The arrays are public but hidden in the Inspector, so other scripts
 * can read them once Awake has run.
 */
using UnityEngine;

public class allCutscenes : MonoBehaviour {
    /// <summary>
    /// Awake replaces the whole array, so any value stored in the scene is overwritten.
    /// </summary>
    [HideInInspector]
    public CutsceneObject[] openingCutscene;
    
    [HideInInspector]
    public CutsceneObject[] loseCutscene;
    
    [HideInInspector]
    public CutsceneObject[] level0_0Win;
    
    void Awake() {
        
        // The size must equal the number of entries assigned below; any index left unassigned
        // stays null. The seven durations add up to 28.
        openingCutscene = new CutsceneObject[7];
        //                          shot, duration, identity, string
        openingCutscene[0] = new CutsceneObject(5, 5, 0, "Dalsarix Games\nHeadquarters...\n\nMax and Theo are\nhard at work when\nSUDDENLY...");
        // Every opening line uses text box 0, the left box. The shot changes between lines.
        openingCutscene[1] = new CutsceneObject(1, 5, 0, "Hey Theo! I just\nbet a time lord that\nI could make the BEST\nvideo game EVER!");
        openingCutscene[2] = new CutsceneObject(2, 2, 0, "What does that even mean?");
        openingCutscene[3] = new CutsceneObject(1, 5, 0, "And, the best part\nhe said we could borrow\nhis TIME MACHINE!");
        openingCutscene[4] = new CutsceneObject(2, 3, 0, "What does that have\nto do with making games?");
        openingCutscene[5] = new CutsceneObject(1, 5, 0, "Who cares man!\nLet's just DO IT!!!");
        openingCutscene[6] = new CutsceneObject(3, 3, 0, "OK LETS DO IT!!");
        
        // Every line uses shot 4. The text box alternates between left (0) and right (1), starting
        // on the left.
        loseCutscene = new CutsceneObject[5];
        
        //                   shot, duration, identity, string
        loseCutscene[0] = new CutsceneObject(4, 4, 0, "Dude, we're in trouble.\nMy computer is trashed\nI lost the bet\nand it caused a\nTEMPORAL PARADOX!");
        loseCutscene[1] = new CutsceneObject(4, 3, 1, "Losing a bet won't\ncause a paradox");
        loseCutscene[2] = new CutsceneObject(4, 4, 0, "Then what's going on?\nlook at this dangerous\npurple swirly thing!");
        loseCutscene[3] = new CutsceneObject(4, 4, 1, "Look Man! You're the one\nwith the time machine\njust zap us back in time\nand try again!");
        loseCutscene[4] = new CutsceneObject(4, 3, 0, "Woah, good thinking buddy!");
        
        // These lines also use shot 4, but the text box alternates starting on the right (1).
        level0_0Win = new CutsceneObject[4];
        
        level0_0Win[0] = new CutsceneObject(4, 3, 1, "What's going on!?\nI thought you\nfinished the game!!");
        level0_0Win[1] = new CutsceneObject(4, 3, 0, "I don't know man\nbut something is screwed up.\nSomehow we created A PARADOX!!");
        level0_0Win[2] = new CutsceneObject(4, 3, 1, "WE!!?  I didn't have\nanything to do with this\nYou need to go back and\nmake a BETTER GAME.");
        level0_0Win[3] = new CutsceneObject(4, 3, 0, "Alright, here we go again...");
    }
}
