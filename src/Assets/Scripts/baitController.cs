using UnityEngine;

[System.Serializable]
public class baitController : MonoBehaviour {

	public AudioClip meatSound;
	
	public Vector3 vel;
	
	private bool falling = true;
	/// <summary>
	/// Starts at 100 and each raptor bite takes 20, so five bites empty it.
	/// </summary>
	private int amountEaten = 100;
	private int eatenState = 5;
	
	private tk2dSpriteAnimator anim;
	
	private SmartPool myObjectPool;	
	private GameObject raptor;
	private control raptorControl;
	
	public virtual void Start ()
	{
		//let's grab the player
		raptor = GameObject.Find("raptor");
		raptorControl = (control)raptor.GetComponent(typeof(control));
		myObjectPool = (SmartPool)GameObject.Find("SmartPools/baitPoolGO").GetComponent(typeof(SmartPool));
		//grab the animator
		anim = (tk2dSpriteAnimator)GetComponent(typeof(tk2dSpriteAnimator));
	}
	
	public virtual void OnEnable ()
	{
		//stop blinking whenever the bait is enabled again
		gameObject.SendMessage("StopBlinking");
	}
	
	public virtual int TakeBite (int amt)
	{
		//take a chunk out of the bait
		amountEaten -= amt;
		
		//animate the bait based on the state
		if(amountEaten > 80 && eatenState != 5){
			
			eatenState = 5;
			anim.Play("baitFull");
			audio.PlayOneShot(meatSound);
			
		}
		else if(amountEaten > 60 && eatenState != 4){
			
			eatenState = 4;
			anim.Play("bait4");
			audio.PlayOneShot(meatSound);
	
		}
		else if(amountEaten > 40 && eatenState != 3){
			
			eatenState = 3;
			anim.Play("bait3");
			
			audio.PlayOneShot(meatSound);
			
		}
		else if(amountEaten > 20 && eatenState != 2){
			
			eatenState = 2;
			anim.Play("bait2");
			
			audio.PlayOneShot(meatSound);
			
		}
		else if(amountEaten > 0 && eatenState != 1){
			
			eatenState = 1;
			anim.Play("bait1");
			
			audio.PlayOneShot(meatSound);
			
		}
		else{
			eatenState = 0;
			anim.Play("baitEmpty");
			audio.PlayOneShot(meatSound);
			// The bait only despawns once the empty animation finishes; this callback replaces any
			// earlier one.
			anim.AnimationCompleted = (animator, clip) => DespawnBait();

		}
		//return the state so we know what animation to play
		return eatenState;
	}
	
	public virtual void RaptorBite ()
	{
		//check to see if the bait isn't already eaten
		if(eatenState > 0){
			TakeBite(20);
			//make the raptor do it's swallow animation
			raptor.SendMessage("PlaySwallow");
			raptor.SendMessage("AteBait");
			//a little bit of jump juice for the bait.
			rigidbody.velocity = new Vector3(0, 1, 0);
			rigidbody.AddForce(new Vector3(50*raptorControl.myDir,50,0));
		}
	}
	
	public virtual void DespawnBait ()
	{
		// Reset before despawn so the pooled bait comes back full.
		eatenState = 5;
		amountEaten = 100;
		anim.Play("baitFull");

		SmartPool.Despawn(gameObject);
	}
	
	public virtual void FixedUpdate ()
	{
		Vector3 vel;
		//stops super fast falling velocities.
		if(rigidbody.velocity.y < -2.75f){
			vel = rigidbody.velocity;
			vel.y = -2.75f;
			rigidbody.velocity = vel;
		}
	}
	
	public virtual void Main ()
	{
	}
}
