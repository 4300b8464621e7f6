/*
 * Spins a cutscene light bar and pulses its size, with each instance randomized at start.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneLightbarRotate : MonoBehaviour {
	public float speed = 90;
	public bool setScale =true;
	
	Vector3 originalScale;
	
	
	public virtual void Start () {
  	// Integer Random.Range gives -45 to 44, so the default 90 becomes 45 to 134 degrees per
  	// second.
  	speed+=Random.Range(-45,45);
  	if(setScale==true) {
			var s= Random.Range(.25f,1.5f);
			var startScale = transform.localScale;
			startScale.y = s;
			transform.localScale = startScale;
  	}
		// Captured after the random height, so the pulse adds 0 to 1 on top of it.
		originalScale = transform.localScale;
	}
	
	public virtual void Update () {
		var angles = transform.localEulerAngles;
		angles.z-=speed * Time.deltaTime;
		transform.localEulerAngles = angles;
		var scale = transform.localScale;
		scale.x = originalScale.x+ (Mathf.Sin(Time.time)*.5f+.5f);
		scale.y = originalScale.y+ (Mathf.Sin(Time.time)*.5f+.5f);
		transform.localScale = scale;
	}
}
