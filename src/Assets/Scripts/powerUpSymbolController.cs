/*
 * Hides the symbol at Start; SetPowerUpType later shows it, switches to the named sprite, and
 * plays its animation.
 */
using UnityEngine;

[System.Serializable]
public class powerUpSymbolController : MonoBehaviour {

    tk2dSprite sprite;
    int spriteId;

    public void Start() {
        sprite = (tk2dSprite)this.gameObject.GetComponent(typeof(tk2dSprite));
        this.renderer.enabled = false;

    }

    /// <summary>
    /// The sprite is fetched in Start, so this must be called after Start has run.
    /// </summary>
    public void SetPowerUpType(string name) {
        renderer.enabled = true;
        spriteId = sprite.GetSpriteIdByName(name);
        sprite.spriteId = spriteId;
        animation.Play();
    }

}
