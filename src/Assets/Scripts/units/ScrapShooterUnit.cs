/*
 * Shooter unit that scans its row for targets in both directions and fires repeatedly while a
 * target stays in line, spending charge on each shot. A polling coroutine started on enable checks
 * right first, then left, every 0.1 seconds. It starts a Fire coroutine, which keeps shooting
 * until the ray misses or the charge runs out. The firing flag they share keeps a second Fire from
 * starting. ChargeUp refills the charge, and UnSpawn resets it to full before the base despawn
 * steps run.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class ScrapShooterUnit : BaseUnit
{
    public ScrapShooterUnit()
    {
        charge = 100;
        firingDistance = 3;
        damage = 0.1f;
        myDir = 1;
        firingDir = 1;
    }

	public override void OnEnable()
	{
	    // Starts the enemy scan before the base enable logic, so the scan runs even on a unit that
	    // Replace will deactivate.
	    StartCoroutine(CheckForEnemies());
	    base.OnEnable();
	}

    
    public virtual void ChargeUp(float amt)
    {
        Debug.Log("All charged up now");
        charge+=amt;
        audio.PlayOneShot(reloadSound, 0.5f);
        // The meter message reaches child objects as well.
        gameObject.BroadcastMessage("SetMeterPercent", charge, SendMessageOptions.DontRequireReceiver);
        // Charge is clamped only once it exceeds 100: 96 plus 10 becomes 106, then 100, and the
        // collider that firing enabled is turned off again.
        if(charge>100)
        {
            charge=100;
            collider.enabled = (false);
        }
    }	
    
    /// <summary>
    /// Facing direction that the sprite currently shows; it starts at 1 (right) and is compared
    /// against each Fire direction.
    /// </summary>
    private int myDir;
    public virtual IEnumerator CheckForEnemies()
    {
        while(gameObject.activeSelf)
        {
            if(!firing && charge>0)
            { 
                // Right is tested before left, so a target on each side makes the unit fire right.
                if (CheckRight())
        	    {	
        	        StartCoroutine(Fire(1));
        	    }
        	    else if (CheckLeft())
        	        StartCoroutine(Fire(-1)); 
        	    else
        	      firing = false;
            }
            else if (charge<=0)
            {
               firing = false;
            }
            yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
        }
    }
    
    private RaycastHit hitInfo;
    /// <summary>
    /// Both raycasts use the same height offset, range and layer mask 512 as the checks, so Fire
    /// continues only while a target remains in line.
    /// </summary>
    public virtual IEnumerator Fire(int dir)
    {
        firing = true;
        collider.enabled = (true);
        if (myDir!=dir)
        {
            myDir=dir;
            // Toggles the flip only when the direction changes, which keeps the sprite facing the
            // target side.
            sprite.FlipX = !sprite.FlipX;
        }
        while(Physics.Raycast(gameObject.transform.position + new Vector3(0, 0.1f, 0), Vector3.right*dir, out hitInfo, firingDistance, 512) && firing)
        {
            hitInfo.transform.SendMessage("DoDamage", damage);
            // The smoke puff is placed at the hit point with a small random x and y jitter, and is
            // pulled 0.1 toward the camera on z.
            SmartPool.Spawn("smokePuff").transform.position = hitInfo.point + new Vector3(UnityEngine.Random.Range(0f, 0.1f), UnityEngine.Random.Range(-0.05f, 0.05f), -0.1f);
            // Each shot costs 2 charge, so a full charge of 100 allows 50 shots.
            charge-=2;
            gameObject.BroadcastMessage("SetMeterPercent", charge, SendMessageOptions.DontRequireReceiver);
            audio.PlayOneShot(shootLvl1Sound, 0.5f);	        
            // Clearing firing ends the loop on its next test even if the target is still in line.
            if (charge<=0)
            {
               firing = false;
            }
            yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
        }
        firing = false;
    }
    
    private RaycastHit rightHitInfo;
    public virtual bool CheckRight()
    {
        bool retVal;
        // Casts from 0.1 above the pivot over firingDistance; the debug ray turns red on a hit and
        // cyan on a miss, and stays for 0.1 seconds.
        if (Physics.Raycast(gameObject.transform.position + new Vector3(0, 0.1f, 0), Vector3.right, out rightHitInfo, firingDistance, 512)) 
     	{ 
     	   Debug.DrawRay(gameObject.transform.position + new Vector3(0, 0.1f, 0), Vector3.right*firingDistance, Color.red, 0.1f);
     	   retVal = true;
        	
        } 
        else 
	    { 
	        Debug.DrawRay(gameObject.transform.position + new Vector3(0, 0.1f, 0), Vector3.right*firingDistance, Color.cyan, 0.1f);
            retVal = false;
        }
        return retVal; 
    }
    
    private RaycastHit leftHitInfo;
    public virtual bool CheckLeft()
    {
        bool retVal;
		if (Physics.Raycast(gameObject.transform.position + new Vector3(0, 0.1f, 0), -Vector3.right, out leftHitInfo, firingDistance, 512)) 
     	{ 
    		Debug.DrawRay(gameObject.transform.position + new Vector3(0, 0.1f, 0), -Vector3.right*firingDistance, Color.red, 0.1f);
     	    retVal = true;
        } 
        else 
        { 
    		Debug.DrawRay(gameObject.transform.position + new Vector3(0, 0.1f, 0), -Vector3.right*firingDistance, Color.cyan, 0.1f);
            retVal = false;
        }
        return retVal;
    }
    
    public virtual void RevertToBaseLevel()
    {
        // The unit is removed from the stage before its level drops to 1 and is added again
        // afterwards, so the stage records it at level 1.
        stage.instance.SendMessage("RemoveUnit", unitRef);
        unitRef.level = 1;
	    health = fullHealth[0];
	    damageState = 0;
	    gameObject.GetComponent<tk2dSprite>().SetSprite(RuntimeServices.op_Addition(unitRef.type.ToString(), unitRef.level));
	    stage.instance.SendMessage("AddUnit", unitRef);
    }
    
    public override void UnSpawn()
    {
        // Refills the charge and turns the collider off before the same hide-or-pool choice the
        // base unit makes.
        charge = 100;
        gameObject.BroadcastMessage("SetMeterPercent", charge, SendMessageOptions.DontRequireReceiver);
        collider.enabled = (false);
        gameObject.GetComponent<tk2dSprite>().color = originalColor;
	    if (manualUnspawn)
	    {
	        stage.instance.SendMessage("RemoveUnit", unitRef);
            gameObject.SetActive(false);
	    }
	    else
	    {
	    
	        health = fullHealth[0];
	        damageState = 0;
	        stage.instance.SendMessage("RemoveUnit", unitRef);
	        ((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(unitRef.type.ToString(), unitRef.level));

	        SmartPool.Despawn(gameObject);
	    }
    }
    
    private int firingDir;
    /// <summary>
    /// Shared between the scan and Fire: it is true while a Fire loop runs, and it blocks new
    /// shots.
    /// </summary>
    private bool firing;
    public float charge;
    public float firingDistance;
    public bool debugDraw;
    public float damage;
    public AudioClip shootLvl1Sound;
    public AudioClip reloadSound;
}
