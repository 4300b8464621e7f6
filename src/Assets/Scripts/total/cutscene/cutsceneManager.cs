/*
 * Steps a cutscene through three scene objects, which scenes must supply, then hands control back
 * to gameManager.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneManager : MonoBehaviour {
	public GameObject[] scenes;
	
	public virtual void OnEnable () {
		scenes[0].SetActive(true);
	}
	
	public virtual void transition1() {
		scenes[0].SetActive(false);
		scenes[1].SetActive(true);
	}
	
	public virtual void transition2() {
		scenes[1].SetActive(false);
		scenes[2].SetActive(true);
	}
	
	
	
	/// <summary>
	/// Runs at the end, or early when Escape is pressed. It hides every scene and disables itself,
	/// so the next OnEnable starts again from scene 0.
	/// </summary>
	public virtual void cutsceneDone() {
		Debug.Log("cutscene is done");
		scenes[0].SetActive(false);
		scenes[1].SetActive(false);
		scenes[2].SetActive(false);
		gameManager.instance.SendMessage("CutsceneDone");
		gameObject.SetActive(false);
	}
	
	public virtual void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			cutsceneDone();
		}
	}
}
