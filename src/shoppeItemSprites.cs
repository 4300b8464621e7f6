using UnityEngine;
using System.Collections;

[System.Serializable]
public class shoppeItemSprites : MonoBehaviour {

	public ShoppeItem item;
	public tk2dSpriteAnimator lightBrightWriting;
	public string writingOnAnimation;
	public string writingOffAnimation;
	public tk2dSprite[] allSprites;
	public tk2dSprite chalkWriting1;
	public tk2dSprite chalkWriting2;
	public Color blueColor;
	
	public virtual void OnEnable () {
		// Caches the sprites of active children at each enable, so both fades recolour all of them
		// together.
		allSprites = GetComponentsInChildren<tk2dSprite>();
		// Turns each "LB" marker in the description into a line break.
		item.description = item.description.Replace("LB","\n");
	}
	public virtual IEnumerator FadeBlueToWhite(){
		float t = 0;
		Color col = blueColor;
		// Renderers are switched on before fading in, because FadeWhiteToBlue switches them off
		// when it ends.
		foreach(tk2dSprite s in allSprites)s.renderer.enabled = true;
		while(t<1){
			col = Color.Lerp(blueColor,Color.white,t);
			foreach(tk2dSprite s in allSprites)s.color = col;
			// t grows by twice the frame time, so the fade lasts about half a second.
			t+=Time.deltaTime*2;
			yield return null;
		}
		// The loop stops with t just under 1, so the sprites are set to pure white afterwards.
		foreach(tk2dSprite s in allSprites)s.color = Color.white;
	}
	public virtual IEnumerator FadeWhiteToBlue(){
		float t = 0;
		Color col = Color.white;
		while(t<1){
			col = Color.Lerp(Color.white,blueColor,t);
			foreach(tk2dSprite s in allSprites)s.color = col;
			t+=Time.deltaTime*2;
			yield return null;
		}
		foreach(tk2dSprite s in allSprites)s.renderer.enabled = false;
	}
	public virtual void TurnOnLightBright(){
		lightBrightWriting.Play(writingOnAnimation);
	}
	public virtual void TurnOffLightBright(){
		lightBrightWriting.Play(writingOffAnimation);
	}
	public virtual void RemoveItem(){
		// The slot gets a fresh empty ShoppeItem instead of null.
		item = new ShoppeItem();
		chalkWriting1.gameObject.SetActive(false);
		chalkWriting2.gameObject.SetActive(false);
		lightBrightWriting.gameObject.SetActive(false);
	}
}
