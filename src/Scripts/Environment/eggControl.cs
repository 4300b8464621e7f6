using UnityEngine;
using System.Collections;

public class eggControl : MonoBehaviour {
	
	//the chicken spawn classifier
	public SmartPool chickenPool;
	public string spawnName;
	
	//the egg classifier
	public SmartPool eggPool;
	
	//the various egg parts
	public GameObject wholeEgg;
	public GameObject eggPiece1;
	public GameObject eggPiece2;
	
	//for animating the cracking charge push
	public Vector3 breakForce;
	public Vector3 rotateForce;
	
	//for resetting positions/rotation after activation
	public Vector3 myPos;
	public Vector3 myPos1;
	public Vector3 myPos2;
	
	private bool on;
	
	//when the egg is no longer on screen, make sure its physics don't affect anything
	public void TurnOff(){
		on = false;
		rigidbody.isKinematic = false; //remove kinematic so when we set velocity we don't get warnings in the console
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.isKinematic = true; //then make kinematic again
		eggPiece1.rigidbody.velocity = Vector3.zero;
		eggPiece1.rigidbody.angularVelocity = Vector3.zero;
		eggPiece2.rigidbody.velocity = Vector3.zero;
		eggPiece2.rigidbody.angularVelocity = Vector3.zero;
	}
	
	//allows gravity, for when the egg has been released
	public void TurnOn(){
		on = true;
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
	}
	
	//when the egg has to crack
	public void Crack(){
		//become two eggs that bounce away
		wholeEgg.SetActive(false);
		eggPiece1.SetActive(true);
		eggPiece2.SetActive(true);
		
		rigidbody.isKinematic = true;
		
		on = false;
		
		//add the forces for our physics
		eggPiece1.rigidbody.AddForce(breakForce);
		eggPiece1.rigidbody.AddRelativeTorque(rotateForce);
		
		eggPiece2.rigidbody.AddForce(new Vector3(-breakForce.x, breakForce.y, 0));
		eggPiece2.rigidbody.AddRelativeTorque(rotateForce);
		
		//spawn a chicken
		GameObject currentChicken = SmartPool.Spawn(spawnName);
		takeABreakController.instance.EnemyAdded();
		currentChicken.transform.position = transform.position;
		Vector3 chickenPosition = currentChicken.transform.position;
		chickenPosition.y = currentChicken.transform.position.y + .1f;
		currentChicken.transform.position = chickenPosition;
		
		//get it moving a little bit to be less boring
		currentChicken.rigidbody.AddForce(Vector3.up*120);
	}
	
	//get the egg back to normal
	public void Reset(){
		//put the egg back
		transform.position = myPos;
		eggPiece1.transform.position = myPos1;
		eggPiece2.transform.position = myPos2;
		eggPiece1.rigidbody.velocity = Vector3.zero;
		eggPiece1.rigidbody.angularVelocity = Vector3.zero;
		eggPiece2.rigidbody.velocity = Vector3.zero;
		eggPiece2.rigidbody.angularVelocity = Vector3.zero;
		wholeEgg.SetActive(true);
		eggPiece1.SetActive(false);
		eggPiece2.SetActive(false);
		TurnOff();
		SmartPool.Despawn(gameObject);

	}
	
	//make the egg crack if it is active and it has collided with the floor
	public IEnumerator OnTriggerEnter(Collider other){
		if (other.tag == "level" || other.tag == "wall" || other.tag == "ground"){
			if (on){
				Crack();
				
				yield return new WaitForSeconds(2);
				
				Reset();
			}
		}
	}
}
