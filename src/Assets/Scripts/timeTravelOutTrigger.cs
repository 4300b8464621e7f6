/*
 * Tells the robot whether something is inside this trigger. Any collider counts, and OnTriggerStay
 * repeats true on every physics step.
 */
using UnityEngine;

[System.Serializable]
public class timeTravelOutTrigger : MonoBehaviour {


public virtual void OnTriggerEnter ( Collider col  ){
		robControl.instance.SendMessage("RaptorHere", true);
	}
	
public virtual void OnTriggerExit ( Collider col  ){
		robControl.instance.SendMessage("RaptorHere", false);
		}

public virtual void OnTriggerStay ( Collider col  ){
		robControl.instance.SendMessage("RaptorHere", true);
}
}
