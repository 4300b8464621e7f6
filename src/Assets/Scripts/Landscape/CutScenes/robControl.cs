/*
 * Runs a character through a timed session: it time-travels in and out with light and renderer
 * effects, and it gains or loses the static progress count once per second. Hits from "chicken"
 * triggers, or direct ChickenHit calls, go to DamageHealth. DamageHealth moves state between 1
 * (typing), 2 (swatting) and 3 (fallen), sets productivity, and assigns an animation-complete
 * callback that returns state to 1. Start must cache anim before GameStarted or the time-travel
 * coroutines use it. TakeABreak and BackToWork switch the typing animation off and on through
 * takingABreak, and Siren and TakeABreak share sirenUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class robControl : MonoBehaviour {
	
	/// <summary>
	/// Static, so other code can read it without the instance; it is reset to 0 by GameStarted and
	/// by GameOver.
	/// </summary>
	public static int progress=0;
	
	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one reachable here.
	/// </summary>
	public static robControl instance;
	
	tk2dSprite sprite;
	tk2dSpriteAnimator anim;
	
	public int state=1;
	
	public int fullHealth=25;
	public int health=25;
	
	public GameObject damage1;
	
	public AudioClip robAngry1;
	public AudioClip robHurt1;
	public AudioClip robHurt2;
	
	public GameObject raptorSensor;
	
	public GameObject timeTravel;
	
	public GameObject siren;
	public AudioClip sirenSound;
	
	public GameObject[] timeTravelInclude;
	
	public bool raptorHere;
	
	/// <summary>
	/// Added to progress each second: 1 while working, 0 while swatting and -2 while fallen, then
	/// restored from maxProductivity when the animation finishes.
	/// </summary>
	float productivity=1;
	float maxProductivity=1;
	
	/// <summary>
	/// Hits since the last reset; the third one makes the character fall.
	/// </summary>
	int recentHits=0;
	float mostRecentHitTime;
	bool playedD1=false;
	bool playedD2=false;
	bool takingABreak=false;
	
	bool sirenUp=false;
	
	public void Awake() {
		instance = this;
	}
	
public void Start () {
	anim = gameObject.GetComponent<tk2dSpriteAnimator>();
	sprite = gameObject.GetComponent<tk2dSprite>();
}

public void OnEnable () {
StartCoroutine(TimeTravelIn(1));
}

public IEnumerator TimeTravelIn(float delay) {
	List<Renderer> rends = new List<Renderer>();
	
	GetComponent<Renderer>().enabled = false;
	yield return new WaitForSeconds(delay);
	StartCoroutine(globalLight.instance.TimeTravelLights(1.8f, true));
	// Only renderers that are enabled are recorded, so ones that were already off stay off when
	// the list is restored. The root renderer was turned off above, so it is skipped here and
	// re-enabled on its own below.
	foreach (Renderer ren in gameObject.GetComponentsInChildren<Renderer>()){
			if (ren.enabled){
				ren.enabled = false;
				rends.Add(ren);
			}
		}
	if (timeTravelInclude.Length > 0){
		foreach (GameObject go in timeTravelInclude){
			go.SetActive(false);
		}
	}
	yield return new WaitForSeconds(0.5f);
	timeTravel.renderer.enabled = true;
	timeTravel.GetComponent<tk2dSpriteAnimator>().Play();
	yield return new WaitForSeconds(0.5f);
	GetComponent<Renderer>().enabled = true;
	foreach (Renderer ren in rends){
			ren.enabled = true;
		}
	if (timeTravelInclude.Length > 0){
		foreach (GameObject go in timeTravelInclude){
			go.SetActive(true);
		}
	}
	timeTravel.SetActive(false);
	yield return new WaitForSeconds(0.8f);
	anim.Play("robSitUp");

}

/// <summary>
/// Plays the effect in reverse and deactivates control.instance's object.
/// </summary>
public IEnumerator TimeTravelOut () {
	timeTravel.SetActive(true);
	
	StartCoroutine(globalLight.instance.TimeTravelLights(1.8f, false));
	
	timeTravel.renderer.enabled = true;
	timeTravel.GetComponent<tk2dSpriteAnimator>().Play();
	anim.Play("robSitDown");
	yield return new WaitForSeconds(0.25f);
	control.instance.gameObject.SetActive(false);
	GetComponent<Renderer>().enabled=false;
	foreach (Renderer ren in gameObject.GetComponentsInChildren<Renderer>()){
		// Skipping timeTravel keeps the effect visible while everything else is hidden.
		if (ren.enabled && ren.gameObject != timeTravel){
			ren.enabled = false;
		}
	}
	yield return new WaitForSeconds(0.25f);
	timeTravel.SetActive(false);
}

public void WaitForRaptorToLeave () {
	raptorSensor.SetActive(true);
}

public void RaptorHere (bool here) {
	raptorHere = here;
}

/// <summary>
/// Resets the session values, then loops once per second until GameFinished.
/// </summary>
public IEnumerator GameStarted () {
	bool playing = true;
	anim.Play("robSitDown");
	state = 1;
	health=fullHealth;
	progress=0;
	recentHits=0;
	playedD1=false;
	playedD2=false;
	damage1.SetActive(true);
	while(playing){
		yield return new WaitForSeconds(1);
		if (!gameManager.gamePaused){
			if (!takingABreak){
				if (state == 1){
					if (Random.value <= 0.6f) anim.Play("robType");
					else anim.Play("robLookUp");
				}
			}
			// Truncation keeps progress whole. For example, progress 10 while fallen becomes 8,
			// and it has no lower bound.
			progress = (int)(progress + productivity);
			// While the game is paused, neither progress nor this end check runs.
			if (gameManager.timer <= 0 && takeABreakController.instance.currentEnemies <= 0){
				playing = false;
				GameFinished();
				
			}
			
		}
	}
}

public void OnTriggerEnter (Collider other) {
	if(other.tag == "chicken" && !other.gameObject.GetComponent<BasicSnail>()){
		ChickenHit();	
	}
}

public void ChickenHit () {
	DamageHealth(1);
}

public IEnumerator TakeABreak () {
	anim.Play("robSitUp");
	musicManager.instance.SendMessage("ChangePitch", 1);
	takingABreak = true;
	if (siren.activeSelf){
		siren.animation.Play("sirenPopdown");
		sirenUp = false;
	} 
	yield return new WaitForSeconds(0.333f);
	siren.SetActive(false);
}

public void BackToWork () {
	anim.Play("robSitDown");
	takingABreak = false;
}

public void DamageHealth (int amt) {
	health -= amt;
	recentHits++;
	takeABreakController.instance.SendMessage("RobHit");
	mostRecentHitTime = Time.time;
	// Trace of hits in a row: the first hit in state 1 gives state 2 and a swat. A second hit
	// during the swat changes no state. A third hit before the reset gives state 3, takes 5 more
	// health (6 for that hit) and disables the collider until FallComplete.
	if (recentHits >= 3 && state != 3){
		state = 3;
		health -= 5;
		GetComponent<Collider>().enabled = false;
		anim.Play("robFall");
		audio.PlayOneShot(robAngry1, 1);
		productivity = -2;
		// The callback replaces any earlier one rather than adding to it.
		anim.AnimationCompleted = (animator, clip) => FallComplete();
	} else if (state == 1){
		state = 2;
		anim.Play("robSwat");
		productivity = 0;
		anim.AnimationCompleted = (animator, clip) => SwatComplete();
	}
	// With fullHealth 25 the thresholds are 16.5 and 8.25, so health 16 and health 8 trigger them.
	// The flags let each play once per game.
	if (health <= fullHealth*0.66f && !playedD1){	
		audio.PlayOneShot(robHurt1, 1);
		damage1.SendMessage("DoDamage1");
		playedD1 = true;
	} 
	if (health <= fullHealth*0.33f && !playedD2){	
		playedD2 = true;
		audio.PlayOneShot(robHurt2, 1);
		damage1.SendMessage("DoDamage2");
	} 
	
	if (health <= 0){
		damage1.SendMessage("DoDamage2");
		audio.PlayOneShot(robHurt2, 1);
		dialogueManager.instance.DialogueEvent("computerDestroyed");
		musicManager.instance.LoseMusic();
		gameManager.instance.StopTimer();
		
		
		gameManager.instance.gameParent.BroadcastMessage("RobIsDone", SendMessageOptions.DontRequireReceiver);
		// Raising health to 100 keeps the next hits from running this block again straight away.
		health = 100;
	}
}

public void GameFinished () {
	musicManager.instance.SendMessage("ChangePitch", 1);
	anim.Play("robSitUp");
	
	// Health and progress are reported before health is reset.
	Lumos.Event("Won Level" + gameManager.level + "with Health", health);
	Lumos.Event("Won Level" + gameManager.level + "with Score", progress);
	health = fullHealth;
	dialogueManager.instance.DialogueEvent("gameCompleted");
	musicManager.instance.SendMessage("RobFinishedMusic");
	gameManager.instance.gameParent.BroadcastMessage("RobIsDone", SendMessageOptions.DontRequireReceiver);
}

public void FallComplete () {
	GetComponent<Collider>().enabled = true;
	state = 1;
	anim.Play("robType");
	productivity = maxProductivity;
	recentHits=0;
	dialogueManager.instance.DialogueEvent("robBigDamage");
}

public void SwatComplete() {
	state = 1;
	anim.Play("robType");
	productivity = maxProductivity;
	StartCoroutine(ResetRecentHits());
	dialogueManager.instance.DialogueEvent("robDamage");
}

/// <summary>
/// Clears the count only if no hit landed in the last 4.9 seconds. For example, a hit at 10 s and a
/// swat ending at 10.5 s lead to a check at 15.5 s, which is past 14.9, so the count clears.
/// </summary>
public IEnumerator ResetRecentHits () {
	yield return new WaitForSeconds(5);
	if (Time.time >= mostRecentHitTime + 4.9f){
		recentHits = 0;
	}
}

public void GameOver () {
	state = 1;
		musicManager.instance.SendMessage("ChangePitch", 1);
	health = fullHealth;
	progress = 0;
	anim.Play("robSitUp");
	
}

public IEnumerator Siren () {
	// sirenUp stops a second siren from starting until TakeABreak clears it.
	if (!sirenUp){
		audio.PlayOneShot(sirenSound, 0.25f);
		sirenUp = true;
		yield return new WaitForSeconds(3);
		if (gameManager.level == 0) dialogueManager.instance.SendMessage("DialogueEvent", "level1WaveDialogue");
		yield return new WaitForSeconds(3.5f);
		StartCoroutine(globalLight.instance.SirenLights(2));
		cameraShake.instance.SendMessage("RumbleDuration", 3);
		siren.SetActive(true);
		siren.animation.Play("sirenPopup");
		yield return new WaitForSeconds(3);
		musicManager.instance.SendMessage("ChangePitch", 1.1f);
	}
}
}
