/*
 * Drives one overlay renderer that acts as a global light, reachable through the static instance
 * set in Start. Its coroutines play siren flashing, a colour pulse, time-travel gradients, a green
 * flash and a fade to black. Most effects switch back to the additive material and write the
 * shader's "_TintColor". FadeToBlack instead swaps to the multiply material and sets the main
 * colour. The siren, pulse and time-travel effects call StopAllCoroutines on this component before
 * they start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class globalLight : MonoBehaviour
{
	public static globalLight instance;
	public Color sirenBlue;
	public Color sirenRed;
	public Color timeTravelStart;
	public Color timeTravelEnd;
	public Color greenFlash = new Color(0, 0.05f, 0, 1);
	
	public Material additiveMat;
	public Material multiplyMat;
	
	Color color;
	void Start ()
	{
		// Until this Start runs, instance is not yet assigned for other scripts.
		instance = this;
		
		renderer.enabled = true;
		color = Color.white;
		if(renderer.material != additiveMat)
			renderer.material = additiveMat;
		renderer.material.color = color;
	}
	
	public void SetColor(Color col)
	{
		if(renderer.material != additiveMat)
			renderer.material = additiveMat;
		
		color = col;
		renderer.material.SetColor("_TintColor", color);
	}
	
	public void MakeVisible(bool b)
	{
		renderer.enabled = b;
	}
	
	public IEnumerator FadeToBlack(float time)
	{
		Debug.Log("Fade to black");
		float t=0;
		// The additive effects swap the multiply material out again through their material check.
		renderer.material = multiplyMat;
		renderer.enabled = true;
		Color blackClear = new Color(0,0,0,0);
		while(t<1)
		{
			renderer.enabled = true;
			// Alpha goes from 0 toward 1 over `time` seconds. For example, time 2 at 60 fps adds
			// about 0.0083 to t per frame. The renderer is left on afterwards.
			color = Color.Lerp(blackClear, Color.black, t);
			renderer.material.color = color;
			t+= Time.deltaTime / time;
			yield return null;
		}
	}
	
	public IEnumerator SirenLights(float time)
	{
		StopAllCoroutines();
		if(renderer.material != additiveMat)
			renderer.material = additiveMat;
		
		float t = 0;
		renderer.enabled = true;
		
		while(t < time)
		{
			// Alternates red and blue every half second, and any colour other than red toggles to
			// red first. t counts in 0.5 steps, so time 3 gives six toggles before the renderer is
			// hidden.
			if(color == sirenRed)
				color = sirenBlue;
			else
				color = sirenRed;
			
			renderer.material.SetColor("_TintColor",color);
			
			t+=0.5f;
			yield return new WaitForSeconds(0.5f);
		}
		
		renderer.enabled = false;
	}
	
	public IEnumerator ColorFadeInOut(float time, Color fadeColor)
	{
		StopAllCoroutines();
		if(renderer.material != additiveMat)
			renderer.material = additiveMat;
		
		float t = 0;
		Color clearColor = fadeColor;
		clearColor.a=0;
		
		renderer.enabled = true;
	
		// The first half of t fades in and the second half fades out. Scaling by 2 maps each half
		// onto 0..1, so time 1 gives 0.5 s in and 0.5 s out.
		while(t<0.5f)
		{
			color = Color.Lerp(clearColor, fadeColor, t*2);
			renderer.material.SetColor("_TintColor",color);
			t+=Time.deltaTime / time;
			yield return null;
		}
		while(t<1)
		{
			color = Color.Lerp(fadeColor, clearColor, (t-0.5f)*2);
			renderer.material.SetColor("_TintColor",color);
			t+=Time.deltaTime / time;
			yield return null;
		}
		renderer.enabled = false;
	}
	
	public IEnumerator TimeTravelLights(float time, bool fadeIn)
	{
		StopAllCoroutines();
		if(renderer.material != additiveMat)
			renderer.material = additiveMat;
		
		float t=0;
		renderer.enabled = true;
		while(t<1)
		{
			renderer.enabled = true;
			// fadeIn only picks the gradient's direction between timeTravelStart and
			// timeTravelEnd.
			if(fadeIn)
				color = Color.Lerp(timeTravelStart, timeTravelEnd, t);
			else
				color = Color.Lerp(timeTravelEnd, timeTravelStart, t);
			renderer.material.SetColor("_TintColor",color);
			t+=Time.deltaTime / time;
			yield return null;
		}
		renderer.enabled = false;
	}

	public void ForceLightsOffFade()
	{
		renderer.enabled = false;
	}
	
	public IEnumerator GreenFlash()
	{
		if(renderer.material != additiveMat)
			renderer.material = additiveMat;
		float t = 0;
		
		renderer.enabled = true;
		renderer.material.SetColor("_TintColor",greenFlash);
		
		// Ten toggles 0.1 s apart start from enabled, so the first toggle hides it. That gives
		// five visible blinks over about a second.
		for(int i=0; i<10;i++)
		{
			renderer.enabled = !renderer.enabled;
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
		}
		// Resetting the tint to black makes the additive overlay add nothing until the next effect
		// sets a colour.
		renderer.material.SetColor("_TintColor",Color.black);
		renderer.enabled = false;
		
	}
}
