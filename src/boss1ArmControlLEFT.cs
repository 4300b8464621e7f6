/*
 * Drives a telescoping three-segment arm hung from a sliding trolley. It reaches for an assigned
 * target, grips it once the grip trigger comes close, carries it to a fixed drop-off pose, and
 * falls apart when its control panel is destroyed. Initialize chains the section transforms into
 * one hierarchy and samples the grip position at two extreme poses to build reachArea. Update acts
 * as the state loop: with a target it starts MoveTheArm, which uses the Calc methods to turn the
 * target position into segment percentages and a trolley x, then animates them; while the arm
 * moves, Update polls CheckTargetAquired, and once the target is gripped it starts GoToDropOff.
 * With no target, Update asks the boss controller for one and parks the arm with MoveToMiddle. The
 * coroutines share the percentage fields, completion flags, counter and moveTime, so Update starts
 * one only while armMoving is false.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class boss1ArmControlLEFT:MonoBehaviour {

	/// <summary>
	/// The transform being chased or held. It is set by AssignTarget and cleared on abandon,
	/// removal, drop-off or release. While it is non-null, Update starts MoveTheArm and any running
	/// MoveToMiddle aborts.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Placed in Initialize at the grip position of the drop-off pose, nudged 0.01 left and down.
	/// </summary>
	public Transform dropOffTarget;
	
	/// <summary>
	/// Each armNper is the percentage a move is heading for, and armNCurrentPer is the one last
	/// applied by ArmLengthChange. A stage is skipped when the two are equal, and the 100 defaults
	/// match the pose Initialize leaves the arm in.
	/// </summary>
	float arm1per = 100;
	float arm1CurrentPer = 100;
	float arm2per = 100;
	float arm2CurrentPer = 100;
	float arm3per = 100;
	float arm3CurrentPer = 100;
	/// <summary>
	/// Only x is used, and it is always kept between trolleyMin.x and trolleyMax.x.
	/// </summary>
	Vector3 trolleyTarget;
	
	/// <summary>
	/// Per-stage completion flags, cleared at the start of each movement coroutine and by
	/// CancelMove. A flag left true would skip that stage's loop.
	/// </summary>
	bool arm1MoveComplete;
	bool arm2MoveComplete;
	bool arm3MoveComplete;
	bool trolleyMoveComplete;
	
	/// <summary>
	/// Receives the LargePlayWheels and LargePlayClaw messages sent when the trolley or the claws
	/// start moving.
	/// </summary>
	public GameObject myController;
	
	
	/// <summary>
	/// Set by ControlPanelDestroyed; while it is true, Update does nothing.
	/// </summary>
	public bool disabled;
	
	public GameObject sparks;
	
	public Transform trolley;
	public GameObject trolleyWheel01;
	public GameObject trolleyWheel02;
	public GameObject trolleyGear;
	public GameObject trolleySmGear01;
	public GameObject trolleySmGear02;
	public tk2dSpriteAnimator trolleyBevelGear01;
	public tk2dSpriteAnimator trolleyBevelGear02;
	public Vector3 trolleyMax;
	public Vector3 trolleyMin;	
	
	/// <summary>
	/// Section transforms of each segment, with index 0 nearest the base. Initialize parents each
	/// entry to the one before it.
	/// </summary>
	public Transform[] arm1;
	public Transform[] arm2;
	public Transform[] arm3;
	
	/// <summary>
	/// Root of the chain: base, arm1 sections, shoulderJoint, arm2 sections, elbowJoint, arm3
	/// sections.
	/// </summary>
	public Transform @base;
	public Transform shoulderJoint;
	public Transform elbowJoint;
	public Transform wristPivot;
	
	public Transform claw1;
	public Transform claw2;
	
	public GameObject gripTrigger;
	
	/// <summary>
	/// Lookup for CalcArm1: x is a height threshold and y is the arm1 percentage used when the
	/// target is above it. The first match wins, so thresholds must run from highest to lowest.
	/// </summary>
	public Vector2[] arm1Sectors;
	
	/// <summary>
	/// Added to the target x in CalcArm2 before it is converted to a percentage.
	/// </summary>
	public float arm2Correction = 0.04f;
	
	float  	arm3Length = 100;
	/// <summary>
	/// Each travel distance is 0.15 times the section count, set in Initialize. 0.15 is the spread
	/// between the 0% and 100% section spacing in ArmLengthChange (0.05 to 0.2), so it is how far
	/// that segment can lengthen.
	/// </summary>
	float arm3TravelDist;
	float arm3TotalDist = 1.78f;
	float arm3MinDist = 1.02f;
	
	float  	arm2Length = 100;
	float arm2TravelDist;
	float arm2TotalDist = 2.95f;
	float arm2MinDist = 0.955f;
	
	float  	arm1Length = 100;
	float arm1TravelDist;
	float arm1TotalDist;
	
	int t;
	
	/// <summary>
	/// Interpolation progress shared by every movement stage. Each stage resets it to 0 before its
	/// loop, except the arm1 stage, which relies on the reset at the start of the coroutine.
	/// </summary>
	float counter;
	
	public bool armMoving;
	public bool targetAquired;
	
	/// <summary>
	/// The parent the target had before it was gripped; it is restored when the target is dropped
	/// or released.
	/// </summary>
	Transform targetsOldParent;
	
	/// <summary>
	/// Time scale for a stage: counter grows by deltaTime/moveTime, so a larger value slows the
	/// approach.
	/// </summary>
	float moveTime;

	/// <summary>
	/// Box of grip positions the arm can reach, built in Initialize. CalcArm1 and CalcTrolley
	/// reject points outside it.
	/// </summary>
	public Bounds reachArea;
	
	public void OnEnable(){
		// Runs the setup every time the component is enabled, so re-enabling rebuilds the chain
		// and reachArea.
		StartCoroutine(Initialize());
	}
	
	public IEnumerator Initialize(){
		// Waits one frame, so the hierarchy is rebuilt after OnEnable has returned.
		yield return null;
		
		//Chain the arm sections together
		for (int i = arm3.Length-1; i > 0; i--) {
			// Walks from the tip down, making each section a child of the previous one. A local y
			// of 0.2 equals the spacing ArmLengthChange gives at 100 percent.
			arm3[i].parent = arm3[i-1];
			Vector3 sectionPos = arm3[i].localPosition;
			sectionPos.y = 0.2f;
			arm3[i].localPosition = sectionPos;
		}
		// The joints link the segments: the elbow hangs from the last arm2 section and arm3 hangs
		// from the elbow, so moving a lower segment carries everything above it.
		arm3[0].parent = elbowJoint;
		elbowJoint.parent = arm2[arm2.Length-1];
		
		for (int i = arm2.Length-1; i > 0; i--) {
			arm2[i].parent = arm2[i-1];
			Vector3 sectionPos = arm2[i].localPosition;
			sectionPos.y = 0.2f;
			arm2[i].localPosition = sectionPos;
		}
		arm2[0].parent = shoulderJoint;
		shoulderJoint.parent = arm1[arm1.Length-1];
		
		for (int i = arm1.Length-1; i > 0; i--) {
			arm1[i].parent = arm1[i-1];
			Vector3 sectionPos = arm1[i].localPosition;
			sectionPos.y = 0.2f;
			arm1[i].localPosition = sectionPos;
		}
		arm1[0].parent = @base;
		
		arm3TravelDist = 0.15f*arm3.Length;
		arm2TravelDist = 0.15f*arm2.Length;
		arm1TravelDist = 0.15f*arm1.Length;
		///////////////////////////////////
		//Move arm to drop off position  //
		///////////////////////////////////
		//Move trolley
		Vector3 trolleyPos = trolley.position;
		// Snaps to the drop-off pose (trolley at max, arm1 and arm2 at 100, arm3 at 10), the same
		// pose GoToDropOff animates to, and records where the grip ends up.
		trolleyPos.x = trolleyMax.x;
		trolley.position = trolleyPos;
		//Move arm1
		ArmLengthChange(arm1,100);
		//Move arm2
		ArmLengthChange(arm2,100);
		//Move arm3
		ArmLengthChange(arm3,10);
		Vector3 dropOff = gripTrigger.transform.position;
		dropOffTarget.position = dropOff;
		
		dropOffTarget.position = dropOffTarget.position + new Vector3(-0.01f,-0.01f,0);

		///////////////////////////////////////
		//Move arm to abandon target position//
		///////////////////////////////////////
		
		//Move trolley
		trolleyPos = trolley.position;
		// The opposite extreme: trolley at min, arm1 and arm2 at 10, arm3 at 100. The grip
		// position here bounds the other side of the reach box.
		trolleyPos.x = trolleyMin.x;
		trolley.position = trolleyPos;
		//Move arm1
		ArmLengthChange(arm1,10);
		//Move arm2
		ArmLengthChange(arm2,10);
		//Move arm3
		ArmLengthChange(arm3,100);
		
		
		var farRight = gripTrigger.transform.position;
		
		//Create the reach box
		
		var topLeft = Vector3.zero;
		var size = Vector3.zero;
				
		// topLeft is passed to Bounds as its center, the midpoint of the two samples. Example:
		// dropOff (4,1,0) and farRight (1,-2,0) take this branch, giving size (3,3,0) and center
		// (2.5,-0.5,0).
		if(dropOff.x > farRight.x){
			size = dropOff - farRight;
			topLeft = new Vector3(farRight.x + size.x*0.5f,dropOff.y - size.y*0.5f,dropOff.z);
			
		}else{
			size = new Vector3(farRight.x-dropOff.x,dropOff.y-farRight.y,dropOff.z);
			topLeft = new Vector3(dropOff.x + size.x*0.5f,dropOff.y - size.y*0.5f,dropOff.z);
		}
		
		// A depth of 100 means Contains accepts any z within 50 of dropOff.z.
		size.z = 100;
		
		reachArea = new Bounds(topLeft, size);
		
		// Leaves every segment at 100 percent, matching the current-percentage defaults.
		ArmLengthChange(arm1,100);
		ArmLengthChange(arm2,100);
		ArmLengthChange(arm3,100);
		
	}
	
	/// <summary>
	/// Sets a segment's length by spacing its chained sections: spacing = per*0.15/100 + 0.05, so
	/// 100 gives 0.2 and 10 gives 0.065 per section. It also records the new current percentage,
	/// which the movement loops read back every frame.
	/// </summary>
	public void ArmLengthChange(Transform[] arm, float per){
		
		var temp = (per*0.15f/100)+0.05f;
		
		//arm2 is special...
		if(arm==arm2){
			// arm2 sections are spaced along negative local y, so only the sign flips.
			temp = -temp;
		}
		
		for (t=0; t < arm.Length;t++) {
			Vector3 sectionPos = arm[t].localPosition;
			sectionPos.y = temp;
			arm[t].localPosition = sectionPos;
		}
		
		// Segments are matched by reference, so only this component's three arrays update a
		// current percentage.
		if(arm==arm1){
			arm1CurrentPer = per;
		}
		if(arm==arm2){
			arm2CurrentPer = per;
		}
		if(arm==arm3){
			arm3CurrentPer = per;
			//Offset to do with the position at scale 1
			Vector3 firstPos = arm[0].localPosition;
			// Applied after the loop, so only arm3[0] sits 0.1578 farther out. At 10 percent it
			// ends up 0.2228 from the elbow, against 0.065 for the other sections.
			firstPos.y = firstPos.y+0.1578f;
			arm[0].localPosition = firstPos;
		}
		
		
	}
	
	/// <summary>
	/// Picks the arm1 percentage from the target's height. It fails when the point is outside
	/// reachArea or below every threshold. Example: sectors (2,20), (0,60), (-2,100) with pt.y 0.5
	/// skip the first entry and choose 60.
	/// </summary>
	public bool CalcArm1(Vector3 pt){
		if(!reachArea.Contains(pt)){
			return false;
		}
		for (var i = 0; i < arm1Sectors.Length; i++) {
			if(pt.y > arm1Sectors[i].x){
				arm1per = arm1Sectors[i].y;
				return true;
			}	
		}
		return false;
	}
	
	public bool CalcArm2(Vector3 pt){
		//determine length as percentage
		if(pt.x >= (shoulderJoint.position.x + arm2MinDist) && pt.x <= (shoulderJoint.position.x + arm2TotalDist)){
			// Maps the target x within the shoulder's reach window to a percentage of arm2's
			// travel. Example: shoulder x 0 and ten arm2 sections (travel 1.5) with pt.x 1.705
			// give (1.705+0.04-0.955)*100/1.5, about 52.7.
			arm2per = (pt.x + arm2Correction - (shoulderJoint.position.x + arm2MinDist))*100 / arm2TravelDist;
			return true;
		}else{
			//goal is out of range so calculation is impossible
			return false;
		}
	
	}
	
	public bool CalcTrolley(Vector3 pt){
		//Make sure pt is in the reachArea
		if(!reachArea.Contains(pt)){
			return false;
		}
		// Shifts the trolley by the target's offset from the middle of arm2's travel, then clamps
		// to the rail. Example: trolley x 0, shoulder x 0.3 and travel 1.5 give a middle of 2.005,
		// so pt.x 3 asks for trolley x 0.995 unless trolleyMax.x is smaller.
		var middleOfArm2 = (shoulderJoint.position.x + ((arm2TravelDist*0.5f)+arm2MinDist));
		//determine how far we need to move the trolley
		if(pt.x < middleOfArm2){
			trolleyTarget.x = trolley.position.x - (middleOfArm2-pt.x);
		}else if (pt.x >= middleOfArm2){
			trolleyTarget.x = trolley.position.x + (pt.x-middleOfArm2);
		}
		if(trolleyTarget.x < trolleyMin.x){
			trolleyTarget.x = trolleyMin.x;
		}
		if(trolleyTarget.x > trolleyMax.x){
			trolleyTarget.x = trolleyMax.x;
		}
		return true;
	}
	
	public bool CalcArm3(Vector3 pt){
		 //determine length as percentage
		arm3per = (elbowJoint.position.y - arm3MinDist -pt.y) *100 / arm3TravelDist;
		if(arm3per >= 10 && arm3per <= 100){
			return true;
		}else{
			// On failure the goal reverts to the current value, so no stale target stays in
			// arm3per.
			arm3per = arm3CurrentPer;
			return false;
		}
		
	}
	
	/// <summary>
	/// Parks the arm at trolley min with arm1 at 100 and arm2 and arm3 at 50, in the same stage
	/// order as MoveTheArm. Every stage checks target each frame and cancels as soon as one is
	/// assigned, so Update can start MoveTheArm.
	/// </summary>
	public IEnumerator MoveToMiddle(){

		armMoving = true;
		counter = 0;
	
		float gearAngle = 5;
				
		arm1per = 100;
		arm2per = 50;
		arm3per = 50;
		trolleyTarget.x = trolleyMin.x;
		
		moveTime = 1;
		
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
		
		
		if(arm1per != arm1CurrentPer){
			
			while (!arm1MoveComplete){
				// While the game is paused nothing advances, but the loop keeps yielding.
				if(!gameManager.gamePaused){
					// Lerping from a current value that this call itself updates moves a growing
					// fraction of the remaining gap each frame. Once counter reaches 1, Lerp
					// returns the goal, and the within-1 check snaps it exactly.
					ArmLengthChange(arm1,Mathf.Lerp(arm1CurrentPer,arm1per,counter));
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(arm1CurrentPer-arm1per) < 1){
						ArmLengthChange(arm1,arm1per);
						arm1MoveComplete = true;
					}
					if(target != null){
						// CancelMove stops this coroutine by name and resets the shared state;
						// yield break ends it here regardless.
						CancelMove();
						yield break;
					}
				}
				yield return null;
			}
		}
		
		if(trolleyTarget.x != trolley.position.x){
			//sound fx
			counter = 0;
			myController.SendMessage("LargePlayWheels");
			if(trolley.position.x < trolleyTarget.x){
				// Wheels turn 5 degrees per frame, negative when travelling toward larger x. The
				// small gears turn at half that rate, in opposite directions to each other.
				gearAngle = -5;
			}else{
				gearAngle = 5;
			}
			
			while (!trolleyMoveComplete){
				if(!gameManager.gamePaused){
					// The same self-updating Lerp as the arm stages, applied to the trolley's live
					// x; it snaps once within 0.01.
					float miFl = Mathf.Lerp(trolley.position.x,trolleyTarget.x,counter);
					Vector3 miV3 = trolley.position;
					miV3.x = miFl;
					trolley.position = miV3;
					
					miFl = trolleyWheel01.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyWheel01.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyWheel01.transform.localEulerAngles = miV3;
					
					miFl = trolleyWheel02.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyWheel02.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyWheel02.transform.localEulerAngles = miV3;
					
					miFl = trolleyGear.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyGear.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyGear.transform.localEulerAngles = miV3;
					
					miFl = trolleySmGear01.transform.localEulerAngles.z+-gearAngle*0.5f;
					miV3 = trolleySmGear01.transform.localEulerAngles;
					miV3.z = miFl;
					trolleySmGear01.transform.localEulerAngles = miV3;
					
					miFl = trolleySmGear02.transform.localEulerAngles.z+gearAngle*0.5f;
					miV3 = trolleySmGear02.transform.localEulerAngles;
					miV3.z = miFl;
					trolleySmGear02.transform.localEulerAngles = miV3;
					
					// The bevel gear animations are played on every frame of travel and stopped
					// once the trolley arrives.
					trolleyBevelGear01.Play();
					trolleyBevelGear02.Play();
					
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(trolley.position.x - trolleyTarget.x) < 0.01f){
						var flo = trolleyTarget.x;
						var vec = trolley.position;
						vec.x = flo;
						trolley.position = vec;
						trolleyMoveComplete = true;
					}
					if(target != null){
						CancelMove();
						yield break;
					}
				}
				yield return null;
			}
			trolleyBevelGear01.Stop();
			trolleyBevelGear02.Stop();
		}
		
		if(arm3per != arm3CurrentPer){
			counter = 0;
			
			while (!arm3MoveComplete){
				
				if(!gameManager.gamePaused){
					ArmLengthChange(arm3,Mathf.Lerp(arm3CurrentPer,arm3per,counter));
					// Here counter grows by deltaTime alone, so arm3 stages ignore moveTime and
					// finish within about a second.
					counter +=Time.deltaTime;
					if(Mathf.Abs(arm3CurrentPer-arm3per) < 1){
						ArmLengthChange(arm3,arm3per);
						arm3MoveComplete = true;
					}
					if(target != null){
						CancelMove();
						yield break;
					}
				}
				yield return null;
			}
		}
		
		if(arm2per != arm2CurrentPer){
			counter = 0;
			while (!arm2MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm2,Mathf.Lerp(arm2CurrentPer,arm2per,counter));
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(arm2CurrentPer-arm2per) < 1){
						ArmLengthChange(arm2,arm2per);
						arm2MoveComplete = true;
					}
					if(target != null){
						CancelMove();
						yield break;
					}
				}
				yield return null;
			}
		}
		
		// When nothing needs to move, every stage is skipped and this line is reached in the same
		// frame, so Update restarts the coroutine each frame while target stays null.
		armMoving = false;
		
		
	}
	
	
	/// <summary>
	/// Carries a gripped target to the drop-off pose, lets it go and tells the boss controller to
	/// eat. Its stages never check target, so only an outside CancelMove, such as the one from
	/// TargetRemoved, stops it.
	/// </summary>
	public IEnumerator GoToDropOff(){
		boss1Controller.instance.leftArmState = armState.deliveringTarget;
		
		armMoving = true;
		counter = 0;
	
		float gearAngle = 5;
				
		arm1per = 100;
		arm2per = 100;
		arm3per = 10;
		trolleyTarget.x = trolleyMax.x;
		
		
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
		
		boss1Controller.instance.TargetReadyToEat();
		
		if(arm1per != arm1CurrentPer){
			// Stage time scales with distance at 20 percentage points per unit, with a floor of 1.
			// Example: arm1 going from 40 to 100 gives a moveTime of 3.
			moveTime = Mathf.Abs(arm1CurrentPer-arm1per)/20;
			if(moveTime<1){
				moveTime = 1;
			}
			
			while (!arm1MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm1,Mathf.Lerp(arm1CurrentPer,arm1per,counter));
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(arm1CurrentPer-arm1per) < 1){
						ArmLengthChange(arm1,arm1per);
						arm1MoveComplete = true;
					}
				}
				yield return null;
			}
		}
		
		if(trolleyTarget.x != trolley.position.x){
			//sound fx
			counter = 0;
			myController.SendMessage("LargePlayWheels");
			// Six units of time per unit of rail distance, with a floor of 1; 0.5 units of travel
			// gives 3.
			moveTime = Mathf.Abs(trolley.position.x-trolleyTarget.x)*6;
			if(moveTime<1){
				moveTime = 1;
			}
			if(trolley.position.x < trolleyTarget.x){
				gearAngle = -5;
			}else{
				gearAngle = 5;
			}
			
			while (!trolleyMoveComplete){
				if(!gameManager.gamePaused){
					float miFl = Mathf.Lerp(trolley.position.x,trolleyTarget.x,counter);
					Vector3 miV3 = trolley.position;
					miV3.x = miFl;
					trolley.position = miV3;
					
					miFl = trolleyWheel01.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyWheel01.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyWheel01.transform.localEulerAngles = miV3;
					
					miFl = trolleyWheel02.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyWheel02.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyWheel02.transform.localEulerAngles = miV3;
					
					miFl = trolleyGear.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyGear.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyGear.transform.localEulerAngles = miV3;
					
					miFl = trolleySmGear01.transform.localEulerAngles.z+-gearAngle*0.5f;
					miV3 = trolleySmGear01.transform.localEulerAngles;
					miV3.z = miFl;
					trolleySmGear01.transform.localEulerAngles = miV3;
					
					miFl = trolleySmGear02.transform.localEulerAngles.z+gearAngle*0.5f;
					miV3 = trolleySmGear02.transform.localEulerAngles;
					miV3.z = miFl;
					trolleySmGear02.transform.localEulerAngles = miV3;
					
					trolleyBevelGear01.Play();
					trolleyBevelGear02.Play();
					
					
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(trolley.position.x - trolleyTarget.x) < 0.01f){
						var flo = trolleyTarget.x;
						var trolleyPos = trolley.position;
						trolleyPos.x = flo;
						trolley.position = trolleyPos;
						trolleyMoveComplete = true;
					}
				}
				yield return null;
			}
			trolleyBevelGear01.Stop();
			trolleyBevelGear02.Stop();
		}
		
		if(arm3per != arm3CurrentPer){
			counter = 0;
			
			while (!arm3MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm3,Mathf.Lerp(arm3CurrentPer,arm3per,counter));
					counter +=Time.deltaTime;
					
					if(Mathf.Abs(arm3CurrentPer-arm3per) < 1){
						ArmLengthChange(arm3,arm3per);
						arm3MoveComplete = true;
					}
				}
				yield return null;
			}
		}
		
		if(arm2per != arm2CurrentPer){
			counter = 0;
			myController.SendMessage("LargePlayClaw");
			moveTime = Mathf.Abs(arm2CurrentPer-arm2per)/20;
			if(moveTime<1){
				moveTime = 1;
			}
			while (!arm2MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm2,Mathf.Lerp(arm2CurrentPer,arm2per,counter));
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(arm2CurrentPer-arm2per) < 1){
						ArmLengthChange(arm2,arm2per);
						arm2MoveComplete = true;
					}
				}
				yield return null;
			}
		}
		
		// The boss controller is told the target is gone before the arm releases it.
		boss1Controller.instance.SendMessage("RemoveTarget",target.gameObject);
		
		var targetOldZPos = target.transform.position.z;
		
		var pos = target.transform.position;
		// The target is held at z 1 while it falls free for half a second, then put back at its
		// old z before UnSpawn.
		pos.z = 1;
		target.transform.position = pos; 
		
		target.rigidbody.detectCollisions = true;
		target.rigidbody.useGravity = true;
		
		target.parent = targetsOldParent;
		
		// Claws open to plus and minus 45 degrees to drop the target and close to 0 afterwards.
		var ang = 45;
		var vec = claw1.localEulerAngles;
		vec.z = ang;
		claw1.localEulerAngles = vec;
		ang = -45;
		vec = claw2.localEulerAngles;
		vec.z = ang;
		claw2.localEulerAngles = vec;
		
		// The state returns to idle before the wait, but armMoving stays true until the end, so
		// Update starts no other move in the meantime.
		boss1Controller.instance.leftArmState = armState.idle;
		
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
		
		pos = target.transform.position;
		pos.z = targetOldZPos; 
		target.transform.position = pos; 
		
		
		target.SendMessage("UnSpawn",SendMessageOptions.DontRequireReceiver);
		target = null;
		
		ang = 0;
		vec = claw1.localEulerAngles;
		vec.z = ang;
		claw1.localEulerAngles = vec;
		ang = 0;
		vec = claw2.localEulerAngles;
		vec.z = ang;
		claw2.localEulerAngles = vec;
		boss1Controller.instance.Eat();
		boss1Controller.instance.MouthClose();
		targetAquired = false;
		armMoving = false;
				
	}
	
	/// <summary>
	/// Reaches for tar in four stages, each planned just before it runs: arm1 from the target's
	/// height, then the trolley, then arm3, then arm2. The order matters because CalcTrolley,
	/// CalcArm3 and CalcArm2 read the trolley, elbow and shoulder positions left by the earlier
	/// stages. Any failed plan abandons the target and cancels the move.
	/// </summary>
	public IEnumerator MoveTheArm(Transform tar){
		
		boss1Controller.instance.leftArmState = armState.seekingTarget;
		armMoving = true;
		counter = 0;
	
		float gearAngle = 5;
				
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
		
		// Claws start closed and open just before arm3 descends.
		var ang = 0;
		var vec = claw1.localEulerAngles;
		vec.z = ang;
		claw1.localEulerAngles = vec;
		ang = 0;
		vec = claw2.localEulerAngles;
		vec.z = ang;
		claw2.localEulerAngles = vec;
		
		
		if(!CalcArm1(tar.position)){
				AbandonTarget();
				CancelMove();
				yield break;
		}
		if(arm1per != arm1CurrentPer){
			
			moveTime = Mathf.Abs(arm1CurrentPer-arm1per)/20;
			if(moveTime<1){
				moveTime = 1;
			}
			
			while (!arm1MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm1,Mathf.Lerp(arm1CurrentPer,arm1per,counter));
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(arm1CurrentPer-arm1per) < 1){
						ArmLengthChange(arm1,arm1per);
						arm1MoveComplete = true;
					}
				}
				yield return null;
			}
		}
		if(!CalcTrolley(tar.position)){
			AbandonTarget();
			CancelMove();
			yield break;
		}
		
		if(trolleyTarget.x != trolley.position.x){
			//sound fx
			counter = 0;
			myController.SendMessage("LargePlayWheels");
			moveTime = Mathf.Abs(trolley.position.x-trolleyTarget.x)*6;
			if(moveTime<1){
				moveTime = 1;
			}
			if(trolley.position.x < trolleyTarget.x){
				gearAngle = -5;
			}else{
				gearAngle = 5;
			}
			
			while (!trolleyMoveComplete){
				if(!gameManager.gamePaused){
					float miFl = Mathf.Lerp(trolley.position.x,trolleyTarget.x,counter);
					Vector3 miV3 = trolley.position;
					miV3.x = miFl;
					trolley.position = miV3;
					
					miFl = trolleyWheel01.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyWheel01.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyWheel01.transform.localEulerAngles = miV3;
					
					miFl = trolleyWheel02.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyWheel02.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyWheel02.transform.localEulerAngles = miV3;
					
					miFl = trolleyGear.transform.localEulerAngles.z+gearAngle;
					miV3 = trolleyGear.transform.localEulerAngles;
					miV3.z = miFl;
					trolleyGear.transform.localEulerAngles = miV3;
					
					miFl = trolleySmGear01.transform.localEulerAngles.z+-gearAngle*0.5f;
					miV3 = trolleySmGear01.transform.localEulerAngles;
					miV3.z = miFl;
					trolleySmGear01.transform.localEulerAngles = miV3;
					
					miFl = trolleySmGear02.transform.localEulerAngles.z+gearAngle*0.5f;
					miV3 = trolleySmGear02.transform.localEulerAngles;
					miV3.z = miFl;
					trolleySmGear02.transform.localEulerAngles = miV3;
					trolleyBevelGear01.Play();
					trolleyBevelGear02.Play();
					
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(trolley.position.x - trolleyTarget.x) < 0.01f){
						var flo = trolleyTarget.x;
						var trolleyPos = trolley.position;
						trolleyPos.x = flo;
						trolley.position = trolleyPos;
						trolleyMoveComplete = true;
					}
				}
				yield return null;
			}
			trolleyBevelGear01.Stop();
			trolleyBevelGear02.Stop();
		}
		
		
		ang = 45;
		vec = claw1.localEulerAngles;
		vec.z = ang;
		claw1.localEulerAngles = vec;
		ang = -45;
		vec = claw2.localEulerAngles;
		vec.z = ang;
		claw2.localEulerAngles = vec;
		myController.SendMessage("LargePlayClaw");
		
		if(!CalcArm3(tar.position)){
			AbandonTarget();
			CancelMove();
			yield break;
		}
		
		if(arm3per != arm3CurrentPer){
			counter = 0;
			
			while (!arm3MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm3,Mathf.Lerp(arm3CurrentPer,arm3per,counter));
					counter +=Time.deltaTime;
					
					if(Mathf.Abs(arm3CurrentPer-arm3per) < 1){
						ArmLengthChange(arm3,arm3per);
						arm3MoveComplete = true;
					}
				}
				yield return null;
			}
		}
		
		if(!CalcArm2(tar.position)){
			AbandonTarget();
			CancelMove();
			yield break;
		}
		
		if(arm2per != arm2CurrentPer){
			counter = 0;
			moveTime = Mathf.Abs(arm2CurrentPer-arm2per)/20;
			if(moveTime<1){
				moveTime = 1;
			}
			while (!arm2MoveComplete){
				if(!gameManager.gamePaused){
					ArmLengthChange(arm2,Mathf.Lerp(arm2CurrentPer,arm2per,counter));
					counter +=Time.deltaTime/moveTime;
					
					if(Mathf.Abs(arm2CurrentPer-arm2per) < 1){
						ArmLengthChange(arm2,arm2per);
						arm2MoveComplete = true;
					}
				}
				yield return null;
			}
		}
		
		// Ends through CancelMove, which sets the state to idle and armMoving to false. If the
		// grip closed during the move, Update then sees targetAquired and starts GoToDropOff.
		CancelMove();
		
		
	}
	
	/// <summary>
	/// Polled by Update while the arm moves. Once the grip is within 0.1 in x and 0.2 in y of the
	/// target, it freezes the target's physics, snaps it onto the grip and reparents it there, so
	/// later moves carry it.
	/// </summary>
	public bool CheckTargetAquired(){

		if(target == null){
			return false;
		}
		
		if( Mathf.Abs(target.position.x - gripTrigger.transform.position.x)<0.1f && Mathf.Abs(target.position.y - gripTrigger.transform.position.y)<0.2f){
			
			target.SendMessage("ChangeState","still",SendMessageOptions.DontRequireReceiver);
			target.rigidbody.velocity = Vector3.zero;
			target.rigidbody.detectCollisions = false;
			target.rigidbody.useGravity = false;
			
			var flo = gripTrigger.transform.position.x;
			var vec = target.transform.position;
			vec.x = flo;
			target.transform.position = vec;
			
			flo = gripTrigger.transform.position.y;
			vec = target.transform.position;
			vec.y = flo;
			target.transform.position = vec;
			
			targetsOldParent = target.transform.parent;
			target.parent = gripTrigger.transform;
			
			targetAquired = true;
			var ang = 0;
			var vec2 = claw1.localEulerAngles;
			vec2.z = ang;
			claw1.localEulerAngles = vec2;
			ang = 0;
			vec2 = claw2.localEulerAngles;
			vec2.z = ang;
			claw2.localEulerAngles = vec2;
			return true;	
		}
		return false;
	}

	public void AssignTarget(GameObject tar){
		target = tar.transform;
	}
	
	/// <summary>
	/// Removals of other objects are ignored. Only the current target is cleared, and a move in
	/// progress is cancelled.
	/// </summary>
	public void TargetRemoved(GameObject tar){
		if(target != null){
			if(tar == target.gameObject){
				target = null;
				targetAquired = false;
				if(armMoving){
					CancelMove();
				}
			}
		}
	}

	public void AbandonTarget(){
		target = null;
	}

	/// <summary>
	/// Stopping by name works here because Update starts these coroutines with the string overload.
	/// It also clears the flags, closes the claws and sets the arm state to idle.
	/// </summary>
	public void CancelMove(){
		
		StopCoroutine("GoToDropOff");
		StopCoroutine("MoveTheArm");
		StopCoroutine("MoveToMiddle");
		trolleyBevelGear01.Stop();
		trolleyBevelGear02.Stop();
		
		armMoving = false;
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
				
		var ang = 0;
		var vec = claw1.localEulerAngles;
		vec.z = ang;
		claw1.localEulerAngles = vec;
		ang = 0;
		vec = claw2.localEulerAngles;
		vec.z = ang;
		claw2.localEulerAngles = vec;
		
		boss1Controller.instance.leftArmState = armState.idle;
		
	}
	
	/// <summary>
	/// Disables the arm for good. It cancels any move and releases a held, active target with a
	/// brief claw opening. It then blows the arm apart from the wrist back to the base, detaching
	/// one piece every 0.1 seconds after the wrist.
	/// </summary>
	public IEnumerator ControlPanelDestroyed(){
		if(armMoving){
			Debug.Log("Control panel has been destroyed so I am CancelMove() now");
			CancelMove();
		}
		disabled = true;
		boss1Controller.instance.leftArmState = armState.disabled;
		boss1Controller.instance.SendMessage("Yell");
		
		var ang = 0;
		var vec = claw1.localEulerAngles;
		vec.z = ang;
		claw1.localEulerAngles = vec;
		ang = 0;
		vec = claw2.localEulerAngles;
		vec.z = ang;
		claw2.localEulerAngles = vec;
		
		if(targetAquired && target != null && target.gameObject.activeSelf){
			//release target
			target.rigidbody.detectCollisions = true;
			target.rigidbody.useGravity = true;
			
			target.parent = targetsOldParent;
			//re-animated
			target.SendMessage("ChangeState","walk",SendMessageOptions.DontRequireReceiver);
			
			ang = 45;
			vec = claw1.localEulerAngles;
			vec.z = ang;
			claw1.localEulerAngles = vec;
			ang = -45;
			vec = claw2.localEulerAngles;
			vec.z = ang;
			claw2.localEulerAngles = vec;
			
			
			
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.5f));
			
			ang = 0;
			vec = claw1.localEulerAngles;
			vec.z = ang;
			claw1.localEulerAngles = vec;
			ang = 0;
			vec = claw2.localEulerAngles;
			vec.z = ang;
			claw2.localEulerAngles = vec;
			
			targetAquired = false;
			target = null;
		}
		
		sparks.SetActive(true);
		
		sparks.transform.position = wristPivot.position;
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
		baddieManagerScript.instance.SendMessage("SpawnExplosion",wristPivot.position);
		DetachSection(wristPivot);
		
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
		
		// Tip sections come off first, each with a 50 percent chance of an explosion; the joints
		// always explode.
		for(int i=(arm3.Length-1);i>=0;i--){
			sparks.transform.position = arm3[i].position;	
			if(Random.value<0.5f){
				baddieManagerScript.instance.SendMessage("SpawnExplosion",arm3[i].position);
			}
			DetachSection(arm3[i]);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
		}
		
		sparks.transform.position = elbowJoint.position;
		baddieManagerScript.instance.SendMessage("SpawnExplosion",elbowJoint.position);		
		DetachSection(elbowJoint);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
		
		for(int i=(arm2.Length-1);i>=0;i--){
			sparks.transform.position = arm2[i].position;
			if(Random.value<0.5f){
				baddieManagerScript.instance.SendMessage("SpawnExplosion",arm2[i].position);
			}
			DetachSection(arm2[i]);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
		}
		
		sparks.transform.position = shoulderJoint.position;
		baddieManagerScript.instance.SendMessage("SpawnExplosion",shoulderJoint.position);
		DetachSection(shoulderJoint);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
		
		for(int i=(arm1.Length-1);i>=0;i--){
			sparks.transform.position = arm1[i].position;
			if(Random.value<0.5f){
				baddieManagerScript.instance.SendMessage("SpawnExplosion",arm1[i].position);
			}
			DetachSection(arm1[i]);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(0.1f));
		}
		
		sparks.GetComponent<ParticleSystem>().Stop();
		// Stops the remaining coroutines on this component before the arm is reported destroyed.
		StopAllCoroutines();
		boss1Controller.instance.leftArmState = armState.disabled;
		boss1Controller.instance.SendMessage("ArmDestroyed");
	}
	
	/// <summary>
	/// Frees a piece by parenting it to this object and handing it to physics. It gets a random
	/// sideways force from -50 to 49 (integer Random.Range excludes the maximum), an upward force
	/// of 50 and a spin about z.
	/// </summary>
	public void DetachSection(Transform sec){
		sec.parent = transform;
		sec.rigidbody.isKinematic = false;
		sec.rigidbody.useGravity = true;
 		sec.rigidbody.AddForce(Random.Range(-50,50),50,0);
		sec.rigidbody.AddTorque(0,0,100);
	}

	/// <summary>
	/// Each movement coroutine sets armMoving before its first yield, so once Update starts one it
	/// starts no other on the next frame.
	/// </summary>
	public void Update(){
		if(!disabled){
			if(armMoving == true){
				if(targetAquired == false){
					CheckTargetAquired();	
				}
			}else if(targetAquired == true){
				//Targeted so get one
				StartCoroutine("GoToDropOff");
			}else if(target != null){
				// The string overload with a single argument keeps MoveTheArm stoppable by name in
				// CancelMove.
				StartCoroutine("MoveTheArm",target);
			}
			
			if(target == null){
				
				// Sent on every frame without a target. If a target gets assigned, a running
				// MoveToMiddle cancels itself.
				boss1Controller.instance.SendMessage("NewLeftTarget");
				
				if(armMoving == false){
					StartCoroutine("MoveToMiddle");
				}
			}
		}		
	}
	
}
