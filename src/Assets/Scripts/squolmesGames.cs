/*
 * Launches a mini-game scene on top of the current level and handles how it ends. PlaySquolmesGame
 * loads the scene, stops the music and hands this component to the game's root object. QuitGame
 * tears the game down and restores music and play, and GameWon also grants a passive.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class squolmesGames : MonoBehaviour {

public int gameSceneNumber;
public int passiveUnlockNumber = 11;
private GameObject game;
private bool playingGameNow;

public virtual IEnumerator PlaySquolmesGame (){
	if (!playingGameNow) {
		playingGameNow = true;
		Debug.Log("Should be playing the game");
		Application.LoadLevelAdditive (gameSceneNumber);
		musicManager.instance.StopMusic();
		// This gives the additive load a frame to finish before the root object is looked up.
		yield return null;
		game = GameObject.Find("squolmesGame");
		game.SendMessage("StartGame", this,SendMessageOptions.DontRequireReceiver);
}

else
{
		// A second call while a game is running ends that game instead.
		QuitGame();
}
}

public virtual void ReloadGame (){
	Destroy(game);
	playingGameNow = false;
	StartCoroutine_Auto(PlaySquolmesGame());
}

public virtual void QuitGame (){
		playingGameNow = false;
		Destroy(game);
		musicManager.instance.LoopLevelMusic ();
		gameManager.instance.UnPauseGame();
}	

public virtual void GameWon(){
	QuitGame();
	Debug.Log ("you won Angry Cubes, you should unlock the dash ability!!");
	// With the default 11 this sends "pass11", and the dialogue event below becomes
	// "squolmesUnlock11".
	saveDataManager.instance.SendMessage ("NewPassiveUnlocked", "pass" + passiveUnlockNumber) ;
	control.instance.SendMessage ( "UnlockPassives");
	dialogueManager.instance.SendMessage ( "DialogueEvent", "squolmesUnlock" + passiveUnlockNumber);
}
}
