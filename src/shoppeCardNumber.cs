using UnityEngine;
using System.Collections;

[System.Serializable]
public class shoppeCardNumber : MonoBehaviour {

	public tk2dSprite topFront;
	public tk2dSprite bottomFront;
	public tk2dSprite topBack;
	public tk2dSprite bottomBack;
	/// <summary>
	/// Digit currently shown, 0 to 9; GotoNum moves it by one per completed flip.
	/// </summary>
	public int currentNum;
	
	/// <summary>
	/// Pressing O flips to a random digit; the int overload of Random.Range excludes 9, so only 0
	/// to 8 come up.
	/// </summary>
	public virtual void Update () {
		if (Input.GetKeyDown(KeyCode.O))
			StartCoroutine(GotoNum((int)Mathf.Round(Random.Range(0,9))));
	}
	/// <summary>
	/// Out-of-range digits are logged and ignored; otherwise the card flips one digit per loop pass
	/// until it shows num.
	/// </summary>
	public virtual IEnumerator GotoNum(int num){
		if(num > 9 || num < 0){
			Debug.LogError("cannot write number "+num+" in Shoppe");
			yield break;
		}
		
		if(num == currentNum) yield break;
			
		// Counting down folds the bottom half away, revealing the new digit on bottomBack, then
		// unfolds a fresh top half from zero height.
		while(num < currentNum){
			bottomBack.SetSprite("card_"+(currentNum-1)+"_bot_01");
			
			yield return StartCoroutine(AnimateCard(bottomFront, 1));
			
			bottomFront.SetSprite("card_"+(currentNum-1)+"_bot_01");
			Vector3 bottomScale = bottomFront.scale;
			bottomScale.y = 1f;
			bottomFront.scale = bottomScale;
			Vector3 topScale = topFront.scale;
			topScale.y = 0f;
			topFront.scale = topScale;
			topFront.SetSprite("card_"+(currentNum-1)+"_top_01");
			
			yield return StartCoroutine(AnimateCard(topFront, 0));
			
			topBack.SetSprite("card_"+(currentNum-1)+"_top_01");
			currentNum--;
			
			if(currentNum < 0){
				currentNum = 0;
				yield break;
			}
		}
		
		// Counting up mirrors this: the top half folds first, then the bottom unfolds.
		while(num > currentNum){
			topBack.SetSprite("card_"+(currentNum+1)+"_top_01");
			
			yield return StartCoroutine(AnimateCard(topFront, 1));
			
			topFront.SetSprite("card_"+(currentNum+1)+"_top_01");
			Vector3 topScale = topFront.scale;
			topScale.y = 1f;
			topFront.scale = topScale;
			Vector3 bottomScale = bottomFront.scale;
			bottomScale.y = 0f;
			bottomFront.scale = bottomScale;
			bottomFront.SetSprite("card_"+(currentNum+1)+"_bot_01");
			
			yield return StartCoroutine(AnimateCard(bottomFront, 0));
			
			bottomBack.SetSprite("card_"+(currentNum+1)+"_bot_01");
			currentNum++;
			
			if(currentNum > 9){
				currentNum = 9;
				yield break;
			}
		}
	}
	/// <summary>
	/// A startScale of 0 grows y to 1; any other value shrinks it to 0.
	/// </summary>
	public virtual IEnumerator AnimateCard(tk2dSprite card, int startScale){
		float t = 0;
		float endScale = 0;
		if(startScale == 0)endScale = 1f;
		else endScale = 0;
		
		while(t < 1){
			Vector3 scale = card.scale;
			scale.y = Mathf.Lerp(startScale, endScale, t);
			card.scale = scale;
			// At 20 units per second, one half-flip takes about 0.05 seconds.
			t+=Time.deltaTime*20;
			
			yield return null;
		}
		// The last lerp step runs with t below 1, so this snaps y to endScale.
		Vector3 finalScale = card.scale;
		finalScale.y = endScale;
		card.scale = finalScale;
		yield break;
	}
}
