/*
 * Runs a pooled snail enemy. DamageSnail starts Kill, which flips the sprite, lets physics push
 * the snail off in control.instance.myDir and makes its collider a trigger. After a pause, Reset
 * restores the collider, layer and rigidbody, moves the snail back under the parent cached in
 * OnEnable and despawns it through SmartPool. While dead and control.instance is off the ground,
 * RaptorBite turns it into a bullet that explodes "chicken" objects on trigger contact.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class BasicSnail : MonoBehaviour
{
    public tk2dSprite sprite;
    public AudioClip popSound;
    public Vector3 detachForce = new Vector3(0, 150, 0);

    protected int myDir = -1;
    protected bool bullet = false;
    public bool dead = false;
    public Transform myPool;

    public virtual void OnEnable()
    {
        // Caches the parent on each enable so Reset can reparent the snail before despawning.
        myPool = this.transform.parent;
    }

    public virtual void Reset()
    {
        dead = false;
        bullet = false;
        GetComponent<CapsuleCollider>().radius = 0.07f;
        gameObject.layer = 9;
        // Toggles FlipY again, undoing the toggle made at the start of Kill.
        sprite.FlipY = !sprite.FlipY;
        rigidbody.detectCollisions = true;
        rigidbody.velocity = Vector3.zero;
        rigidbody.isKinematic = true;
        transform.parent = myPool;
        collider.isTrigger = false;
        SmartPool.Despawn(gameObject);
    }

    public virtual void DamageSnail()
    {

        StartCoroutine(Kill());

    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (bullet && col.tag =="chicken")
        {
            Debug.Log("Snail hit a chicken in bullet mode!");
            col.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator Kill()
    {
        sprite.FlipY = !sprite.FlipY;
        audio.PlayOneShot(popSound, 1);
        rigidbody.isKinematic = false;
        // The x force is detachForce.x times myDir, so the default (0, 150, 0) gives a purely
        // upward push of 150.
        rigidbody.AddForce(new Vector3(control.instance.myDir * detachForce.x, detachForce.y, 0));
        collider.isTrigger = true;

        //Wait to prevent shell from slamming raptor
        yield return new WaitForSeconds(0.1f);
        // Set only after the 0.1 s wait, so RaptorBite does nothing during that window.
        dead = true;
        yield return StartCoroutine(Wait.WaitForSecondsAndPause(5));

        Reset();
    }

    public virtual void RaptorBite()
    {
        if(dead && !control.instance.onGround){
            bullet = true;
            audio.PlayOneShot(popSound, 1);
            gameObject.layer = 15;
            rigidbody.velocity = Vector3.zero;
            GetComponent<CapsuleCollider>().radius = 0.2f;
            rigidbody.AddForce(new Vector3(control.instance.myDir * 150, -100, 0));
            cameraShake.instance.SendMessage("WeirdBump");   
        }

    }

    public virtual void FlipXNow(int dir)
    {
        myDir = dir;
        // With dir 1, the sprite is toggled whenever scale.x is not -1.
        if (sprite.scale.x != -myDir)
        {
            sprite.FlipX = !sprite.FlipX;
        }
    }

    public virtual void OnCollisionEnter(Collision col) { }
    public virtual void HitAWall() { }
    public virtual void AttachToChicken(GameObject chick) { }
    public virtual void IAcceptYou() { }

    public virtual void RobIsDone()
    {
        // Kills only while physics drives the body, which Reset turns off.
        if (!rigidbody.isKinematic)
        {

            StartCoroutine(Kill());
        }
    }
}
