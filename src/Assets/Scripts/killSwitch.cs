/*
 * Downloads a text file at startup. If the whole text equals "killIt", it loads scene index 1 and
 * quits the application eight seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class killSwitch : MonoBehaviour
{
	public string url = "http://www.gamestudio.example/killswitch.txt";
	public string myText;
	
	public IEnumerator Start()
	{
		WWW guiwww = new WWW(url);
		yield return guiwww;
		myText = guiwww.text;
		StartCoroutine(CheckKillSwitch());
	}

	public IEnumerator CheckKillSwitch()
	{
		if(myText == "killIt")
		{
			Application.LoadLevel(1);
			yield return new WaitForSeconds(8);
			Application.Quit();
		}
	}
}
