/*
 * Builds the logo from 560 tk2d sprites, 16 rows of 35, each showing the frame "3logo/" plus its
 * index. LogoTypeChange cycles an offset through 0, 560 and 1120 at random intervals. It also
 * toggles glitchIntensity between gInt1 and gInt2. Glitch walks all tiles and gives each a
 * glitchIntensity chance per pass to show its tile from the current variant.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class logoGlitch : MonoBehaviour
{
	public static logoGlitch instance;
	float glitchIntensity = 0.001f;
	public float gInt1 = 0.01f;
	public float gInt2 = 0.1f;
	public float logoTypeTime = 3f;
	public GameObject exampleSpriteGO;
	
	private tk2dSprite[] sprites = new tk2dSprite[560];
	private int logoType;
	void Awake()
	{
		instance = this;
	}
	
	void OnEnable ()
	{
		int index = 0;
		Vector3 buildVector = new Vector3(0,0,0);
		
		GameObject spriteGO = null;
		for(int a=0; a<16;a++)
		{
			for(int i=0; i<35; i++)
			{
				// Tiles sit 0.1 units apart, with rows going downward. The index is row*35+column,
				// so row 2, column 4 is tile 74.
				spriteGO = (GameObject)Instantiate(exampleSpriteGO, transform.position + buildVector, Quaternion.identity);
				spriteGO.transform.parent = this.transform;
				spriteGO.transform.name = "sprite" + index;
				sprites[index] = spriteGO.GetComponent<tk2dSprite>();
				sprites[index].SetSprite("3logo/"+ index);
				buildVector.x +=0.1f;
				index++;
			}
			buildVector.x = 0;
			buildVector.y -=0.1f;
		}
		// After they are done being instantiated, kill original sprite prefab
		Destroy(exampleSpriteGO);
		StartCoroutine(LogoTypeChange());
	}
	
	public IEnumerator Glitch()
	{
		int i = 0;
		while(this.gameObject.activeSelf)
		{
			i=0;
			while(i<sprites.Length)
			{
				if(Random.value < glitchIntensity)
					sprites[i].SetSprite("3logo/"+ (i + logoType));
				// Yields at i = 0, 30, … 540, which spreads one pass over 19 frames plus the yield
				// after the pass.
				if(i % 30 == 0)
					yield return null;
				i++;
			}
			yield return null;
		}
	}
	
	public IEnumerator LogoTypeChange()
	{
		while(this.gameObject.activeSelf)
		{
			if(logoType == 0)
				logoType = 560;
			else if(logoType == 560)
				logoType = 1120;
			else
				logoType = 0;
			
			// glitchIntensity starts at 0.001, which equals neither field, so the first change
			// sets it to gInt1.
			if(glitchIntensity == gInt1)
				glitchIntensity = gInt2;
			else
				glitchIntensity = gInt1;
			
			yield return new WaitForSeconds(Random.Range(logoTypeTime*0.5f, logoTypeTime));
		}
	}
}
