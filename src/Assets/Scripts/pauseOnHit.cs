/*
 * Logs and pauses the editor whenever any collider enters this trigger.
 */
using UnityEngine;

[System.Serializable]
public class pauseOnHit : MonoBehaviour {

    public void OnTriggerEnter(){
        Debug.Log("somebody fell off the edge");
        Debug.Break();
    }
}
