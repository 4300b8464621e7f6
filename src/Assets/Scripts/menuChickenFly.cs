/*
 * Keeps a menu chicken drifting across the screen. Fly runs at start and whenever the chicken
 * leaves a "levelBounds" trigger. It zeroes velocity, places the chicken at x -3 or 3 with a
 * random y, pushes it with a random force and flips it to face the push.
 */
using UnityEngine;

[System.Serializable]
public class menuChickenFly : MonoBehaviour
{
	void Start ()
	{
		Fly();
	}
	
	
	public void Fly()
	{
		rigidbody.velocity = Vector3.zero;
		float y = Random.Range(-1.5f, 1.5f);
		transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
		
		// Integer Range excludes the max, so x runs from -50 to 49. A negative x gives scale 1,
		// otherwise -1.
		int x = Random.Range(-50, 50);
		rigidbody.AddForce(x, Random.Range(-50,50), 0);
		
		if(Random.value <= 0.5f)
			transform.localPosition = new Vector3(-3, transform.localPosition.y, transform.localPosition.z);
		else
			transform.localPosition = new Vector3(3, transform.localPosition.y, transform.localPosition.z);
		
		if(x < 0)
			transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
		else
			transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
		
	}
	
	public void OnTriggerExit(Collider col)
	{
		if(col.tag=="levelBounds")
			Fly();
	}
}
