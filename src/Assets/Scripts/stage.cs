/*
 * Singleton for the loaded level. On enable it tags the three tilemap objects and their colliders
 * as "level" and deepens them to z scale 15. It then caches its own level colliders, the spawn
 * points and its tk2d sprites. LoadLevelData pushes level data and purchased passives to other
 * managers. AddUnit and RemoveUnit keep the unit list and make every spawn point recompute its
 * flow.
 */
using UnityEngine;

[System.Serializable]
public class stage : MonoBehaviour {

public virtual void Awake (){
	instance = this;
}
public static stage instance;
public LevelObject levelData;

public System.Collections.Generic.List<Collider> levelColliders = new System.Collections.Generic.List<Collider>();
public System.Collections.Generic.List<UnitRef> currentUnits = new System.Collections.Generic.List<UnitRef>();

public System.Collections.Generic.List<GameObject> lvlCols = new System.Collections.Generic.List<GameObject>();
public Color globalColor = Color.white;
public bool useGlobalColor;

public virtual void OnEnable (){

		lvlCols.Add(GameObject.Find("tm_ground"));
		lvlCols.Add(GameObject.Find("tm_level"));
		lvlCols.Add(GameObject.Find("tm_walls"));
		foreach (GameObject col in lvlCols){
					col.tag = "level";
					Vector3 colScale = col.transform.localScale;
					colScale.z = 15;
					col.transform.localScale = colScale;
					foreach (Collider child in col.GetComponentsInChildren<Collider>())
					{
						child.gameObject.tag = "level";
					}
	}
	foreach (Collider child in gameObject.GetComponentsInChildren<Collider>())
		{
			// Only colliders inside this object's own hierarchy are gathered, so the tilemaps
			// count only if they sit under it.
			if(child.tag == "level" && child.gameObject.layer == 10)
			{
			levelColliders.Add(child);
			}
		}
	spawnPoints = GameObject.FindGameObjectsWithTag("spawnPoint");

	// The sprites are cached once here, so sprites added later are not recolored by
	// ChangeAllSpriteColor.
	allSprites = gameObject.GetComponentsInChildren<tk2dSprite>();

	if (useGlobalColor) ChangeAllSpriteColor(globalColor);
}

public virtual void LoadLevelData (){
Debug.Log ("loading level " + gameManager.level);
	baddieManagerScript.instance.SendMessage("GetLevelData", levelData);
	int startEggs = 0;
	// The highest purchased egg passive (status 2 in slots 5 to 9) wins. If slots 6 and 8 are
	// bought, startEggs is 4 and 400 is sent.
	if (saveDataManager.passivesStatus[9] == 2) startEggs = 5;
	else if (saveDataManager.passivesStatus[8] == 2) startEggs = 4;
	else if (saveDataManager.passivesStatus[7] == 2) startEggs = 3;
	else if (saveDataManager.passivesStatus[6] == 2) startEggs = 2;
	else if (saveDataManager.passivesStatus[5] == 2) startEggs = 1;
	control.instance.SendMessage ("StartEggs", startEggs * 100);
	// Slots 0 to 4 are independent upgrades, and each purchased one is sent by its index.
	for (int i = 0; i < 5; i++)
	{
		if(saveDataManager.passivesStatus[i] == 2)
		{
			 control.instance.SendMessage("SetRaptorUpgrade", i);
		}
	}
}
private tk2dSprite[] allSprites;
public virtual void ChangeAllSpriteColor (Color color){
	foreach(tk2dSprite sprite in allSprites)
	{
		if(sprite.gameObject.tag != "NoGlobalColor")
		{
			sprite.color = color;
		}
	}
}

public virtual void SetTimer (int lvl){
	gameManager.timer = levelData.duration;
	uiManager.instance.levelDuration = levelData.duration;

}

public virtual void AddUnit ( UnitRef u  ){
	currentUnits.Add(u);
	// Spawn points are notified after the list changes, so they see the new set of units.
	foreach(GameObject spawnPoint in spawnPoints)
	{
		spawnPoint.SendMessage("FindFlow");
	}

}

public virtual void RemoveUnit ( UnitRef u  ){
	currentUnits.Remove(u);
	foreach(GameObject spawnPoint in spawnPoints)
	{
		spawnPoint.SendMessage("FindFlow");
	}
}

private GameObject[] spawnPoints;
}
