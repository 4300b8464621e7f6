/*
 * Shows a combo popup, its number and one of three eggs, for two seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class comboUI : MonoBehaviour{

	public SpriteNumber number;
	
	public GameObject numberGO;
	public GameObject egg1;
	public GameObject egg2;
	public GameObject egg3;
	
	public GameObject comboTXT;

	public IEnumerator ComboEarned(int amt){
		numberGO.SetActive(true);
		comboTXT.SetActive(true);
		// Only 5, 10 or 15 show an egg and set the number; other amounts leave the previous number
		// shown.
		switch (amt){
			case 5:
				egg1.SetActive(true);
				number.SendMessage("SetNumber", 5);
				break;
			case 10:
				egg2.SetActive(true);
				number.SendMessage("SetNumber", 10);
				break;
			case 15:
				egg3.SetActive(true);
				number.SendMessage("SetNumber", 15);
				break;
		}
		yield return new WaitForSeconds(2);
		numberGO.SetActive(false);
		comboTXT.SetActive(false);
		// Hides every egg, whichever was shown.
		egg1.SetActive(false);
		egg2.SetActive(false);
		egg3.SetActive(false);
	}
	
}
