/*
 * Shows a single shared alert bubble over a unit when it is damaged or destroyed, reached through
 * the static instance that Awake sets.
 */
using UnityEngine;

[System.Serializable]
public class alertsManager : MonoBehaviour {

	public static alertsManager instance;
	public alertBubble bubble;

	public virtual void Awake () {
		// A later alertsManager's Awake replaces this one.
		instance = this;
	}

	public virtual void UnitDamaged (UnitRef unit) {
		ShowAlert(unit, alertTypes.barrierDamage);
	}

	public virtual void UnitDestroyed (UnitRef unit) {
		ShowAlert(unit, alertTypes.barrierDestroyed);
	}

	public virtual void ShowAlert (UnitRef unit, alertTypes type) {
		bubble.gameObject.SetActive(true);
		bubble.SetAlert(type);
		bubble.SetTarget(unit.gameObject.transform);
		bubble.UnitAlertOn();
	}
}
