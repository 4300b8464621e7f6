/*
 * Makes one shop prefab offer the next start-with-eggs tier. On enable and on ResetItem after a
 * purchase, it selects entry startWithEggs+1, so 1 owned selects the second entry and x2Chalk. It
 * sends RemoveItem once all three tiers are owned.
 */
using System;
using UnityEngine;

[Serializable]
public class startWithEggsSI : MonoBehaviour
{
	public tk2dSprite chalkWriting2;
	public ShoppeItem[] startWithEggsItemRef;
	
	public virtual void OnEnable()
	{
		var items = startWithEggsItemRef;
		for (
		var index = 0; index < items.Length; ++index) {
			var eggItem = items[index];
			// Turns LB markers into line breaks for the word bubble.
			eggItem.description = eggItem.description.Replace("LB", "\n");
		}
		if (gameManager.startWithEggs < 3) {
			SetEggNum(gameManager.startWithEggs + 1);
		} else {
			gameObject.SendMessage("RemoveItem");
		}
	}
	
	public virtual void SetEggNum(int num)
	{
		if (num > 3) {
			num = 3;
		}
		chalkWriting2.SetSprite("x" + num + "Chalk");
		gameObject.GetComponent<shoppeItemSprites>().item = startWithEggsItemRef[num - 1];
	}
	
	public virtual void ResetItem()
	{
		if (gameManager.startWithEggs + 1 <= 3) {
			SetEggNum(gameManager.startWithEggs + 1);
		} else {
			gameObject.SendMessage("RemoveItem");
		}
	}
	
}
