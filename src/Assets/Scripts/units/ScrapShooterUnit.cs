using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class ScrapShooterUnit : BaseUnit
{
    public ScrapShooterUnit()
    {
        charge = ((float)(100));
        firingDistance = ((float)(3));
        damage = ((float)(0.1f));
        myDir = ((int)(1));
        firingDir = ((int)(1));
    }

	public override void OnEnable()
	{
	    StartCoroutine(CheckForEnemies());
	    base.OnEnable();
	}

    
    public virtual void ChargeUp(float amt)
    {
        Debug.Log("All charged up now");
        charge+=amt;
        audio.PlayOneShot(reloadSound, 0.5f);
        gameObject.BroadcastMessage("SetMeterPercent", charge, SendMessageOptions.DontRequireReceiver);
        if(charge>100)
        {
            charge=100;
            collider.enabled = (false);
        }
    }	
    
    private int myDir;
    public virtual IEnumerator CheckForEnemies()
    {
        while(((GameObject)gameObject).activeSelf)
        {
            if(!firing && charge>0)
            { 
                if (CheckRight())
        	    {	
        	        StartCoroutine(Fire(((int)(1))));
        	    }
        	    else if (CheckLeft())
        	        StartCoroutine(Fire(((int)(-1)))); 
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
    public virtual IEnumerator Fire(int dir)
    {
        firing = true;
        collider.enabled = (true);
        if (myDir!=dir)
        {
            myDir=dir;
            sprite.FlipX = !sprite.FlipX;
        }
        while(Physics.Raycast(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), Vector3.right*dir, out hitInfo, firingDistance, 512) && firing)
        {
            hitInfo.transform.SendMessage("DoDamage", damage);
            ((GameObject)SmartPool.Spawn("smokePuff")).transform.position = hitInfo.point + new Vector3(UnityEngine.Random.Range(((float)(0)), 0.1f), UnityEngine.Random.Range(-0.05f, 0.05f), -0.1f);
            charge-=2;
            ((GameObject)gameObject).BroadcastMessage(("SetMeterPercent"), (((float)(charge))), SendMessageOptions.DontRequireReceiver);
            audio.PlayOneShot(shootLvl1Sound, 0.5f);	        
            if (charge<=0)
            {
               firing = false;
            }
            yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
        }
        firing = false;
    }
    
    private RaycastHit hitInfo1;
    public virtual bool CheckRight()
    {
        bool retVal;
        if (Physics.Raycast(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), Vector3.right, out hitInfo1, firingDistance, 512)) 
     	{ 
     	   Debug.DrawRay(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), Vector3.right*((float)(firingDistance)), Color.red, ((float)(0.1f)));
     	   retVal = true;
        	
        } 
        else 
	    { 
	        Debug.DrawRay(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), Vector3.right*((float)(firingDistance)), Color.cyan, ((float)(0.1f)));
            retVal = false;
        }
        return retVal; 
    }
    
    private RaycastHit hitInfo2;
    public virtual bool CheckLeft()
    {
        bool retVal;
		if (Physics.Raycast(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), -Vector3.right, out hitInfo2, firingDistance, 512)) 
     	{ 
    		Debug.DrawRay(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), -Vector3.right*((float)(firingDistance)), Color.red, ((float)(0.1f)));
     	    retVal = true;
        } 
        else 
        { 
    		Debug.DrawRay(((GameObject)gameObject).transform.position + new Vector3(((float)(0)), ((float)(0.1f)), ((float)(0))), -Vector3.right*((float)(firingDistance)), Color.cyan, ((float)(0.1f)));
            retVal = false;
        }
        return retVal;
    }
    
    public virtual void RevertToBaseLevel()
    {
        ((stage)stage.instance).SendMessage("RemoveUnit", unitRef);
        unitRef.level = 1;
	    health = fullHealth[((int)(0))];
	    damageState = ((int)(0));
	    ((GameObject)gameObject).GetComponent<tk2dSprite>().SetSprite(RuntimeServices.op_Addition(unitRef.type.ToString(), ((int)(unitRef.level))));
	    ((stage)stage.instance).SendMessage("AddUnit", unitRef);
    }
    
    public override void UnSpawn()
    {
        charge = ((float)(100));
        gameObject.BroadcastMessage(("SetMeterPercent"), (((float)(charge))), SendMessageOptions.DontRequireReceiver);
        collider.enabled = (false);
        ((GameObject)(gameObject)).GetComponent<tk2dSprite>().color = originalColor;
	    if (manualUnspawn)
	    {
	        ((stage)stage.instance).SendMessage("RemoveUnit", unitRef);
            gameObject.SetActive(false);
	    }
	    else
	    {
	    
	        health = fullHealth[0];
	        damageState = 0;
	        ((stage)stage.instance).SendMessage("RemoveUnit", unitRef);
	        ((tk2dSprite)((GameObject)gameObject).GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(unitRef.type.ToString(), ((int)(unitRef.level))));

	        SmartPool.Despawn(gameObject);
	    }
    }
    
    private int firingDir;
    private bool firing;
    public float charge;
    public float firingDistance;
    public bool debugDraw;
    public float damage;
    public AudioClip shootLvl1Sound;
    public AudioClip reloadSound;
}
