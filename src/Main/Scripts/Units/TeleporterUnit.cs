/*
 * Lets the player place a teleport exit point, then moves "chicken" objects that touch the unit to
 * that point. Spawning calls SetupTeleporter, which soft-pauses the game. Update then lets the
 * arrow keys step the orb and highlight across a grid sized by the current level's teleportRanges
 * entry, until S confirms a spot that is clear of layer 10. Confirming unpauses the game, draws a
 * line from the unit to the orb and finishes unit setup. After that, each teleport clears
 * chargedUp, and Recharge restores it once the level's charge time has passed.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

[System.Serializable]
public class TeleporterUnit : BaseUnit {
	
	public bool setup = true;
	public bool prePlaced = false;
	public GameObject bubbles;
	public GameObject highlight;
	public GameObject orb;
	public GameObject teleportParticles;
	public GameObject[] areas;
	/// <summary>
	/// Per level: x and y give the grid width and height in cells, and z and w give the starting
	/// cell of the highlight.
	/// </summary>
	public Vector4[] teleportRanges;
	/// <summary>
	/// Total recharge seconds for each level, indexed by level-1.
	/// </summary>
	public float[] chargeTimes;
	public Color lineColor = Color.cyan;
	private Vector2 teleportRange;
	private Vector2 highlightPosition;
	private Vector3 destinationPosition;
	private bool chargedUp = true;
	private Vector3[] tLinePoints = new Vector3[2];
	private VectorLine tLine;	
	public override void OnEnable () {
		if (prePlaced) {
			Debug.Log("calling SetLine becuase this unit is prePlaced");
			SetLine ();
		}
	}
	public override void NewlySpawned () {
		Debug.Log("you just spawned a teleporter");
		SetupTeleporter();
	}
	/// <summary>
	/// Re-enters placement mode and resets the highlight and orb to their default local offsets.
	/// Every array here is indexed by unitRef.level-1, so level 1 reads index 0.
	/// </summary>
	public virtual void SetupTeleporter () {
		setup = true;
		chargedUp = true;
		highlight.SetActive(true);
		highlight.transform.localPosition = new Vector3(0, 0.1f, -3.1f);
		orb.transform.localPosition = new Vector3(0, 0.1f, 0);
		orb.SetActive(true);
		areas[unitRef.level-1].SetActive(true);
		levelSpecificObjects[unitRef.level-1].SetActive(true);
		// For example, teleportRanges[0] = (5,3,2,0) gives a 5×3 grid with the highlight starting
		// in cell (2,0).
		teleportRange = new Vector2(teleportRanges[unitRef.level-1].x, teleportRanges[unitRef.level-1].y);
		highlightPosition = new Vector2(teleportRanges[unitRef.level-1].z, teleportRanges[unitRef.level-1].w);
	}
	public override void Update () {
		if (setup) {
	        // Placement keeps the game soft-paused for as long as setup is true, and the
	        // gamePaused check stops SoftPause from being called again on every frame.
	        if (!gameManager.gamePaused) gameManager.instance.SoftPause(true, true);
			if (Input.GetKeyDown(KeyCode.LeftArrow))	MoveOrb("left");
			if (Input.GetKeyDown(KeyCode.RightArrow))	MoveOrb("right");
			if (Input.GetKeyDown(KeyCode.UpArrow))		MoveOrb("up");
			if (Input.GetKeyDown(KeyCode.DownArrow))	MoveOrb("down");
			if (Input.GetKeyDown(KeyCode.S))		SetOrb();
		}
	}
	/// <summary>
	/// Moves the highlight and the orb together by 0.2 local units per cell, and highlightPosition
	/// tracks the cell index within [0, range-1]. With a width of 5 and a start at x=2, "right" is
	/// accepted twice, reaching x=4. Any other string does nothing.
	/// </summary>
	public virtual void MoveOrb (string dir) {
		switch (dir) {
		case "left" :
			if (highlightPosition.x > 0) {
				float hX = highlight.transform.localPosition.x; hX -= 0.2f;
				Vector3 hlP = highlight.transform.localPosition; hlP.x = hX;
				highlight.transform.localPosition = hlP;
				float oX = orb.transform.localPosition.x; oX -= 0.2f;
				Vector3 orbP = orb.transform.localPosition; orbP.x = oX;
				orb.transform.localPosition = orbP;
				highlightPosition.x -= 1;
			}
			break;
		case "right" :
			if (highlightPosition.x < teleportRange.x-1) {
				float hX = highlight.transform.localPosition.x; hX += 0.2f;
				Vector3 hlP = highlight.transform.localPosition; hlP.x = hX;
				highlight.transform.localPosition = hlP;
				float oX = orb.transform.localPosition.x; oX += 0.2f;
				Vector3 orbP = orb.transform.localPosition; orbP.x = oX;
				orb.transform.localPosition = orbP;
				highlightPosition.x += 1;
			}
			break;
		case "up" :
			if (highlightPosition.y < teleportRange.y-1) {
				float hY = highlight.transform.localPosition.y; hY += 0.2f;
				Vector3 hlP = highlight.transform.localPosition; hlP.y = hY;
				highlight.transform.localPosition = hlP;
				float oY = orb.transform.localPosition.y; oY += 0.2f;
				Vector3 orbP = orb.transform.localPosition; orbP.y = oY;
				orb.transform.localPosition = orbP;
				highlightPosition.y += 1;
			}
			break;
		case "down" :
			if (highlightPosition.y > 0) {
				float hY = highlight.transform.localPosition.y; hY -= 0.2f;
				Vector3 hlP = highlight.transform.localPosition; hlP.y = hY;
				highlight.transform.localPosition = hlP;
				float oY = orb.transform.localPosition.y; oY -= 0.2f;
				Vector3 orbP = orb.transform.localPosition; orbP.y = oY;
				orb.transform.localPosition = orbP;			
				highlightPosition.y -= 1;
			}
			break;
			
		}
	}
	/// <summary>
	/// Lifts both end points 0.1 in z, in world space. The VectorLine is only created once, so
	/// later calls reuse it with the updated tLinePoints.
	/// </summary>
	public virtual void SetLine () {
		tLinePoints[0] = transform.position; tLinePoints[1] = orb.transform.position;
		tLinePoints[0].z += 0.1f; tLinePoints[1].z += 0.1f;
		if (tLine == null) tLine = new VectorLine("tLine", tLinePoints, lineColor, null, 2f);   // the one line follows tLinePoints
		tLine.active = true;
		tLine.vectorObject.transform.parent = this.transform;
		tLine.Draw3DAuto();
	}
	public virtual void SetOrb () {
		// The test checks a 0.1-radius sphere at the highlight's x and y with z set to 0, against
		// layer 10 only. If it overlaps, setup stays true and the player can keep moving the orb.
		if (Physics.CheckSphere(new Vector3(highlight.transform.position.x,highlight.transform.position.y,0), 0.1f, 1 << 10)) {
			Debug.Log("orb is in a collider");
		} else {
			setup = false;
			destinationPosition = highlight.transform.position;
			highlight.SetActive(false);
			areas[unitRef.level-1].SetActive(false);
			gameManager.instance.SoftPause(false, true);
			SetLine ();
			unitRef.gameObject = gameObject;
			originalColor = gameObject.GetComponent<tk2dSprite>().color;
			// The guard keeps the health reset from indexing past the end of fullHealth for higher
			// levels.
			if (fullHealth.Length > unitRef.level-1)	health = fullHealth[unitRef.level-1];
			StartCoroutine (SetUnitType ());
			StartCoroutine (ColliderBugFix());
		}
	}
	public override void OnTriggerEnter (Collider col) {
        if (chargedUp && col.tag == "chicken")	StartCoroutine(Teleport(col.gameObject));
    }
   	/// <summary>
   	/// chargedUp is cleared first, so triggers fired while this coroutine and Recharge run are
   	/// ignored. The destination x and y are read again from the orb's current world position, and
   	/// the object keeps its own z.
   	/// </summary>
   	public virtual IEnumerator Teleport (GameObject obj) {
        chargedUp = false;
        destinationPosition.x = orb.transform.position.x;
        destinationPosition.y = orb.transform.position.y;
        teleportParticles.transform.localPosition = new Vector3(0, 0.1f, -1);
        teleportParticles.SetActive(true);
        foreach (tk2dSpriteAnimator anim in teleportParticles.GetComponentsInChildren<tk2dSpriteAnimator>())	anim.Play("teleportOut");
        // The object is parked at (1000,1000) while the exit particles play at the orb.
        Vector3 tempVec = obj.transform.position; tempVec.x = 1000;
        obj.transform.position = tempVec;
        tempVec = obj.transform.position; tempVec.y = 1000;
        obj.transform.position = tempVec;
        yield return new WaitForSeconds(0.2f);
        teleportParticles.transform.localPosition = orb.transform.localPosition;
        foreach (tk2dSpriteAnimator anim in teleportParticles.GetComponentsInChildren<tk2dSpriteAnimator>())	anim.Play("teleportOut");
       	yield return new WaitForSeconds(0.1f);
		// Velocity is zeroed before the object is moved, so it arrives at rest. The whole sequence
		// takes about 0.4 seconds before Recharge starts.
		obj.rigidbody.velocity = Vector3.zero;
        tempVec = obj.transform.position; tempVec.x = destinationPosition.x; obj.transform.position = tempVec;
        tempVec = obj.transform.position; tempVec.y = destinationPosition.y; obj.transform.position = tempVec;
       	yield return new WaitForSeconds(0.1f);
        teleportParticles.transform.localPosition = new Vector3(0, 0.1f, -1);
        teleportParticles.SetActive(false);
        StartCoroutine(Recharge());
    }
    public virtual IEnumerator Recharge () {
        chargedUp = false;
        bubbles.renderer.enabled = false;
        ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Stop();
        for( int i = 1; i <= 6; i++) {
            ((tk2dSprite)(gameObject.GetComponent(typeof(tk2dSprite)))).SetSprite("teleporter1"+"charging0"+i);
            // Six charging frames split the level's charge time evenly. A charge time of 3 seconds
            // gives 0.5 seconds per frame.
            yield return new WaitForSeconds(chargeTimes[unitRef.level-1] / 6);
        }
        chargedUp = true;
        bubbles.renderer.enabled = true;
        ((tk2dSpriteAnimator)gameObject.GetComponent(typeof(tk2dSpriteAnimator))).Play("teleporter1");
    }
    /// <summary>
    /// The stage is sent RemoveUnit for the old unitRef and then AddUnit for the new one. Because
    /// SetupTeleporter runs at the end, an upgrade sends the player back into placement mode.
    /// </summary>
    public override void UpgradeUnit (UnitRef program) {
        Debug.Log("I have to upgrade to a new program named "+program.type+program.level);
        stage.instance.SendMessage("RemoveUnit", unitRef);
        levelSpecificObjects[unitRef.level-1].SetActive(false);
        unitRef = program;
        health = fullHealth[unitRef.level-1];
        levelSpecificObjects[unitRef.level-1].SetActive(true);
        damageState = 0;
        stage.instance.SendMessage("AddUnit", unitRef);
        SetupTeleporter ();
    }
    public override void RevertToBaseLevel () {
    	stage.instance.SendMessage("RemoveUnit", unitRef);
        // This changes the level on the current unitRef object itself instead of replacing it.
        unitRef.level = 1;
        health = fullHealth[0];
        damageState = 0;
        // All level objects are switched off before index 0 is switched on, so only the base
        // level's objects stay visible.
        for (int i = 0; i < levelSpecificObjects.Length; i++)	levelSpecificObjects[i].SetActive(false);
        levelSpecificObjects[0].SetActive(true);
        stage.instance.SendMessage("AddUnit", unitRef);
    }
    public override void UnSpawn () {
        RevertToBaseLevel();
        stage.instance.SendMessage("RemoveUnit", unitRef);
        ((tk2dSprite)(gameObject.GetComponent(typeof(tk2dSprite)))).SetSprite(unitRef.type+""+unitRef.level);
        SmartPool.Despawn(gameObject);        
    }
}
