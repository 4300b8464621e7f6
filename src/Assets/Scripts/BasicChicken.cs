/*
 * Runs a pooled chicken enemy as a string-keyed state machine: Update and FixedUpdate switch on
 * state to walk with ground raycasts, jump, fly, spring over barriers or settle from a ragdoll,
 * while collision and trigger handlers and public message methods change that state. A direction
 * is requested through newDir and applied by the walk and flyAway states, which flip the sprite
 * (and a carried snail while walking) whenever it differs from myDir. Deaths from damage, bites,
 * explosions and shocks go through UnSpawn, which resets health, speed, flags, physics and sprite
 * flip before handing the object back to SmartPool, so a reused instance starts out walking. Timed
 * reactions such as running away, flying away and lying upside down run as coroutines that UnSpawn
 * stops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]


public class BasicChicken : MonoBehaviour
{

    /// <summary>
    /// Tint given to every particle system of the feather effect in SpawnFeathers.
    /// </summary>
    public Color actualColor;
    /// <summary>
    /// Prefix for every animation clip name, so "white" plays "whiteChickenRun", and the switch
    /// that picks behaviour: brown runs from raptors, green flies away, fuzzyBlack springs over
    /// barriers, and mech skips the EnemyDead message on unspawn.
    /// </summary>
    public string color = "white";
    /// <summary>
    /// Drives both switch statements; the values used here are walk, jump, peck, flyAway,
    /// upsideDown, flee, still, spring, ragdoll and dead.
    /// </summary>
    public string state = "walk";
    public float speed = 0.6f;
    public float totalHealth = 1f;
    /// <summary>
    /// Chance from 0 to 1 of pecking a peckTarget, and of pecking again after each peck; at 0.5,
    /// each extra peck in a chain has a one-in-two chance.
    /// </summary>
    public float agression = 0.5f;
    public float peckDamage = 1f;
    /// <summary>
    /// Local Y shift applied to the sprite while it is flipped upside down; FlipUpsideDown adds it
    /// and later subtracts it, and UnSpawn subtracts it if the flip is still active.
    /// </summary>
    public float flipYOffset = 1.6f;
    /// <summary>
    /// Added to speed for the length of RunAway or FlyAway and subtracted again afterwards.
    /// </summary>
    public float runSpeedBoost = 1;
    /// <summary>
    /// Peak vertical speed of the flyAway motion.
    /// </summary>
    public float maxFlyingPower = 3;
    public bool hasSnail = false;

    public AudioClip peckSound;
    public AudioClip eatenSound;
    public AudioClip runAwaySound;
    public AudioClip flyAwaySound;
    public AudioClip inAirHitSound;

    /// <summary>
    /// Current hit points; DoDamage subtracts from it and UnSpawn refills it to totalHealth.
    /// </summary>
    protected float health;
    /// <summary>
    /// Speed as it was at Start, so UnSpawn can undo any boost still applied when a coroutine is
    /// stopped.
    /// </summary>
    protected float originalSpeed;
    protected float flyStartTime;
    protected bool running = false;
    /// <summary>
    /// newDir is the requested direction (-1 left, 1 right); myDir is the direction in use, and
    /// walk and flyAway copy newDir into it after flipping the sprite.
    /// </summary>
    protected int newDir = -1;
    protected int myDir = -1;

    public bool onGround = false;
    /// <summary>
    /// True only on the first walk frame after the ground ray hits again.
    /// </summary>
    protected bool justLanded = false;
    protected bool jumping = false;
    protected float jumpPower;
    /// <summary>
    /// Starts near pi/2, so the sine in the jump state begins at its peak.
    /// </summary>
    protected float jumpCurve = 1.57f;
    protected float jumpStartTime;

    protected bool still = false;


    protected bool pecking = false;

    protected GameObject peckTarget;
    protected bool upsideDown = false;
    protected bool flee = false;
    protected GameObject mySnail = null;

    /// <summary>
    /// Stretches the ground ray with fall speed so fast falls are not missed between frames.
    /// </summary>
    public float velRayCorrection;

    public tk2dSprite sprite;
    public tk2dSpriteAnimator anim;
    /// <summary>
    /// Point the carried snail is snapped to in SetSnail.
    /// </summary>
    public Transform snailSnap;


    /// <summary>
    /// Captures the inspector values once so later boosts and damage can be reset.
    /// </summary>
    public virtual void Start()
    {
        originalSpeed = speed;
        health = totalHealth;
    }


    public virtual void Update()
    {

        // While paused, no state advances, and RigidBody velocity is left as it was.
        if (!gameManager.gamePaused)
        {
            switch (state)
            {
                case "walk":

                    // Example: falling at -2.75 gives |(-2.75 * 0.2) / 4| = 0.1375, so the ray
                    // reaches 0.3375 below its origin.
                    velRayCorrection = Mathf.Abs((rigidbody.velocity.y*0.2f)/4);
                    if (Physics.Raycast(transform.position + new Vector3(0,0.1f,0), -Vector3.up, 0.2f + velRayCorrection, 164864))
                    {
                        if(!onGround)
                        {
                            onGround = true;
                            justLanded = true;
                        }
                        else
                        {
                            justLanded = false;   
                        }
                        
                    }
                    else
                    {
                        if (onGround)
                        {
                            // Leaving the ground starts a jump one frame later; the jump state
                            // then drives vertical speed in FixedUpdate.
                            StartCoroutine(Jump(true));  
                        }
                        onGround = false;
                        justLanded = false;
                    }

                    // Restarts the run clip only if another clip took over; while running, RunAway
                    // controls the animation.
                    if (!anim.IsPlaying(color + "ChickenRun") && !running)
                    {
                        anim.Play(color + "ChickenRun");
                    }

                    // A flip is sent only on a real change of direction, so the sprite and snail
                    // stay in step with myDir.
                    if (newDir == 1 && myDir == -1)
                    {
                        sprite.SendMessage("FlipXNow");
                        if (hasSnail)
                        {
                            mySnail.SendMessage("FlipXNow", newDir);
                        }
                    }

                    if (newDir == -1 && myDir == 1)
                    {
                        sprite.SendMessage("FlipXNow");
                        if (hasSnail)
                        {
                            mySnail.SendMessage("FlipXNow", newDir);
                        }
                    }

                    myDir = newDir;

                    var dirAndSpeed = myDir * speed;
                    // Only the horizontal speed is set; gravity and forces keep control of the
                    // vertical speed.
                    rigidbody.velocity = new Vector3(dirAndSpeed, rigidbody.velocity.y, rigidbody.velocity.z);

                    // A fuzzyBlack chicken facing a barrier gets an upward and forward push, and
                    // the spring state waits for the rise to end.
                    if(color == "fuzzyBlack" && LookAheadForBarrier()){
                            rigidbody.AddForce(new Vector3(myDir * 22, 100f, 0));
                            state = "spring";
                    }

                    // Falling below y 0 removes the chicken as if it died.
                    if(transform.position.y < 0){
                        UnSpawn();
                    }


                break;

                case "jump":
                break;

                case "peck":

                break;

                case "flyAway":

                    if (newDir == 1 && myDir == -1)
                    {
                        sprite.SendMessage("FlipXNow");
                    }

                    if (newDir == -1 && myDir == 1)
                    {
                        sprite.SendMessage("FlipXNow");
                    }

                    myDir = newDir;

                    // Lands back in walk once a short ray finds ground, using the velRayCorrection
                    // left from the last walk frame.
                    if(Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f + velRayCorrection, 1024)){
                        state = "walk";
                    }

                    var dirAndSpeedFA = myDir * speed;
                    rigidbody.velocity = new Vector3(dirAndSpeedFA, rigidbody.velocity.y, rigidbody.velocity.z);
                    // Offsetting by pi/2 turns the sine into a cosine of the flight time: at the
                    // start it gives +3 with maxFlyingPower 3, near 1.57 s it gives 0, and after
                    // that it goes negative, down to the -2.75 fall clamp.
                    var sinny = Mathf.Sin(Time.time - flyStartTime + 1.5708f)*maxFlyingPower;
                    rigidbody.velocity = new Vector3(rigidbody.velocity.x, sinny, rigidbody.velocity.z); 

                break;

                case "upsideDown":

                break;

                case "flee":

                break;

                case "still":

                break;

                case "spring":
                    // Once the upward speed drops under 0.3, the chicken is moved to layer 9 and
                    // walks again, and the walk state redetects the ground.
                    if(rigidbody.velocity.y < 0.3f){
                        gameObject.layer = 9;
                        onGround = false;
                        state = "walk";
                    }

                break;

                case "ragdoll":
                    Debug.Log("in ragdoll state");

                    // Layer 20 while rising faster than 0.3, layer 9 otherwise; the checks against
                    // the current layer avoid setting it every frame.
                    if(rigidbody.velocity.y > 0.3f && gameObject.layer != 20){
                            gameObject.layer = 20;
                     }
                     else if(rigidbody.velocity.y < 0.3f && gameObject.layer != 9){
                        print("coming out of ragdoll");
                                gameObject.layer = 9;
                     }

                     // The ragdoll ends when it has slowed below walking speed with little
                     // vertical motion, or when the RigidBody has gone to sleep.
                     if(Mathf.Abs(rigidbody.velocity.x) < speed){
                        if(Mathf.Abs(rigidbody.velocity.y) < 0.3f){
                            state = "walk";
                        }
                     }

                     if(rigidbody.IsSleeping()){
                        state = "walk";
                     }

                break;

            }
        }
    }

    public virtual void FixedUpdate()
    {

        // The fall clamp runs before the state switch on every physics step, so no state falls
        // faster than 2.75 units per second.
        if (!gameManager.gamePaused)
        {
            //slow fall speed

            if (rigidbody.velocity.y < -2.75f)
            {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, -2.75f, rigidbody.velocity.z);
            }

            switch (state)
            {
                case "jump":

                    // Here Time.deltaTime is the fixed step; with 0.02 s, jumpCurve rises 0.06 per
                    // step, and jumpPower falls from 0.5 to under 0.1 once sin drops below 0.2
                    // (near 2.94), about 23 steps later.
                    jumpPower = Mathf.Sin(jumpCurve) * 0.5f;
                    jumpCurve += Time.deltaTime * 3;   
                    rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpPower, rigidbody.velocity.z);
                    
                    // The jump ends at the end of the arc or as soon as ground is found just
                    // below.
                    if (jumpPower < 0.1f || Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 164864))
                    {
                        jumping = false;
                        state = "walk";    
                    }

                break;
            }
        }
    }

    public virtual bool LookAheadForBarrier()
    {
        RaycastHit hit;
        // Casts 0.4 units ahead in myDir from 0.1 above the feet, and counts a hit only if its tag
        // is peckTarget or level.
        return Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), new Vector3(myDir, 0, 0), out hit, 0.4f, 32768) && (hit.collider.tag == "peckTarget" || hit.collider.tag == "level") ? true : false;
    }

    public virtual void OnCollisionEnter(Collision col)
    {
        // Only level geometry can turn the chicken round here.
        if (col.collider.tag == "level")
        {
            Ray ray = new Ray();

            for (int i=0; i < col.contacts.Length; i++)
            {
                // Only contacts whose normal is mostly horizontal count as walls, so floors and
                // ceilings are ignored.
                if (Mathf.Abs(col.contacts[i].normal.x) > 0.6f)
                {
                    // Probes at heights 0.02, 0.07 and 0.12; the next step, 0.17, fails the loop
                    // test.
                    for (float a = 0.02f; a < 0.15f; a += 0.05f)
                    {
                        ray.origin = transform.position;
                        ray.origin = new Vector3(ray.origin.x, ray.origin.y + a, ray.origin.z);
                        ray.direction = new Vector3(myDir, 0, 0);
                        RaycastHit hit = new RaycastHit();
                    
                        // The ray is tested against the collided collider alone, so only a wall
                        // ahead in the walking direction turns the chicken; the first hit ends the
                        // whole search.
                        if (col.collider.Raycast(ray, out hit, 0.2f))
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
    /// Routes by the other collider's tag; the built-in OnTriggerEnter below is empty, so trigger
    /// reactions depend on this method being called.
    /// </summary>
    public virtual void TriggerEnter(Collider other)
    {

        switch (other.tag)
        {

            case "raptor":
                if(color == "brown"){
                    StartCoroutine(RunAway(other.transform));
                }

                // Green chickens fly away only from walk, so a chicken already flying or jumping
                // is not restarted.
                if(color == "green" && state == "walk"){

                    StartCoroutine(FlyAway(other.transform));

                }
            break;

            // A force field reverses direction first, then jumps without waiting a frame.
            case "forceField":
                HitAWall();
                StartCoroutine(Jump(false));
            break;

            case "rob":
                StartCoroutine(Jump(false));
            break;

            case "peckTarget":

                if (state == "walk")
                {
                    peckTarget = other.gameObject;
                    
                    // Roll against agression; peckTarget is stored even when the roll fails.
                    if (Random.value < agression && !gameManager.gamePaused)
                    {
                        Peck();
                    }
                }

            break;

            case "walkTrigger":

                if (state == "walk" && !gameManager.gamePaused)
                {
                    // Reverses the current direction; the walk state applies the flip on its next
                    // frame.
                    int myNewDir = myDir * -1;
                    newDir = myNewDir;  
                }

            break;

            case "peckAlwaysTarget":

                if (state == "walk")
                {
                    peckTarget = other.gameObject;
                    if (!gameManager.gamePaused)
                    {
                        Peck();  
                    }
                }

            break;

            case "randomDirectionTrigger":
                newDir = RandomDirection();
            break;

            case "stomp":
                if (!upsideDown)
                {
                    StartCoroutine(FlipUpsideDown());
                }
            break;

            case "venom":
                // White and brown chickens hit by venom are replaced at the same spot by a green
                // one.
                if(color == "white" || color == "brown"){
                    baddieManagerScript.instance.SpawnChicken("green", transform.position);
                    UnSpawn();
                }

            break;
        }

    }

    /// <summary>
    /// Puts the pooled object back into its walking default before despawning, since the same
    /// instance is spawned again later.
    /// </summary>
    public virtual void UnSpawn()
    {

        // Stopping coroutines first keeps a pending RunAway, FlyAway or flip from changing the
        // reset fields after this.
        StopAllCoroutines();
        health = totalHealth;
        state = "walk";
        if (hasSnail)
        {
            KillSnail();
        }
        hasSnail = false;
        running = false;
        anim.Play(color + "ChickenRun");
        still = false;
        flee = false;
        rigidbody.detectCollisions = true;
        rigidbody.useGravity = true;

        // Undoes FlipUpsideDown's sprite flip and offset if the 3 s wait was cut short.
        if (upsideDown)
        {
            sprite.SendMessage("FlipYNow");
            sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y - flipYOffset, sprite.transform.localPosition.z);
            upsideDown = false;
        }

        speed = originalSpeed;
        rigidbody.velocity = Vector3.zero;

        if (color != "mech"){
            takeABreakController.instance.SendMessage("EnemyDead", SendMessageOptions.DontRequireReceiver);
        }

        // Deregisters from the manager before returning to the pool.
        baddieManagerScript.instance.RemoveEnemy(transform);
        SmartPool.Despawn(gameObject);
    }

    /// <summary>
    /// With waitFrame, the state change is delayed one frame; the arc itself runs in FixedUpdate's
    /// jump case from the reset jumpCurve.
    /// </summary>
    public virtual IEnumerator Jump(bool waitFrame)
    {
        if (waitFrame)
        {
            yield return null;   
        }

        jumpStartTime = Time.time;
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
    /// Zeroing horizontal speed makes the spring a straight rise; the spring state returns to walk
    /// when it slows.
    /// </summary>
    public virtual void SpringUp()
    {
        state = "spring";
        rigidbody.velocity = new Vector3(0.0f, rigidbody.velocity.y, rigidbody.velocity.z);
    }

    /// <summary>
    /// Cancels a jump or flight, puts gravity back on and requests the opposite of myDir.
    /// </summary>
    public virtual void HitAWall()
    {
            state = "walk";
            jumping = false;
            rigidbody.useGravity = true;
            
            if (myDir == 1)
            {
                newDir = -1;
            }
            else
            {
                newDir = 1;
            }
    }

    public virtual void ChangeDirection()
    {
        newDir = RandomDirection();
    }

    /// <summary>
    /// Returns -1 or 1 with equal chance.
    /// </summary>
    public virtual int RandomDirection()
    {
        //Random dir
        return (Random.value < 0.5f) ? -1 : 1;
    }

    public virtual void TurnAround()
    {
        newDir = myDir * -1;
    }

    /// <summary>
    /// Sets dead, then UnSpawn sets the state back to walk for reuse.
    /// </summary>
    public virtual void Eaten()
    {
        state = "dead";
        still = true;

        UnSpawn();
    }

    /// <summary>
    /// Example: with totalHealth 1 and peckDamage 1, one hit brings health to 0; a carried snail
    /// takes the loss instead and health is refilled, otherwise the chicken dies with the in-air
    /// hit effects.
    /// </summary>
    public virtual void DoDamage(float amt)
    {
        health -= amt;

        if (health <= 0)
        {
            if (hasSnail)
            {
                KillSnail();
                health = totalHealth;
            }
            else
            {
                state = "dead";
                StopAllCoroutines();
                still = true;
                SpawnFeathers(15);
                control.instance.gameObject.audio.PlayOneShot(inAirHitSound, 1);
                GameObject inAirPop = SmartPool.Spawn("inAirHit");
                control.instance.SendMessage("Ate", 10);
                inAirPop.transform.position = transform.position;
                inAirPop.GetComponent<tk2dSprite>().scale = new Vector3(control.instance.myDir, inAirPop.GetComponent<tk2dSprite>().scale.y, inAirPop.GetComponent<tk2dSprite>().scale.z);
                cameraShake.instance.Bump();
                UnSpawn();
            }

        }
        
    }

    /// <summary>
    /// A snail absorbs the bite; otherwise an on-ground bite eats the chicken, and a bite in the
    /// air scores only while control.inAirHit is still false.
    /// </summary>
    public virtual void RaptorBite()
    {

        if(hasSnail){
            KillSnail();
        }
        else{

                if (control.instance.onGround){

                    state = "dead";
                    control.instance.SendMessage("ComboCount");
                    SpawnFeathers(6);
                    StopAllCoroutines();
                    still = true;
                    audio.PlayOneShot(eatenSound, 1);
                    control.instance.SendMessage("AteChicken", color);
                    UnSpawn();
                }
                else{

                    if (!control.inAirHit)
                    {

                        // Setting the shared flag makes later in-air bites return early without
                        // removing their chickens.
                        control.inAirHit = true;

                        state = "dead";
                        control.instance.SendMessage("ComboCount");
                        SpawnFeathers(15);
                        StopAllCoroutines();
                        still = true;
                        control.instance.gameObject.audio.PlayOneShot(inAirHitSound, 1);
                        
                        GameObject inAirPop = SmartPool.Spawn("inAirHit");
                        control.instance.SendMessage("Ate", 10);
                        control.instance.BiteComplete();
                        inAirPop.transform.position = transform.position;
                        inAirPop.GetComponent<tk2dSprite>().scale = new Vector3(control.instance.myDir, inAirPop.GetComponent<tk2dSprite>().scale.y, inAirPop.GetComponent<tk2dSprite>().scale.z);
                        cameraShake.instance.Bump();
                    }
                    else{
                        return;
                    }
                    UnSpawn();
                }
            
        }

    }

    /// <summary>
    /// Takes a pooled feather effect, moves it here, tints all its particle systems and emits amt
    /// particles from the root system.
    /// </summary>
    public virtual void SpawnFeathers(int amt)
    {
        GameObject feathers = null;
        feathers = SmartPool.Spawn("featherPop");
        feathers.transform.position = transform.position;
        foreach(ParticleSystem pc in feathers.GetComponentsInChildren<ParticleSystem>()){
            pc.startColor = actualColor;
        }
        feathers.GetComponent<ParticleSystem>().Emit(amt);
    }

    /// <summary>
    /// Shock below follows the same steps, with a shock effect in place of the explosion; both
    /// report ComboCount and Ate with 5.
    /// </summary>
    public virtual void Explode()
    {
        if(hasSnail){
            KillSnail();
        }
        control.instance.SendMessage("ComboCount");
        audio.PlayOneShot(eatenSound, 1);
        baddieManagerScript.instance.SpawnExplosion(transform.position);
        SpawnFeathers(30);
        state = "dead";
        still = true;
        control.instance.SendMessage("Ate", 5);
        UnSpawn();
    }

    public virtual void Shock()
    {
        if(hasSnail){
            KillSnail();
        }
        control.instance.SendMessage("ComboCount");
        audio.PlayOneShot(eatenSound, 1);
        SmartPool.Spawn("shock").transform.position = transform.position;
        SpawnFeathers(30);
        state = "dead";
        still = true;
        control.instance.SendMessage("Ate", 5);
        UnSpawn();
    }

    /// <summary>
    /// Plays the peck, sends Damage up the target's hierarchy at once, and sets PeckDone to run
    /// when the clip finishes.
    /// </summary>
    public virtual void Peck()
    {
        state = "peck";

        audio.PlayOneShot(peckSound, 1);


        still = true;
        anim.Play(color + "ChickenPeck");
        // Assigning replaces any earlier completion handler on the animator.
        anim.AnimationCompleted = (animator, clip) => PeckDone();
        peckTarget.SendMessageUpwards("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);

    }

    /// <summary>
    /// Ignored if something else changed the state during the clip; otherwise it pecks again by the
    /// agression roll or goes back to walking.
    /// </summary>
    public virtual void PeckDone()
    {
        if (state != "peck")
        {
            return;
        }

        if (Random.value < agression && !gameManager.gamePaused)
        {
            Peck();
        }
        else
        {
            state = "walk";
            still = false;
            anim.Play(color + "ChickenRun");
        }

    }

    public virtual IEnumerator FlipUpsideDown()
    {
        // Set before anything else so further stomps do not start a second flip.
        upsideDown = true;

        audio.PlayOneShot(runAwaySound, 1);

        state = "upsideDown";

        sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y + flipYOffset, sprite.transform.localPosition.z);
        sprite.SendMessage("FlipYNow");

        still = true;

        rigidbody.AddForce(new Vector3(0, 150, 0));

        anim.Play(color + "ChickenRun");
        rigidbody.detectCollisions = true;
        rigidbody.useGravity = true;


        // Lies on its back for 3 s, then reverses the offset and flip and adds a small hop.
        yield return StartCoroutine(Wait.WaitForSecondsAndPause(3));

        state = "walk";
        upsideDown = false;

        sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y - flipYOffset, sprite.transform.localPosition.z);
        sprite.SendMessage("FlipYNow");

        still = false;
        rigidbody.AddForce(new Vector3(0, 50, 0));

    }

    /// <summary>
    /// Turns off gravity and collisions and pushes the chicken away along myDir with a random 50 to
    /// 100 horizontal force.
    /// </summary>
    public virtual void RobIsDone()
    {
        state = "flee";
        flee = true;
        anim.Play(color + "ChickenFly");
        rigidbody.detectCollisions = false;
        rigidbody.useGravity = false;
        rigidbody.AddForce(new Vector3(Random.Range(50, 100) * myDir, 50, 0));
    }

    public virtual IEnumerator RunAway(Transform raptor)
    {
        // The running flag keeps overlapping raptor triggers from stacking the speed boost.
        if (!running)
        {
            audio.PlayOneShot(runAwaySound, 1);

            running = true;
            // Heads away from the raptor: a raptor at or left of the chicken sends it right (1).
            newDir = (raptor.position.x <= transform.position.x) ?  1 : -1;
            speed += runSpeedBoost;
            anim.Play(color + "ChickenFly");
            yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));

            // After a death, the boost is left for UnSpawn's speed reset.
            if(state == "dead"){
                yield break;
            }

            anim.Play(color + "ChickenRun");

            yield return StartCoroutine(Wait.WaitForSecondsAndPause(3));

            if(state == "dead"){
                yield break;
            }

            speed -= runSpeedBoost;
            running = false; 
        }
    }

    /// <summary>
    /// Flies for 4 s in total: boosted speed for 2 s, normal speed for 2 s, then gravity and
    /// walking return unless it died or landed earlier.
    /// </summary>
    public virtual IEnumerator FlyAway(Transform raptor)
    {

            state = "flyAway";
            audio.PlayOneShot(flyAwaySound, 1);

            anim.Play(color + "ChickenFly");
            rigidbody.useGravity = false;
            flyStartTime = Time.time;

            newDir = (raptor.position.x <= transform.position.x) ?  1 : -1;
            speed += runSpeedBoost;

            yield return StartCoroutine(Wait.WaitForSecondsAndPause(2));

            if(state == "dead"){
                yield break;
            }

            speed -= runSpeedBoost;

            yield return StartCoroutine(Wait.WaitForSecondsAndPause(2));
           
            if(state == "dead"){
                yield break;
            }

            rigidbody.useGravity = true;
            state = "walk";

    }

    


    /// <summary>
    /// Empty virtual hooks; this class does nothing for them.
    /// </summary>
    public virtual void ShootEggs() { }
    public virtual void Spew() { }
    public virtual void SpewDone() { }
    public virtual void Throw(int dir) { }
    public virtual void OnTriggerStay(Collider other) { }
    public virtual void OnTriggerEnter(Collider other) { }
    public virtual void OnTriggerExit(Collider other) { }

    /// <summary>
    /// Only the first snail is accepted; it is snapped to snailSnap, parented and made kinematic so
    /// it moves with the chicken.
    /// </summary>
    public virtual void SetSnail(GameObject snail)
    {

        if (!hasSnail)
        {
            hasSnail = true;
            mySnail = snail;

            snail.transform.position = snailSnap.position;
            snail.transform.parent = transform;
            snail.rigidbody.isKinematic = true;
            snail.SendMessage("IAcceptYou", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Detaches the snail and damages it; callers check hasSnail first, since mySnail is used
    /// without a null check.
    /// </summary>
    public virtual void KillSnail()
    {
        hasSnail = false;
        mySnail.transform.parent = null;
        mySnail.SendMessage("DamageSnail");
    }
}
