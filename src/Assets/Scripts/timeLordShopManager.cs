/*
 * Shop screen for fifteen passive upgrades, laid out as three rows of five. On enable it reads the
 * passive statuses and the egg and robot counts, and draws each slot as locked (0), unpurchased
 * (1) or purchased (2). It also shows the selected slot's price and a typed-out description. Arrow
 * keys move the highlight with wraparound, S buys the selected slot if the eggs (price x) and
 * robots (price y) suffice, and Space or Tab requests closing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class timeLordShopManager : MonoBehaviour {
	
public static upgradeScreenManager instance;
public GameObject highlight;
public SpriteNumber savedEggsNumber;
public SpriteNumber robotsNumber;
public tk2dSprite eggSprite;
public TextMesh  descText;
public GameObject costParent;
public SpriteNumber eggCost;
public SpriteNumber robotCost;
public GameObject[]  upgrades;
public Vector2[]  upgradePrice;
private int[]  passivesStatus = new int[0];
private int  currentUpgradeNum;
private string[]  descriptions = new string[20];
private bool  dataIsSet;
private bool  freezeControl;
private int  level;

public virtual void Awake (){
	instance = (upgradeScreenManager) gameObject.GetComponent(typeof(upgradeScreenManager));
}

public virtual void SetupData (){
		dataIsSet = true;
		passivesStatus = saveDataManager.passivesStatus;

		level = gameManager.level;

	// Slots 15 and 16 are not upgrades. Slot 15 is the locked or unaffordable message, and slot 16
	// is the already-owned message.
	descriptions[0] = "Rocket Skates\nWhen you've got\nto be fast\nand reckless.";
	descriptions[1] = "Get a cool new\ntail with spikes\nthat let you\nattack mid-air!\nJust PRESS X\nwhile jumping to\ntry it out.";
	descriptions[2] = "Jet Pack man\nit doesn't get\nbetter than this.";
	descriptions[3] = "Get new super\nstrong legs and\nuse them to\nstomp everyone\naround you.";
	descriptions[4] = "Laser eyes\nshootin lasers\nout yo eyes!";
	descriptions[5] = "Start each level\nwith 1 egg.";
	descriptions[6] = "Start each level\nwith 2 eggs.";
	descriptions[7] = "Start each level\nwith 3 eggs.";
	descriptions[8] = "Start each level\nwith 4 eggs.";
	descriptions[9] = "Start each level\nwith 5 eggs.";
	descriptions[10] = "Description";
	descriptions[11] = "Description";
	descriptions[12] = "Description";
	descriptions[13] = "Description";
	descriptions[14] = "Description";
	descriptions[15] = "You haven't earned this\nWORK HARDER.";
	descriptions[16] = "Dude! You already\nhave this";

}

public virtual void OnEnable (){
		freezeControl = false;
		SetupData();
		SetupDescriptionWindow(currentUpgradeNum);
		SetupScreen();
		SetupDescriptionWindow(currentUpgradeNum);
	}



public virtual void SetupScreen (){
		if (gameManager.extraEggs > 0) eggSprite.SetSprite("eggIcon");
		else eggSprite.SetSprite("eggEmpty");
		
		savedEggsNumber.SendMessage("SetNumber", gameManager.extraEggs);
		robotsNumber.SendMessage("SetNumber", gameManager.mechChickens);
		
		int i = 0;
		for(i = 0; i < 15; i++)
		{
		int passStatus = passivesStatus[i];
			if (passStatus == 0)upgrades[i].SendMessage("SetSprite", "locked_upgrade");
			else if (passStatus == 1) upgrades[i].SendMessage("SetToUnpurchased");
			else if (passStatus == 2) upgrades[i].SendMessage("SetToPurchased");

		}    
	}

public virtual void Update (){
		if (!freezeControl)
		{
		if(Input.GetKeyDown(KeyCode.RightArrow)) MoveToNext();
		if(Input.GetKeyDown(KeyCode.LeftArrow)) MoveToPrevious();
		if(Input.GetKeyDown(KeyCode.UpArrow)) MoveUp();
		if(Input.GetKeyDown(KeyCode.DownArrow)) MoveDown();
		if(Input.GetKeyDown(KeyCode.S)) SelectCurrentUpgrade();
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Tab)) StartCoroutine_Auto(CloseUpgradeWindow(0, false));
		}
	}

public virtual void MoveToPrevious (){
		// Left and right step through all fifteen slots in order, wrapping between 0 and 14.
		if(currentUpgradeNum == 0) currentUpgradeNum = 14;
		else currentUpgradeNum --;
		MoveHighlight(currentUpgradeNum);
	}

public virtual void MoveToNext (){
		if(currentUpgradeNum == 14) currentUpgradeNum = 0;
		else currentUpgradeNum ++;
		MoveHighlight(currentUpgradeNum);
	}
public virtual void MoveUp (){
		// Up from the top row wraps to the bottom row: slot 2 goes to 12, and slot 7 goes to 2.
		if(currentUpgradeNum <= 4) currentUpgradeNum += 10;
		else currentUpgradeNum -= 5;
		MoveHighlight(currentUpgradeNum);
	}

public virtual void MoveDown (){
		// Down from the bottom row wraps to the top row: slot 12 goes to 2, and slot 3 goes to 8.
		if(currentUpgradeNum >= 10) currentUpgradeNum -= 10;
		else currentUpgradeNum += 5;
		MoveHighlight(currentUpgradeNum);
	}
	
public virtual void MoveHighlight ( int index  ){
		highlight.transform.position = upgrades[index].transform.position;
		Vector3 highlightPos = highlight.transform.position;
		// Keeps the highlight just in front of the slot.
		highlightPos.z = -.1f;
		highlight.transform.position = highlightPos;
		SetupDescriptionWindow(index);
	}
	
public virtual void SetDescription ( int index  ){
		// Halts any typing still in progress; this stops every coroutine on this component.
		StopAllCoroutines();
		descText.text = string.Empty;
		StartCoroutine_Auto(WriteString(descriptions[index]));
	}
public virtual void SetupDescriptionWindow ( int index  ){
		if (passivesStatus[index] == 0)
		{
			SetDescription(15);
			costParent.SetActive(false);
		}
		else
		{
		costParent.SetActive(true);
		// Prices are stored as floats in a Vector2, with x for eggs and y for robots, and are
		// shown as whole numbers.
		eggCost.SendMessage("SetNumber", (int)upgradePrice[index].x);
		robotCost.SendMessage("SetNumber", (int)upgradePrice[index].y);
		SetDescription(currentUpgradeNum);
		}
}
	
public virtual void SelectCurrentUpgrade (){
		int status = passivesStatus[currentUpgradeNum];
		switch(status)
		{
			case 0: SetDescription(15); //locked
			break;
			case 1: 
	// With a price of (3, 1), 5 eggs and 1 robot buy the slot and leave 2 eggs and 0 robots; 2
	// eggs are not enough.
	if (gameManager.extraEggs >= upgradePrice[currentUpgradeNum].x && gameManager.mechChickens >= upgradePrice[currentUpgradeNum].y)
			{
				gameManager.extraEggs = (int)(gameManager.extraEggs - upgradePrice[currentUpgradeNum].x);
				gameManager.mechChickens = (int)(gameManager.mechChickens - upgradePrice[currentUpgradeNum].y);
				passivesStatus[currentUpgradeNum] = 2; //purchased!
				// Persists the purchase under the key "pass" plus the slot index.
				PlayerPrefs.SetInt("pass" + currentUpgradeNum, 2);
				saveDataManager.instance.UpdateSavedEggs();
				// Buying one egg tier unlocks the next: buying slot 6 unlocks "pass7", and slot 9,
				// the last tier, unlocks nothing.
				if(currentUpgradeNum < 9 && currentUpgradeNum >= 5)saveDataManager.instance.NewPassiveUnlocked("pass" + (currentUpgradeNum + 1));
				// Input stays frozen, and the close request follows one second later.
				freezeControl = true;
				SetupScreen();
				uiSoundManager.instance.PlayTimeLordPurchased();
				StartCoroutine_Auto(CloseUpgradeWindow(1, true));
			}
			else
			{
				Debug.Log ("you cant afford this");
				SetDescription(15); //locked
			}
			break;
			case 2: SetDescription(16); //purchased!
			break;
		}
	}

public virtual IEnumerator CloseUpgradeWindow ( float delay , bool itemPurchased  ){
		yield return new WaitForSeconds(delay);
		gameManager.instance.SendMessage("PauseGame");
	}

public virtual IEnumerator WriteString ( string  str  ){
		string tempStr = string.Empty;
		int ind = 0;
		// Reveals one more character every 0.01 seconds; an empty string ends the loop at once.
		while(tempStr != str){
		if(ind >= str.Length) break;
		tempStr += str[ind];
		descText.text = tempStr;
		ind ++;
		yield return new WaitForSeconds(0.01f);
		}
	}
}
