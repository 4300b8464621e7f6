/*
 * Runs the level-select grid. OnEnable dims buttons above the saved highest unlocked level. Arrow
 * keys move selectedLevel within the unlocked range and restart MoveHighlight to glide the
 * highlight there. S or Return plays this object's animation. CloseWindow stores the choice in
 * saveDataManager and gameManager, sends PlayGame to titlescreenController and deactivates the
 * window.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class levelSelectManager : MonoBehaviour
{
	public GameObject highlight;
	public GameObject [] levelButtons;
	private int highestLevel;
	public GameObject lightPlane;
	public Color lightColorFinal;
	public int selectedLevel;
	
	void OnEnable()
	{
		highestLevel = saveDataManager.highestLevel;
		for(int i=0; i<levelButtons.Length;i++)
		{
			// Indices 0 through highestLevel count as unlocked. For example, highestLevel 2 lights
			// buttons 0, 1 and 2 and dims the rest to 20% alpha.
			if(i<= highestLevel)
			{
				levelButtons[i].GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
				levelButtons[i].GetComponentInChildren<TextMesh>().color = new Color(1,1,1,1);
			}
			else
			{
				levelButtons[i].GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
				levelButtons[i].GetComponentInChildren<TextMesh>().color = new Color(1,1,1,0.2f);
			}
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			// Left and right wrap within the unlocked range. With highestLevel 4, right from 4
			// goes to 0 and left from 0 goes to 4.
			selectedLevel ++;
			
			if(selectedLevel > highestLevel)
				selectedLevel = 0;
			
			// The string form is needed because StopCoroutine by name only stops coroutines
			// started by name. It ends a glide in progress so the new one starts from the
			// highlight's current spot.
			StopCoroutine("MoveHighlight");
			StartCoroutine("MoveHighlight");
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			selectedLevel --;
			if(selectedLevel <0 )
				selectedLevel = highestLevel;
			StopCoroutine("MoveHighlight");
			StartCoroutine("MoveHighlight");
		}
		
		
		// Up moves back one row of three (5 to 2) and stays put on the top row (1 goes to -2, then
		// back to 1). Level 6 jumps to 4.
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			if(selectedLevel == 6)
				selectedLevel = 4;
			else
			{
				selectedLevel -= 3;
				if(selectedLevel < 0)
					selectedLevel += 3;
			}
			
			StopCoroutine("MoveHighlight");
			StartCoroutine("MoveHighlight");
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			// Down moves forward one row, or goes to 6 from 3, 4 or 5 once 6 is unlocked. A step
			// past highestLevel is undone, so 2 goes to 5 only if highestLevel is at least 5.
			if(selectedLevel == 6)
				selectedLevel = 6;
			else if((selectedLevel == 4 || selectedLevel == 5 || selectedLevel == 3) && highestLevel >= 6)
				selectedLevel = 6;
			else
			{
				selectedLevel += 3;
				if(selectedLevel > levelButtons.Length)
					if(highestLevel == levelButtons.Length)
						selectedLevel = levelButtons.Length;
					else
						selectedLevel -=3;
				else if(selectedLevel > highestLevel)
					selectedLevel -=3;
				
			}
			
			StopCoroutine("MoveHighlight");
			StartCoroutine("MoveHighlight");
		}
		
		if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Return))
			InitiateGlitch();
	}
	
	public IEnumerator MoveHighlight()
	{
		float t =0;
		Vector3 newPos = levelButtons[selectedLevel].transform.position;
		newPos.z = highlight.transform.position.z;
		Vector3 oldPos = highlight.transform.position;
		// Lerp clamps t at 1 and returns newPos, which ends the loop. t rises by 10 per second, so
		// a glide takes about 0.1 s.
		while(highlight.transform.position!=newPos)
		{
			highlight.transform.position = Vector3.Lerp(oldPos, newPos, t);
			t+=Time.deltaTime*10;
			yield return null;
		}
		Debug.Log("MoveHighlightDone");
	}
	
	public void InitiateGlitch()
	{
		animation.Play();
	}
	
	public IEnumerator LightFlare()
	{
		float t =0;
		Color lightColor;
		lightPlane.renderer.enabled = true;
		while(t<1)
		{
			// Brightens the light plane's tint from black to lightColorFinal in about 0.25 s and
			// leaves it on. CloseWindow turns it off again.
			lightColor = Color.Lerp(Color.black, lightColorFinal, t);
			t+=Time.deltaTime *4;
			lightPlane.renderer.material.SetColor("_TintColor", lightColor);
			yield return null;
		}
	}
	
	public void CloseWindow()
	{
		lightPlane.renderer.material.SetColor("_TintColor", Color.black);
		lightPlane.renderer.enabled = false;
		saveDataManager.level = selectedLevel;
		Debug.Log(selectedLevel);
		gameManager.level = selectedLevel;
		titlescreenController.instance.SendMessage("PlayGame");
		gameObject.SetActive(false);
	}
}
