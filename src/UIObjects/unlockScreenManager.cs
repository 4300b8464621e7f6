/*
 * Fills an upgrade unlock screen from an upgrade name: it sets the description text, shows a
 * preview made of the raptor plus one part or a unit sprite, and picks the cost sprite. Enabling
 * the screen hides every preview, and SetupScreen only switches previews on.
 */
using UnityEngine;
public class unlockScreenManager : MonoBehaviour {

public TextMesh descriptionText;

/// <summary>
/// These are preview objects. The raptor is paired with one part, while units is used on its own
/// and retargeted through a SetSprite message.
/// </summary>
public GameObject raptor;
public GameObject skates;
public GameObject tail;
public GameObject legs;
public GameObject head;
public GameObject jetpack;
public GameObject units;

public tk2dSprite costNum;

/// <summary>
/// This reset is the only place previews are hidden. If SetupScreen is called twice without
/// re-enabling, previews from both upgrades stay visible.
/// </summary>
public virtual void  OnEnable () {
	raptor.SetActive(false);
	skates.SetActive(false);
	tail.SetActive(false);
	legs.SetActive(false);
	head.SetActive(false);
	jetpack.SetActive(false);
	units.SetActive(false);
}

/// <summary>
/// Unknown names fall to the default case. For example, "stomp" shows the raptor and legs and sets
/// cost sprite "smy3".
/// </summary>
public virtual void  SetupScreen ( string upgrade  ) {
	Debug.Log ("setting up the screen for " + upgrade);
	switch(upgrade) {
		case "skates":
			descriptionText.text = "ROCKET SKATES\nThese babies will get you\nwherever you're going FAST.\nAs they say, Time is money.\nunless you are poor and have\naccess to a time machine\nlike we do.";
			raptor.SetActive(true);
			skates.SetActive(true);
			costNum.SetSprite("smy1");
		break;
		case "tail":
			descriptionText.text = "SPIKED ATTACK TAIL\nAre you a fan of\n jump attacks? Just PRESS X\nwhile you are in the air\nand the nano spikes in this new\ntail will shoot out in\nevery direction!";
			raptor.SetActive(true);
			tail.SetActive(true);
			costNum.SetSprite("smy1");
		break;
		case "landmine":
			descriptionText.text = "LANDMINES!\nPlant these little buggers anywhere\non the map. Just press\nthe C KEY to lay one out.\nThese babies will take out\nanything that gets near them.";
			// For unit upgrades the raptor stays hidden, and the unit object is told which sprite
			// to display.
			units.SetActive(true);
			units.SendMessage("SetSprite", "landmine001");
			costNum.SetSprite("smy1");
		break;
		case "jetpack":
			descriptionText.text = "JETPACK";
			raptor.SetActive(true);
			jetpack.SetActive(true);
			costNum.SetSprite("smy3");
		break;
		case "stomp":
			descriptionText.text = "MECHA LEGS\nPress DOWN ARROW while\njumping to perform a\npowerful downward STOMP.";
			raptor.SetActive(true);
			legs.SetActive(true);
			costNum.SetSprite("smy3");
		break;
		case "lasers":
			descriptionText.text = "Look at his eyes!!!!\n It's laser time";
			raptor.SetActive(true);
			head.SetActive(true);
			costNum.SetSprite("smy4");
		break;
		case "feeder":
			descriptionText.text = "FEEDER UNIT\nThis unit will gather up\nany varments that pass by unti\nall the bait is gone. Use it\nto clump enemies together.";
			units.SetActive(true);
			units.SendMessage("SetSprite", "feeder");
			costNum.SetSprite("smy2");
		break;
		case "springer":
			descriptionText.text = "SPRINGER UNIT\nRocket enemies upward with the\nspringer. Use it to control the\nenemies path or make them run\nin loops!";
			units.SetActive(true);
			units.SendMessage("SetSprite", "springer");
			costNum.SetSprite("smy1");
		break;
		// Debug.Break pauses the editor so an invalid name is noticed at once.
		default:
			Debug.Log ("the upgrade name sent to SetupScreen was not valid");
			Debug.Break();
		break;
	}
}


//Back to MonoBehaviour
}
