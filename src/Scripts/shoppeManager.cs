/*
 * Runs the shop as a wraparound carousel of item prefabs. The up and down arrows start coroutines
 * that animate four neighbouring prefabs one slot and move the selected index. S or Return buys
 * the selected item if gameManager's egg and robot counts cover both costs, and Tab or Escape
 * unpauses the game and hides the shop. The moving flag is set at the start of each coroutine and
 * cleared after its 0.7 second wait, so no second move or purchase can overlap a move. A purchase
 * deducts the counts, saves them, applies the item by name and then rotates the carousel.
 */
using System;
using UnityEngine;

[Serializable]
public class shoppeManager : MonoBehaviour
{
	[NonSerialized]
	public static shoppeManager instance;
	public TextMesh yourEggNum;
	public TextMesh yourRobotNum;
	/// <summary>
	/// Kept in step with shoppeItemPrefabs[currentSelectedItem] by the move coroutines; OnEnable
	/// reads its costs directly, so it must already be set when the shop is first enabled.
	/// </summary>
	public ShoppeItem currentItem;
	public int currentSelectedItem;
	public int[] itemsForSale;
	public GameObject[] shoppeItemPrefabs;
	public GameObject eggCostBox;
	public GameObject robotCostBox;
	public GameObject wordBubble;
	public TextMesh wordText;
	public GameObject beads;
	public GameObject chain;
	/// <summary>
	/// True from the start of a move coroutine until its wait ends; it blocks further moves and
	/// purchases in Update.
	/// </summary>
	private bool moving;
	
	public virtual void Awake()
	{
		instance = this;
	}
	
	public virtual void OnEnable()
	{
		wordBubble.animation.Play("wordBubbleIn");
		SetYourNumbers();
		eggCostBox.SendMessage("SetCost", currentItem.eggCost);
		robotCostBox.SendMessage("SetCost", currentItem.robotCost);
		shoppeItemPrefabs[currentSelectedItem].SendMessage("TurnOnLightBright");
		// Cleared here because Tab or Escape during a move deactivates the object, which stops the
		// coroutine before it can reset the flag.
		moving = false;
	}
	
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow) && !moving) {
			StartCoroutine(MoveItemsDown());
		}
		if (Input.GetKeyDown(KeyCode.DownArrow) && !moving) {
			StartCoroutine(MoveItemsUp());
		}
		// Not guarded by moving, so the shop can close mid-move; OnEnable recovers from that.
		if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape)) {
			gameManager.instance.UnPauseGame();
			gameObject.SetActive(false);
		}
		if ((Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Return)) && !moving) {
			Debug.Log("trying to buy something");
			// Both costs must be covered; an item with a zero cost only needs the other resource.
			if (currentItem.eggCost <= gameManager.extraEggs && currentItem.robotCost <= gameManager.mechChickens) {
				BuyCurrentItem();
			} else {
				wordText.text = "You can't afford that yet.";
			}
		}
	}
	
	public virtual void BuyCurrentItem()
	{
		gameManager.extraEggs -= currentItem.eggCost;
		gameManager.mechChickens -= currentItem.robotCost;
		saveDataManager.instance.UpdateSavedEggs();
		SetYourNumbers();
		ActivateItem(currentItem.name);
		// Lets the prefab swap to its next tier or remove itself before the carousel moves away
		// from it.
		shoppeItemPrefabs[currentSelectedItem].SendMessage("ResetItem");
		StartCoroutine(MoveItemsUp());
	}
	
	public virtual System.Collections.IEnumerator MoveItemsUp()
	{
		moving = true;
		wordBubble.animation.Play("wordBubbleOut");
		beads.BroadcastMessage("Play");
		chain.BroadcastMessage("Play");
		// Animates the items at offsets -2, -1, 0 and +1 from the selection, each playing the clip
		// for its current slot forwards.
		var newBottom = ItemIndex(-2, currentSelectedItem);
		shoppeItemPrefabs[newBottom].animation["shoppeItemMove0"].speed = 1;
		shoppeItemPrefabs[newBottom].animation.Play("shoppeItemMove0");
		shoppeItemPrefabs[newBottom].SendMessage("FadeBlueToWhite");
		var bottom = ItemIndex(-1, currentSelectedItem);
		shoppeItemPrefabs[bottom].animation["shoppeItemMove1"].speed = 1;
		shoppeItemPrefabs[bottom].animation.Play("shoppeItemMove1");
		shoppeItemPrefabs[currentSelectedItem].SendMessage("TurnOffLightBright");
		shoppeItemPrefabs[currentSelectedItem].animation["shoppeItemMove2"].speed = 1;
		shoppeItemPrefabs[currentSelectedItem].animation.Play("shoppeItemMove2");
		var top = ItemIndex(1, currentSelectedItem);
		shoppeItemPrefabs[top].animation["shoppeItemMove3"].speed = 1;
		shoppeItemPrefabs[top].SendMessage("FadeWhiteToBlue");
		shoppeItemPrefabs[top].animation.Play("shoppeItemMove3");
		// The selection steps back by one with wraparound, e.g. with 5 prefabs it goes from 0 to
		// 4.
		currentSelectedItem = ItemIndex(-1, currentSelectedItem);
		currentItem = shoppeItemPrefabs[currentSelectedItem].GetComponent<shoppeItemSprites>().item;
		eggCostBox.SendMessage("SetCost", currentItem.eggCost);
		robotCostBox.SendMessage("SetCost", currentItem.robotCost);
		yield return new WaitForSeconds(0.7f);
		wordBubble.animation.Play("wordBubbleIn");
		wordText.text = currentItem.description;
		shoppeItemPrefabs[currentSelectedItem].SendMessage("TurnOnLightBright");
		moving = false;
	}
	
	public virtual System.Collections.IEnumerator MoveItemsDown()
	{
		moving = true;
		wordBubble.animation.Play("wordBubbleOut");
		beads.BroadcastMessage("Play");
		chain.BroadcastMessage("Play");
		var newTop = ItemIndex(2, currentSelectedItem);
		// The same clips as MoveItemsUp are played in reverse, so speed -1 needs time set to the
		// clip length to start at the clip's end.
		shoppeItemPrefabs[newTop].animation["shoppeItemMove3"].speed = -1;
		shoppeItemPrefabs[newTop].animation["shoppeItemMove3"].time = shoppeItemPrefabs[newTop].animation["shoppeItemMove3"].length;
		shoppeItemPrefabs[newTop].animation.Play("shoppeItemMove3");
		shoppeItemPrefabs[newTop].SendMessage("FadeBlueToWhite");
		var top = ItemIndex(1, currentSelectedItem);
		shoppeItemPrefabs[top].animation["shoppeItemMove2"].speed = -1;
		shoppeItemPrefabs[top].animation["shoppeItemMove2"].time = shoppeItemPrefabs[top].animation["shoppeItemMove2"].length;
		shoppeItemPrefabs[top].animation.Play("shoppeItemMove2");
		shoppeItemPrefabs[currentSelectedItem].SendMessage("TurnOffLightBright");
		shoppeItemPrefabs[currentSelectedItem].animation["shoppeItemMove1"].speed = -1;
		shoppeItemPrefabs[currentSelectedItem].animation["shoppeItemMove1"].time = shoppeItemPrefabs[currentSelectedItem].animation["shoppeItemMove1"].length;
		shoppeItemPrefabs[currentSelectedItem].animation.Play("shoppeItemMove1");
		var bottom = ItemIndex(-1, currentSelectedItem);
		shoppeItemPrefabs[bottom].animation["shoppeItemMove0"].speed = -1;
		shoppeItemPrefabs[bottom].animation["shoppeItemMove0"].time = shoppeItemPrefabs[bottom].animation["shoppeItemMove0"].length;
		shoppeItemPrefabs[bottom].SendMessage("FadeWhiteToBlue");
		shoppeItemPrefabs[bottom].animation.Play("shoppeItemMove0");
		// The selection steps forward by one with wraparound, e.g. with 5 prefabs it goes from 4
		// to 0.
		currentSelectedItem = ItemIndex(1, currentSelectedItem);
		currentItem = shoppeItemPrefabs[currentSelectedItem].GetComponent<shoppeItemSprites>().item;
		eggCostBox.SendMessage("SetCost", currentItem.eggCost);
		robotCostBox.SendMessage("SetCost", currentItem.robotCost);
		yield return new WaitForSeconds(0.7f);
		wordBubble.animation.Play("wordBubbleIn");
		wordText.text = currentItem.description;
		shoppeItemPrefabs[currentSelectedItem].SendMessage("TurnOnLightBright");
		moving = false;
	}
	
	public virtual int ItemIndex(int num, int cur)
	{
		// Wraps by a single array length, which is correct only while num is between -Length and
		// Length. With 5 prefabs, cur 0 and num -2 give 3, and cur 4 and num 2 give 1.
		return (cur + num < shoppeItemPrefabs.Length ? cur + num >= 0 ? cur + num : cur + num + shoppeItemPrefabs.Length : cur + num - shoppeItemPrefabs.Length);
	}
	
	public virtual void SetYourNumbers()
	{
		yourEggNum.text = "=" + gameManager.extraEggs;
		yourRobotNum.text = "=" + gameManager.mechChickens;
		Debug.Log("Robot Chicken Numbers " + gameManager.mechChickens);
	}
	
	/// <summary>
	/// Each tier only raises its setting, so buying landmine1 while already holding 2 changes
	/// nothing. Names not listed here are ignored.
	/// </summary>
	public virtual void ActivateItem(string name)
	{
		switch (name) {
			case "landmine1":
				Debug.Log("bought " + name);
				if (gameManager.landmines < 1) {
					gameManager.landmines = 1;
					saveDataManager.instance.SendMessage("UpdateLandmines");
					control.instance.UpdateEggsAndLandmines();
				}
				break;
			case "landmine2":
				Debug.Log("bought " + name);
				if (gameManager.landmines < 2) {
					gameManager.landmines = 2;
					saveDataManager.instance.SendMessage("UpdateLandmines");
					control.instance.UpdateEggsAndLandmines();
				}
				break;
			case "landmine3":
				Debug.Log("bought " + name);
				if (gameManager.landmines < 3) {
					gameManager.landmines = 3;
					saveDataManager.instance.SendMessage("UpdateLandmines");
					control.instance.UpdateEggsAndLandmines();
				}
				break;
			case "egg1":
				Debug.Log("bought " + name);
				if (gameManager.startWithEggs < 1) {
					gameManager.startWithEggs = 1;
					saveDataManager.instance.SendMessage("UpdateStartWithEggs");
					control.instance.UpdateEggsAndLandmines();
				}
				break;
			case "egg2":
				Debug.Log("bought " + name);
				if (gameManager.startWithEggs < 2) {
					gameManager.startWithEggs = 2;
					saveDataManager.instance.SendMessage("UpdateStartWithEggs");
					control.instance.UpdateEggsAndLandmines();
				}
				break;
			case "egg3":
				Debug.Log("bought " + name);
				if (gameManager.startWithEggs < 3) {
					gameManager.startWithEggs = 3;
					saveDataManager.instance.SendMessage("UpdateStartWithEggs");
					control.instance.UpdateEggsAndLandmines();
				}
				break;
			// Only logs; it changes no game state.
			case "slowzone":
				Debug.Log("bought " + name);
				break;
			
		}
	}
	
}
