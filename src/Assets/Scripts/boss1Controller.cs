/*
 * Runs the first boss fight. Objects tagged chicken that enter the boss's trigger are sorted into
 * two target lists, pruned each frame by CheckTargets and handed to the arms by SendMessage. Each
 * Eat call adds power until ChargeUp darkens the scene and FireLasers aims two Vectrosity lines
 * from the eyes at the raptor, exploding chickens along them. DamageTether counts down tether hits
 * per side, tilting the head when one side is gone and collapsing the face when both are. The arms
 * report through their public armState fields and ArmDestroyed, which ends the fight or starts the
 * endless diagonal lasers.
 */
using UnityEngine;
using Vectrosity;
[System.Serializable]
public class boss1Controller : MonoBehaviour {
  [System.NonSerialized]
  public static boss1Controller instance;
  /// <summary>
  /// Seconds of summed frame time the ChargeUp fade lasts, and the divisor for particle speed: 10
  /// gives playbackSpeed 1, 5 gives 2.
  /// </summary>
  public float chargeTime=10;
  public AudioClip chargeAudio;
  public AudioClip laser01Audio;
  public AudioClip hurt01Audio;
  public GameObject leftArm;
  public GameObject rightArm;
  public GameObject head;
  public GameObject face;
  public GameObject door;
  public GameObject fire;
  public tk2dSprite throat;
  public GameObject darkness;
  public GameObject lEye;
  public GameObject rEye;
  public GameObject meatDoorLeft;
  public GameObject meatDoorRight;
  public Material laserMaterial;
  public Texture2D laserHitTex;
 	public ParticleSystem energyAbsorbPSLeft;
  public ParticleSystem energyAbsorbPSRight;
  public GameObject raptor;
  public GameObject raptorDeath;
  public GameObject leftLaserTarget;
  public GameObject rightLaserTarget;
  public System.Collections.Generic.List<GameObject> rightArmTargets = new System.Collections.Generic.List<GameObject>();
  public System.Collections.Generic.List<GameObject> leftArmTargets = new System.Collections.Generic.List<GameObject>();
  /// <summary>
  /// Eat calls needed before a charge; with 10, the tenth call starts ChargeUp and power returns to
  /// 0.
  /// </summary>
  public int powerNeededToCharge=10;
  public int power;
  public armState leftArmState=armState.idle;
  public armState rightArmState=armState.idle;
  public GameObject gearRack;
  public GameObject poleLeft;
  public GameObject poleRight;

  public GameObject[] tethers;
  public GameObject[] tetherBarriers;
  /// <summary>
  /// Intact tethers left per side: tethers 2 and 3 count down the right value, 0 and 1 the left.
  /// </summary>
  public int    rHeadDamage=2;
  public int lHeadDamage=2;
  /// <summary>
  /// Only the functional state lets the mouth open or close; DamageTether moves it to tilted and
  /// then destroyed, and nothing here moves it back.
  /// </summary>
  robotState    state=robotState.functional;
  /// <summary>
  /// Set once EngageDiagonalLasers starts, so DamageTether knows to hide both lines and stop that
  /// coroutine.
  /// </summary>
  bool diagonalLasersEngaged;
  /// <summary>
  /// Two-point buffers shared with the VectorLines built in Start; the laser coroutines rewrite
  /// them in place before each Draw3D.
  /// </summary>
  private Vector3[] rLinePoints = new Vector3[2];
  private VectorLine rLaser;
  private Vector3[] lLinePoints = new Vector3[2];
  private VectorLine lLaser;
  /// <summary>
  /// Only SetMouthState sets this true; MouthClose clears it.
  /// </summary>
  bool mouthOpen;
  /// <summary>
  /// color1 is fully transparent black and color2 black at a quarter alpha; ChargeUp fades the
  /// darkness tint between them.
  /// </summary>
  Color color1 = new Color(0,0,0,0);
  Color color2 = new Color(0,0,0,.25f);
  public void Awake(){
    instance = this;
  }
  // Use this for initialization
  public void Start () {
    // The laserHit end cap must be registered before either line assigns it as its endCap.
    VectorLine.SetEndCap("laserHit", EndCap.Both, laserMaterial, laserHitTex);
    rLinePoints[0] = new Vector3(rEye.transform.position.x,rEye.transform.position.y-.08f,-1);
    rLinePoints[1]=new Vector3(10,2,-1);
    // The right line starts active and the left inactive; both are parented to the boss so they
    // move with it.
    rLaser = new VectorLine("rLaser", rLinePoints, laserMaterial, 24f);
    rLaser.SetTextureScale(1f);
    rLaser.endCap = "laserHit";
    rLaser.active=true;
    rLaser.vectorObject.transform.parent =transform;
    lLinePoints[0] = new Vector3(lEye.transform.position.x,lEye.transform.position.y-.08f,-1);
    lLinePoints[1]=new Vector3(11,2,-1);
    lLaser = new VectorLine("lLaser", lLinePoints, laserMaterial, 24f);
    lLaser.SetTextureScale(1f);
    lLaser.endCap = "laserHit";
    lLaser.active=false;
    lLaser.vectorObject.transform.parent =transform;
    // CheckTargets loops for the life of the object.
    StartCoroutine(CheckTargets());
    //at game start tether barrsies are off, this is to make sure they are off (for editor testing mostly)
    foreach(GameObject ga in tetherBarriers)
      ga.SetActive(false);
    // ReactivateTethers waits one frame after the barriers were switched off above, then switches
    // them back on.
    StartCoroutine(ReactivateTethers());
	}

  public  System.Collections.IEnumerator ReactivateTethers(){
    yield return null;
    //re activate the bariers at the start...we just deactivated them at Start, and assuming it takes less than 1 frames to accomplish, run this
    foreach(GameObject ga in tetherBarriers)
      ga.SetActive(true);
  }

  /// <summary>
  /// Tethers 0 and 1 belong to the left side and 2 and 3 to the right; each hit drops that tether
  /// and decrements its side. Example: hits on 0 then 1 take lHeadDamage from 2 to 0 while
  /// rHeadDamage is still 2, so the head tilts left and the left pole falls. Any other value only
  /// reaches the both-zero check below.
  /// </summary>
  public void DamageTether(object tetherNumber){
    switch(tetherNumber){
      case 0:
          lHeadDamage --;
          StartCoroutine(DropSections(tethers[0]));
          if(lHeadDamage == 0 && rHeadDamage>0)
          {
            head.animation.Play("boss1HeadTiltLeft");
            state = robotState.tilted;
            StartCoroutine(DropSections(poleLeft));
          }
        break;
      case 1:
          StartCoroutine(DropSections(tethers[1]));
		  lHeadDamage --;
          if(lHeadDamage == 0 && rHeadDamage>0)
          {
            head.animation.Play("boss1HeadTiltLeft");
            state = robotState.tilted;
            StartCoroutine(DropSections(poleLeft));
          }
        break;
      case 2:
          StartCoroutine(DropSections(tethers[2]));
          rHeadDamage --;
          if(rHeadDamage == 0 && lHeadDamage>0)
          {
            head.animation.Play("boss1HeadTiltRight");
            state = robotState.tilted;
            StartCoroutine(DropSections(poleRight));
          }
        break;
      case 3:
          StartCoroutine(DropSections(tethers[3]));
          rHeadDamage --;
          if(rHeadDamage == 0 && lHeadDamage>0)
          {
            head.animation.Play("boss1HeadTiltRight");
            state = robotState.tilted;
            StartCoroutine(DropSections(poleRight));
          }
        break;
    }

    // Both sides at zero collapses the boss; a further tether hit drives a count below zero, so
    // this block does not run again.
    if(rHeadDamage ==0 && lHeadDamage == 0)
    {
      head.animation.Stop();
      throat.SetSprite("boss1Throat2");
      fire.SetActive(false);
      state = robotState.destroyed;
      // Drops whichever pole is still active, checking the right one first; a pole already falling
      // stays active for the five seconds DropSections waits.
      if(poleRight.activeSelf)
        StartCoroutine(DropSections(poleRight));
		else if(poleLeft.activeSelf)
		StartCoroutine(DropSections(poleLeft));
      // The gear rack is reparented onto the face so it falls with it once the face becomes a
      // dynamic, gravity-driven solid collider.
      gearRack.transform.parent = face.transform;
      face.rigidbody.isKinematic = false;
      face.rigidbody.useGravity = true;
      face.collider.isTrigger = false;
      if(diagonalLasersEngaged){
      	rLaser.active=false;
        lLaser.active=false;
        // The string form matches because ArmDestroyed starts this coroutine by name.
        StopCoroutine("EngageDiagonalLasers");
      }
      // Arms not yet disabled are told the control panel is gone; state is already destroyed here,
      // so the TargetReadyToEat inside Yell does nothing.
      if(leftArmState != armState.disabled)
        {Yell(); leftArm.SendMessage("ControlPanelDestroyed");}
      if(rightArmState != armState.disabled)
        {Yell(); rightArm.SendMessage("ControlPanelDestroyed");}
      BossDefeated();
    }
  }

  /// <summary>
  /// Frees every rigidbody under obj to fall with a random integer spin about z, then hides obj
  /// after five seconds of Wait.WaitForSecondsAndPause.
  /// </summary>
  public System.Collections.IEnumerator DropSections(GameObject obj){
    foreach(Rigidbody rb in obj.GetComponentsInChildren<Rigidbody>()){
      rb.isKinematic = false;
      rb.useGravity = true;
      rb.AddRelativeTorque(0,0,Random.Range(-25,25));
    }
    yield return StartCoroutine(Wait.WaitForSecondsAndPause(5));
    obj.SetActive(false);
  }

  /// <summary>
  /// A chicken at or left of the boss's x goes to the left arm's list, otherwise the right one's;
  /// the scans stop a repeated enter from listing it twice.
  /// </summary>
  public void OnTriggerEnter(Collider col){
    //if this trigger was an alive chicken, add it to the appropriate list
    if(col.tag == "chicken"){
      if(col.transform.position.x <= transform.position.x){
        foreach(GameObject g in leftArmTargets)
          if(col.gameObject == g)
            return;
        leftArmTargets.Add(col.gameObject);
      }else{
        foreach(GameObject g in rightArmTargets)
          if(col.gameObject == g)
            return;
        rightArmTargets.Add(col.gameObject);
      }
    }
  }

  public void OnTriggerExit(Collider col){
    //if a chicken left this trigger, remove it from the target lists
    if(col.tag == "chicken")
      RemoveTarget(col.gameObject);
  }

  /// <summary>
  /// Raises the head only while the mouth is shut and the boss functional: during the slam the
  /// raise is queued after it, during a raise nothing happens, and with the face idle it raises at
  /// once.
  /// </summary>
  public void TargetReadyToEat(){
    if( !mouthOpen && state ==robotState.functional){
      if(face.animation.IsPlaying("HeadSlamShut")){
        face.animation.PlayQueued("HeadRaise");
        fire.animation.Play();
      }else if(face.animation.IsPlaying("HeadRaise")){

      }else if(!face.animation.isPlaying){
        face.animation.Play("HeadRaise");
        fire.animation.Play();
      }
    }
  }

  /// <summary>
  /// Refuses while any face animation runs or either arm is delivering a target, so the mouth
  /// cannot slam during a delivery.
  /// </summary>
  public void MouthClose(){
    if(mouthOpen && state ==robotState.functional && !face.animation.isPlaying
      &&leftArmState !=armState.deliveringTarget && rightArmState != armState.deliveringTarget){
      mouthOpen =false;
      face.animation.Play("HeadSlamShut");
      fire.animation.Stop();
    }
  }
  public void SetMouthState(bool b){
    mouthOpen =b;
  }

  /// <summary>
  /// Always offers index 0, the oldest remaining entry; a disabled arm or empty list gets nothing.
  /// </summary>
  public void NewLeftTarget(){
    if(leftArmTargets.Count>0 && leftArmState != armState.disabled)
      leftArm.SendMessage("AssignTarget",leftArmTargets[0]);
  }
  public void NewRightTarget(){
    if(rightArmTargets.Count>0&& rightArmState != armState.disabled)
      rightArm.SendMessage("AssignTarget",rightArmTargets[0]);
  }

  public void RemoveTarget(GameObject target){
    leftArmTargets.Remove(target);
    rightArmTargets.Remove(target);
  }

  /// <summary>
  /// Each frame, every inactive target is reported to its arm with TargetRemoved and dropped. The
  /// loops run backwards so removing index i leaves the lower indices unshifted.
  /// </summary>
  public System.Collections.IEnumerator CheckTargets(){
    while(true){
      for(int i = leftArmTargets.Count-1; i>=0;i--)
        if(!leftArmTargets[i].activeSelf){
          leftArm.SendMessage("TargetRemoved",leftArmTargets[i]);
          RemoveTarget(leftArmTargets[i]);
        }
      for(int i = rightArmTargets.Count-1; i>=0;i--)
        if(!rightArmTargets[i].activeSelf){
          rightArm.SendMessage("TargetRemoved",rightArmTargets[i]);
          RemoveTarget(rightArmTargets[i]);
        }
        yield return null;
    }
  }
  /// <summary>
  /// Once power reaches powerNeededToCharge a charge starts and the count restarts at 0, so eating
  /// during a charge builds toward the next one.
  /// </summary>
  public void Eat(){
    power ++;
    Debug.Log("Ate 1 power is now "+power);
    if(power >=powerNeededToCharge){
        StartCoroutine(ChargeUp());
        power = 0;
      }
  }
  /// <summary>
  /// Plays the charge sound and eye animations, fades darkness and particles over chargeTime,
  /// starts FireLasers, then after 1.5 s resets the darkness, particles and eye sprites.
  /// </summary>
  public System.Collections.IEnumerator ChargeUp(){
    audio.PlayOneShot(chargeAudio);
    lEye.SendMessage("Play");
    rEye.SendMessage("Play");
    darkness.renderer.enabled = true;
    darkness.renderer.material.SetColor("_TintColor",color1);
    //the lower the chargeTime is the faster the playback should be, at 10 its normal playback speed
    energyAbsorbPSLeft.playbackSpeed = 10/chargeTime;
    energyAbsorbPSRight.playbackSpeed = 10/chargeTime;
    energyAbsorbPSLeft.Play();
    energyAbsorbPSRight.Play();
    Color fadeColor;
    float t = 0;
    while(t<1){
      // The particle systems follow gameManager.gamePaused by hand; the left system's state stands
      // for both.
      if(gameManager.gamePaused && energyAbsorbPSLeft.isPlaying){
        energyAbsorbPSLeft.Pause();
        energyAbsorbPSRight.Pause();
       }
		if(!gameManager.gamePaused && energyAbsorbPSLeft.isPaused){
        energyAbsorbPSLeft.Play();
        energyAbsorbPSRight.Play();
      }
      // Example: with chargeTime 10, t reaches 0.5 after 5 seconds of frame time and the tint
      // alpha is 0.125.
      fadeColor =Color.Lerp(color1,color2,t);
        darkness.renderer.material.SetColor("_TintColor",fadeColor);
      t+= Time.deltaTime/chargeTime;
      yield return StartCoroutine(Wait.OnUnpaused());
    }
    audio.Stop();
    // FireLasers is not awaited, so its 2.5 s of firing overlaps the 1.5 s wait below.
    StartCoroutine(FireLasers());
    yield return StartCoroutine(Wait.WaitForSecondsAndPause(1.5f));
    darkness.renderer.material.SetColor("_TintColor",color1);
    darkness.renderer.enabled = false;
    energyAbsorbPSLeft.Clear();
    energyAbsorbPSLeft.Stop();
    energyAbsorbPSRight.Clear();
    energyAbsorbPSRight.Stop();
    lEye.SendMessage("Stop");
    rEye.SendMessage("Stop");
    lEye.GetComponent<tk2dSprite>().SetSprite("leftEye01");
    rEye.GetComponent<tk2dSprite>().SetSprite("rightEye01");
  }
  /// <summary>
  /// Runs until stopped by name: each frame both lines are redrawn from just outside each eye to
  /// the target objects, and everything along them is raycast.
  /// </summary>
  public System.Collections.IEnumerator EngageDiagonalLasers(){
    RaycastHit[] objectsInLaser = null;
    diagonalLasersEngaged=true;
    Vector3 raypointStartRight;
    Vector3 raypointStartLeft;
    float meatCounter =0;
    while(true){
      rLaser.active=true;
    rLinePoints[0] = new Vector3(rEye.transform.position.x+.08f,rEye.transform.position.y,rEye.transform.position.z-.5f);
    rLinePoints[1]=rightLaserTarget.transform.position;
    rLaser.SetTextureScale(1f);
    rLaser.endCap = "laserHit";
    rLaser.Draw3D();
      lLaser.active=true;
    lLinePoints[0] = new Vector3(lEye.transform.position.x-.08f,lEye.transform.position.y,lEye.transform.position.z-.5f);
    lLinePoints[1]= leftLaserTarget.transform.position ;
      lLaser.SetTextureScale(1f);
      lLaser.endCap = "laserHit";
      lLaser.Draw3D();
      raypointStartRight = new Vector3(rLinePoints[0].x,rLinePoints[0].y,0);
      // The ray starts from the eye point at z 0, reaches the line's end and hits only layers 8
      // and 9. Chickens explode; each non-trigger raptor collider hit sends one LaserHit to
      // raptor.
      objectsInLaser = Physics.RaycastAll(raypointStartRight, (rLinePoints[1]-raypointStartRight).normalized, Vector3.Distance(raypointStartRight,rLinePoints[1]), 1<<9 | 1 <<8);
      foreach(RaycastHit c in objectsInLaser){
        if(c.collider.tag =="chicken")
          c.transform.SendMessage("Explode");
        else if(c.collider.tag == "raptor" && !c.collider.isTrigger)
          raptor.SendMessage("LaserHit");
      }
      raypointStartLeft = new Vector3(lLinePoints[0].x,lLinePoints[0].y,0);
      objectsInLaser = Physics.RaycastAll(raypointStartLeft, (lLinePoints[1]-raypointStartLeft).normalized, Vector3.Distance(raypointStartLeft,lLinePoints[1]), 1<<9 | 1 <<8);
      foreach(RaycastHit c in objectsInLaser){
        if(c.collider.tag =="chicken")
          c.transform.SendMessage("Explode");
        else if(c.collider.tag == "raptor" && !c.collider.isTrigger)
          raptor.SendMessage("LaserHit");
      }
      // Every 10 seconds of frame time two more baits are thrown out.
      meatCounter += Time.deltaTime;
      if(meatCounter >= 10){
        StartCoroutine(MakeMeat());
        meatCounter = 0;
      }
      yield return null;
    }
  }
  //fire lasers with no motion at the direction of the raptor, the raptor and chickens in the way are hit
  public System.Collections.IEnumerator FireLasers(){
    RaycastHit[] objectsInLaser = null;
    rLaser.active=true;
    lLaser.active=true;
	float count =0;
    float smokeCount =0;
    Vector3 raypointStartRight;
    Vector3 raypointStartLeft;
    // Bait is thrown once at the start of every volley.
    StartCoroutine(MakeMeat());
    audio.PlayOneShot(laser01Audio);
    while(count <2.5f){
      rLinePoints[0] = new Vector3(rEye.transform.position.x,rEye.transform.position.y-.08f,-1);
      // The right line aims at the raptor's x and 0.3 above control.instance's y. At y 2 or higher
      // the raptor is sent LaserHit every frame without needing a receiver; otherwise the end is
      // held at 1.88 and only the raycast can hit.
      rLinePoints[1]=new Vector3(raptor.transform.position.x,control.instance.transform.position.y+.3f,-1);
      if(rLinePoints[1].y >= 2){
          raptor.SendMessage("LaserHit", SendMessageOptions.DontRequireReceiver);
      }else
        rLinePoints[1].y = 1.88f;

      rLaser.SetTextureScale(1f);
      rLaser.endCap = "laserHit";
      rLaser.Draw3D();
      lLinePoints[0] = new Vector3(lEye.transform.position.x,lEye.transform.position.y-.08f,-1);
      // The left end leads by 0.2 in control.instance.myDir and gets the same clamp, but no direct
      // hit.
      lLinePoints[1]= new Vector3(raptor.transform.position.x+.2f*control.instance.myDir,control.instance.transform.position.y+.3f,-1);
      if(lLinePoints[1].y < 2)
        lLinePoints[1].y = 1.88f;
      lLaser.SetTextureScale(1f);
      lLaser.endCap = "laserHit";
      lLaser.Draw3D();
      raypointStartRight = new Vector3(rLinePoints[0].x,rLinePoints[0].y,0);
      objectsInLaser = Physics.RaycastAll(raypointStartRight, (rLinePoints[1]-raypointStartRight).normalized, Vector3.Distance(raypointStartRight,rLinePoints[1]), 1<<9 | 1 <<8);
      foreach(RaycastHit c in objectsInLaser){
        if(c.collider.tag =="chicken")
          c.transform.SendMessage("Explode");
        else if(c.collider.tag == "raptor" && !c.collider.isTrigger)
          raptor.SendMessage("LaserHit");
      }
      raypointStartLeft = new Vector3(lLinePoints[0].x,lLinePoints[0].y,0);
      objectsInLaser = Physics.RaycastAll(raypointStartLeft, (lLinePoints[1]-raypointStartLeft).normalized, Vector3.Distance(raypointStartLeft,lLinePoints[1]), 1<<9 | 1 <<8);
      foreach(RaycastHit c in objectsInLaser){
        if(c.collider.tag =="chicken")
          c.transform.SendMessage("Explode");
        else if(c.collider.tag == "raptor" && !c.collider.isTrigger)
          raptor.SendMessage("LaserHit");
      }
      // Once 0.2 s has built up a smoke puff spawns at both line ends; at 60 fps that is about
      // every 12 frames.
      if(smokeCount >=.2f){
        GameObject smoke01 = SmartPool.Spawn("smokePuff");
        GameObject smoke02 = SmartPool.Spawn("smokePuff");
        smoke01.transform.position = new Vector3(rLinePoints[1].x, rLinePoints[1].y, 0f);
        smoke02.transform.position = new Vector3(lLinePoints[1].x, lLinePoints[1].y, 0f);
        smokeCount=0;
      }
      smokeCount += Time.deltaTime;
	  // Firing lasts 2.5 s of frame time, and Wait.OnUnpaused is yielded on each pass.
	  count += Time.deltaTime;
      yield return StartCoroutine (Wait.OnUnpaused ());
    }
    rLaser.active=false;
    lLaser.active=false;
  }
  /// <summary>
  /// Reads the arm states the arms set themselves. Both disabled: defeat if the face already fell,
  /// else the diagonal lasers, started by name so DamageTether can stop them. One disabled: a flat
  /// curve of 1 from 0 to 500 goes to baddieManagerScript's AssignNewTypeCurve.
  /// </summary>
  public void ArmDestroyed(){
    Debug.Log("arm destroyed has been called");
    if(leftArmState == armState.disabled && rightArmState == armState.disabled){
      if(state==robotState.destroyed){
        Debug.Log("the boss is defeated");
        BossDefeated();
      }else{
        Debug.Log("lasers should be coming on");
        StartCoroutine("EngageDiagonalLasers");
      }
    }else if(leftArmState == armState.disabled || rightArmState == armState.disabled){
      var curve = new AnimationCurve(new Keyframe(0,1),new Keyframe(500,1));
      baddieManagerScript.instance.SendMessage("AssignNewTypeCurve",curve);
      Debug.Log("should spawn blockers now");
    }
  }
  /// <summary>
  /// The closing TargetReadyToEat reopens the mouth only while the boss is still functional and the
  /// mouth shut.
  /// </summary>
  public void Yell(){
    audio.PlayOneShot(hurt01Audio);

    cameraShake.instance.WorldShake();
    TargetReadyToEat();
  }

  /// <summary>
  /// Plays the win music, broadcasts RobIsDone to everything under gameParent without requiring
  /// receivers, and raises the boss1Win dialogue event.
  /// </summary>
  public void BossDefeated(){
    Debug.Log("Boss is defeated, you winn!!!!");
    musicManager.instance.SendMessage("Boss1WinMusic");
    gameManager.instance.gameParent.BroadcastMessage("RobIsDone",SendMessageOptions.DontRequireReceiver);
    dialogueManager.instance.DialogueEvent("boss1Win");
  }

  /// <summary>
  /// Spawns a bait from each meat door, slightly below and behind it, waits a second, then brings
  /// both to z 0 and pushes them up by 100, the left one with a negative x force and the right one
  /// positive.
  /// </summary>
  public System.Collections.IEnumerator MakeMeat(){
    animation.Play("meatDoorOpen_Close");
    GameObject m1 = SmartPool.Spawn("bait");
    m1.transform.position = meatDoorLeft.transform.position;
    m1.transform.position += new Vector3(0f, -.1f, 0.02f);
    GameObject m2 = SmartPool.Spawn("bait");
    m2.transform.position = meatDoorRight.transform.position;
    m2.transform.position += new Vector3(0f, -.1f, 0.02f);
    yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
    m1.transform.position = new Vector3(m1.transform.position.x, m1.transform.position.y, 0f);
    m2.transform.position = new Vector3(m2.transform.position.x, m2.transform.position.y, 0f);
    m1.rigidbody.AddForce(Random.Range(-50,-100),100,0);
    m2.rigidbody.AddForce(Random.Range(50,100),100,0);
  }

  public void Main () {
	
	}
}
