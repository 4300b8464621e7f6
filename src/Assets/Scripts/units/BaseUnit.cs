/*
 * Base behaviour for a placed unit: it tracks health by level, switches to damaged sprites as
 * health falls, and registers with or removes itself from the stage through messages. On enable it
 * either hands its place to a unit spawned by the baddie manager, or it waits a frame, registers
 * its tile and snaps onto the 0.2 grid. If a crystal lies beneath it, the crystal is hidden and
 * the unit is powered up. Subclasses override the empty hooks, and can override UnSpawn to reset
 * their own state before the unit is pooled or hidden.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class BaseUnit : MonoBehaviour
{
    /// <summary>
    /// Health starts at 15 and fullHealth at five entries; OnEnable replaces health with the entry
    /// for the unit's level when that entry exists.
    /// </summary>
    public BaseUnit() { health = 15; fullHealth = new float[5]; }
    public virtual void Awake()
    {
        sprite = gameObject.GetComponent<tk2dSprite>();
    }

    public virtual void OnEnable()
    {
        // Ties the shared unit record to this object, so that stage and alert messages sent with
        // unitRef can reach it.
        unitRef.gameObject = gameObject;
        originalColor = gameObject.GetComponent<tk2dSprite>().color;
        // fullHealth is indexed by level minus one; the length check leaves health unchanged when
        // the level has no entry.
        if (fullHealth.Length > unitRef.level - 1)
            health = fullHealth[unitRef.level - 1];
        if (ReplaceWithPool == true)
            StartCoroutine(Replace());
        else
        {
        	StartCoroutine(SetUnitType());
        	StartCoroutine(ColliderBugFix());
        }
            
    }

	/// <summary>
	/// For the first frame after enabling, all child colliders and gravity are off, so physics does
	/// not act on the unit until the next frame turns them back on.
	/// </summary>
	public virtual IEnumerator ColliderBugFix()
	{
	    var cols = GetComponentsInChildren<Collider>();
	    gameObject.rigidbody.useGravity = (false);
	    for (int i = 0, colCount = cols.Length; i < colCount; ++i)
	        cols[i].enabled = (false);
	    yield return null;
	    
	    for (int i = 0, colCount = cols.Length; i < colCount; ++i)
	        cols[i].enabled = (true);
	    gameObject.rigidbody.useGravity = (true);

	}

    public virtual IEnumerator SetUnitType()
    {
        yield return null;
        // The tile lookup samples 0.1 above the pivot; the unit then registers with the stage
        // before its x is snapped.
        unitRef.tileID = tileInfo.GetTileID(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y+0.1f));
        stage.instance.SendMessage("AddUnit", unitRef);
        // Rounds positive x to the nearest multiple of 0.2: x = 0.45 leaves remainder 0.05 and
        // snaps down to 0.4, while x = 0.53 leaves 0.13 and becomes 0.4 + 0.2 = 0.6.
        if (gameObject.transform.position.x%0.2f<0.1f)	
        {
            Vector3 snappedPos = transform.position;
            snappedPos.x = transform.position.x - transform.position.x % 0.2f;
            transform.position = snappedPos;
        }
        else
        {
            Vector3 snappedPos = transform.position;
            snappedPos.x = transform.position.x - transform.position.x % 0.2f;
            transform.position = snappedPos;
            
            Vector3 shiftedPos = transform.position;
            shiftedPos.x = transform.position.x + 0.2f;
            transform.position = shiftedPos;
        }
        
        // CrystalCheck
        GameObject crystal =	CheckForCrystal();
        if(crystal!= null)
	    {
	        crystal.SetActive(false);
	        crystalPower = true;
	        gameObject.GetComponent<tk2dSprite>().color = crystalPowerColor;
	        // This array is indexed by the level itself, not by level minus one as fullHealth is.
	        crystalPowerObjects[unitRef.level].SetActive(true);
	    }
    }
    
    public virtual IEnumerator Replace()
    {
        // After 0.1 seconds the baddie manager spawns a unit named after this unit's type at the
        // same position, and this object is deactivated.
        yield return new WaitForSeconds(0.1f);
        baddieManagerScript.instance.SpawnSomething(unitRef.type.ToString(), gameObject.transform.position);
        gameObject.SetActive(false);
    }
    
    public virtual void Damage(float amt)
    {
        health-=amt;
        // Bands use this level's full health: at 15 full health, a value of 9 lies between 4.95
        // and 9.9 and gives state 1. Each hit inside a band replays its sound, sprite and
        // messages.
        if (health<=fullHealth[unitRef.level-1]*0.66f && health>=fullHealth[unitRef.level-1]*0.33f)
        {
            damageState = 1;
            audio.PlayOneShot(damage1Sound, 1f);
            gameObject.SendMessage("UnitDamaged", 1, SendMessageOptions.DontRequireReceiver);
            ((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(RuntimeServices.op_Addition(unitRef.type.ToString(), unitRef.level), "DMG1"));
            alertsManager.instance.SendMessage("UnitDamaged", unitRef);
        }
        else
            if (health<=fullHealth[unitRef.level-1]*0.33f && health>fullHealth[unitRef.level-1]*0)
            {
                damageState = 2;
                audio.PlayOneShot(damage1Sound, 1f);
                gameObject.SendMessage("UnitDamaged", 2, SendMessageOptions.DontRequireReceiver);
                ((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(RuntimeServices.op_Addition(unitRef.type.ToString(), unitRef.level), "DMG2"));
                alertsManager.instance.SendMessage("UnitDamaged", unitRef);
            }
            else
                if (health<=0)
                {
                    audio.PlayOneShot(damage1Sound, 1f);
                    gameObject.SendMessage("UnitDestroyed", 1, SendMessageOptions.DontRequireReceiver);
                    alertsManager.instance.SendMessage("UnitDestroyed", unitRef);
                    // At zero or below, UnSpawn decides whether the unit is only hidden or is
                    // reset and pooled.
                    UnSpawn();
                }
    }
    
    public virtual void ShowUpgradeHighlight()
    {
        upgradeHighlight.renderer.enabled = (true);
        // Adds the level to the type's enum value, so a level 1 unit shows the highlight sprite of
        // the next UnitType member followed by "upgrade".
        upgradeHighlight.SetSprite(RuntimeServices.op_Addition((UnitType)((int)unitRef.type + unitRef.level), "upgrade"));	
    }
    
    public virtual void HideUpgradeHighlight()
    {
        upgradeHighlight.renderer.enabled = false;
    }

    public virtual void UnSpawn()
    {
        gameObject.GetComponent<tk2dSprite>().color = originalColor;
	// With manualUnspawn set, the unit is removed from the stage and deactivated but keeps its
	// health, damage state and sprite.
	if (manualUnspawn)
	{
	    stage.instance.SendMessage("RemoveUnit", unitRef);
            gameObject.SetActive(false);
	}
	else
	{
	    // Pooled units go back to level 1 health and an undamaged state, and their sprite name is
	    // the type plus the current level.
	    health = fullHealth[0];
	    damageState = 0;
	    stage.instance.SendMessage("RemoveUnit", unitRef);
	    ((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(unitRef.type.ToString(), unitRef.level));
        
	    SmartPool.Despawn(gameObject);
	}
    }
    
    public virtual void UpgradeUnit(UnitRef program) 
    { 
        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("I have to upgrade to a new program named ", program.type), program.level)); 
    }

    public virtual void Update() { }
    public virtual void OnTriggerEnter(Collider other) { }
    public virtual void OnCollisionEnter(Collision collision) { }
    public virtual void OnCollisionExit(Collision collision) { }
    public virtual void RevertToBaseLevel() { }
    public virtual IEnumerator CrystalEnergyDischarge() { yield break; }
    public virtual void NewlySpawned() { }
    public virtual void GameStarted() { }
    public virtual IEnumerator SpringChicken(GameObject chick) { yield break; }
	
	public virtual GameObject CheckForCrystal()
	{
	    
		// Only colliders within 0.2 of the pivot are tested; the first one tagged "crystal" is
		// returned, and null means none.
		Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, 0.2f);
		foreach(Collider hitCollider in hitColliders)
		{
		    if(hitCollider.tag=="crystal")
		      {
		          Debug.Log("On a crystal");
		          return hitCollider.gameObject; // if we get anymore than 1 - interesting
		      }
		}
		return null;
	}

    /// <summary>
    /// Current hit points; Damage compares them against fullHealth for the current level.
    /// </summary>
    protected float health;
    public UnitRef unitRef;
    public bool ReplaceWithPool;
    public bool manualUnspawn;
    public AudioClip damage1Sound;
    public float[] fullHealth;
    public int damageState;
    public tk2dSprite upgradeHighlight;
    public Color crystalPowerColor;
    public GameObject[] levelSpecificObjects;
    /// <summary>
    /// Indexed by unit level when a crystal powers the unit up.
    /// </summary>
    public GameObject[] crystalPowerObjects;
    protected bool crystalPower;
    protected Color originalColor;
    protected tk2dSprite sprite;
}
