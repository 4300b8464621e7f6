/*
 * Unity components for a 2D game. The largest is a pooled bait robot: it walks and turns back at
 * walls, sometimes sprays particles while grounded, flies to a random point inside the level
 * bounds when a trigger hits it, and flips upside down for three seconds when stomped. The smaller
 * ones handle a tutorial spawner, a battery sprite, a pooled explosion, a bite sensor, a blinking
 * renderer, brain-scan animation hooks, trigger-driven object toggles, camera panning, camera
 * shake presets, a trigger relay and a random laser flicker. The components call each other by
 * method name through SendMessage and reach shared objects through static instance fields or
 * GameObject.Find, so renaming a method or scene object can silently break its callers.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class baitRobotScript : MonoBehaviour
{
    /// <summary>
    /// Walking speed in units per second. Update multiplies it by myDir (±1), so the default of 3
    /// gives an x velocity of 3 or -3.
    /// </summary>
    public float speed;
    public Collider trigger;
    public bool onGround;
    public bool justLanded;
    /// <summary>
    /// newDir is the requested facing and myDir is the facing applied last frame. Both start at -1,
    /// so no FlipX message is sent on the first frame.
    /// </summary>
    public int newDir;
    public int myDir;
    public GameObject shock;
    public Bounds levelBounds;
    public Vector3 flyToPoint;
    /// <summary>
    /// Chance checked once per second by Spew while grounded. The default of 0.2 gives about one
    /// spray every five seconds on the ground.
    /// </summary>
    public float spewChance;
    public ParticleSystem seeds;
    /// <summary>
    /// Bites taken since the last spawn. OnEnable resets it, and RaptorBite explodes the robot when
    /// it reaches 5.
    /// </summary>
    private int damage;
    private BoxCollider boxCol;
    private tk2dAnimatedSprite shockAnim;
    private bool flying;
    private bool landing;
    private bool spewing;
    private tk2dAnimatedSprite anim;
    private SmartPool myObjectPool;
    /// <summary>
    /// While true, Update skips the ground check, flipping and walking, but the fall-speed clamp
    /// and Animate still run. Fly, Spew and FlipUpsideDown set it, and LandComplete, SpewComplete,
    /// FlipUpsideDown and Despawn clear it.
    /// </summary>
    private bool still;
    private GameObject raptor;
    private Collider treadmillPlatform;
    private bool upsideDown;
    /// <summary>
    /// Holds the clip now playing, so Animate calls Play only when the state changes instead of
    /// restarting the clip every frame.
    /// </summary>
    private string currentAnimation;
    private float flyTime;
    /// <summary>
    /// Defaults for a fresh component; values serialized in the inspector replace them.
    /// </summary>
    public baitRobotScript()
    {
        this.speed = 3f;
        this.newDir = -1;
        this.myDir = -1;
        this.spewChance = 0.2f;
    }

    /// <summary>
    /// Caches lookups once per object. Pooled objects keep these references across reuse, while
    /// per-spawn resets belong in OnEnable.
    /// </summary>
    public virtual void Start()
    {
        this.myObjectPool = (SmartPool) GameObject.Find("SmartPools/baitRobotPoolGO").GetComponent(typeof(SmartPool));
        this.anim = (tk2dAnimatedSprite) this.GetComponent(typeof(tk2dAnimatedSprite));
        this.raptor = GameObject.Find("raptor");
        this.shockAnim = (tk2dAnimatedSprite) this.shock.GetComponent(typeof(tk2dAnimatedSprite));
        this.boxCol = (BoxCollider) this.gameObject.GetComponent(typeof(BoxCollider));
    }

    /// <summary>
    /// Runs on every spawn from the pool, so it clears the state flags and damage left over from
    /// the last use and re-reads the level bounds that Fly picks targets from.
    /// </summary>
    public virtual void OnEnable()
    {
        this.levelBounds = GameObject.FindGameObjectWithTag("levelBounds").renderer.bounds;
        this.onGround = false;
        this.flying = false;
        this.spewing = false;
        this.landing = false;
        this.still = false;
        this.upsideDown = false;
        this.damage = 0;
        Vector3 position = this.transform.position;
        position.z = -0.1f;
        this.transform.position = position;
    }

    public virtual void Update()
    {
        if (!this.still && !gameManager.gamePaused)
        {
            // The ray starts 0.08 above the pivot and reaches 0.16 down, so ground counts only
            // within 0.08 below the pivot. The layer mask limits which colliders count as ground.
            if (Physics.Raycast((this.transform.position + new Vector3(0f, 0.08f, 0f)), -Vector3.up, 0.16f, 0x400))
            {
                // Only the step from airborne to grounded sets justLanded and starts a Spew loop.
                // Spew keeps looping while onGround stays true.
                if (!this.onGround)
                {
                    this.onGround = true;
                    this.justLanded = true;
                    this.StartCoroutine(this.Spew());
                }
                else
                {
                    this.justLanded = false;
                }
            }
            else
            {
                this.onGround = false;
                this.justLanded = false;
            }
            // The sprite is mirrored only when the sign changes between frames. Setting newDir to
            // the value it already has does nothing.
            if ((this.newDir == 1) && (this.myDir == -1))
            {
                this.gameObject.SendMessage("FlipX");
            }
            if ((this.newDir == -1) && (this.myDir == 1))
            {
                this.gameObject.SendMessage("FlipX");
            }
            this.myDir = this.newDir;
            // Velocity is driven here only while walking. Flight is moved by the tween, and an
            // upside-down robot is left to physics.
            if (!this.flying && !this.upsideDown)
            {
                float x = this.myDir * this.speed;
                Vector3 velocity = this.rigidbody.velocity;
                velocity.x = x;
                this.rigidbody.velocity = velocity;
            }
        }
        // Caps the fall speed at 4 even when paused or still. For example, a y velocity of -6
        // becomes -4.
        if (this.rigidbody.velocity.y < -4f)
        {
            float y = -4;
            Vector3 fallVelocity = this.rigidbody.velocity;
            fallVelocity.y = y;
            this.rigidbody.velocity = fallVelocity;
        }
        this.Animate();
    }

    /// <summary>
    /// States take priority in the order fly, land, spew, walk. The land and spew clips register
    /// completion callbacks that clear their flag and still, which returns the robot to walking.
    /// </summary>
    public virtual void Animate()
    {
        if (this.flying)
        {
            if (this.currentAnimation != "baitRobotFly")
            {
                this.currentAnimation = "baitRobotFly";
                this.anim.Play(this.currentAnimation);
            }
        }
        else if (this.landing)
        {
            if (this.currentAnimation != "baitRobotLand")
            {
                this.currentAnimation = "baitRobotLand";
                this.anim.Play(this.currentAnimation);
                // Assigning the delegate replaces any earlier callback, so only the handler for
                // the latest clip runs.
                this.anim.animationCompleteDelegate = (sprite, clipId) => this.LandComplete();
            }
        }
        else if (this.spewing)
        {
            if (this.currentAnimation != "baitRobotSpew")
            {
                this.currentAnimation = "baitRobotSpew";
                this.anim.Play(this.currentAnimation);
                this.anim.animationCompleteDelegate = (sprite, clipId) => this.SpewComplete();
            }
        }
        else if (this.currentAnimation != "baitRobotWalk")
        {
            this.currentAnimation = "baitRobotWalk";
            this.anim.Play(this.currentAnimation);
        }
    }

    /// <summary>
    /// A contact counts as a wall only when its normal's |x| is above 0.6. A normal of (1,0)
    /// reverses the robot, while a floor (0,1) or a slope like (0.5,0.87) does not.
    /// </summary>
    public virtual void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag == "level")
        {
            int i = 0;
            ContactPoint[] contacts = col.contacts;
            int length = contacts.Length;
            while (i < length)
            {
                if (!(Mathf.Abs(contacts[i].normal.x) <= 0.6f))
                {
                    this.HitAWall();
                    break;
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Not a Unity callback: it is called by name, for example by the chickenTrigger relay. A stomp
    /// flips the robot only when it is grounded and not already upside down.
    /// </summary>
    public virtual void TriggerEnter(Collider other)
    {
        string tag = other.tag;
        if (tag == "forceField")
        {
            this.StartCoroutine(this.Fly());
        }
        else if (tag == "rob")
        {
            this.StartCoroutine(this.Fly());
        }
        else if (((tag == "stomp") && this.onGround) && !this.upsideDown)
        {
            this.StartCoroutine(this.FlipUpsideDown());
        }
    }

    public virtual void TriggerExit()
    {
    }

    /// <summary>
    /// Reverses by setting newDir opposite to myDir and lets Update apply the flip. A myDir of 0
    /// would also give 1.
    /// </summary>
    public virtual void HitAWall()
    {
        if (this.myDir == 1)
        {
            this.newDir = -1;
        }
        else
        {
            this.newDir = 1;
        }
    }

    /// <summary>
    /// Stops the body and turns off gravity and collisions, then tweens to a random point in
    /// levelBounds at the robot's own z. Flight time is distance / 2, so a 6-unit trip takes 3
    /// seconds.
    /// </summary>
    public virtual IEnumerator Fly()
    {
        this.flying = true;
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.detectCollisions = false;
        this.rigidbody.useGravity = false;
        this.flyToPoint.z = this.transform.position.z;
        this.flyToPoint.x = UnityEngine.Random.Range(this.levelBounds.min.x, this.levelBounds.max.x);
        this.flyToPoint.y = UnityEngine.Random.Range(this.levelBounds.min.y, this.levelBounds.max.y);
        this.flyTime = Mathf.Abs(Vector3.Distance(this.transform.position, this.flyToPoint)) / 2;
        // This sets Go's static default ease, not just this tween's, so tweens started later
        // without their own ease also use it.
        Go.defaultEaseType = EaseType.SineInOut;
        TweenConfig tween = new TweenConfig().position(this.flyToPoint, false);
        Go.to(this.transform, this.flyTime, tween);
        yield return new WaitForSeconds(this.flyTime);
        // Own and child colliders are turned off before the overlap test, so the robot's own
        // colliders are not counted as obstacles.
        this.collider.enabled = false;
        Collider[] childColliders = this.gameObject.GetComponentsInChildren<Collider>();
        int i = 0;
        while (i < childColliders.Length)
        {
            childColliders[i].enabled = false;
            i++;
        }
        // While anything lies within 0.3 of the robot, its upward velocity grows by 0.05 every
        // 0.25 s. Gravity is off, so the pushes add up: four checks give +0.2.
        while (Physics.OverlapSphere(this.transform.position, 0.3f).Length > 0)
        {
            float y = this.rigidbody.velocity.y + 0.05f;
            Vector3 velocity = this.rigidbody.velocity;
            velocity.y = y;
            this.rigidbody.velocity = velocity;
            yield return new WaitForSeconds(0.25f);
        }
        this.collider.enabled = true;
        childColliders = this.gameObject.GetComponentsInChildren<Collider>();
        i = 0;
        while (i < childColliders.Length)
        {
            childColliders[i].enabled = true;
            i++;
        }
        // Once the spot is clear, physics comes back. After one more second the robot enters the
        // landing state with still set, and the land clip's callback releases it.
        this.anim.Stop();
        this.rigidbody.useGravity = true;
        this.rigidbody.detectCollisions = true;
        yield return new WaitForSeconds(1f);
        this.flying = false;
        this.landing = true;
        this.still = true;
    }

    /// <summary>
    /// Ends once onGround is false. A spray sets spewing and still, waits 0.5 s, then emits 50
    /// seeds. spewing stays set until the spew clip's callback clears it, so sprays cannot overlap.
    /// </summary>
    public virtual IEnumerator Spew()
    {
        while (this.onGround)
        {
            if (!this.upsideDown && !this.spewing && (UnityEngine.Random.value < this.spewChance))
            {
                this.spewing = true;
                this.still = true;
                yield return new WaitForSeconds(0.5f);
                this.seeds.Emit(50);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public virtual void SpewComplete()
    {
        this.spewing = false;
        this.still = false;
    }

    public virtual void LandComplete()
    {
        this.landing = false;
        this.still = false;
    }

    /// <summary>
    /// Returns 1 when the random value is at least 0.5 and -1 otherwise, a 50/50 split.
    /// </summary>
    public virtual int RandomDirection()
    {
        return ((UnityEngine.Random.value >= 0.5f) ? 1 : -1);
    }

    /// <summary>
    /// Reached by name, through biteSensor or Explode. It reports the bite to control, flips the
    /// robot upright-down if needed, knocks it back, and flashes it red for 0.1 s. The fifth bite
    /// spawns an explosion and returns the robot to the pool.
    /// </summary>
    public virtual IEnumerator RaptorBite()
    {
        control.instance.SendMessage("AteBait");
        if (!this.upsideDown)
        {
            this.StartCoroutine(this.FlipUpsideDown());
        }
        this.rigidbody.velocity = new Vector3(0f, 1f, 0f);
        // The horizontal push follows control.instance.myDir, so the robot is knocked the way
        // control faces.
        this.rigidbody.AddForce(new Vector3(50 * control.instance.myDir, 50f, 0f));
        this.damage++;
        this.anim.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        this.anim.color = Color.white;
        if (this.damage >= 5)
        {
            baddieManagerScript.instance.SpawnExplosion(this.transform.position);
            this.Despawn();
        }
    }

    /// <summary>
    /// Restores the upright collider centre and sprite before pooling, so the next spawn starts
    /// upright. It also tells the baddie manager one bait is gone.
    /// </summary>
    public virtual void Despawn()
    {
        this.still = false;
        baddieManagerScript.instance.SendMessage("LessBait");
        if (this.upsideDown)
        {
            float y = 0.04f;
            Vector3 center = this.boxCol.center;
            center.y = y;
            this.boxCol.center = center;
            this.gameObject.SendMessage("FlipY");
            this.upsideDown = false;
        }
        this.rigidbody.velocity = Vector3.zero;
        SmartPool.Despawn(this.gameObject);
    }

    /// <summary>
    /// Explode is handled the same way as a bite.
    /// </summary>
    public virtual void Explode()
    {
        this.StartCoroutine(this.RaptorBite());
    }

    public virtual void ShockComplete()
    {
        this.shock.SetActive(false);
    }

    /// <summary>
    /// For three seconds the robot is mirrored vertically and held still, with its box centre
    /// lowered from 0.04 to -0.08. It then restores both. A 50-unit upward force is applied at each
    /// flip.
    /// </summary>
    public virtual IEnumerator FlipUpsideDown()
    {
        this.upsideDown = true;
        this.gameObject.SendMessage("FlipY");
        this.still = true;
        this.rigidbody.AddForce(new Vector3(0f, 50f, 0f));
        Vector3 center = this.boxCol.center;
        center.y = -0.08f;
        this.boxCol.center = center;
        yield return new WaitForSeconds(3f);
        this.upsideDown = false;
        this.gameObject.SendMessage("FlipY");
        center = this.boxCol.center;
        center.y = 0.04f;
        this.boxCol.center = center;
        this.still = false;
        this.rigidbody.AddForce(new Vector3(0f, 50f, 0f));
    }
}
[Serializable]
public class baitRobotTut : MonoBehaviour
{
    public SmartPool baitRobotPool;
    private GameObject bRobot;
    /// <summary>
    /// Takes a robot from the pool by name, puts it at this object's position, starts its flight
    /// and pans the camera to it.
    /// </summary>
    public virtual void SpawnRobot()
    {
        this.bRobot = SmartPool.Spawn("baitRobot");
        this.bRobot.transform.position = this.transform.position;
        this.bRobot.SendMessage("Fly");
        cameraMoves.instance.SendMessage("PanToTransform", this.bRobot.transform);
    }
}
[Serializable]
public class batteryController : MonoBehaviour
{
    private tk2dSprite mySprite;
    public virtual void OnEnable()
    {
        this.mySprite = (tk2dSprite) this.gameObject.GetComponent(typeof(tk2dSprite));
    }

    /// <summary>
    /// Clamps the charge to 0..10 before building the sprite name. For example, -3 shows battery0,
    /// 12 shows battery10 and 7 shows battery7. mySprite is set in OnEnable, so this needs the
    /// object to have been enabled.
    /// </summary>
    public virtual void NewCharge(int amt)
    {
        if (amt < 0)
        {
            amt = 0;
        }
        if (amt > 10)
        {
            amt = 10;
        }
        this.mySprite.SetSprite("battery" + amt);
    }
}
[Serializable]
public class bigExplode : MonoBehaviour
{
    public tk2dAnimatedSprite anim;
    /// <summary>
    /// Each spawn from the pool plays the explosion clip, returns itself to the pool when the clip
    /// ends, and rumbles the camera.
    /// </summary>
    public virtual void OnEnable()
    {
        this.anim.Play("bigExplosion");
        this.anim.animationCompleteDelegate = (sprite, clipId) => this.UnSpawn();
        cameraShake.instance.SendMessage("Rumble");
    }

    public virtual void UnSpawn()
    {
        SmartPool.Despawn(this.gameObject);
    }
}
[Serializable]
public class biteSensor : MonoBehaviour
{
    public bool destroy;
    /// <summary>
    /// Acts only on biteTarget objects while control is neither eating nor in a bite pause. The
    /// message goes to the target's parent, so the target must have one.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (((other.tag == "biteTarget") && !control.eating) && !control.bitePause)
        {
            // In bite mode the sensor disables its own collider, so it delivers one bite until
            // something re-enables it. In destroy mode it stays armed.
            if (!this.destroy)
            {
                other.transform.parent.gameObject.SendMessage("RaptorBite", SendMessageOptions.DontRequireReceiver);
                this.collider.enabled = false;
            }
            else
            {
                other.transform.parent.gameObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
[Serializable]
public class blink : MonoBehaviour
{
    public float blinkTime;
    public bool blinking;
    public blink()
    {
        this.blinkTime = 0.5f;
        this.blinking = true;
    }

    /// <summary>
    /// Starts blinking on enable only if the flag is still set. After StopBlinking, later enables
    /// stay solid until blinking is set true again.
    /// </summary>
    public virtual void OnEnable()
    {
        if (this.blinking)
        {
            this.StartCoroutine(this.StartBlink());
        }
    }

    public virtual IEnumerator StartBlink()
    {
        this.blinking = true;
        while (this.blinking)
        {
            // Toggles the renderer once every blinkTime seconds. The flag is checked only after
            // each toggle.
            yield return new WaitForSeconds(this.blinkTime);
            this.renderer.enabled = !this.renderer.enabled;
        }
    }

    public virtual void StopBlinking()
    {
        this.blinking = false;
        this.renderer.enabled = true;
    }
}
[Serializable]
public class brainScanSquirrelsScene0 : MonoBehaviour
{
    public GameObject mySquirrel;
    public virtual void StartBrainScan()
    {
        // The open clip plays first, and the scan clip is queued to start when it finishes.
        this.animation.Play("scanBrainOpen");
        this.animation.PlayQueued("scanBrain");
    }

    public virtual void HideSquirrel()
    {
        this.mySquirrel.renderer.enabled = false;
    }

    public virtual void ShowSquirrel()
    {
        this.mySquirrel.renderer.enabled = true;
    }

    public virtual void SquirrelLay()
    {
        this.mySquirrel.SendMessage("SquirrelLay");
    }
}
[Serializable]
public class cameraBumperSwitch : MonoBehaviour
{
    public GameObject[] disableOnEnter;
    public GameObject[] enableOnEnter;
    private int i;
    /// <summary>
    /// Reacts only to the raptor tag. The disable list runs before the enable list, so an object
    /// listed in both ends up active.
    /// </summary>
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag == "raptor")
        {
            this.i = 0;
            while (this.i < this.disableOnEnter.Length)
            {
                this.disableOnEnter[this.i].SetActive(false);
                this.i++;
            }
            this.i = 0;
            while (this.i < this.enableOnEnter.Length)
            {
                this.enableOnEnter[this.i].SetActive(true);
                this.i++;
            }
        }
    }
}
[Serializable]
public class cameraMoves : MonoBehaviour
{
    [NonSerialized]
    public static cameraMoves instance;
    public float scenePanSpeed;
    public Transform raptorCameraTarget;
    public Transform leftPipe;
    public Transform baitRobot;
    private CameraController2D cameraFor2dScript;
    public cameraMoves()
    {
        this.scenePanSpeed = 50f;
    }

    public virtual void Start()
    {
        // instance is set in Start, so SendMessage calls through cameraMoves.instance before then
        // find it null.
        instance = this;
        this.cameraFor2dScript = (CameraController2D) this.gameObject.GetComponent(typeof(CameraController2D));
    }

    public virtual void PanToLeftPipe()
    {
        this.cameraFor2dScript.SetTarget(this.leftPipe, this.scenePanSpeed);
    }

    public virtual void PanToRaptor()
    {
        // Looks up the raptor's camera target once by the path "<control object
        // name>/cameraTarget" and caches it. The lookup repeats if the cached transform is missing
        // or destroyed.
        if (!this.raptorCameraTarget)
        {
            this.raptorCameraTarget = GameObject.Find(control.instance.transform.name + "/cameraTarget").transform;
        }
        this.cameraFor2dScript.SetTarget(this.raptorCameraTarget, this.scenePanSpeed);
    }

    public virtual void PanToTransform(Transform trans)
    {
        this.cameraFor2dScript.SetTarget(trans, this.scenePanSpeed);
    }
}
[Serializable]
public class cameraShake : MonoBehaviour
{
    public string test;
    public float shakeAmt;
    public float zoomAmt;
    public float shakeTime;
    public zoomStyle zoom;
    public Vector3 rot;
    private Vector3 pos;
    [NonSerialized]
    public static bool shake;
    [NonSerialized]
    public static cameraShake instance;
    public cameraShake()
    {
        this.test = "RealityShift";
        this.shakeTime = 0.1f;
        this.zoom = zoomStyle.toward;
    }

    public virtual void OnEnable()
    {
        instance = this;
    }

    /// <summary>
    /// Starting a shake while one is running does nothing. The duration is fixed when the wait
    /// begins, and clearing the flag ends the Shaking loop on its next frame.
    /// </summary>
    public virtual IEnumerator Shake()
    {
        if (!cameraShake.shake)
        {
            this.pos = this.transform.position;
            cameraShake.shake = true;
            this.StartCoroutine(this.Shaking());
            yield return new WaitForSeconds(this.shakeTime);
            cameraShake.shake = false;
        }
    }

    /// <summary>
    /// Every 0.05 s the position jitters by up to ±shakeAmt on x and y. Every frame the rotation
    /// eases from rot back to zero over shakeTime. Zoom uses orthographic size 2 as its rest value,
    /// and all of these reset when the loop ends.
    /// </summary>
    public virtual IEnumerator Shaking()
    {
        float elapsed = 0f;
        float sinceJitter = 0f;
        bool toward = false;
        this.transform.localEulerAngles = this.rot;
        while (cameraShake.shake)
        {
            if (sinceJitter >= 0.05f)
            {
                Vector3 position = this.transform.position;
                position.x = this.transform.position.x + UnityEngine.Random.Range(-this.shakeAmt, this.shakeAmt);
                this.transform.position = position;
                position = this.transform.position;
                position.y = this.transform.position.y + UnityEngine.Random.Range(-this.shakeAmt, this.shakeAmt);
                this.transform.position = position;
                sinceJitter = 0f;
            }
            this.transform.localEulerAngles = Vector3.Lerp(this.rot, Vector3.zero, elapsed / this.shakeTime);
            if (this.zoom == zoomStyle.toward)
            {
                this.camera.orthographicSize = Mathf.Lerp(this.zoomAmt, 2f, elapsed / this.shakeTime);
            }
            else if (this.zoom == zoomStyle.away)
            {
                this.camera.orthographicSize = Mathf.Lerp(2f, this.zoomAmt, elapsed / this.shakeTime);
            }
            else if (this.zoom == zoomStyle.pingPong)
            {
                // pingPong zooms from 2 out to zoomAmt over the first half. The toward flag then
                // keeps it in the second branch for the rest of the shake.
                if ((elapsed / (this.shakeTime * 0.5f) < 1f) && !toward)
                {
                    this.camera.orthographicSize = Mathf.Lerp(2f, this.zoomAmt, elapsed / (this.shakeTime * 0.5f));
                }
                else
                {
                    toward = true;
                    // With shakeTime 0.5 the half is 0.25 and t = 1 + (elapsed - 0.5) / 0.25. At
                    // elapsed 0.25, t is 0 (zoomAmt). At 0.5, t is 1 (size 2). Mathf.Lerp clamps t
                    // to 0..1.
                    this.camera.orthographicSize = Mathf.Lerp(this.zoomAmt, 2f, 1f + ((elapsed - (this.shakeTime * 0.5f * 2f)) / (this.shakeTime * 0.5f)));
                }
            }
            elapsed += Time.deltaTime;
            sinceJitter += Time.deltaTime;
            yield return null;
        }
        this.transform.localEulerAngles = Vector3.zero;
        this.camera.orthographicSize = 2f;
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            this.gameObject.SendMessage(this.test);
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            this.StartCoroutine(this.Shake());
        }
    }

    /// <summary>
    /// Each preset sets all five shake fields before starting, so values left over from an earlier
    /// preset never carry into a new one. This preset is the same as Rumble except that the
    /// duration comes from the caller.
    /// </summary>
    public virtual void RumbleDuration(float amt)
    {
        this.shakeAmt = 0.05f;
        this.zoomAmt = 2f;
        this.shakeTime = amt;
        this.zoom = zoomStyle.toward;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void Rumble()
    {
        this.shakeAmt = 0.05f;
        this.zoomAmt = 2f;
        this.shakeTime = 0.5f;
        this.zoom = zoomStyle.toward;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void WorldShake()
    {
        this.shakeAmt = 0.2f;
        this.zoomAmt = 1.9f;
        this.shakeTime = 0.5f;
        this.zoom = zoomStyle.pingPong;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void Pulse()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 1.9f;
        this.shakeTime = 0.25f;
        this.zoom = zoomStyle.pingPong;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void SlowPulse()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2.25f;
        this.shakeTime = 0.5f;
        this.zoom = zoomStyle.pingPong;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void BigHit()
    {
        this.shakeAmt = 0.1f;
        this.zoomAmt = 1.5f;
        this.shakeTime = 0.2f;
        this.zoom = zoomStyle.toward;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void LittleHit()
    {
        this.shakeAmt = 0.05f;
        this.zoomAmt = 1.75f;
        this.shakeTime = 0.2f;
        this.zoom = zoomStyle.toward;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void Jab()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2.25f;
        this.shakeTime = 0.1f;
        this.zoom = zoomStyle.away;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void BigJab()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2.5f;
        this.shakeTime = 0.1f;
        this.zoom = zoomStyle.away;
        this.rot = Vector3.zero;
        this.StartCoroutine(this.Shake());
    }

    public virtual void Disorient()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2.25f;
        this.shakeTime = 0.25f;
        this.zoom = zoomStyle.pingPong;
        this.rot = new Vector3(0f, 0f, 15f);
        this.StartCoroutine(this.Shake());
    }

    public virtual void RealityShift()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2f;
        this.shakeTime = 0.5f;
        this.zoom = zoomStyle.pingPong;
        this.rot = new Vector3(0f, 0f, 0.5f);
        this.StartCoroutine(this.Shake());
    }

    public virtual void WeirdBump()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2.01f;
        this.shakeTime = 0.5f;
        this.zoom = zoomStyle.pingPong;
        this.rot = new Vector3(0f, 0f, -1f);
        this.StartCoroutine(this.Shake());
    }

    public virtual void Bump()
    {
        this.shakeAmt = 0f;
        this.zoomAmt = 2.025f;
        this.shakeTime = 0.1f;
        this.zoom = zoomStyle.away;
        this.rot = new Vector3(0f, 0f, 0f);
        this.StartCoroutine(this.Shake());
    }
}
[Serializable]
public class chickenTrigger : MonoBehaviour
{
    /// <summary>
    /// Forwards the child's trigger events to the parent as TriggerEnter, TriggerExit and
    /// TriggerStay. DontRequireReceiver keeps a parent with no matching method from raising an
    /// error.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        base.transform.parent.SendMessage("TriggerEnter", other, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnTriggerExit(Collider other)
    {
        base.transform.parent.SendMessage("TriggerExit", other, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnTriggerStay(Collider other)
    {
        base.transform.parent.SendMessage("TriggerStay", other, SendMessageOptions.DontRequireReceiver);
    }
}
[Serializable]
public class cityActionControl : MonoBehaviour
{
    public GameObject[] lasers;
    public float laserRate;
    private GameObject cLaser;
    public cityActionControl()
    {
        this.laserRate = 0.5f;
    }

    /// <summary>
    /// Runs while the object is active. Each second, with probability laserRate, one laser is shown
    /// for 0.2 s. The int Random.Range excludes its maximum, so 3 lasers give an index of 0, 1 or
    /// 2.
    /// </summary>
    public virtual IEnumerator GameStarted()
    {
        while (this.gameObject.activeSelf)
        {
            if (UnityEngine.Random.value < this.laserRate)
            {
                this.cLaser = this.lasers[(int) Mathf.Floor(UnityEngine.Random.Range(0, this.lasers.Length))];
                this.cLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                this.cLaser.SetActive(false);
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
