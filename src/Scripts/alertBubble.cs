/*
 * Shows a set of alert icons chosen by alert type, and keeps the bubble level with its target's
 * height. The bubble hides itself once the target is gone or inactive.
 */
using UnityEngine;

public class alertBubble : MonoBehaviour {

public tk2dSprite contents1;
public tk2dSprite contents2_1;
public tk2dSprite contents2_2;
public tk2dSprite contents3;
public Transform target;
public bool unitAlert;


/// <summary>
/// All four sprite slots are hidden first, so icons from an earlier alert don't linger. Barrier
/// damage uses the paired 2_1 and 2_2 slots, while barrier destroyed uses slot 1 with slot 3. A
/// type with no case leaves every slot hidden.
/// </summary>
public virtual void SetAlert (alertTypes type) {
		contents1.gameObject.SetActive(false);
		contents2_1.gameObject.SetActive(false);
		contents2_2.gameObject.SetActive(false);
		contents3.gameObject.SetActive(false);

	switch (type) {
		case alertTypes.chicken :
			contents1.gameObject.SetActive(true);
			contents1.SetSprite("alertIconChicken");
			break;
	
		case alertTypes.blocker :
			contents1.gameObject.SetActive(true);
			contents1.SetSprite("alertIconBlocker");
			break;
			
		case alertTypes.barrierDamage :
			contents2_1.gameObject.SetActive(true);
			contents2_2.gameObject.SetActive(true);
			contents2_1.SetSprite("alertIconBarrier");
			contents2_2.SetSprite("alertIconExclamation");
			break;
			
		case alertTypes.barrierDestroyed :
			contents1.gameObject.SetActive(true);
			contents3.gameObject.SetActive(true);
			contents1.SetSprite("alertIconBarrier");
			contents3.SetSprite("alertIconProblem");
			break;
			
	}
}

	
    public virtual void Update () {
	// Only y follows the target; x and z stay where the bubble was placed.
	if(target == null || !target.gameObject.activeSelf){gameObject.SetActive(false); return;}
	Vector3 tfPos = transform.position;
	tfPos.y = target.position.y;
	transform.position = tfPos;
	}
	
	
	public virtual void SetTarget(Transform trans) {
		target = trans;
	}
	
	public virtual void UnitAlertOn () {
		unitAlert = true;
	}
	
	public virtual void UnitAlertOff () {
		unitAlert = false;
	}

}
