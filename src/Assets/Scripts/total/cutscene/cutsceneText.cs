/*
 * Types txt into a TextMesh one character every 0.05 seconds after SceneTextDelay, and starts over
 * each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class cutsceneText : MonoBehaviour {
 
	[Multiline]
	public string txt;	
	public TextMesh meshText;
	public float SceneTextDelay;
	public int charLimit = 30;
	
	public virtual void OnEnable(){
		if(meshText==null) {
		meshText = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		}
		meshText.text = string.Empty;
		StartCoroutine(DisplayText(FormatString(txt),SceneTextDelay));
	}
	
	/// <summary>
	/// Returns the text unchanged, and a subclass can override it to reshape the text before it is
	/// shown.
	/// </summary>
	public virtual string FormatString (string str) {
		return str;
	}
	
	public virtual IEnumerator DisplayText (string str,float wait){
		yield return new WaitForSeconds(wait);
		meshText.text = string.Empty;
		var ind = 0;
		// A 30-character string finishes about 1.5 seconds after the delay.
		while(meshText.text!=str) {
			if(ind>str.Length){
				break;}
			meshText.text+=str[ind];
			ind+=1;
			yield return new WaitForSeconds(.05f);
		}
	}
}
