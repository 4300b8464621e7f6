/*
 * Models a device powered by a row of batteries, each charge capped at 10. GameStarted starts a
 * coroutine that removes one unit every chargeDepletionRate seconds unless the game is paused,
 * while Charge tops up one battery. When a recalculation finds the total at zero, NoEnergy stops
 * the loop and deactivates the device and subdevices; a later Charge restarts the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

[Serializable]

public class contraptionController : MonoBehaviour{
	
	public List<GameObject> batteries = new List<GameObject>();
	public List<int> batteryCharges = new List<int>();
	
	public bool deactivateDeviceGO = true;
	public GameObject device;
	
	public List<GameObject> subdevices = new List<GameObject>();
	public List<bool> deactivateSubDeviceGO = new List<bool>();
	
	public int chargeDepletionRate = 2;
	
	private int totalCharge;
	
	/// <summary>
	/// Starts true, so the first StartContraption skips reactivation and just begins draining.
	/// </summary>
	private bool contraptionRunning = true;
	
	public void Awake(){
		foreach (GameObject battery in batteries){
			// Every battery starts full, and charges stay index-aligned with batteries.
			batteryCharges.Add(10);
		}
	}
	
	public void GameOver(){
		StopAllCoroutines();
		Charge(10);
	}
	
	public void GameStarted(){
		StopAllCoroutines();
		Charge(10);
		StartCoroutine(StartContraption());	
	}
	
	public IEnumerator StartContraption(){	
		if (CalculateTotalCharge() > 0 && !contraptionRunning){
			contraptionRunning = true;
			device.SetActive(true);
			foreach (GameObject sd in subdevices){
				sd.SetActive(true);
				sd.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
			}
		}
		while (contraptionRunning) {
			yield return new WaitForSeconds(chargeDepletionRate);
			if(!gameManager.gamePaused){
				DepleteCharge(1);
			}
		}
	}
	
	public void Charge(int amt){
		for (int i = 0; i < batteryCharges.Count; i++){
			// Only the first non-full battery is charged; with amt 10, [10,4,0] becomes [10,10,0].
			if (batteryCharges[i] < 10){
				batteryCharges[i] += amt;
				if (batteryCharges[i] > 10){
					batteryCharges[i] = 10;
				}
				batteries[i].SendMessage("NewCharge", batteryCharges[i]);
				CalculateTotalCharge();
				break;
			}
		}
		if (!contraptionRunning) StartCoroutine(StartContraption());
	}
	
	public int CalculateTotalCharge(){
		totalCharge = 0;
		foreach (int c in batteryCharges){
			totalCharge += c;
		}
		if (totalCharge <= 0) NoEnergy();
		return totalCharge;
	}
	
	public void DepleteCharge(int amt){
		// Drains from the end backward; with amt 1, [10,10,3] becomes [10,10,2].
		for (int i = batteryCharges.Count-1; i >= 0; i--){
			if (batteryCharges[i] >= amt){
				batteryCharges[i] -= amt;
				if (batteryCharges[i] < 0){
					batteryCharges[i] = 0;
				}
				batteries[i].SendMessage("NewCharge", batteryCharges[i]);
				CalculateTotalCharge();
				break;
			}
		}
	}
	
	public void NoEnergy(){
		contraptionRunning = false;
		device.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		if (deactivateDeviceGO) device.SetActive(false);
		for (int i = 0; i < subdevices.Count; i++){
			subdevices[i].SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			// deactivateSubDeviceGO needs an entry for each subdevice index.
			if (deactivateSubDeviceGO[i]) subdevices[i].SetActive(false);
		}
	}
	
}
