/*
 * Barrier unit. It handles level changes, pooling, and a crystal charge that takes the place of
 * one hit. Every level change removes the unit from stage, updates unitRef, its sprite, health and
 * level objects, then adds it again. If the crystal is charged, a hit is spent on a discharge that
 * shocks nearby chickens. The charge then refills over crystalRechargeTime and damage goes through
 * until it does.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class BarrierUnit : BaseUnit	
{
	public float crystalRechargeTime = 5;
	private float crystalEnergyLevel = 1;

	public override void RevertToBaseLevel(){
		stage.instance.SendMessage("RemoveUnit",unitRef);
		unitRef.level =1;
		health = fullHealth[0];
		damageState =0;
		var sprite = gameObject.GetComponent<tk2dSprite>();
		
		sprite.SetSprite(unitRef.type +unitRef.level.ToString());
		// Turns off every level object, then turns on index 0 only, which is the level-1 object.
		for(var j=0;j<levelSpecificObjects.Length;j++) {
			levelSpecificObjects[j].SetActive(false);
		}
		levelSpecificObjects[0].SetActive(true);
		stage.instance.SendMessage("AddUnit",unitRef);
	}
	
	public override void UpgradeUnit(UnitRef program){
		Debug.Log("I have to upgrade to a new program named "+program.type + program.level);
		stage.instance.SendMessage("RemoveUnit",unitRef);
		// Uses the old level to hide its object before unitRef is replaced.
		levelSpecificObjects[unitRef.level-1].SetActive(false);
		unitRef = program;
		
		var sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.SetSprite(unitRef.type +unitRef.level.ToString());
		health = fullHealth[unitRef.level-1];
		levelSpecificObjects[unitRef.level-1].SetActive(true);
		damageState =0;
		stage.instance.SendMessage("AddUnit",unitRef);
	}
	
	public override void UnSpawn() {
		if(manualUnspawn) {
		stage.instance.SendMessage("RemoveUnit",unitRef);
			gameObject.SetActive(false);
		} else {
			// RevertToBaseLevel adds the unit back to stage, so it is removed again here before
			// the object goes back to the pool.
			RevertToBaseLevel();
			stage.instance.SendMessage("RemoveUnit",unitRef);
			var sprite = gameObject.GetComponent<tk2dSprite>();
			sprite.SetSprite(unitRef.type +unitRef.level.ToString());
			SmartPool.Despawn(gameObject);
		}
	}
	
	public override void Damage(float amt) {
		// The crystal takes the whole hit only when fully charged (level 1). During recharge,
		// damage goes to BaseUnit.
		if(crystalPower == true && crystalEnergyLevel==1) {
			StartCoroutine(CrystalEnergyDischarge());
		} else {
			base.Damage(amt);
		}
	}
	
	public override IEnumerator CrystalEnergyDischarge() {
		// Cleared at once so hits during the delay and recharge do damage.
		crystalEnergyLevel = 0;
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(.5f));
		// Layer mask 512 with radius .6. Only colliders tagged "chicken" are sent Shock.
		var closeChickens = Physics.OverlapSphere(transform.position,.6f,512);
		foreach (var chicken in closeChickens) {if(chicken.tag=="chicken"){chicken.SendMessage("Shock",SendMessageOptions.DontRequireReceiver);}}
		var sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.color = originalColor;
		crystalPowerObjects[unitRef.level].GetComponent<tk2dSpriteAnimator>().Stop();
		crystalPowerObjects[unitRef.level].SetActive(false);
		float t =0;
		var step = 0;
		while(t<crystalRechargeTime) {
			// Maps elapsed time to recharge frames 1 to 5. For example, with T=5 and t=2.3,
			// ceil(2.3)=3 gives "barrier1CrystalRecharge03". At t=0 the step is 0, so the object
			// stays hidden.
			step = (int)Mathf.Ceil(t*5/crystalRechargeTime);
			if(step>0) {
				crystalPowerObjects[unitRef.level].SetActive(true);
				crystalPowerObjects[unitRef.level].GetComponent<tk2dSprite>().SetSprite("barrier1CrystalRecharge0"+step);
			}
			t+=Time.deltaTime;
			yield return StartCoroutine(Wait.OnUnpaused());
		}
		crystalEnergyLevel= 1;
		sprite.color = crystalPowerColor;
		crystalPowerObjects[unitRef.level].GetComponent<tk2dSpriteAnimator>().Play();
	}
}
