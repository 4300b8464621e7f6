/*
 * Swaps this object's sprite by message and appends "_purchased" for the bought state, so "tail"
 * becomes "tail_purchased".
 */
using UnityEngine;
public class upgradeIcon : MonoBehaviour {

public string mySpritePurchasedName;

public virtual void  SetToPurchased () {
	this.gameObject.SendMessage("SetSprite", mySpritePurchasedName + "_purchased");
}

public virtual void  SetToUnpurchased () {
	this.gameObject.SendMessage("SetSprite", mySpritePurchasedName);
}


//Back to MonoBehaviour
}
