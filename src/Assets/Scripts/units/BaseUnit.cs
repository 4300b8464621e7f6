using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class BaseUnit : MonoBehaviour
{
    public BaseUnit() { health = ((int)(15)); fullHealth = new float[5]; }
    public virtual void Awake()
    {
        sprite = ((GameObject)gameObject).GetComponent<tk2dSprite>();
    }

    public virtual void OnEnable()
    {
        unitRef.gameObject = (((GameObject)(gameObject)));
        originalColor = (((GameObject)(((GameObject)gameObject))).GetComponent<tk2dSprite>().color);
        if (fullHealth.Length > ((int)(unitRef.level)) - 1)
            health = ((float)(fullHealth[((int)(((int)(unitRef.level)) - 1))]));
        if (ReplaceWithPool == true)
            StartCoroutine(Replace());
        else
        {
        	StartCoroutine(SetUnitType());
        	StartCoroutine(ColliderBugFix());
        }
            
    }

	public virtual IEnumerator ColliderBugFix()
	{
	    var cols = (Collider[])GetComponentsInChildren<Collider>();
	    ((GameObject)gameObject).rigidbody.useGravity = (false);
	    for (int i = 0, cols_trcheck = cols.Length; i < cols_trcheck; ++i)
	        cols[i].enabled = (false);
	    yield return null;
	    
	    for (int i_1 = 0, cols_trcheck_3 = cols.Length; i_1 < cols_trcheck_3; ++i_1)
	        cols[i_1].enabled = (true);
	    ((GameObject)gameObject).rigidbody.useGravity = (true);

	}

    public virtual IEnumerator SetUnitType()
    {
        yield return null;
        unitRef.tileID = tileInfo.GetTileID(new Vector2(((GameObject)gameObject).transform.position.x, ((GameObject)gameObject).transform.position.y+0.1f));
        ((stage)stage.instance).SendMessage("AddUnit", unitRef);
        if (((GameObject)gameObject).transform.position.x%0.2f<0.1f)	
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
	        crystalPowerObjects[unitRef.level].SetActive(true);
	    }
    }
    
    public virtual IEnumerator Replace()
    {
        yield return new WaitForSeconds(0.1f);
        baddieManagerScript.instance.SpawnSomething(unitRef.type.ToString(), ((GameObject)gameObject).transform.position);
        ((GameObject)gameObject).SetActive(false);
    }
    
    public virtual void Damage(float amt)
    {
        health-=amt;
        if (health<=fullHealth[((int)(unitRef.level))-1]*0.66f && health>=fullHealth[((int)(unitRef.level))-1]*0.33f)
        {
            damageState = 1;
            audio.PlayOneShot(damage1Sound, ((float)(1)));
            ((GameObject)gameObject).SendMessage("UnitDamaged", ((int)(1)), SendMessageOptions.DontRequireReceiver);
            ((tk2dSprite)((GameObject)gameObject).GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(RuntimeServices.op_Addition(unitRef.type.ToString(), ((int)(unitRef.level))), "DMG1"));
            ((alertsManager)alertsManager.instance).SendMessage("UnitDamaged", unitRef);
        }
        else
            if (health<=fullHealth[((int)(unitRef.level))-1]*0.33f && health>fullHealth[((int)(unitRef.level))-1]*0)
            {
                damageState = 2;
                audio.PlayOneShot(damage1Sound, ((float)(1)));
                ((GameObject)gameObject).SendMessage("UnitDamaged", ((int)(2)), SendMessageOptions.DontRequireReceiver);
                ((tk2dSprite)((GameObject)gameObject).GetComponent(typeof(tk2dSprite))).SetSprite(RuntimeServices.op_Addition(RuntimeServices.op_Addition(unitRef.type.ToString(), ((int)(unitRef.level))), "DMG2"));
                ((alertsManager)alertsManager.instance).SendMessage("UnitDamaged", unitRef);
            }
            else
                if (health<=0)
                {
                    audio.PlayOneShot(damage1Sound, ((float)(1)));
                    ((GameObject)gameObject).SendMessage("UnitDestroyed", ((int)(1)), SendMessageOptions.DontRequireReceiver);
                    ((alertsManager)alertsManager.instance).SendMessage("UnitDestroyed", unitRef);
                    UnSpawn();
                }
    }
    
    public virtual void ShowUpgradeHighlight()
    {
        upgradeHighlight.renderer.enabled = (true);
        ((tk2dSprite)upgradeHighlight).SetSprite(RuntimeServices.op_Addition(((UnitType)(((int)(unitRef.type))+ ((int)(unitRef.level)))), "upgrade"));	
    }
    
    public virtual void HideUpgradeHighlight()
    {
        upgradeHighlight.renderer.enabled = false;
    }

    public virtual void UnSpawn()
    {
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
	    
		Collider[] hitColliders = Physics.OverlapSphere(((GameObject)gameObject).transform.position, 0.2f);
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
    public GameObject[] crystalPowerObjects;
    protected bool crystalPower;
    protected Color originalColor;
    protected tk2dSprite sprite;
}
