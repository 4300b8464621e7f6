/*
 * Shows a number with up to three digit sprites named "smy" plus the digit. SetNumber splits the
 * value into hundreds, tens and ones and hides leading zeros. The ones digit is never hidden here.
 */
using UnityEngine;

public class SpriteNumber : MonoBehaviour {
    public tk2dSprite hundreds;
    public tk2dSprite tens;
    public tk2dSprite ones;
    
    protected int hun;
    protected int ten;
    protected int one;
    
    
    public virtual void SetNumber(int num) {
        // num / 100 is integer division, so 275 gives hun 2, ten (275 - 200) / 10 = 7 and one 5.
        // For 1234, hun becomes 12, which asks for sprite "smy12".
        hun = Mathf.FloorToInt(num / 100);
        ten = Mathf.FloorToInt((num - (100*hun)) / 10);
        one = (num) - (100*hun)  - (10*ten);
        
        // Both sprites are re-enabled first, because an earlier zero value may have hidden them.
        if(tens != null) tens.renderer.enabled = true;
        if(ones != null) ones.renderer.enabled = true;

        if(hundreds != null) {
            hundreds.SetSprite("smy"+hun);
            hundreds.renderer.enabled = hun != 0;
        }
        if(tens != null) {
            tens.SetSprite("smy"+ten);
            if(ten == 0 && hun == 0) {
                tens.renderer.enabled = false;
            }
        }
        if(ones != null)
            ones.SetSprite("smy"+one);
    }
    
}
