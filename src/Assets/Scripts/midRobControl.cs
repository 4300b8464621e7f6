/*
 * Plays a time-travel arrival effect whenever this object is enabled and a departure effect on
 * demand, and tracks whether a non-trigger collider tagged raptor is inside its trigger. Both
 * effects start the global light coroutine and the timeTravel object's sprite animation, and time
 * their show and hide steps with fixed waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class midRobControl : MonoBehaviour {

	public GameObject timeTravel;

    public bool raptorInTrigger;

    public void OnEnable() {
        StartCoroutine(TimeTravelIn(1.0f));
    }
	
	public IEnumerator TimeTravelIn(float delay) {
        renderer.enabled = false;
        yield return new WaitForSeconds(delay);
        StartCoroutine(globalLight.instance.TimeTravelLights(1.8f, true));

        // Only renderers that are enabled at this moment are hidden and recorded, so children that
        // were already hidden stay hidden when the list is restored.
        var activeChildren = new List<Renderer>();
        foreach (var r in this.gameObject.GetComponentsInChildren<Renderer>()) {
            if (r.enabled) {
                r.enabled = false;
                activeChildren.Add(r);
            }
        }

        yield return new WaitForSeconds(0.5f);
        timeTravel.renderer.enabled = true;
        (timeTravel.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Play();
        yield return new WaitForSeconds(0.5f);

        renderer.enabled = true;
        foreach (Renderer r in activeChildren) {
            r.enabled = true;
        }
        timeTravel.SetActive(false);
        // Keeps the coroutine running 0.8 s after everything is shown again; started from
        // OnEnable, the whole run lasts 1.0 + 0.5 + 0.5 + 0.8 = 2.8 s.
        yield return new WaitForSeconds(0.8f);
	}
	
	public IEnumerator TimeTravelOut() {
        timeTravel.SetActive(true);
        StartCoroutine(globalLight.instance.TimeTravelLights(1.8f, false));
        timeTravel.renderer.enabled = true;

        (timeTravel.GetComponent(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator).Play();
        yield return new WaitForSeconds(0.25f);
        control.instance.gameObject.SetActive(false);
        renderer.enabled = false;
        yield return new WaitForSeconds(0.25f);
        timeTravel.SetActive(false);
	}

    public void OnTriggerEnter(Collider col) {
        if (!col.isTrigger && col.tag == "raptor")
            raptorInTrigger = true;
    }

    public void OnTriggerExit(Collider col) {
        if (!col.isTrigger && col.tag == "raptor")
            raptorInTrigger = false;
    }
}
