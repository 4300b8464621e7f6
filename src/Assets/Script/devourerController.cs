/*
 * Runs a pooled enemy that walks along the ground in direction myDir and turns at walls, at force
 * fields and at random-direction triggers. Eating a chicken grows it from Small to Med to Big. A
 * raptor bite shrinks it, or takes health from a Small one and flips it. At zero health it plays a
 * poof and goes back to the pool. Setting still or flee stops Update from driving it.
 * Animation-complete delegates move it from one step to the next: eat to DoneEating, peck to
 * PeckDone to another Peck, poof to PoofComplete.
 */
using UnityEngine;
using System.Collections;

public class devourerController : MonoBehaviour
{
    /// <summary>
    /// This is the live speed. Eat, RaptorBite and Reset overwrite it with speedSmall, speedMed or
    /// speedBig whenever the size changes.
    /// </summary>
    public float speed = 0.6f;
    public float speedSmall = 0.6f;
    public float speedMed = 1f;
    public float speedBig = 1.25f;
    /// <summary>
    /// While the enemy is upside down, the sprite's local y is raised by this amount.
    /// FlipUpsideDown and Reset take it off again.
    /// </summary>
    public float yOffset = 0.2f;
    
    public Collider trigger;
    
    public bool onGround = false;//flag for determining on ground
    public bool justLanded = false;//one frame if we just landed
    /// <summary>
    /// Use -1 or 1, because Update multiplies speed by this value. Update flips the sprite when it
    /// differs from myDir and then copies it into myDir.
    /// </summary>
    public int newDir = -1;
    public int myDir = -1;
    public GameObject shock;
    /// <summary>
    /// Peck returns at once when Random.value &gt;= agression, so 0.5 lets about half of all peck
    /// attempts go ahead.
    /// </summary>
    public float agression = 0.5f;//odds that devourer Pecks you when he encounters you
    public float peckDamage = 1f;
    
    /// <summary>
    /// Health starts at 6 for Small, 7 for Med and 8 for Big, and it is reset to these values on
    /// every size change.
    /// </summary>
    private int health = 6;
    private string state = "walk";
    private BoxCollider boxCol;
    private tk2dAnimatedSprite shockAnim;
    private bool jumping = false;//are we in the jumping process
    private float jumpPower = 0;
    /// <summary>
    /// jumpPower is sin(jumpCurve) * 0.5, and jumpCurve grows by 3 per second. Starting near pi/2,
    /// power falls from 0.5 below 0.1 once sin drops under 0.2, at about 2.94. That ends a jump
    /// after roughly 0.46 s.
    /// </summary>
    private float jumpCurve = 1.57f;
    private float jumpStartTime;
    private GameObject ffManager;
    
    
    public tk2dAnimatedSprite anim;
    private SmartPool myObjectPool;
    /// <summary>
    /// Stops all movement while eating, pecking, stunned, upside down or poofing.
    /// </summary>
    private bool still = false;
    private GameObject raptor;
    private Collider treadmillPlatform;
    private bool pecking = false;
    private GameObject peckTarget;
    private bool upsideDown = false;
    /// <summary>
    /// Set by RobIsDone so that Update stops steering and the applied force carries the enemy away.
    /// </summary>
    private bool flee = false;
    /// <summary>
    /// Holds "Small", "Med" or "Big" and is joined into clip names such as "devMedRun". Any other
    /// value would give clip names that these calls don't build.
    /// </summary>
    private string size = "Small";
    
    void Start ()
    {
        // These lookups go by exact scene path and name, so those objects must exist when Start
        // runs.
        myObjectPool = GameObject.Find("SmartPools/devourerChickenPoolGO").GetComponent(typeof(SmartPool)) as SmartPool;
        raptor = GameObject.Find("raptor");
        ffManager = GameObject.Find("ffManager");
        shockAnim = shock.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
        boxCol = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
    }

    void OnEnable ()
    {
        // A respawned pooled instance starts as airborne, so its first ground contact sets
        // justLanded and restarts the run clip.
        onGround = false;
    }
    
    void Update()
    {
        // The ground ray starts 0.08 above the origin and reaches 0.16 down, ending 0.08 below it.
        // Only layer 10 is tested.
        if(!still && !gameManager.gamePaused && !flee) {
            //Check if On Ground
            if(Physics.Raycast(transform.position + new Vector3(0,0.08f,0), -Vector3.up, 0.16f, 1 << 10))
            {
                if(!onGround)
                {
                    onGround = true;
                    
                    justLanded = true;
                    
                    anim.Play("dev" + size + "Run");
                }
                else {
                    justLanded = false;
                }
            }
            else {
                onGround = false;
                justLanded = false;
            }
            
            
            if(newDir == 1 && myDir == -1) 
            {
                anim.gameObject.SendMessage("FlipX");
            }
            
            if(newDir == -1 && myDir == 1) 
            {
                anim.gameObject.SendMessage("FlipX");
            }
            myDir = newDir;
            
            // x velocity is overwritten every frame, so a horizontal force only takes effect while
            // still or flee stops this block.
            float baseSpeed = myDir * speed;
            var velocity = rigidbody.velocity;
            velocity.x = baseSpeed;
            rigidbody.velocity = velocity;
            
            if(jumping)
            {
                jumpPower = Mathf.Sin(jumpCurve) * 0.5f;
                jumpCurve += Time.deltaTime*3;
                velocity = rigidbody.velocity;
                velocity.y = jumpPower;
                rigidbody.velocity = velocity;
                if(jumpPower < 0.1f)
                {
                    jumping = false;
                }
            }
        }
        // Fall speed is capped at 4 units per second. The cap applies even while the enemy is
        // paused, still or fleeing.
        if(rigidbody.velocity.y < -4) {
            var fallVelocity = rigidbody.velocity;
            fallVelocity.y = -4;
            rigidbody.velocity = fallVelocity;
        }
    }
    
    /// <summary>
    /// Runs when the poof clip completes. Reset comes before the despawn so that the pooled object
    /// comes back Small and upright.
    /// </summary>
    public void PoofComplete() {
        Reset();
        takeABreakController.instance.SendMessage("EnemyDead", SendMessageOptions.DontRequireReceiver);
        SmartPool.Despawn(gameObject);
    }
    
    public void Reset() {
        anim.Play("devSmallRun");
        state = "walk";
        health = 6;
        size = "Small";
        speed = speedSmall;
        still = false;
        flee = false;
        rigidbody.detectCollisions = true;
        rigidbody.useGravity = true;
        // Removes the raised offset and the Y flip, so a reused instance doesn't spawn inverted.
        if(upsideDown)
        {
            upsideDown = false;
            var position = anim.transform.localPosition; 
            position.y = anim.transform.localPosition.y - yOffset; 
            anim.transform.localPosition = position;
            
            anim.SendMessage("FlipY");
        }
        rigidbody.velocity = Vector3.zero;
    }
    
    void OnCollisionEnter(Collision col) 
    {       
        if(col.collider.tag == "level")
        {
            Ray ray;
            RaycastHit hit;
            foreach(ContactPoint c in col.contacts)
            {
                // Only contacts whose normal is mostly horizontal (|x| > 0.6) can count as walls,
                // so floor contacts never turn the enemy.
                if(Mathf.Abs(c.normal.x) > 0.6f)
                {
                    // Confirms the wall with a 0.2 ray, cast from 0.1 above the origin in the
                    // current direction against that collider. One hit is enough to turn.
                    ray = new Ray();
                    ray.origin = this.transform.position;
                    var origin = ray.origin;
                    origin.y = ray.origin.y+0.1f;
                    ray.origin = origin;
                    ray.direction = new Vector3(myDir,0,0);
                    if(col.collider.Raycast(ray, out hit, 0.2f))
                    {
                        HitAWall();
                        break;
                    }
                }
            }
        }
        
    }
    
    /// <summary>
    /// Returns IEnumerator because the fallblock case waits before sending Fall.
    /// </summary>
    public IEnumerator TriggerEnter (Collider other) {
        
        //check for trigger type
        switch(other.tag)
        {
        case "forceField":
            shock.SetActive(true);
            // ShockComplete hides the shock again once its animation ends.
            shockAnim.animationCompleteDelegate = delegate { ShockComplete(); };
            HitAWall();
            
            break;
            
        case "rob":
        
            // peckDamage is cast to int here, so 1.5 would deal 1. The Damage message in Peck
            // sends the float instead.
            other.gameObject.SendMessage("DamageHealth", (int)peckDamage);
            
            peckTarget = other.gameObject;
            Peck();
            
            break;
            
        case "peckTarget":
            
            // Peck targets are ignored in mid-jump.
            if(!jumping)
            {
                peckTarget = other.gameObject;
                
                Peck();
            }
            
            break;
            
        case "randomDirectionTrigger":
            
            newDir = RandomDirection();
            
            break;
            
        case "stomp" :
            
            // A stomp flips the enemy only when it is grounded and upright. Without this guard,
            // repeated stomps would stack the y offset.
            if(onGround && !upsideDown)
            {
                StartCoroutine(FlipUpsideDown());
            }
            break;
            
            
        case "chicken":
            
            Eat(other.gameObject);
            
            break;
            
        case "fallblock":
            
            // Only a Big enemy affects a fall block. Fall is sent after 0.25 s even when the
            // agression roll in Peck stopped the peck.
            if(size == "Big") {
                peckTarget = other.gameObject;
                Peck();
                yield return new WaitForSeconds(0.25f);
                other.gameObject.SendMessageUpwards("Fall");
            }
            break;
        }
    }
    /// <summary>
    /// Leaving either target resumes walking and clears still, whatever state the enemy was in.
    /// </summary>
    public void TriggerExit(Collider other)
    {
        //check for trigger type
        switch(other.tag)
        {
        case "fallblock":
            
            StopPecking();
            
            break;
        case "peckTarget":
            
            StopPecking();
            
            break;
        }
    }
    
    /// <summary>
    /// Growth happens at once. The enemy stays still until the eat clip completes and DoneEating
    /// resumes the walk.
    /// </summary>
    public void Eat(GameObject chicken) {
        state = "eating";
        still = true;
        anim.Play("dev" + size + "Eat");
        anim.animationCompleteDelegate = delegate { DoneEating(); };
        chicken.SendMessage("Eaten", SendMessageOptions.DontRequireReceiver);
        
        // Eaten is sent before Destroy, so the chicken can react while it still exists.
        Destroy(chicken);
        switch(size) {
        case "Small":
            size = "Med";
            health = 7;
            speed = speedMed;
            break;
        case "Med":
            size = "Big";
            health = 8;
            speed = speedBig;
            break;
        // A Big enemy does not grow any further. Only a log is written.
        case "Big":
            Debug.Log("Devourer should lay an egg");
            break;
        }
    }
    
    /// <summary>
    /// Any myDir other than 1 gives 1.
    /// </summary>
    public void HitAWall() {
        if(myDir == 1) {
            newDir = -1;
        }
        else {
            newDir = 1;
        }
    }
    
    /// <summary>
    /// Pauses the editor, then linecasts 0.1 upward from 0.08 above the origin. The direction flips
    /// only when something lies along that line.
    /// </summary>
    public void HitAWall2() {
    
        Debug.Break(); 
        var start = this.transform.position + new Vector3(0,0.08f,0);
        var end = start + new Vector3(0,0.1f,0);
        if(Physics.Linecast(start, end))
        {
            if(myDir == 1) {
                newDir = -1;
            }
            else {
                newDir = 1;
            }
        }
    }
    
    /// <summary>
    /// Returns -1 or 1 with equal odds.
    /// </summary>
    public int RandomDirection() {
        int newDir;
        if(Random.value < 0.5f) {
            newDir = -1;
        }
        else {
            newDir = 1;
        }
        return newDir;
    }
    
    /// <summary>
    /// Pushes the enemy along the player's direction. Big or Med drops one size with a 0.5 s stun,
    /// and its health resets to that size's full value. Small loses 1 health and flips if upright.
    /// So a fresh Big enemy needs 2 bites to become Small, then 6 more to die.
    /// </summary>
    public IEnumerator RaptorBite() {
        rigidbody.AddForce(new Vector3(50 * control.instance.myDir, 0, 0));
        if(upsideDown)
            rigidbody.AddForce(new Vector3(0,50, 0));
        
        switch(size) {
        case "Big":
            size = "Med";
            health = 7;
            speed = speedMed;
            anim.Play("dev" + size + "Run");
            rigidbody.AddForce(new Vector3(0,50,0));
            still = true;
            yield return new WaitForSeconds(0.5f);
            still = false;
            break;
        case "Med":
            size = "Small";
            health = 6;
            speed = speedSmall;
            anim.Play("dev" + size + "Run");
            rigidbody.AddForce(new Vector3(0,50,0));
            still = true;
            yield return new WaitForSeconds(0.5f);
            still = false;
            break;
        default:
            health -= 1;
            if(!upsideDown)
                StartCoroutine(FlipUpsideDown());
            break;
        }
        
        // Only the Small branch lowers health, so this death path follows bites on a Small enemy.
        if(health <= 0) {
            anim.Play("chickenPoof");
            control.instance.SendMessage("ComboCount");
            anim.animationCompleteDelegate = delegate { PoofComplete(); };
            still = true;
            raptor.SendMessage("AteChicken", "devourer");
        }
    }
    
    /// <summary>
    /// Kills the enemy whatever its health and sends the raptor 5 through Ate.
    /// </summary>
    public void Explode() {
        baddieManagerScript.instance.SpawnExplosion(transform.position);
        control.instance.SendMessage("ComboCount");
        anim.Play("chickenPoof");
        anim.animationCompleteDelegate = delegate { PoofComplete(); };
        still = true;
        raptor.SendMessage("Ate", 5);
    }
    
    public void ShockComplete() {
        shock.SetActive(false);
    }
    
    /// <summary>
    /// A peck starts only when the roll is under agression, the game isn't paused and the size is
    /// Big. Otherwise nothing changes.
    /// </summary>
    public void Peck() {
        if (Random.value >= agression)
            return;
        
        if(!gameManager.gamePaused && size == "Big") {
            state = "pecking";
            still = true;
            anim.Play("devBigPeck");
            anim.animationCompleteDelegate = delegate { PeckDone(); };
            peckTarget.SendMessageUpwards("Damage", peckDamage, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void PeckDone() {
        still = false;
        anim.Play("dev" + size + "Run");
        // Chains another attempt, so pecking repeats until a roll fails or the target is left.
        Peck();
    }
    public void StopPecking() {
        state = "walk";
        still = false;
        anim.Play("dev" + size + "Run");
    }
    
    public void DoneEating() {
        state = "walk";
        still = false;
        anim.Play("dev" + size + "Run");
    }
    
    /// <summary>
    /// Raises the sprite, flips it, stuns it and bounces it up with force 150. It also turns
    /// collisions and gravity back on, which RobIsDone may have turned off.
    /// </summary>
    public IEnumerator FlipUpsideDown() {
        upsideDown = true;
        state = "upsideDown";
        var position = anim.transform.localPosition; 
        position.y = anim.transform.localPosition.y + yOffset; 
        anim.transform.localPosition = position;
        
        anim.SendMessage("FlipY");
        
        still = true;
        rigidbody.AddForce(new Vector3(0,150,0));
        anim.Play("dev" + size + "Run");
        rigidbody.detectCollisions = true;
        rigidbody.useGravity = true;
        // For these 3 s, upsideDown blocks further stomp flips and extra flips from bites.
        yield return new WaitForSeconds(3); 
        state = "walk";
        upsideDown = false;
        position = anim.transform.localPosition; 
        position.y = anim.transform.localPosition.y - yOffset; 
        anim.transform.localPosition = position;
        
        anim.SendMessage("FlipY");
        
        still = false;
        rigidbody.AddForce(new Vector3(0,50,0));
    }
    
    /// <summary>
    /// Random.Range with ints leaves out the maximum, so the horizontal push is 50 to 99 in the
    /// current direction, plus 50 upward.
    /// </summary>
    public void RobIsDone() {
        flee = true;
        rigidbody.detectCollisions = false;
        rigidbody.useGravity = false;
        rigidbody.AddForce(new Vector3(Random.Range(50,100) * myDir ,50,0));
    }

}
