/*
 * Ends a wave with a break. EndOfWave waits for the enemy count to reach zero, while CountDown
 * forces the break dialogue after failsafeTime seconds. EndABreak fast-forwards the game clock
 * until the spawn curve gives a positive rate, then restarts the timer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class takeABreakController : MonoBehaviour {

public static takeABreakController instance;
public int currentEnemies;
public float waveEndTime;
public float failsafeTime = 25f;
public bool robHit;

public virtual void Start (){
	instance = this;
}
public virtual IEnumerator EndOfWave (){
	waveEndTime = Time.time;
	StartCoroutine("CountDown");
	while (currentEnemies > 0)
	{
		yield return new WaitForSeconds(0.5f);
	}
	StopCoroutine("CountDown");
	EngageDialogue();
}

public virtual IEnumerator CountDown (){
	int ind = 0;
	while (true){
				// With waveEndTime 100 and failsafeTime 25, this fires on the first check after
				// 125.
				if (waveEndTime + failsafeTime < Time.time){
					EngageDialogue();
					StopCoroutine("EndOfWave");
					break;
				}
				ind++;
				// The loop stops after 31 checks about a second apart, so the failsafe only acts
				// if failsafeTime is under about 30 seconds.
				if(ind > 30)
				{
					yield break;
				}
				yield return new WaitForSeconds(1);	
		}
	}

public virtual void EngageDialogue (){
	Debug.Log ("should play take a break dialogue");
	robControl.instance.SendMessage("TakeABreak");

	// The dialogue line depends on whether RobHit was called since the last EndABreak.
	if (robHit) dialogueManager.instance.SendMessage("DialogueEvent", "takeABreak");
	else dialogueManager.instance.SendMessage("DialogueEvent", "takeAMeatBreak");

}

public virtual void EnemyDead (){
	currentEnemies --;
}

public virtual void EnemyAdded (){
	
	currentEnemies ++;
}

public virtual void RobHit (){
		robHit = true;
}

public virtual IEnumerator EndABreak(){
	robHit = false;
	robControl.instance.SendMessage("BackToWork");
	float gameSeconds = gameManager.secondsSinceStart / 60;
	while (baddieManagerScript.instance.rate <= 0)
	{
		// Each frame adds two seconds to the game clock until the curve gives a positive rate.
		gameManager.secondsSinceStart += 2;
		gameSeconds = gameManager.secondsSinceStart / 60;
		baddieManagerScript.instance.rate = baddieManagerScript.instance.rateCurve.Evaluate(gameSeconds);
		yield return null;
	}

	gameManager.instance.SendMessage("TimerActive", true);
	}
}
