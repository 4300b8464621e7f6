using UnityEngine;
using System.Collections;

[System.Serializable]
public class baddieManagerScript : MonoBehaviour {

	//This script is responsible for generating enemies based on the time from the start.
	//It also creates the random bait that the player needs to collect.

	//Global reference to this manager, set in Start.
	[System.NonSerialized]
	public static baddieManagerScript instance;
	
	public EnemyProbability[] chickenProb; 	//probability array for the type of enemy based on how far you are into the game.
	public float snailRate;					//probability of snail-back
	public SnailProbability snailProb;		//probability for the type of snail-back
	
	public int baitNum; //Counter for the amount of bait in the game
	
	public float baitGenRate = 3; // Amount of bait created per minute
	public float chickenGenRate = 20; // Amount of chickens created in a minute

	public AnimationCurve rateCurve; //curve that is sampled to find amount of enemies, starting with the current chickenGenRate;
	public AnimationCurve typeCurve; //curve that is sampled to find out the type of enemy.
	public ExplicitEnemySpawn[] explicitEnemyMoments; //Enemy spawns that happen at a precise point, in addition to the curves above.
	
	public float currentChickenRate;//sample of chickenGenRate for that moment.
	public GameObject[] spawnPoints;//points where chickens and other dangers spawn from.
	
	public int baitAmt = 5;			//Amount of bait spread at the start of each level
	public float gameSeconds;		//local keeper for secondsSinceStart in gameManager, in minutes
	public float rate;				//sample of rateCurve for chickens
	public float lastSpawnTime;		//delta-time used for chickenGenRate
	
	public System.Collections.Generic.List<Transform> currentEnemyRefs = new System.Collections.Generic.List<Transform>();
	//reference of enemies in level, used for removing them all at the end of a wave/dialogueEvent.
	
	private int enemyMomentCount = 0; //counter for explicit chicken moments.
	
	public virtual void Start ()
	{
		// Other scripts reach this manager through instance, which stays null until this Start has
		// run.
		instance = (baddieManagerScript)gameObject.GetComponent(typeof(baddieManagerScript));
	}
	
	public virtual void GetLevelData (LevelObject data)
	{
		//this function 'loads' data from the given level object.
		//This is important because each level has its own combination of variables, which make the levels progressively harder.
		
		chickenGenRate = data.chickenGenRate;
		// currentChickenRate starts at the level's base rate until ChickenGenerator first scales
		// it by rateCurve.
		currentChickenRate = data.chickenGenRate;//starting amount
		rateCurve = data.rateCurve;
		typeCurve = data.typeCurve;
		
		chickenProb = data.chickenProb;
		snailRate = data.snailRate;
		snailProb = data.snailProb;
		
		baitGenRate = data.baitGenRate;
		
		spawnPoints = data.spawnPoints;
		
		explicitEnemyMoments = data.explicitEnemyMoments;;
		
		if(gameManager.level != 0){ 
			SpreadBait(baitAmt);
		} //level 0 is the instructoins level, so I don't want it to start with any bait laying around.
		
		foreach(GameObject requirement in data.includedObjects){  //includedObjects is filled in the LevelObjects part of the prefab.
			requirement.SetActive(true);
		}
		foreach(GameObject dontWant in data.inactiveObjects){
			dontWant.SetActive(false);		
		}
		
		//find all the spawnpoints in the stage and add them to the array.
		spawnPoints = GameObject.FindGameObjectsWithTag("spawnPoint");
	}
	
	public virtual void GameStarted ()
	{
		StartCoroutine(BaitGenerator());
		StartCoroutine(ChickenGenerator());
	}
	
	public virtual void GameOver ()
	{
		//stops the spawning of bait and birds
		StopAllCoroutines();
		baitNum = 0;
	}
	
	public virtual void SpawnSomething (string thing, Vector3 pos)
	{
		//spawn a pooled game object by name.
		GameObject g = SmartPool.Spawn(thing);
		g.transform.position = pos;
		
		//keep it on the same depth as the spawn points
		Vector3 p = g.transform.position;
		// Needs at least one spawn point; the z of the first one sets the depth for everything
		// spawned here.
		p.z = spawnPoints[0].transform.position.z;
		g.transform.position = p;
				
		//check to see if we are using a global color scheme for the level
		if(stage.instance.useGlobalColor){
			//propogate all the sprite objects on this item and color them by the global color
			tk2dSprite[] sprites = g.GetComponentsInChildren<tk2dSprite>();
			foreach(tk2dSprite s in sprites){
				s.color = stage.instance.globalColor;
			}
		}
		// Sent last, so a receiver already sees the final position and colour.
		g.SendMessage("NewlySpawned", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual GameObject SpawnChicken (string type, Vector3 pos)
	{
		//spawns a chicken of the given type, at a random spawn point unless a position is given.
		GameObject newChicken = SmartPool.Spawn(type + "Chicken");
		currentEnemyRefs.Add(newChicken.transform); //add it to the list that will need remoiving when the dialogueEvent ends.
		
		// Mechs and nightFlying enemies are never counted by takeABreakController.
		if(type != "mech" && type != "nightFlying"){//Mechs fall in with the army of chickens, they shouldn't interruupt the flow.
			takeABreakController.instance.EnemyAdded();
		}
		
		// Vector3.zero means "pick a spawn point", so a spawn at exactly the world origin can't be
		// asked for.
		if(pos == Vector3.zero){
			// The int overload of Random.Range excludes the max, so n runs from 0 to Length-1.
			int n = (int)Mathf.Floor(Random.Range(0, spawnPoints.Length));
			newChicken.transform.position = spawnPoints[n].transform.position;
		}
		else{
			newChicken.transform.position = pos;
		}
		
		// snailRate is compared with Random.value in 0..1, so 1 or more always attaches a snail.
		if(Random.value <= snailRate){
			GameObject snail = SmartPool.Spawn(snailProb.RollSnailType());
			newChicken.SendMessage("SetSnail", snail, SendMessageOptions.DontRequireReceiver);
		}
		
		//check to see if we are using a global color scheme for the level
		if(stage.instance.useGlobalColor){
			//propogate all the sprite objects on this item and color them by the global color
			tk2dSprite[] sprites = newChicken.GetComponentsInChildren<tk2dSprite>();
			foreach(tk2dSprite s in sprites){
				s.color = stage.instance.globalColor;
			}
		}
		
		return newChicken;
	}
	
	public virtual void RemoveEnemy (Transform enemy)
	{
		currentEnemyRefs.Remove(enemy);
	}
	
	public virtual void SpawnEgg (Vector3 pos, Vector3 vel, bool on)
	{
		//egg pops out of chicken or mech
		GameObject g = SmartPool.Spawn("egg");
		g.transform.position = pos;
		if(on){
			g.SendMessage("TurnOn");
		}
		else{
			g.SendMessage("TurnOff");
		}
		g.rigidbody.AddForce(vel);
	}
	
	public virtual void SpawnExplodingMech (int dir, Vector3 pos)
	{
		GameObject g = SmartPool.Spawn("mechChicken");
		//offsets the mech by .4 in the given direction.
		g.transform.position = pos + new Vector3(dir*.4f, .25f, 0);
		//point mechs in the correct direction
		g.SendMessage("Throw", dir);

	}
	
	public virtual void SpawnExplosion (Vector3 pos)
	{
		//spawns an explosion at the given position.
		GameObject g = SmartPool.Spawn("explosion");
		g.transform.position = pos;

	}
	
	public virtual void SpawnLandmine (Vector3 pos)
	{
		GameObject g = SmartPool.Spawn("landmine");
		g.transform.position = pos;
	}
	
	public virtual void SpawnSmoke (Vector3 pos, bool reverse)
	{
		GameObject g = SmartPool.Spawn("smokePuff");
		g.transform.position = pos;
		Vector3 angles = g.transform.eulerAngles;
		if(reverse){
			angles.z = 180;
		}
		else{
			angles.z = 0;
		}
		g.transform.eulerAngles = angles;
	}
	
	public virtual void DespawnMe (){
	}
	
	public virtual void LessBait (){ //Just a counter for how much bait is left in the level. 
		baitNum -= 1;
	}
	
	public virtual IEnumerator BaitGenerator ()
	{
		// baitGenRate is only checked once per cycle; at 0 or below no bait is generated and the
		// loop ends.
		while(baitGenRate > 0){
			if(!gameManager.gamePaused && gameManager.timer > 0){
				GameObject newBait = SmartPool.Spawn("baitRobot");
				newBait.transform.position = ChooseBaitPosition();
				
				newBait.SendMessage("Fly");
				baitNum++;
				// Fires on every spawn while two or more bait are out, not just once.
				if(baitNum >= 2){
					dialogueManager.instance.DialogueEvent("moreMeat");
				}
			}
			
			// At 3 per minute this waits 20 s; ticks during a pause are skipped, not delayed.
			yield return new WaitForSeconds(60/baitGenRate);
		}
	}
	
	public virtual void SpreadBait (int amt)
	{
		for(int i = 0; i < amt; i++){
			GameObject newBait = SmartPool.Spawn("bait");
			newBait.transform.position = ChooseBaitPosition();
		}

		
	}
	
	public virtual void AssignNewTypeCurve (AnimationCurve newCurve)
	{
		typeCurve = newCurve;
		//can be used to change the behaviour of this thing quickly.

	}
	
	public virtual IEnumerator ChickenGenerator ()
	{
		bool foundWave = false; //make sure the siren is only called once per wave.
		
		while(true){
			if(!gameManager.gamePaused && gameManager.timer > 0 && !gameManager.instance.timerPaused){	
				
				// The curves are keyed in minutes, so 90 seconds samples them at 1.5.
				gameSeconds = gameManager.secondsSinceStart/60;
				
				//check the curve to see if the rate of enemies is changing ahead of time. This allows robot control to react before a wave hits.
				if(rateCurve.Evaluate((gameSeconds + 0.125f)) != 0 && rateCurve.Evaluate((gameSeconds + 0.108333333f)) != 0){
					if(!(rateCurve.Evaluate((gameSeconds + 0.125f)) - rateCurve.Evaluate((gameSeconds + 0.108333333f)) <= .25f)){					
						if(!foundWave){ 
							Debug.Log("Found wave between " + (gameSeconds + 0.108333333f) + "  and " + (gameSeconds + 0.125f));
							Debug.Log("Enemy rate difference " + rateCurve.Evaluate((gameSeconds + 0.108333333f)) + "    and  " + rateCurve.Evaluate((gameSeconds + 0.125f)));
		
							robControl.instance.SendMessage("Siren");
							foundWave = true;
						}
					}
					else{
						// The siren can only fire again after both samples are nonzero and the
						// rise drops back to 0.25 or less.
						foundWave = false;
					}
				}
				
				//set the current rate to the curve
				rate = rateCurve.Evaluate(gameSeconds);
				//determine how fast chickens are supposed to spawn right now.
				currentChickenRate = chickenGenRate*rate;
				//increment the timer
				lastSpawnTime += Time.deltaTime;
				
				//check to see if this is an explicit spawn moment	
				if(explicitEnemyMoments.Length > enemyMomentCount && gameSeconds > explicitEnemyMoments[enemyMomentCount].time){
					SpawnChicken(explicitEnemyMoments[enemyMomentCount].name, explicitEnemyMoments[enemyMomentCount].position);
					enemyMomentCount += 1;
				}
				
				//use the typeCurve to determine what type of enemy spawns right about now.
				float n = Mathf.Floor(typeCurve.Evaluate(gameSeconds));
				// A zero rate is the end-of-wave signal, so rateCurve should reach 0 only where a
				// wave is meant to end.
				if(currentChickenRate == 0){
					//if there are no more chickens to spawn, then the wave is over.
					//the game manager stops the timer upon this.
					gameManager.instance.SendMessage("TimerActive", false);
					//similarly, this ends the current wave cycle
					takeABreakController.instance.SendMessage("EndOfWave");
					
				}
				else if(lastSpawnTime > 60/currentChickenRate){
					//roll the type of chicken from the probability for this part of the curve.
					SpawnChicken(chickenProb[(int)n].RollEnemyType(), Vector3.zero);
					// Any time past the interval is dropped, not carried into the next spawn.
					lastSpawnTime = 0;
				}
			}
			
			yield return null;
		}
	}
	
	public virtual Vector3 ChooseBaitPosition ()
	{
		//stems from a weighted-randomization I tried that failed horribly. Deriving the boundaries from the level is good, though, so I kept it.
		Bounds screen = GameObject.FindWithTag("levelBounds").renderer.bounds;
		
		//It actually plays a vital role in constraining what the player does in this game.
		Vector3 newBaitSpot = new Vector3();
		// Float Random.Range includes both ends, so x falls in 6..13.5, always at height 8.
		newBaitSpot.x = Random.Range(6,13.5f);
		newBaitSpot.y = 8f;
		newBaitSpot.z = 0;
		
		return newBaitSpot;
	}
	
	public virtual void Main ()
	{
	}
}
