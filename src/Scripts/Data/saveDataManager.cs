/*
 * Keeps game progress in PlayerPrefs and mirrors it into static fields here and on gameManager.
 * Awake registers the shared instance and loads, and loading with no stored level first resets
 * every key. Methods that change progress write and save PlayerPrefs, and most then reload
 * everything through GetData so the statics match storage.
 */
using UnityEngine;
using System.Collections;

public class saveDataManager : MonoBehaviour {
	
	public static int level;
	public static int highestLevel;
	public static int[] upgradeStatus = new int[30];
	public static int[] passivesStatus = new int[30];
	
	
	public static saveDataManager instance;
	
	
	public void Awake () {
		instance = this;
		GetData();
	}
	
public void NewGame () {
	print("NEW GAME");
	// Wipes all stored keys, then writes zeros so GetData finds every key it reads.
	PlayerPrefs.DeleteAll();
	var i = 0;
	
	for (i = 0; i < upgradeStatus.Length; i++){
		PlayerPrefs.SetInt("upg" + i, 0);
	}
	
	for (i = 0; i < passivesStatus.Length; i++){
		PlayerPrefs.SetInt("pass" + i, 0);
	}
	
	PlayerPrefs.SetInt("level", 0);
	PlayerPrefs.SetInt("highestLevel", 0);
	PlayerPrefs.SetInt("extraEggs", 0);
	PlayerPrefs.SetInt("mechChickens", 0);
	PlayerPrefs.SetInt("startWithEggs", 0);
	PlayerPrefs.SetInt("landmines", 0);
	PlayerPrefs.Save();
	StartCoroutine(FirstPlay());
}

public void GetData () {
	// A missing level key marks a first run and triggers the full reset.
	if (!PlayerPrefs.HasKey("level")){
		NewGame();
	}
	
	var i = 0;
	
	for (i = 0; i < upgradeStatus.Length; i++){
		upgradeStatus[i] = PlayerPrefs.GetInt("upg" + i);
	}
	
	for (i = 0; i < passivesStatus.Length; i++){
		passivesStatus[i] = PlayerPrefs.GetInt("pass" + i);
	}
	
	level = PlayerPrefs.GetInt("level");
	highestLevel = PlayerPrefs.GetInt("highestLevel");
	
	gameManager.level = level;
	gameManager.extraEggs = PlayerPrefs.GetInt("extraEggs");
	gameManager.mechChickens = PlayerPrefs.GetInt("mechChickens");
	gameManager.startWithEggs = PlayerPrefs.GetInt("startWithEggs");
	gameManager.landmines = PlayerPrefs.GetInt("landmines");
	print("your current level is " + level);
}

public void AdvanceLevel () {
	print("Advancing level in the save data");
	level++;
	// highestLevel tracks the peak: level 2 with highest 5 becomes 3 and 5, while level 5 with
	// highest 5 becomes 6 and 6.
	if (level > highestLevel) highestLevel = level;
	
	gameManager.level = level;

	PlayerPrefs.SetInt("level", level);
	PlayerPrefs.SetInt("highestLevel", highestLevel);
	PlayerPrefs.SetInt("extraEggs", gameManager.extraEggs);
	PlayerPrefs.SetInt("mechChickens", gameManager.mechChickens);
	
	PlayerPrefs.Save();
	
	GetData();
}

public void UpdateSavedEggs () {
	PlayerPrefs.SetInt("extraEggs", gameManager.extraEggs);
	PlayerPrefs.SetInt("mechChickens", gameManager.mechChickens);
	PlayerPrefs.Save();
}

public void NewUpgrade (string upgradeName) {
	print("unlocking upgrade " + upgradeName);
	// GetData reads back only keys upg0 to upg29, so only such names change upgradeStatus.
	PlayerPrefs.SetInt(upgradeName, 1);
	PlayerPrefs.Save();
	GetData();
}

public void NewPassiveUnlocked (string name) {
	PlayerPrefs.SetInt(name, 1);
	PlayerPrefs.Save();
	GetData();
}

public void UpdateStartWithEggs () {
	// The stored count only rises: stored 3 with current 1 keeps 3.
	if (PlayerPrefs.GetInt("startWithEggs") < gameManager.startWithEggs){
		PlayerPrefs.SetInt("startWithEggs", gameManager.startWithEggs);
	}
}

public void UpdateLandmines () {
	if (PlayerPrefs.GetInt("landmines") < gameManager.landmines){
		PlayerPrefs.SetInt("landmines", gameManager.landmines);
	}
}

public IEnumerator FirstPlay () {
	// Waits one second before sending the first-play event.
	yield return new WaitForSeconds(1);
	Lumos.Event ("First Play", false);
}

}
