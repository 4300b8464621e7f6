using UnityEngine;

[System.Serializable]
public class shoppeCostBox : MonoBehaviour {

	public shoppeCardNumber hundreds;
	public shoppeCardNumber tens;
	public shoppeCardNumber ones;
	
	public virtual void SetCost(int cost){
		
		// Integer division truncates before FloorToInt, so a cost of 347 splits into h=3, t=4,
		// o=7.
		int h = Mathf.FloorToInt(cost/100);
		int t = Mathf.FloorToInt((cost-h*100)/10);
		int o = Mathf.FloorToInt(cost-h*100-t*10);
		
		// Stops any digit animations still running so they do not fight the new targets.
		StopAllCoroutines();
		StartCoroutine(hundreds.GotoNum(h));
		StartCoroutine(tens.GotoNum(t));
		StartCoroutine(ones.GotoNum(o));
	}
}
