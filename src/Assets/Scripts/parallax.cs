/*
 * Shifts this object by a fraction of the camera's movement each frame, so layers with different
 * parallaxAmount values drift at different speeds. LateUpdate stores the camera position after all
 * Update calls, and the next Update measures the delta against it. Movement begins only after a
 * half-second delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class parallax : MonoBehaviour {

	public float parallaxAmount;
	bool startParallax;
	Vector3 lastCameraPos;
	Vector3 camTravelDistance;
    GameObject cam;
    Vector3 positionDifference;
    public parallax() {
        // Default used when no inspector value overrides it.
        parallaxAmount = 0.2f;
    }


	public void Start () {
        startParallax = false;
        cam = GameObject.FindGameObjectWithTag("MainCamera");
		// Camera motion during the first half second is ignored, because only later deltas are
		// applied.
		StartCoroutine(StartParallaxDelay ());

	}
	
	// Update is called once per frame
	public void Update () {
		if (startParallax) {
			camTravelDistance = new Vector3 (cam.transform.position.x - lastCameraPos.x, 
			                               cam.transform.position.y - lastCameraPos.y, 
			                               0f);
            

			// Example: the camera moves 2 units right with parallaxAmount 0.2, so this object
			// moves 0.4 right; the y axis is handled the same way.
			transform.position = new Vector3 (transform.position.x + camTravelDistance.x * parallaxAmount, transform.position.y, transform.position.z);
			transform.position = new Vector3 (transform.position.x, transform.position.y + camTravelDistance.y * parallaxAmount, transform.position.z);
		}
	}
	/// <summary>
	/// Reading the camera here, after it has moved for the frame, keeps each delta to exactly one
	/// frame of camera travel.
	/// </summary>
	public void LateUpdate () {
		lastCameraPos = cam.transform.position;
	}

	public IEnumerator StartParallaxDelay() {
		yield return new WaitForSeconds(0.5f);
		startParallax = true;
	}


}
