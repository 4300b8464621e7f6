/*
 * Runs a pooled enemy chicken as a string-keyed state machine. Update moves and animates it for
 * the current state, FixedUpdate caps falling speed and drives the jump arc, and collision and
 * trigger handling switch states or turn it around. A requested direction in newDir is applied in
 * the walk and flyAway states by flipping the sprite and copying it into myDir. Bites, explosions
 * and direct damage lower health, which a carried snail can absorb. Every death path ends in
 * UnSpawn, which resets the fields the other methods change before returning the object to
 * SmartPool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlockerChicken : MonoBehaviour
{
    /// <summary>
    /// Tint applied to every particle system of the feather effect spawned in SpawnFeathers.
    /// </summary>
    public Color actualColor;
    /// <summary>
    /// Prefix for animation clip names, so "blocker" plays clips such as "blockerChickenRun". The
    /// value "mech" also stops UnSpawn from notifying takeABreakController.
    /// </summary>
    public string color = "blocker";
    public string state = "walk";
    public float speed = 0.6f;
    public float totalHealth = 3;
    public float dashSpeed = 3;
    public float dashDuration = .5f;
    public Vector3 knockBackForce = new Vector3(150, 150, 0);
    /// <summary>
    /// Chance from 0 to 1 of pecking when a peckTarget trigger is entered, and of pecking again
    /// after each finished peck.
    /// </summary>
    public float agression = 0.5f;
    public float peckDamage = 3;
    /// <summary>
    /// Added to the sprite's local y when it flips upside down and subtracted when it flips back,
    /// so both steps must use the same value.
    /// </summary>
    public float flipYOffset = 1.6f;
    public float runSpeedBoost = 1;
    public float maxFlyingPower = 3;
    public bool hasSnail = false;
    public AudioClip peckSound;
    public AudioClip eatenSound;
    public AudioClip runAwaySound;
    public AudioClip flyAwaySound;
    public AudioClip dashSound;
    public AudioClip hurtSound;

    protected float health;
    protected RaycastHit raptorRay;
    /// <summary>
    /// Captured in Start so that UnSpawn can restore speed after anything has changed it.
    /// </summary>
    protected float originalSpeed;
    protected float flyStartTime;
    protected bool running = false;
    
    /// <summary>
    /// Both are -1 (left) or 1 (right). newDir is the requested direction and myDir the applied
    /// one. Starting both at -1 means no flip happens on the first frame.
    /// </summary>
    protected int newDir = -1;
    protected int myDir = -1;
    public bool onGround = false;
    /// <summary>
    /// True only on the single walk frame in which ground is first detected.
    /// </summary>
    protected bool justLanded = false;
    
    protected bool jumping = false;
    protected float jumpPower;
    /// <summary>
    /// About pi/2, so sin(jumpCurve) starts at 1 and the jump begins at its strongest upward
    /// velocity.
    /// </summary>
    protected float jumpCurve = 1.57f;
    protected float jumpStartTime;
    
    protected bool still = false;
    protected bool pecking = false;
    
    protected GameObject peckTarget;
    
    protected bool upsideDown = false;
    protected bool flee = false;
    
    protected GameObject mySnail;
    public GameObject blockerCollider;
    
    public tk2dSprite sprite;
    
    public tk2dSpriteAnimator anim;
    
    public Transform snailSnap;
    
    /// <summary>
    /// Extends the ground ray by |velocity.y| x 0.04. For example, falling at the 2.75 cap gives
    /// 0.11, so the ray is 0.27 long. The jump check in FixedUpdate reuses the last value set while
    /// walking.
    /// </summary>
    protected float velRayCorrection;

    // Use this for initialization
    public virtual void Start ()
    {
        originalSpeed = speed;
        health = totalHealth;
    }
    
    // Update is called once per frame
    public virtual void Update ()
    {
        if(!gameManager.gamePaused)
        {
        switch(state)
        {
            case "walk":
                // A faster vertical speed lengthens the ray so that a fast fall cannot pass
                // through the ground band between two frames.
                velRayCorrection = Mathf.Abs(rigidbody.velocity.y * .16f / 4);
                // Casts down from 0.08 above the pivot against layers 17 and 10 only.
                if(Physics.Raycast(transform.position + new Vector3(0, .08f, 0), -Vector3.up, .16f + velRayCorrection, 1 << 17 | 1 << 10))
                {
                    if(!onGround)
                    {
                        onGround = true;
                        justLanded = true;
                    }
                    else
                        justLanded = false;
                }
                else
                {
                    // Walking off a ledge starts a jump one frame later instead of a plain fall.
                    if(onGround)
                        StartCoroutine(Jump(true));
                    onGround = false;
                    justLanded = false;
                }
                
                
                if(!anim.IsPlaying(color + "ChickenRun") && !running)
                    anim.Play(color + "ChickenRun");
                // The flip message is sent only on a real change of sign, so frames that keep the
                // same direction send nothing.
                if(newDir == 1 && myDir == -1)
                {
                    sprite.SendMessage("FlipXNow");
                    if(hasSnail)
                        mySnail.SendMessage("FlipXNow", newDir);
                }
                if(newDir == -1 && myDir == 1)
                {
                    sprite.SendMessage("FlipXNow");
                    if(hasSnail)
                        mySnail.SendMessage("FlipXNow", newDir);
                }
                
                // Only while grounded, anything on layer 8 within 1 unit ahead at 0.1 height
                // triggers a dash. Dash sets the state to "dash", so this check stops running next
                // frame.
                if(onGround && Physics.Raycast(transform.position + new Vector3(0, .1f, 0), new Vector3(myDir, 0, 0),out raptorRay, 1, 1 << 8))
                {
                    Debug.Log ("Raptor in front of me");
                    StartCoroutine(Dash());
                    Debug.DrawLine(transform.position + new Vector3(0, .1f, 0), raptorRay.point, Color.red);
                    
                }
                
               
                  
                // The new direction is committed after the flip checks. Only x velocity is
                // overwritten each frame, so gravity and jumps still control y.
                myDir = newDir;
                Vector3 vel = rigidbody.velocity;
                    vel.x = myDir * speed;
                    rigidbody.velocity = vel;
                
                break;
                
            // The chicken charges at dashSpeed until the Dash coroutine returns it to walk after
            // dashDuration.
            case "dash":
                if(!anim.IsPlaying(color + "ChickenDash") && !running)
                    anim.Play(color + "ChickenDash");
                vel = rigidbody.velocity;
                    vel.x = myDir * dashSpeed;
                    rigidbody.velocity = vel;
                    
                break;
                
            case "jump":
                break;
            
            case "peck":
                break;
            
            // Unlike walk, direction changes here flip only the sprite and not the snail.
            case "flyAway":     
                if(newDir == 1 && myDir == -1)
                    sprite.SendMessage("FlipXNow");
                if(newDir == -1 && myDir == 1)
                    sprite.SendMessage("FlipXNow");
                    
                myDir = newDir;
                
                // Landing is checked against layer 10 only, with no velocity correction.
                if(Physics.Raycast(transform.position + new Vector3(0, .08f, 0), -Vector3.up, .16f, 1 << 10))
                    state = "walk";
                
                    Vector3 tempVel = rigidbody.velocity;
                    tempVel.x = myDir * speed;
                    rigidbody.velocity = tempVel;
                    
                    tempVel = rigidbody.velocity;
                    // sin(t + 1.57) is roughly cos(t), so the lift starts at +maxFlyingPower (3 by
                    // default), reaches zero after about 1.57 s, and then pulls downward.
                    tempVel.y = Mathf.Sin(Time.time - flyStartTime + 1.57f) * maxFlyingPower;
                    rigidbody.velocity = tempVel;
                    
                break;
            
            case "stunned":
                if(!anim.IsPlaying(color + "ChickenStunned") && !running)
                    anim.Play(color + "ChickenStunned");
                // The stun lasts until physics puts the body to sleep. The chicken then walks off
                // the opposite way to its last request.
                if(rigidbody.IsSleeping())
                {
                    newDir *= -1;
                    state = "walk";
                }
                break;
            
            case "upsideDown":
                
                break;
                
            case "flee":

                break;
                
            case "still":

                break;
            
            case "spring":
                        
                    // Once upward speed drops below 0.3, near the apex, it goes back to layer 9
                    // and walks.
                    if(rigidbody.velocity.y < .3f)
                    {
                        gameObject.layer = 9;        
                        onGround = false;
                        state = "walk";
                    }
                        
                break;
            
            case "ragdoll":
                // Layer 20 is used while rising faster than 0.3 and layer 9 otherwise. Each
                // assignment happens only when the layer actually differs.
                if(rigidbody.velocity.y > .3f && gameObject.layer != 20)
                    gameObject.layer = 20;
                else if(rigidbody.velocity.y < .3f && gameObject.layer != 9)
                {
                    Debug.Log ("coming out of ragdoll");
                    gameObject.layer = 9;
                }
                    
                // Ragdoll ends once both horizontal speed is below walking speed and vertical
                // speed is below 0.3, or once the body sleeps.
                if(Mathf.Abs(rigidbody.velocity.x) < speed)
                    if(Mathf.Abs(rigidbody.velocity.y) < .3f)
                        state = "walk";
                        
                if(rigidbody.IsSleeping())
                    state = "walk";

                break;
        }
        }
    }
    
    public virtual void FixedUpdate()
    {
        if(!gameManager.gamePaused)
        {
            // Downward speed is capped at 2.75 in every state, which also keeps the
            // velRayCorrection ray length bounded.
            if(rigidbody.velocity.y < -2.75f)     
            {
                Vector3 vel = rigidbody.velocity;
                    vel.y = -2.75f;
                    rigidbody.velocity = vel;
            }
                        
            switch(state)
            {
                case "jump":
                    // The arc starts at 0.5 and falls as jumpCurve grows by 3 per second. It drops
                    // below 0.1 when sin reaches 0.2 (curve about 2.94), roughly 0.46 s after
                    // takeoff.
                    jumpPower = Mathf.Sin(jumpCurve) * .5f;
                    jumpCurve += Time.deltaTime * 3;
                    
                    Vector3 vel = rigidbody.velocity;
                        vel.y = jumpPower;
                        rigidbody.velocity = vel;
                        
                    // The jump also ends on ground contact, and unlike walk this check includes
                    // layer 15.
                    if(jumpPower < .1f || Physics.Raycast(transform.position + new Vector3(0, .08f, 0), -Vector3.up, .16f + velRayCorrection, 1 << 17 | 1 << 15 | 1 << 10))
                    {
                        jumping = false;
                        state = "walk";
                    }
                    
                    
                    break;
                    
            }
        }
    }
    
    public virtual void OnCollisionEnter(Collision col)
    {
        // Walls are detected only on "level" colliders, and only from contacts whose normal is
        // mostly horizontal (|x| > 0.6).
        if(col.collider.tag == "level")
        {
             Ray bounceRay = new Ray();
            foreach (ContactPoint cp in col.contacts)
            {
                if(Mathf.Abs(cp.normal.x) > .6f)
                {
                    // Casts up to four rays (heights 0.01, 0.05, 0.09, 0.13), each 0.2 long in the
                    // facing direction against this collider alone. The first hit turns the
                    // chicken around, and the return stops any further checks.
                    for(float i = .01f; i < .15f; i += .04f)
                    {
                        bounceRay.origin = transform.position;
                        var tempOri = bounceRay.origin;
                        tempOri.y = bounceRay.origin.y + i;
                        bounceRay.origin = tempOri;
                        bounceRay.direction = new Vector3(myDir, 0, 0);
                        RaycastHit hit = new RaycastHit();
                        if (col.collider.Raycast(bounceRay, out hit, .2f))
                        {
                            HitAWall();
                           
                            
                            
                            return;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Reacts to whatever it touches by tag.
    /// </summary>
    public virtual void TriggerEnter(Collider other)
    {
        switch(other.tag)
        {
            case "raptor":
                // A solid raptor collider touching the chicken while the player dashes deals
                // damage equal to current health, so it dies unless a snail absorbs the blow.
                if(!other.collider.isTrigger)
                {
                    if(control.instance.dashing)
                    {
                        SmartPool.Spawn("bigExplosion").transform.position = transform.position;
                        DoDamage(health);
                    }
                }
                
                // When this chicken is the one dashing and the player is not, the player is
                // knocked back and the blocking collider is turned off.
                if(state == "dash" && !other.collider.isTrigger)
                {
                    if(control.instance.dashing)
                    {
                        SmartPool.Spawn("bigExplosion").transform.position = transform.position;
                        DoDamage(health);
                    }
                    else
                    {
                        // The knockback x is mirrored by facing. With myDir -1 the force becomes
                        // (-150, 150, 0).
                        control.instance.SendMessage("KnockBack", Vector3.Scale(knockBackForce, new Vector3(myDir, 1, 1)));
                    
                        blockerCollider.SetActive(false);
                    }
                }
            break;
                
            // A force field turns the chicken around and makes it jump at once, with no one-frame
            // wait.
            case "forceField":
                HitAWall();
                StartCoroutine(Jump(false));
                
            break;
                
            case "rob":
            
                StartCoroutine(Jump(false));
            
            break;
            
            case "peckTarget":
                // A chicken only pecks from walk. The target is stored so that Peck and its
                // repeats can hit it.
                if(state == "walk")
                {
                    peckTarget = other.gameObject;
                    if(Random.value < agression && !gameManager.gamePaused)
                        Peck();
                }
                
            break;
                
            // Same as peckTarget, but with no agression roll.
            case "peckAlwaysTarget":
                if(state == "walk")
                {
                    peckTarget = other.gameObject;
                    if(!gameManager.gamePaused)
                        Peck();
                }
            
                
            break;
            
            case "randomDirectionTrigger":
                newDir = RandomDirection();
            break;
            
            case "stomp":
                
                // The guard stops a second stomp from stacking another flip offset while the first
                // is still active.
                if(!upsideDown)
                    StartCoroutine(FlipUpsideDown());
                
            break;
        }
    }
    
    /// <summary>
    /// Resets every field the other methods change, so a pooled instance comes back as a fresh
    /// walker. The snail must be killed while mySnail is still set. The enemy is removed from
    /// baddieManagerScript before the object is despawned.
    /// </summary>
    public virtual void UnSpawn()
    {
        state = "walk";
        health = totalHealth;
        if(hasSnail)
            KillSnail();
        hasSnail = false;
        sprite.color = Color.white;
        running = false;
        anim.Play(color + "ChickenRun");
        still = false;
        flee = false;
        rigidbody.detectCollisions = true;
        rigidbody.useGravity = true;
        // Undoes FlipUpsideDown's offset and flip so the chicken respawns upright.
        if(upsideDown)
        {
            sprite.SendMessage("FlipYNow");
            Vector3 tempPos = sprite.transform.localPosition;
            tempPos.y = sprite.transform.localPosition.y - flipYOffset;
                sprite.transform.localPosition = tempPos;
            upsideDown = false;
        }
        speed = originalSpeed;
        rigidbody.velocity = Vector3.zero;
        if(color != "mech")
            takeABreakController.instance.SendMessage("EnemyDead", SendMessageOptions.DontRequireReceiver);
        
        baddieManagerScript.instance.RemoveEnemy(transform);
        SmartPool.Despawn(gameObject);
    }
    
    /// <summary>
    /// blockerCollider stays on for dashDuration. The state returns to walk only if nothing else
    /// replaced "dash" in the meantime, but the collider is always switched off.
    /// </summary>
    public virtual IEnumerator Dash()
    {
        Debug.Log ("dash");
        audio.PlayOneShot(dashSound);
        state = "dash";
        blockerCollider.SetActive(true);
        yield return new WaitForSeconds(dashDuration);
        if(state == "dash")
            state = "walk";
        blockerCollider.SetActive(false);
    }
    
    public virtual IEnumerator Jump(bool waitFrame)
    {
        // Waiting one frame lets the walk case finish its frame before the state changes.
        if(waitFrame)
            yield return null;
        
        jumpStartTime = Time.time;
        // The arc restarts from its peak so that FixedUpdate runs it from 0.5 again.
        jumpCurve = 1.57f;
        jumping = true;
        state = "jump";
        anim.Play(color + "ChickenFly");
    }
    
    public virtual void ChangeState(string newState)
    {
        state = newState;
    }   
    
    /// <summary>
    /// Horizontal motion is cleared. The spring case in Update hands control back to walk near the
    /// apex.
    /// </summary>
    public virtual void SpringUp()
    {
        state = "spring";
        Vector3 tempVel = rigidbody.velocity;
            tempVel.x = 0;
            rigidbody.velocity = tempVel;
    }
    
    public virtual void HitAWall()
    {
            state = "walk";
            jumping = false;
            rigidbody.useGravity = true;
            // Only newDir changes here. The walk case applies the flip and the velocity on its
            // next frame.
            if(myDir == 1)
                newDir = -1;
            else
                newDir = 1;
    }
    
    public virtual void ChangeDirection()
    {
        newDir = RandomDirection();
    }
    
    public virtual int RandomDirection()
    {
        return Random.value < .5f ? -1 : 1 ;
    }
    
    public virtual void TurnAround()
    {
        newDir = myDir * -1;
    }
    
    public virtual void Eaten()
    {
        // Death is marked before UnSpawn, which resets the state to walk anyway.
        state = "dead";
        still = true;
        UnSpawn();
    }
    
    public virtual void DoDamage(float amt)
    {
        health -= amt;
        // A carried snail absorbs lethal damage: the snail dies and health refills. With
        // totalHealth 3, a dash kill of DoDamage(3) reaches 0 and then resets to 3 if a snail is
        // carried.
        if(health <= 0)
        {
            if(hasSnail)
            {
                KillSnail();
                health = totalHealth;
            }
            else
            {
                
                state = "dead";
                StopAllCoroutines();
                still = true;
                SpawnFeathers(50);
                GameObject inAirHit = SmartPool.Spawn("inAirHit");
                control.instance.SendMessage("Ate", 100);
                inAirHit.transform.position = transform.position;     
                var tempScale = inAirHit.GetComponent<tk2dSprite>().scale;
                // The hit effect is mirrored to the player's facing.
                tempScale.x = control.instance.myDir;
                    inAirHit.GetComponent<tk2dSprite>().scale = tempScale;
                    cameraShake.instance.Bump();
                UnSpawn();  
            }
        }
    }
    
    public virtual IEnumerator RaptorBite() 
    {
        // A snail absorbs the whole bite, so no health is lost.
        if(hasSnail)
            KillSnail();
        else
        {
            // Each bite costs one point, so the default totalHealth of 3 dies on the third bite.
            health--; 
            if(health <= 0)
            {
                state = "dead";
                SpawnFeathers(50);
                control.instance.SendMessage("ComboCount");
                audio.PlayOneShot(eatenSound);
                StopAllCoroutines();
                still = true;
                control.instance.SendMessage("AteChicken", "blocker");
                audio.PlayOneShot(hurtSound);
                UnSpawn();                   
            }
            else
            {
                state = "stunned";
                SpawnFeathers(10);
                rigidbody.AddForce(new Vector3(100 * control.instance.myDir, 50, 0));
                Vector3 vel = rigidbody.velocity;
                    vel.y = rigidbody.velocity.y + .3f;
                    rigidbody.velocity = vel;
                sprite.color = Color.red;
                // The red tint fades to white over about 0.5 s, since biteTime rises by 2 per
                // second until it reaches 1.
                float biteTime = 0;
                audio.PlayOneShot(hurtSound);
                while(biteTime < 1)
                {
                    sprite.color = Color.Lerp(Color.red, Color.white, biteTime);
                    biteTime += Time.deltaTime * 2;
                    yield return null;
                }
                sprite.color = Color.white; 
            }
        }
    }
    
    public virtual IEnumerator Explode()
    {

        // Unlike a bite, the snail dies here and the chicken still takes the damage.
        if(hasSnail)
            KillSnail();
        // Each explosion costs two points. With the default 3 health, the first leaves 1 and the
        // second kills.
        health -= 2; 
        if(health <= 0)
        {
            state = "dead";
            SpawnFeathers(50);
            control.instance.SendMessage("ComboCount");
            baddieManagerScript.instance.SpawnExplosion(transform.position);
            StopAllCoroutines();
            still = true;
            UnSpawn(); 
        }
        else
        {
            state = "stunned";
            SpawnFeathers(10);
            rigidbody.AddForce(new Vector3(100 * control.instance.myDir, 50, 0));
            Vector3 vel = rigidbody.velocity;
                vel.y = rigidbody.velocity.y + .3f;
                rigidbody.velocity = vel;
            sprite.color = Color.red;
            float biteTime = 0;
            while(biteTime < 1)
            {
                sprite.color = Color.Lerp(Color.red, Color.white, biteTime);
                biteTime += Time.deltaTime * 2;
                yield return null;
            }
            sprite.color = Color.white; 
        }
    }
    
    public virtual void Peck()
    {
        state = "peck";
        audio.PlayOneShot(peckSound);
        still = true;
        anim.Play(color + "ChickenPeck");
        // The completion callback chains to PeckDone, which may peck again. peckTarget must
        // already be set by one of the peck trigger cases.
        anim.AnimationCompleted = (animator, clip) => PeckDone();
        peckTarget.SendMessageUpwards("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void PeckDone()
    {
        // Each repeat rolls agression again, so with 0.5 a chicken makes two or more pecks in a
        // row about half the time.
        if(Random.value < agression && !gameManager.gamePaused)
            Peck();
        else
        {
            state = "walk";
            still = false;
            anim.Play(color + "ChickenRun");
        }
    }
    
    /// <summary>
    /// Leaves the chicken on its back for 3 seconds. The sprite offset and flip are then reversed
    /// with the same flipYOffset.
    /// </summary>
    public virtual IEnumerator FlipUpsideDown()
    {
        upsideDown = true;
        audio.PlayOneShot(runAwaySound);
        state = "upsideDown";
        Vector3 tempPos = sprite.transform.localPosition;
            tempPos.y = sprite.transform.localPosition.y + flipYOffset;
            sprite.transform.localPosition = tempPos;
        sprite.SendMessage("FlipYNow");
        still = true;
        rigidbody.AddForce(new Vector3(0, 150, 0));
        anim.Play(color + "ChickenRun");
        rigidbody.detectCollisions = true;
        rigidbody.useGravity = true;
        yield return new WaitForSeconds(3);
        state = "walk";
        upsideDown = false;
        Vector3 position = sprite.transform.localPosition;
            position.y = sprite.transform.localPosition.y - flipYOffset;
            sprite.transform.localPosition = position;
        sprite.SendMessage("FlipYNow");
        still = false;
        rigidbody.AddForce(new Vector3(0, 50, 0));
    }
    
    /// <summary>
    /// Turns off collisions and gravity so the chicken drifts away. Random.Range with ints gives 50
    /// to 99 horizontal force in the facing direction.
    /// </summary>
    public virtual void RobIsDone()
    {
        state = "flee";
        flee = true;
        anim.Play(color + "ChickenFly");
        rigidbody.detectCollisions = false;
        rigidbody.useGravity = false;
        rigidbody.AddForce(new Vector3(Random.Range(50,100) * myDir, 50, 0));
    }
    
    public virtual void SetSnail(GameObject snail)
    {
        // A second snail is ignored while one is carried.
        if(!hasSnail)
        {
            hasSnail = true;
            mySnail = snail;
            snail.transform.position = snailSnap.position;
            snail.transform.parent = transform;
            // The snail is made kinematic so that it follows the parent without running its own
            // physics.
            snail.rigidbody.isKinematic = true;
            snail.SendMessage("IAcceptYou", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public virtual void KillSnail()
    {
        hasSnail = false;
        // The snail is unparented before the damage message, so it no longer follows the chicken.
        mySnail.transform.parent = null;
        mySnail.SendMessage("DamageSnail");
    }
    
    public virtual void SpawnFeathers(int amt)
    {
        GameObject tempObject = null;
        tempObject = SmartPool.Spawn("featherPop");
        tempObject.transform.position = transform.position;
        // GetComponentsInChildren includes the root system, so the root and every child system are
        // tinted. Only the root emits amt particles.
        foreach(ParticleSystem child in tempObject.GetComponentsInChildren<ParticleSystem>())
            child.startColor = actualColor;
        tempObject.GetComponent<ParticleSystem>().Emit(amt);
    }
}
