/*
 * Shows health as heart objects, hiding the first active heart or reshowing the one just before
 * it.
 */
using UnityEngine;

public class hearts : MonoBehaviour {
	
	public GameObject[] fullHearts;
	public int health;
	
	public virtual void RemoveHealth () {
		
		for (int i = 0; i< fullHearts.Length; i++) {
			if(fullHearts[i].activeSelf==true) {
				fullHearts[i].SetActive(false);
				break;
			}
		}
	}
	
	public virtual void AddHealth () {
		
		// ca counts the hidden hearts ahead of the first active one, so ca-1 is the last hidden
		// heart.
		var ca=0;
		for (int i = 0; i< fullHearts.Length; i++) {
			if(fullHearts[i].activeSelf==true) {
				if(ca>0) {
					fullHearts[ca-1].SetActive(true);
				}
				break;
			}
			ca++;
		}
	}

}
