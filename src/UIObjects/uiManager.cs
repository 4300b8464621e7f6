/*
 * Drives the in-game HUD: a countdown text and red time bar, a yellow bar, an egg counter, wave
 * markers along the time bar, and a carousel of selectable unit icons. Awake chooses the starting
 * unit and fills the shared price table. OnEnable records both bars' full widths, empties the
 * bars, and one frame later lays out wave markers from the stage's rate curve. GameStarted must
 * run before GameOver, since it fetches the timer text that GameOver clears. The static fields
 * share the active instance, the selected unit and the prices with other scripts, and the E and Q
 * keys rotate the carousel.
 */
using UnityEngine;
using System.Collections;

public class uiManager : MonoBehaviour {

[System.NonSerialized]
public static uiManager instance;

public GameObject timer;
public GameObject yellowBar;
public tk2dSprite eggIcon;
public SpriteNumber eggNum;
public GameObject redBar;
public GameObject waveIcon;
public tk2dSprite gameCover;

[System.NonSerialized]
public static int[] unitPrices;

[System.NonSerialized]
public static UnitType selectedUnit;

public Camera cam;
public UnitSelectObject[] availableUnits;
public UnitSelectObject[] newAvailableUnts;
public GameObject newlyAvailableUnit;
private UnitSelectObject[] tempAvailableUnits;

private int yellowPercent;
private float yellowXScaleFull;

private int redPercent;
private float redXScaleFull;

private TextMesh timerText;

public float levelDuration;


public virtual void  Awake () {

	// Scratch buffer that MoveUnitIcons fills in rotated order and then copies back. Its length
	// must match availableUnits.
	this.tempAvailableUnits = new UnitSelectObject[this.availableUnits.Length];

	// With two or more icons, index 1 starts selected, which is the centre slot at x = 0 that
	// MoveUnitIcons uses.
	if(this.availableUnits.Length == 1) {uiManager.selectedUnit = this.availableUnits[0].type;}
	else { uiManager.selectedUnit = this.availableUnits[1].type;}

	// One price per index, 0 to 29. The static array is rebuilt on every Awake.
	uiManager.unitPrices = new int[30];
	uiManager.unitPrices[0] = 1;
	uiManager.unitPrices[1] = 1;
	uiManager.unitPrices[2] = 2;
	uiManager.unitPrices[3] = 3;
	uiManager.unitPrices[4] = 4;
	uiManager.unitPrices[5] = 1;
	uiManager.unitPrices[6] = 1;
	uiManager.unitPrices[7] = 2;
	uiManager.unitPrices[8] = 3;
	uiManager.unitPrices[9] = 4;
	uiManager.unitPrices[10] = 2;
	uiManager.unitPrices[11] = 2;
	uiManager.unitPrices[12] = 3;
	uiManager.unitPrices[13] = 3;
	uiManager.unitPrices[14] = 4;
	uiManager.unitPrices[15] = 1;
	uiManager.unitPrices[16] = 1;
	uiManager.unitPrices[17] = 2;
	uiManager.unitPrices[18] = 3;
	uiManager.unitPrices[19] = 4;
	uiManager.unitPrices[20] = 1;
	uiManager.unitPrices[21] = 1;
	uiManager.unitPrices[22] = 2;
	uiManager.unitPrices[23] = 3;
	uiManager.unitPrices[24] = 4;
	uiManager.unitPrices[25] = 1;
	uiManager.unitPrices[26] = 1;
	uiManager.unitPrices[27] = 2;
	uiManager.unitPrices[28] = 3;
	uiManager.unitPrices[29] = 4;
}

public virtual void  OnEnable () {
	uiManager.instance = (uiManager) this.gameObject.GetComponent(typeof(uiManager));
	// Each full width is read before the bar is set to 0. Reading it afterwards would store 0, and
	// the bar could never grow again.
	this.yellowXScaleFull = this.yellowBar.transform.localScale.x;
	this.SetYellowBar(0);
	this.redXScaleFull = this.redBar.transform.localScale.x;
	SetRedBar(0);

	// SetItUp waits one frame before building the wave markers.
	StartCoroutine(this.SetItUp());
}

public virtual void  Update () {
	// E rotates left (dir -1) and Q rotates right. Each press starts its own coroutine, and the
	// layout only settles after that coroutine's one-frame yield.
	if(Input.GetKeyDown("e")) {StartCoroutine(this.MoveUnitIcons(-1));}
	if(Input.GetKeyDown("q")) {StartCoroutine(this.MoveUnitIcons(1));}
}

/// <summary>
/// The visible slots sit at x -0.4, 0 and 0.4, and the icon in the centre is the selected unit.
/// Each move shows a halfway layout for one frame and then snaps into place.
/// </summary>
public virtual IEnumerator  MoveUnitIcons ( int dir  ) {
	int i = 0;
	if(this.availableUnits.Length == 1) {
		uiManager.selectedUnit = this.availableUnits[0].type;			//if there is only one icon located in the center
	}
	else if(this.availableUnits.Length <= 2) {
		if( uiManager.selectedUnit == this.availableUnits[0].type && dir == -1) {
			this.availableUnits[0].iconSprite.transform.localPosition = new Vector3(-0.2f,0,0);
			this.availableUnits[1].iconSprite.transform.localPosition = new Vector3(0.2f,0,0);
			yield return null;
			this.availableUnits[0].iconSprite.transform.localPosition = new Vector3(-0.4f,0,0);
			this.availableUnits[1].iconSprite.transform.localPosition = new Vector3(0,0,0);
			uiManager.selectedUnit = this.availableUnits[1].type;

		}
		else if (uiManager.selectedUnit == this.availableUnits[1].type && dir == 1) {
			this.availableUnits[0].iconSprite.transform.localPosition = new Vector3(-0.2f,0,0);
			this.availableUnits[1].iconSprite.transform.localPosition = new Vector3(0.2f,0,0);
			yield return null;
			this.availableUnits[0].iconSprite.transform.localPosition = new Vector3(0,0,0);
			this.availableUnits[1].iconSprite.transform.localPosition = new Vector3(0.4f,0,0);
			uiManager.selectedUnit = this.availableUnits[0].type;
		}
		
	}
	else { 
		// Left rotation moves each element from i to i-1 and wraps index 0 to the end: [A,B,C,D]
		// becomes [B,C,D,A]. The icon at index 3 is made visible at 0.6 so it can slide in.
		if(dir == -1) {
			Debug.Log ("move units left");
			for(i = 0; i < availableUnits.Length;  i++ ) {
				
				 switch(i) {
				 case 0:
				 	this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(-0.6f,0,0);
				 	this.tempAvailableUnits[ this.availableUnits.Length - 1] = this.availableUnits[i];
					break;
				case 1:
					this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(-0.2f,0,0);
					this.tempAvailableUnits[0] = this.availableUnits[i];
					break;
				case 2:
					this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(0.2f,0,0);
					this.tempAvailableUnits[1] = this.availableUnits[i];
					break;
				case 3:
					this.availableUnits[i].iconSprite.renderer.enabled =true;
					this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(0.6f,0,0);
					this.tempAvailableUnits[2] = this.availableUnits[i];
					break;
				default:
					this.tempAvailableUnits[i - 1] = this.availableUnits[i];
					break;
				}
				 
			}
			for(i = 0; i < availableUnits.Length; i++) {
				this.availableUnits[i] = this.tempAvailableUnits[i];
			}
		}
		else {
			Debug.Log ("move units right");
			for(i = 0; i < availableUnits.Length;  i++ ) {
				 switch(i) {
				 case 0:
				 	this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(-0.2f,0,0);
				 	this.tempAvailableUnits[1] = this.availableUnits[i];
					break;
				 case 1:
				 	this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(0.2f,0,0);
				 	this.tempAvailableUnits[2] = this.availableUnits[i];
					break;
				case 2:
					this.availableUnits[i].iconSprite.transform.localPosition = new Vector3(0.6f,0,0);
					if(tempAvailableUnits.Length == 3) {tempAvailableUnits[0] = this.availableUnits[2];}
					else if(tempAvailableUnits.Length == 4) {
						this.tempAvailableUnits[3] = this.availableUnits[2];
						this.tempAvailableUnits[0] = this.availableUnits[ this.availableUnits.Length - 1];
					}
					else if(tempAvailableUnits.Length == 5) {
						this.tempAvailableUnits[3] = this.availableUnits[2];
						this.tempAvailableUnits[4] = this.availableUnits[3];
						this.tempAvailableUnits[0] = this.availableUnits[ this.availableUnits.Length - 1];
					}
					break;
				default:
					if(i + 1 < tempAvailableUnits.Length) {this.tempAvailableUnits[i + 1] = this.availableUnits[i];}
					break;
				}
				 
			}
			for(i = 0; i < availableUnits.Length; i++) {
				this.availableUnits[i] = this.tempAvailableUnits[i];
			}
		}
		
		// After one frame the first three icons take their final slots and every later icon is
		// hidden.
		yield return null;
		this.availableUnits[0].iconSprite.transform.localPosition = new Vector3(-0.4f,0,0);
		this.availableUnits[1].iconSprite.transform.localPosition = new Vector3(0,0,0);
		this.availableUnits[2].iconSprite.transform.localPosition = new Vector3(0.4f,0,0);
		for(i = 0; i < availableUnits.Length;  i++ ) {
			 if(i < 3) { this.availableUnits[i].iconSprite.renderer.enabled= true; }
			 else {this.availableUnits[i].iconSprite.renderer.enabled = false;}
		}
		uiManager.selectedUnit = this.availableUnits[1].type;
	}
}

public virtual IEnumerator  SetItUp () {
	yield return null;
	StartCoroutine(this.SetWaveIcons());
}

public virtual IEnumerator  GameStarted () {
	// timerText is assigned only here, so GameOver depends on this having run first.
	this.timerText = (TextMesh) this.timer.GetComponent(typeof(TextMesh));
	this.timerText.text = "" + gameManager.timer;
	// The loop ends only when gameManager.timer drops below 0, which happens outside this class.
	while ( gameManager.timer >= 0) {
		yield return new WaitForSeconds(1);
	 	this.timerText.text = "" + gameManager.timer;
	 	
		// The red bar fills with elapsed time. For example, levelDuration 120 and timer 30 give
		// 100 - 25 = 75 percent.
		this.SetRedBar((int)(100 - (gameManager.timer /  this.levelDuration) * 100));
	}
}

public virtual void  GameOver () {
	this.timerText.text = "";
}

// This function sets up all the wave icons on the HUD
public virtual IEnumerator  SetWaveIcons () {

	// The curve is sampled from 0 to levelDuration / 60 in steps of one sixtieth, about one second
	// each when curveStep is read as minutes, as the log line does. Each run of samples at or
	// below 0 counts as one wave.
	int waveAmount = 0;
	float curveStep = 0;
	
	int counter = 0;

	this.levelDuration = stage.instance.levelData.duration;

	this.waveIcon.renderer.enabled = false;
	
	while(curveStep <= (this.levelDuration / 60)) {
		if(stage.instance.levelData.rateCurve.Evaluate(curveStep) <= 0) {
			Debug.Log ("found a wave at second " + (curveStep * 60));
			// The first wave reuses the template icon. Each later wave clones the most recent
			// icon, and the clone becomes this.waveIcon.
			if(waveAmount == 0) {this.waveIcon.renderer.enabled = true;}
			else {
				this.waveIcon = (GameObject) GameObject.Instantiate (this.waveIcon, this.waveIcon.transform.position, this.waveIcon.transform.rotation);
				// The clone is parented beside the red bar and its scale is reset to 1.
				this.waveIcon.transform.parent = this.redBar.transform.parent;
				this.waveIcon.transform.localScale = new Vector3(1,1,1);
			}
			waveAmount++;
			Vector3 iconPosition = this.waveIcon.transform.localPosition;
			// The level's length maps onto 0 to 0.5 local units, and the icon is then shifted 0.04
			// left. For example, levelDuration 120 and curveStep 1 give 0.5 / 2 = 0.25, then 0.21.
			iconPosition.x = (curveStep * 0.5f) / ((this.levelDuration * 0.01666667f));
			this.waveIcon.transform.localPosition = iconPosition;
			iconPosition = this.waveIcon.transform.localPosition;
			iconPosition.x = this.waveIcon.transform.localPosition.x - 0.04f;
			this.waveIcon.transform.localPosition = iconPosition;
			
		
			// Skips to the end of the current zero stretch so that one wave gets only one icon.
			while(curveStep <= (this.levelDuration / 60) && stage.instance.levelData.rateCurve.Evaluate(curveStep) <= 0) {curveStep += 0.01666667f;}
		}
		curveStep += 0.016666668f;
		counter++;
		// Yields every 50 samples so long levels spread the scan across frames.
		if(counter >= 50) {counter = 0; yield return null;}
	}

}

/// <summary>
/// Clamps to 0–100 and scales the bar proportionally. For example, a full width of 2 at 50 percent
/// gives 1.
/// </summary>
public virtual void  SetRedBar ( int percent  ) {

	if(percent > 100) {percent = 100;}
	if(percent < 0) {percent = 0;}
	
	this.redPercent = percent;
	Vector3 redScale = this.redBar.transform.localScale;
	redScale.x = percent * this.redXScaleFull / 100;
	this.redBar.transform.localScale = redScale;

 }

/// <summary>
/// Caps the value at 100 and scales the yellow bar the same way as SetRedBar.
/// </summary>
public virtual void  SetYellowBar ( int percent  ) {
	if(percent > 100) {percent = 100;}
	this.yellowPercent = percent;
	Vector3 yellowScale = this.yellowBar.transform.localScale;
	yellowScale.x = percent * this.yellowXScaleFull / 100;
	this.yellowBar.transform.localScale = yellowScale;
}

public virtual void  SetEggNum () {
	int eggNumber = control.numOfEggs;
	
	// A count of zero switches to the empty egg sprite.
	if(eggNumber == 0) {this.eggIcon.SetSprite("eggEmpty");}
	else {this.eggIcon.SetSprite("eggIcon");}
	
	// The count is delivered by name through SendMessage to a SetNumber method on the eggNum
	// object.
	this.eggNum.SendMessage("SetNumber", eggNumber);
}

public virtual void  ShowFinishedGame ( int num  ) {
	Debug.Log ("should be showing game " + num);
	this.gameCover.gameObject.SetActive(true);
	// Values 0 to 5 choose a cover, and 5 reuses the sprite for 0. Any other value shows the cover
	// with its previous sprite.
	switch(num) {
	case 0:
		this.gameCover.SetSprite("1_the_sphere");
		break;
	case 1:
		this.gameCover.SetSprite("2_angry_cubes_in_space");
		break;
	case 2:
		this.gameCover.SetSprite("3_blocky's_adventure");
		break;
	case 3:
		this.gameCover.SetSprite("4_words_with_horses");
		break;
	case 4:
		this.gameCover.SetSprite("5_boring_farm");
		break;
	case 5:
		this.gameCover.SetSprite("1_the_sphere");	
		break;
	}
}

public virtual void  HideGameCover () {
	this.gameCover.gameObject.SetActive(false);
}

public virtual void  MakeNewUnitAvailable () {
	// The scratch buffer is resized to the new length. Icon positions and selectedUnit are left
	// unchanged until the next move.
	this.availableUnits = this.newAvailableUnts;
	this.tempAvailableUnits = new UnitSelectObject[this.availableUnits.Length];
	this.newlyAvailableUnit.renderer.enabled = true;
}

//Back to MonoBehaviour
}
