/*
 * Drives a boss arm built from three chains of telescoping segments (arm1, arm2, arm3) that ride
 * on a trolley sliding along X, and uses it to grab a target and carry it to a drop-off pose.
 * Update acts as the state loop. With a target and no move running, it starts MoveTheArm, which
 * moves arm1, then the trolley, then arm3, then arm2. While the arm moves, CheckTargetAquired
 * snaps the target into the grip; once it is held and the arm is idle, GoToDropOff delivers it.
 * With no target, Update asks boss1Controller for one and parks the arm with MoveToMiddle. The
 * coroutines share counter, moveTime, the per/CurrentPer pairs and the completion flags, and are
 * started by name so that CancelMove can stop them by name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class boss1ArmControl : MonoBehaviour 
{
	/// <summary>
	/// Current target. Null makes Update request a new one and park the arm; a non-null value
	/// aborts MoveToMiddle at its next stage check.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Initialize moves this to the grip's position in the drop-off pose, and it forms one corner
	/// of reachArea.
	/// </summary>
	public Transform dropOffTarget;
	/// <summary>
	/// Goal percentage for arm1, set by CalcArm1 or by a move coroutine and compared against
	/// arm1CurrentPer before a stage runs.
	/// </summary>
	private float arm1per = 100;
	/// <summary>
	/// Last percentage applied to arm1 by ArmLengthChange; each lerp step starts from this value.
	/// </summary>
	public float arm1CurrentPer = 100;
	public float arm2per = 100;
	public float arm2CurrentPer = 100;
	private float arm3per = 100;
	public float arm3CurrentPer = 100;
	/// <summary>
	/// Only the x component is read or written.
	/// </summary>
	private Vector3 trolleyTarget;
	/// <summary>
	/// Loop exit flags, one per stage; each move coroutine and CancelMove reset all four to false.
	/// </summary>
	private bool arm1MoveComplete;
	private bool arm2MoveComplete;
	private bool arm3MoveComplete;
	private bool trolleyMoveComplete;
	/// <summary>
	/// Receives the LargePlayWheels and LargePlayClaw messages when the trolley or claw starts
	/// moving.
	/// </summary>
	public GameObject myController;
	public GameObject sparks;
	public bool disabled;

	public Transform trolley;
	public GameObject trolleyWheel01;
	public GameObject trolleyWheel02;
	public GameObject trolleyGear;
	public GameObject trolleySmGear01;
	public GameObject trolleySmGear02;
	public tk2dSpriteAnimator trolleyBevelGear01;
	public tk2dSpriteAnimator trolleyBevelGear02;
	/// <summary>
	/// Only x is used; trolley targets are clamped to [trolleyMin.x, trolleyMax.x]. GoToDropOff
	/// drives to trolleyMin.x and MoveToMiddle to trolleyMax.x.
	/// </summary>
	public Vector3 trolleyMax;
	public Vector3 trolleyMin;
	/// <summary>
	/// Segments ordered from the root outward; Initialize parents each one to the one before it.
	/// </summary>
	public Transform[] arm1;
	public Transform[] arm2;
	public Transform[] arm3;
	public Transform @base;
	public Transform shoulderJoint;
	public Transform elbowJoint;
	public Transform wristPivot;
	public Transform claw1;
	public Transform claw2;
	public GameObject gripTrigger;
	/// <summary>
	/// x is a world Y threshold and y is the arm1 percentage to use. CalcArm1 takes the first entry
	/// whose threshold is below the target's y, so entry order decides which sector wins.
	/// </summary>
	public Vector2[] arm1Sectors;
	/// <summary>
	/// World-unit offset added in CalcArm2 before the distance is turned into a percentage.
	/// </summary>
	public float arm2Correction = .04f;
	/// <summary>
	/// Only used to derive arm3TravelDist; 100 * .0015 gives 0.15 per segment, the same span
	/// ArmLengthChange covers from 0% (0.05) to 100% (0.2).
	/// </summary>
	private float arm3Length = 100;
	private float arm3TravelDist;
	private float arm3TotalDist = 1.78f;
	/// <summary>
	/// Vertical gap below the elbow that CalcArm3 treats as 0% extension.
	/// </summary>
	private float arm3MinDist = 1.02f;
	private float arm2Length = 100;
	private float arm2TravelDist;
	/// <summary>
	/// CalcArm2 rejects points farther than this left of the shoulder.
	/// </summary>
	private float arm2TotalDist = 2.95f;
	/// <summary>
	/// CalcArm2 rejects points closer than this left of the shoulder.
	/// </summary>
	private float arm2MinDist = 0.955f;
	private float arm1Length = 100;
	private float arm1TravelDist;
	private float arm1TotalDist;
	/// <summary>
	/// Loop index kept as a field and shared by Initialize and ArmLengthChange, so no loop over t
	/// may call the other method mid-loop.
	/// </summary>
	private int t;
	/// <summary>
	/// Lerp parameter shared by every stage; each stage resets it to 0 before its loop.
	/// </summary>
	private float counter;
	/// <summary>
	/// True while a move coroutine runs; Update starts a new move only when this is false.
	/// </summary>
	private bool armMoving;
	private bool targetAquired;
	private Transform targetsOldParent;
	/// <summary>
	/// Seconds a stage should take; the counter advances by deltaTime / moveTime.
	/// </summary>
	private float moveTime;
	
	/// <summary>
	/// Box between the grip positions of the two extreme poses measured in Initialize. CalcArm1 and
	/// CalcTrolley reject points outside it.
	/// </summary>
	public Bounds reachArea;

	/// <summary>
	/// Runs the setup again every time the component is enabled.
	/// </summary>
	public void OnEnable () {StartCoroutine(Initialize());}

	public IEnumerator Initialize()
	{
		// Runs the setup one frame after enabling rather than immediately.
		yield return null;
		// Chains each segment under the previous one so raising one segment's local y carries
		// every later segment with it; 0.2 is the 100% value of ArmLengthChange.
		for(t = arm3.Length - 1; t > 0; t--) //start at the farthest reaching arm segment up to the claw for arm 3...
		{
			arm3[t].parent = arm3[t-1];
			arm3[t].localPosition = new Vector3(arm3[t].localPosition.x, .2f, arm3[t].localPosition.z);
		}
		arm3[0].parent = elbowJoint;//reparent the 1st arm3 segment to the elbow joint
		elbowJoint.parent =  arm2[arm2.Length - 1]; //reparent the elbow jouint to the last arm2 segment
		for(t = arm2.Length - 1; t > 0; t--)
		{
			arm2[t].parent = arm2[t-1];
			arm2[t].localPosition = new Vector3(arm2[t].localPosition.x, .2f, arm2[t].localPosition.z);
		}
		arm2[0].parent = shoulderJoint;//reparent the 1st arm2 segment to the shoulder
		// The shoulder rides on the tip of arm1, so arm1's length lifts arm2 and everything beyond
		// it.
		shoulderJoint.parent =  arm1[arm1.Length - 1];
		for(t = arm1.Length - 1; t > 0; t--)
		{
			arm1[t].parent = arm1[t-1];
			arm1[t].localPosition = new Vector3(arm1[t].localPosition.x, .2f, arm1[t].localPosition.z);
		}
		// This completes one hierarchy: base, arm1, shoulder, arm2, elbow, arm3.
		arm1[0].parent = @base;
		// Full extension span of a chain: 0.15 per segment, so a 4-segment arm3 gives 0.6 world
		// units between 0% and 100%.
		arm3TravelDist = arm3Length * .0015f * arm3.Length;
		arm2TravelDist = arm2Length * .0015f * arm2.Length;
		arm1TravelDist = arm1Length * .0015f * arm1.Length;
		// Pose one matches GoToDropOff (trolley at min, arm1 and arm2 at 100, arm3 at 10); the
		// grip position it yields becomes dropOffTarget.
		trolley.position = new Vector3(trolleyMin.x, trolley.position.y, trolley.position.z);
		ArmLengthChange(arm1, 100);
		ArmLengthChange(arm2, 100);
		ArmLengthChange(arm3, 10);
		dropOffTarget.position = gripTrigger.transform.position;
		// Pose two is the opposite extreme (trolley at max, arm1 and arm2 at 10, arm3 at 100); its
		// grip position is the other corner of reachArea.
		trolley.position = new Vector3(trolleyMax.x, trolley.position.y, trolley.position.z);
		ArmLengthChange(arm1, 10);
		ArmLengthChange(arm2, 10);
		ArmLengthChange(arm3, 100);
		Vector3 pt2 = gripTrigger.transform.position;
		Vector3 center;
		Vector3 size;
		// Both branches centre the box on the X and Y midpoints of the two corners. Example:
		// drop-off (2,3,0) and pt2 (-1,1,0) give size (3,2) and centre (0.5,2,0).
		if(dropOffTarget.position.x > pt2.x)
		{
			size = dropOffTarget.position - pt2;
			center = new Vector3(pt2.x + size.x * .5f, dropOffTarget.position.y - size.y * .5f, dropOffTarget.position.z);
		}
		else
		{
			size = new Vector3(pt2.x - dropOffTarget.position.x, dropOffTarget.position.y - pt2.y, dropOffTarget.position.z);
			center = new Vector3(dropOffTarget.position.x + size.x * .5f, dropOffTarget.position.y - size.y * .5f, dropOffTarget.position.z);
		}
		size.z = 100; //i can reach the target on the Z axis, so the area must be wide
		reachArea = new Bounds(center, size);
		// Leaves all three chains at 100%, so every CurrentPer field reads 100 when Initialize
		// ends.
		ArmLengthChange(arm1, 100);
		ArmLengthChange(arm2, 100);
		ArmLengthChange(arm3, 100);
	}
	
	public IEnumerator WaitForSecondsAndPause(float delay)
	{
		float cnt = 0;
		Debug.Log("starting a new Wait with "+delay+" to wait and time = ");
		while (cnt < delay)
		{
			if(!gameManager.gamePaused)
			{
				cnt += Time.deltaTime;
				Debug.Log(cnt);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Sets every segment's local y to per*0.0015 + 0.05, so 100 gives 0.2, 50 gives 0.125 and 10
	/// gives 0.065; the values are not clamped. Because the segments are chained, the total reach
	/// is the segment count times this amount.
	/// </summary>
	public void ArmLengthChange(Transform[] arm, float per)
	{
		float amt = (per * .15f/ 100) + 0.05f;
		for(t = 0; t < arm.Length; t++)
		{
			arm[t].localPosition = new Vector3(arm[t].localPosition.x, amt, arm[t].localPosition.z);
		}
		// These are array reference comparisons, so only the arm1, arm2 and arm3 fields themselves
		// update a CurrentPer value.
		if(arm == arm1)
			arm1CurrentPer = per;
		if(arm == arm2)
			arm2CurrentPer = per;
		if(arm == arm3)
		{
			arm3CurrentPer = per;
			// The loop has just reset arm[0], so this constant offset is added once per call and
			// does not build up.
			float firstY = arm[0].localPosition.y + .1578f;
			arm[0].localPosition = new Vector3(arm[0].localPosition.x, firstY, arm[0].localPosition.z);
		}
	}
	/// <summary>
	/// Returns false for points outside reachArea or points below every sector threshold, and
	/// leaves arm1per unchanged in those cases. Example: sectors [(2,10),(0,60),(-5,100)] with pt.y
	/// = 1 pick 60.
	/// </summary>
	public bool CalcArm1(Vector3 pt)
	{
		//check if position is outside range
		if(reachArea.Contains(pt))
		{
			for(int i = 0; i < arm1Sectors.Length; i++)
			{
				if(pt.y > arm1Sectors[i].x)
				{
					arm1per = arm1Sectors[i].y;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The reach runs leftward from the shoulder, so pt.x must lie in [shoulder.x - 2.95,
	/// shoulder.x - 0.955].
	/// </summary>
	public bool CalcArm2(Vector3 pt)
	{
		//check if position is outside range

		//check the test x pos to the currentPos x as the min pos
		if(pt.x > shoulderJoint.position.x - arm2MinDist)
		{
			return false;
		}
		//then test to see if the x is further than the total dist
		if(pt.x < shoulderJoint.position.x - arm2TotalDist)
		{
			return false;
		}
		//now calculate what percent the arm needs to be extended/retracted
		arm2per = (shoulderJoint.position.x - arm2MinDist - pt.x + arm2Correction) * 100 / arm2TravelDist;
		return true;
	}
	
	public bool CalcTrolley(Vector3 pt)
	{
		//check if position is outside range
		if(!reachArea.Contains(pt))
		{
			return false;
		}
		// Grip x when arm2 sits at half its travel. Shifting the trolley by the target's offset
		// from this point centres arm2 on the target.
		float currentTrolleyPos = shoulderJoint.position.x - (arm2TravelDist * .5f + arm2MinDist);
		// Both branches give trolley.x + (pt.x - currentTrolleyPos). Example: shoulder x 5, travel
		// 0.6 gives a reference of 3.745, so pt.x 3 moves the trolley by -0.745 before clamping.
		if(pt.x <= currentTrolleyPos)
			trolleyTarget.x = trolley.position.x - (currentTrolleyPos - pt.x);
		else if(pt.x > currentTrolleyPos)
			trolleyTarget.x = trolley.position.x + pt.x - currentTrolleyPos;
		if(trolleyTarget.x < trolleyMin.x)
			trolleyTarget.x = trolleyMin.x;
		if(trolleyTarget.x > trolleyMax.x)
			trolleyTarget.x = trolleyMax.x;
		return true;
	}
	
	public bool CalcArm3(Vector3 pt)
	{
		// Vertical drop below the elbow, beyond the minimum, as a percentage of travel. Example:
		// elbow y 4, pt.y 2.5, travel 0.6 gives (4 - 1.02 - 2.5) * 100 / 0.6 = 80.
		arm3per = (elbowJoint.position.y - arm3MinDist - pt.y) * 100 / arm3TravelDist;
		if(arm3per < 10 || arm3per > 100)
		{
			// Out-of-range results are discarded so arm3per keeps matching the arm's actual state.
			arm3per = arm3CurrentPer;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Parks the arm at arm1 100, arm2 50, arm3 50 with the trolley at max, using a fixed moveTime
	/// of 1. Each stage ends early with CancelMove once target becomes non-null, which lets Update
	/// start MoveTheArm.
	/// </summary>
	public IEnumerator MoveToMiddle()
	{
		armMoving = true;
		counter = 0;
		float gearAngle = 5;
		arm1per = 100;
		arm2per = 50;
		arm3per = 50;
		trolleyTarget.x = trolleyMax.x;
		moveTime = 1.0f;
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
		
		if(arm1per != arm1CurrentPer)
		{
			while(arm1MoveComplete == false)
			{
				// Lerping from the value applied on the previous frame gives an ease-out. Example:
				// 10 to 100 at counter 0.5 gives 55. Once counter reaches 1 the lerp returns the
				// goal, so the within-1 check always ends the loop.
				ArmLengthChange(arm1, Mathf.Lerp(arm1CurrentPer, arm1per, counter));
				counter += Time.deltaTime / moveTime;
				if(Mathf.Abs(arm1CurrentPer - arm1per) < 1)
				{
					ArmLengthChange(arm1, arm1per);
					arm1MoveComplete = true;
				}
				if(target != null)
				{
					CancelMove();
					yield break;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		if(trolleyTarget.x != trolley.position.x)
		{
			counter = 0;
			myController.SendMessage("LargePlayWheels");
			// Heading toward lower x turns the wheels +5 degrees per frame and heading toward
			// higher x turns them -5. The small gears turn at half that rate, and the first small
			// gear turns the opposite way.
			if(trolley.position.x >= trolleyTarget.x)
				gearAngle = 5;
			else
				gearAngle = -5;
			while(trolleyMoveComplete == false)
			{
				//move trolley
				float targetX = Mathf.Lerp(trolley.position.x, trolleyTarget.x, counter);
				trolley.position = new Vector3(targetX, trolley.position.y, trolley.position.z);
				//rotate trolley wheels
				float wheel1Z = trolleyWheel01.transform.localEulerAngles.z + gearAngle;
				trolleyWheel01.transform.localEulerAngles = new Vector3(trolleyWheel01.transform.localEulerAngles.x, trolleyWheel01.transform.localEulerAngles.y, wheel1Z);
				float wheel2Z = trolleyWheel02.transform.localEulerAngles.z + gearAngle;
				trolleyWheel02.transform.localEulerAngles = new Vector3(trolleyWheel02.transform.localEulerAngles.x, trolleyWheel02.transform.localEulerAngles.y, wheel2Z);
				float gearZ = trolleyGear.transform.localEulerAngles.z + gearAngle;
				trolleyGear.transform.localEulerAngles = new Vector3(trolleyGear.transform.localEulerAngles.x, trolleyGear.transform.localEulerAngles.y, gearZ);
				float smGear01Z = trolleySmGear01.transform.localEulerAngles.z + -gearAngle * .5f;
				trolleySmGear01.transform.localEulerAngles = new Vector3(trolleySmGear01.transform.localEulerAngles.x, trolleySmGear01.transform.localEulerAngles.y, smGear01Z);
				float smGear02Z = trolleySmGear02.transform.localEulerAngles.z + gearAngle * .5f;
				trolleySmGear02.transform.localEulerAngles = new Vector3(trolleySmGear02.transform.localEulerAngles.x, trolleySmGear02.transform.localEulerAngles.y, smGear02Z);
				trolleyBevelGear01.Play();
				trolleyBevelGear02.Play();
			
				counter += Time.deltaTime / moveTime;
				
				// Within 0.01 the trolley snaps to the target so the loop can finish.
				if(Mathf.Abs(trolley.position.x - trolleyTarget.x) < 0.01f)
				{
					trolley.position = new Vector3(trolleyTarget.x, trolley.position.y, trolley.position.z);
					trolleyMoveComplete = true;
				}
				if(target != null)
				{
					CancelMove();
					yield break;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
			// Bevel gear animations run only while the trolley travels.
			trolleyBevelGear01.Stop();
			trolleyBevelGear02.Stop();

		}
		if(arm3per != arm3CurrentPer)
		{
			counter = 0;
			while(arm3MoveComplete == false)
			{
				ArmLengthChange(arm3, Mathf.Lerp(arm3CurrentPer, arm3per, counter));
				// This stage ignores moveTime, so arm3 always takes about one second.
				counter += Time.deltaTime;
				if(Mathf.Abs(arm3CurrentPer - arm3per) < 1)
				{
					ArmLengthChange(arm3, arm3per);
					arm3MoveComplete = true;
				}
				if(target != null)
				{
					CancelMove();
					yield break;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		if(arm2per != arm2CurrentPer)
		{
			counter = 0;
			while(arm2MoveComplete == false)
			{
				ArmLengthChange(arm2, Mathf.Lerp(arm2CurrentPer, arm2per, counter));
				counter += Time.deltaTime / moveTime;
				if(Mathf.Abs(arm2CurrentPer - arm2per) < 1)
				{
					ArmLengthChange(arm2, arm2per);
					arm2MoveComplete = true;
				}
				if(target != null)
				{
					CancelMove();
					yield break;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		armMoving = false;
	}
	
	/// <summary>
	/// Drives to the same pose Initialize measured as dropOffTarget. Unlike MoveToMiddle, nothing
	/// here aborts on target changes. Arm stages take |change|/20 seconds (10 to 100 takes 4.5 s)
	/// and the trolley takes 6 s per unit, with a minimum of 1 s each.
	/// </summary>
	public IEnumerator GoToDropOff()
	{
		boss1Controller.instance.rightArmState = armState.deliveringTarget;
		armMoving = true;
		counter = 0;
		float gearAngle = 5;
		arm1per = 100;
		arm2per = 100;
		arm3per = 10;
		trolleyTarget.x = trolleyMin.x;
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
		
		//play the sound for moving to eating mode.
		boss1Controller.instance.TargetReadyToEat();
		
		if(arm1per != arm1CurrentPer)
		{
			moveTime = (Mathf.Abs(arm1CurrentPer - arm1per)) /20;
			if(moveTime < 1)
				moveTime = 1;
			while(arm1MoveComplete == false)
			{
				ArmLengthChange(arm1, Mathf.Lerp(arm1CurrentPer, arm1per, counter));
				counter += Time.deltaTime / moveTime;
				if(Mathf.Abs(arm1CurrentPer - arm1per) < 1)
				{
					ArmLengthChange(arm1, arm1per);
					arm1MoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		if(trolleyTarget.x != trolley.position.x)
		{
			counter = 0;
			myController.SendMessage("LargePlayWheels");
			moveTime = (Mathf.Abs(trolley.position.x - trolleyTarget.x)) * 6;
			if(moveTime < 1)
				moveTime = 1;
			if(trolley.position.x >= trolleyTarget.x)
				gearAngle = 5;
			else
				gearAngle = -5;
			while(trolleyMoveComplete == false)
			{
				//move trolley
				float targetX = Mathf.Lerp(trolley.position.x, trolleyTarget.x, counter);
				trolley.position = new Vector3(targetX, trolley.position.y, trolley.position.z);
				//rotate trolley wheels
				float wheel1Z = trolleyWheel01.transform.localEulerAngles.z + gearAngle;
				trolleyWheel01.transform.localEulerAngles = new Vector3(trolleyWheel01.transform.localEulerAngles.x, trolleyWheel01.transform.localEulerAngles.y, wheel1Z);
				float wheel2Z = trolleyWheel02.transform.localEulerAngles.z + gearAngle;
				trolleyWheel02.transform.localEulerAngles = new Vector3(trolleyWheel02.transform.localEulerAngles.x, trolleyWheel02.transform.localEulerAngles.y, wheel2Z);
				float gearZ = trolleyGear.transform.localEulerAngles.z + gearAngle;
				trolleyGear.transform.localEulerAngles = new Vector3(trolleyGear.transform.localEulerAngles.x, trolleyGear.transform.localEulerAngles.y, gearZ);
				float smGear01Z = trolleySmGear01.transform.localEulerAngles.z + -gearAngle * .5f;
				trolleySmGear01.transform.localEulerAngles = new Vector3(trolleySmGear01.transform.localEulerAngles.x, trolleySmGear01.transform.localEulerAngles.y, smGear01Z);
				float smGear02Z = trolleySmGear02.transform.localEulerAngles.z + gearAngle * .5f;
				trolleySmGear02.transform.localEulerAngles = new Vector3(trolleySmGear02.transform.localEulerAngles.x, trolleySmGear02.transform.localEulerAngles.y, smGear02Z);
				trolleyBevelGear01.Play();
				trolleyBevelGear02.Play();
			
				counter += Time.deltaTime / moveTime;
				
				if(Mathf.Abs(trolley.position.x - trolleyTarget.x) < 0.01f)
				{
					trolley.position = new Vector3(trolleyTarget.x, trolley.position.y, trolley.position.z);
					trolleyMoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
			trolleyBevelGear01.Stop();
			trolleyBevelGear02.Stop();
		}
		if(arm3per != arm3CurrentPer)
		{
			counter = 0;
			myController.SendMessage("LargePlayClaw");
			while(arm3MoveComplete == false)
			{
				ArmLengthChange(arm3, Mathf.Lerp(arm3CurrentPer, arm3per, counter));
				counter += Time.deltaTime;
				if(Mathf.Abs(arm3CurrentPer - arm3per) < 1)
				{
					ArmLengthChange(arm3, arm3per);
					arm3MoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		if(arm2per != arm2CurrentPer)
		{
			counter = 0;
			moveTime = (Mathf.Abs(arm2CurrentPer - arm2per)) /20;
			if(moveTime < 1)
				moveTime = 1;
			while(arm2MoveComplete == false)
			{
				ArmLengthChange(arm2, Mathf.Lerp(arm2CurrentPer, arm2per, counter));
				counter += Time.deltaTime / moveTime;
				if(Mathf.Abs(arm2CurrentPer - arm2per) < 1)
				{
					ArmLengthChange(arm2, arm2per);
					arm2MoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		
		// After arrival, the target is handed back to physics and its old parent, and the claws
		// open.
		boss1Controller.instance.SendMessage("RemoveTarget", target.gameObject);		
		
		float targetOldZPos = target.transform.position.z;
		target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, 1);
		target.rigidbody.detectCollisions = true;
		target.rigidbody.useGravity = true;
		target.parent = targetsOldParent;// on delivery restore the target to its original transform
		
		claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 45);
		claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, -45);
		
		// The arm reports idle before the half-second release wait.
		boss1Controller.instance.rightArmState = armState.idle;
		
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(.5f));

		// Restores the target's own z after the wait, before it is unspawned.
		target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, targetOldZPos);
		target.SendMessage("UnSpawn", SendMessageOptions.DontRequireReceiver);
		target = null;
		
		claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 0);
		claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, 0);	
		boss1Controller.instance.Eat();	
		boss1Controller.instance.MouthClose();	
		// Clearing these lets Update request a new target on its next pass.
		targetAquired = false;
		armMoving = false;
	}	
	
	/// <summary>
	/// Each stage computes its goal from tar.position just before it moves, so later stages account
	/// for where the target is by then. Any failed calculation cancels the move and drops the
	/// target.
	/// </summary>
	public IEnumerator MoveTheArm(Transform tar)
	{
		boss1Controller.instance.rightArmState = armState.seekingTarget;
		armMoving = true;
		counter = 0;
		float gearAngle = 5;
		arm1MoveComplete = false;
		arm2MoveComplete = false;
		arm3MoveComplete = false;
		trolleyMoveComplete = false;
		
		claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 0);
		claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, 0);
		
		// A failed check clears the target, so Update asks for a new one.
		if(!CalcArm1(tar.position))
		{
			CancelMove();
			AbandonTarget();
			yield break;
		}
		if(arm1per != arm1CurrentPer)
		{
			moveTime = (Mathf.Abs(arm1CurrentPer - arm1per)) /20;
			if(moveTime < 1)
				moveTime = 1;
			while(arm1MoveComplete == false)
			{
				ArmLengthChange(arm1, Mathf.Lerp(arm1CurrentPer, arm1per, counter));
				counter += Time.deltaTime / moveTime;
				if(Mathf.Abs(arm1CurrentPer - arm1per) < 1)
				{
					ArmLengthChange(arm1, arm1per);
					arm1MoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		if(!CalcTrolley(tar.position))
		{
			CancelMove();
			AbandonTarget();
			yield break;
		}
		if(trolleyTarget.x != trolley.position.x)
		{
			counter = 0;
			myController.SendMessage("LargePlayWheels");
			moveTime = (Mathf.Abs(trolley.position.x - trolleyTarget.x)) * 6;
			if(moveTime < 1)
				moveTime = 1;
			if(trolley.position.x >= trolleyTarget.x)
				gearAngle = 5;
			else
				gearAngle = -5;
			while(trolleyMoveComplete == false)
			{
				//move trolley
				float targetX = Mathf.Lerp(trolley.position.x, trolleyTarget.x, counter);
				trolley.position = new Vector3(targetX, trolley.position.y, trolley.position.z);
				//rotate trolley wheels
				float wheel1Z = trolleyWheel01.transform.localEulerAngles.z + gearAngle;
				trolleyWheel01.transform.localEulerAngles = new Vector3(trolleyWheel01.transform.localEulerAngles.x, trolleyWheel01.transform.localEulerAngles.y, wheel1Z);
				float wheel2Z = trolleyWheel02.transform.localEulerAngles.z + gearAngle;
				trolleyWheel02.transform.localEulerAngles = new Vector3(trolleyWheel02.transform.localEulerAngles.x, trolleyWheel02.transform.localEulerAngles.y, wheel2Z);
				float gearZ = trolleyGear.transform.localEulerAngles.z + gearAngle;
				trolleyGear.transform.localEulerAngles = new Vector3(trolleyGear.transform.localEulerAngles.x, trolleyGear.transform.localEulerAngles.y, gearZ);
				float smGear01Z = trolleySmGear01.transform.localEulerAngles.z + -gearAngle * .5f;
				trolleySmGear01.transform.localEulerAngles = new Vector3(trolleySmGear01.transform.localEulerAngles.x, trolleySmGear01.transform.localEulerAngles.y, smGear01Z);
				float smGear02Z = trolleySmGear02.transform.localEulerAngles.z + gearAngle * .5f;
				trolleySmGear02.transform.localEulerAngles = new Vector3(trolleySmGear02.transform.localEulerAngles.x, trolleySmGear02.transform.localEulerAngles.y, smGear02Z);
				trolleyBevelGear01.Play();
				trolleyBevelGear02.Play();
			
				counter += Time.deltaTime / moveTime;
				
				if(Mathf.Abs(trolley.position.x - trolleyTarget.x) < 0.01f)
				{
					trolley.position = new Vector3(trolleyTarget.x, trolley.position.y, trolley.position.z);
					trolleyMoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
			trolleyBevelGear01.Stop();
			trolleyBevelGear02.Stop();

		}
		
		// The claws open before arm3 descends; CheckTargetAquired closes them on a grab.
		claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 45);
		claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, -45);
		myController.SendMessage("LargePlayClaw");		
		
		if(!CalcArm3(tar.position))
		{
			CancelMove();
			AbandonTarget();
			yield break;
		}
		if(arm3per != arm3CurrentPer)
		{
			counter = 0;
			while(arm3MoveComplete == false)
			{
				ArmLengthChange(arm3, Mathf.Lerp(arm3CurrentPer, arm3per, counter));
				counter += Time.deltaTime;
				if(Mathf.Abs(arm3CurrentPer - arm3per) < 1)
				{
					ArmLengthChange(arm3, arm3per);
					arm3MoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		if(!CalcArm2(tar.position))
		{
			CancelMove();
			AbandonTarget();
			yield break;
		}
		if(arm2per != arm2CurrentPer)
		{
			counter = 0;
			moveTime = (Mathf.Abs(arm2CurrentPer - arm2per)) /20;
			if(moveTime < 1)
				moveTime = 1;
			while(arm2MoveComplete == false)
			{
				ArmLengthChange(arm2, Mathf.Lerp(arm2CurrentPer, arm2per, counter));
				counter += Time.deltaTime / moveTime;
				if(Mathf.Abs(arm2CurrentPer - arm2per) < 1)
				{
					ArmLengthChange(arm2, arm2per);
					arm2MoveComplete = true;
				}
				yield return StartCoroutine(Wait.OnUnpaused());
			}
		}
		// Ending with CancelMove sets armMoving false and the state to idle. If the target is
		// still set and not held, Update starts MoveTheArm again on the next frame.
		CancelMove();	
	}
	
	/// <summary>
	/// A grab needs the target within 0.1 on x and 0.2 on y of the grip. On a hit the target's
	/// physics is frozen, it is snapped to the grip's x and y, and it is parented to the grip so it
	/// follows the arm.
	/// </summary>
	public bool CheckTargetAquired()
	{
		if(target == null)
			return false;
		if(Mathf.Abs(target.position.x - gripTrigger.transform.position.x) < .1f)// check x axis first
		{
			if(Mathf.Abs(target.position.y - gripTrigger.transform.position.y) < .2f)// if the x axis is close then check the y axis
			{
				target.SendMessage("ChangeState", "still", SendMessageOptions.DontRequireReceiver);
				target.rigidbody.velocity = Vector3.zero;
				target.rigidbody.detectCollisions = false;
				target.rigidbody.useGravity = false;
				target.transform.position = new Vector3(gripTrigger.transform.position.x, target.transform.position.y, target.transform.position.z);
				target.transform.position = new Vector3(target.transform.position.x, gripTrigger.transform.position.y, target.transform.position.z);
				// The parent is recorded before reparenting so the release paths can restore it.
				targetsOldParent = target.transform.parent;
				target.parent = gripTrigger.transform;
				targetAquired = true;
				claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 0);
				claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, 0);	
				
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only sets the reference; targetAquired is left as it is.
	/// </summary>
	public void AssignTarget(GameObject tar)
	{
		target = tar.transform;
	}
	public void TargetRemoved(GameObject tar)
	{
		// Ignores removal of any object other than the current target.
		if(target != null &&  tar == target.gameObject)
		{
			target = null;
			targetAquired = false;
			if(armMoving)
				CancelMove();
		}
	}
	/// <summary>
	/// Clears only the reference; move flags and armMoving stay unchanged.
	/// </summary>
	public void AbandonTarget()
	{
		target = null;
	}
	/// <summary>
	/// StopCoroutine with a string stops only coroutines started by name, which is how Update
	/// starts all three. Target and targetAquired are left unchanged.
	/// </summary>
	public void CancelMove()
	{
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
		claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 0);
		claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, 0);
		boss1Controller.instance.rightArmState = armState.idle;
	}
	
	/// <summary>
	/// Setting disabled stops Update from acting. Any held target is released with a claw-open
	/// animation. The arm is then broken apart piece by piece, from the wrist back toward the base.
	/// </summary>
	public IEnumerator ControlPanelDestroyed()
	{
		if(armMoving)
		{
			Debug.Log("Control panel has been destroyed so I am CancelMove() now");
			CancelMove();
		}
		disabled = true;
		boss1Controller.instance.rightArmState = armState.disabled;
		boss1Controller.instance.SendMessage("Yell");
		claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 0);
		claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, 0);
		// The target is released only if it is still active in the scene.
		if(targetAquired && target != null && target.gameObject.activeSelf)
		{
			target.rigidbody.detectCollisions = true;
			target.rigidbody.useGravity = true;
			target.parent = targetsOldParent;// on delivery restore the target to its original transform
			target.SendMessage("ChangeState", "walk", SendMessageOptions.DontRequireReceiver);	
			claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 45);
			claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, -45);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(.5f));
			claw1.localEulerAngles = new Vector3(claw1.localEulerAngles.x, claw1.localEulerAngles.y, 0);
			claw2.localEulerAngles = new Vector3(claw2.localEulerAngles.x, claw2.localEulerAngles.y, 0);
			targetAquired = false;
			target = null;
		}
		sparks.SetActive(true);
		sparks.transform.position = wristPivot.position;
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
		baddieManagerScript.instance.SendMessage("SpawnExplosion", wristPivot.position);
		DetachSection(wristPivot);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1));
		// Segments come off from the tip inward, 0.1 s apart. Joints always spawn an explosion;
		// segments spawn one with a 50% chance.
		for(int i = arm3.Length - 1; i >= 0; i--)
		{
			sparks.transform.position = arm3[i].position;
			if(Random.value < .5f)
				baddieManagerScript.instance.SendMessage("SpawnExplosion", arm3[i].position);
			DetachSection(arm3[i]);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(.1f));
		}
		sparks.transform.position = elbowJoint.position;
		baddieManagerScript.instance.SendMessage("SpawnExplosion", elbowJoint.position);
		DetachSection(elbowJoint);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(.1f));
		for(int i = arm2.Length - 1; i >= 0; i--)
		{
			sparks.transform.position = arm2[i].position;
			if(Random.value < .5f)
				baddieManagerScript.instance.SendMessage("SpawnExplosion", arm2[i].position);
			DetachSection(arm2[i]);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(.1f));
		}
		sparks.transform.position = shoulderJoint.position;
		baddieManagerScript.instance.SendMessage("SpawnExplosion", shoulderJoint.position);
		DetachSection(shoulderJoint);
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(.1f));
		for(int i = arm1.Length - 1; i >= 0; i--)
		{
			sparks.transform.position = arm1[i].position;
			if(Random.value < .5f)
				baddieManagerScript.instance.SendMessage("SpawnExplosion", arm1[i].position);
			DetachSection(arm1[i]);
			yield return StartCoroutine(Wait.WaitForSecondsAndPause(.1f));
		}		
		sparks.GetComponent<ParticleSystem>().Stop();
		
		// Stops this component's other coroutines before reporting the arm destroyed.
		StopAllCoroutines();
		boss1Controller.instance.rightArmState = armState.disabled;
		boss1Controller.instance.SendMessage("ArmDestroyed");	
	}
	
	/// <summary>
	/// Frees a piece from the arm chain and lets physics throw it. The integer Random.Range gives a
	/// sideways push from -50 to 49, with 50 up and a spin of 100 about z.
	/// </summary>
	public void DetachSection(Transform sec)
	{
		sec.parent = transform;
		sec.rigidbody.isKinematic = false;
		sec.rigidbody.useGravity = true;
		sec.rigidbody.AddForce(Random.Range(-50, 50), 50, 0);
		sec.rigidbody.AddTorque(0, 0, 100);
	}

	/// <summary>
	/// A started coroutine runs until its first yield before StartCoroutine returns. MoveTheArm and
	/// GoToDropOff set armMoving there, so later frames do not start a duplicate.
	/// </summary>
	public void Update()
	{
		if(!disabled)
		{
			if(armMoving)
			{
				if(targetAquired){}// don't do anything if a target is aquired and we are moving
				else
				{
					CheckTargetAquired();// check to see if the moving has brought the grip on the real target
				}
			}
			else
			{
				if(targetAquired == true)
				{
					StartCoroutine("GoToDropOff");
				}
				else if(target != null)
				{
					StartCoroutine("MoveTheArm", target);
				}
			}
			// This check also runs while the arm moves. NewRightTarget is sent every frame while
			// no target is set, but MoveToMiddle starts only when the arm is idle.
			if(target == null)
			{
				boss1Controller.instance.SendMessage("NewRightTarget");
				if(!armMoving)
					StartCoroutine("MoveToMiddle");
			}
		}
	}
}
