/*
 * Shows the jump-attack sprite while its clip plays, then hides it when the animation completes.
 */
using UnityEngine;

[System.Serializable]
public class upgradeJumpAttack : MonoBehaviour
{

    public GameObject jumpAttackSprite;
    public tk2dAnimatedSprite jumpAttackAnim;

    public void JumpAttack()
    {
        jumpAttackSprite.renderer.enabled = true;
        jumpAttackAnim.Play("jumpAttack");
        // Assignment replaces any earlier callback, so repeated attacks keep a single hide
        // handler.
        jumpAttackAnim.animationCompleteDelegate = (sprite, clipId) => JumpAttackFinished();
    }

    public void JumpAttackFinished()
    {
        jumpAttackSprite.renderer.enabled = false;
    }
}
