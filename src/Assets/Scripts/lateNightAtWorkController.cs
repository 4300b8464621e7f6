/*
 * Runs a hidden late-night office scene: a black overlay fades out, then a two-character dialogue
 * advances one line per A key press, with word-wrapped text shown in alternating windows. Awake
 * fills the dialogue lines and sets the static instance, Start begins the fade coroutine, and that
 * coroutine enables the Update input handling once the first line is up. Extra lines appear only
 * after many more presses. RaptorBite toggles a night overlay and plays a switch sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class lateNightAtWorkController : MonoBehaviour
{
	[NonSerialized]
	public static lateNightAtWorkController instance;

	public tk2dSprite black;

	public GameObject rob;

	public tk2dSpriteAnimator robAnim;

	public GameObject francis;

	public GameObject squolmes;

	public GameObject squeems;

	public GameObject nightOverlay;

	public AudioClip switchSound;

	/// <summary>
	/// Characters per line before FormatString inserts a break; it must be positive, because zero
	/// makes the modulo throw.
	/// </summary>
	public int charLimit;

	public GameObject windowTL;

	public TextMesh TLText;

	public GameObject windowRob;

	public TextMesh robText;

	public GameObject windowFrancis;

	public TextMesh francisText;

	public string[] dialogue;

	public int dialogueNum;

	/// <summary>
	/// Stays false until the first line shows, so A presses during the fade are ignored.
	/// </summary>
	private bool dialogueRunning;

	public lateNightAtWorkController()
	{
		charLimit = 30;
	}

	public virtual void Awake()
	{
		instance = this;
		dialogue = new string[9];
		dialogue[0] = "Francis! Someone noticed your little secret web address!";
		dialogue[1] = "Woah! Cool!  I wonder who it is?";
		dialogue[2] = "Hey let's give them a way to enter their name and then we can give them IN GAME CURRENCY!";
		dialogue[3] = "You mean for microtransactions? That would suck dude!";
		dialogue[4] = "Hahaha just kidding, THAT WOULD SUCK!";
		dialogue[5] = "The sense of accomplishment is reward enough.";
		dialogue[6] = "This game is gonna be packed full of cool stuff to find like secret moves and equipment too.";
		dialogue[7] = "Yeah buddy!  I think people are going to like this game.";
		dialogue[8] = "I hope so buddy.";
	}

	public virtual void Start()
	{
		black.gameObject.SetActive(true);
		StartCoroutine_Auto(PlayTitlescreen());
	}

	public virtual void RaptorBite()
	{
		// Each call flips the overlay, so two calls restore it.
		nightOverlay.renderer.enabled = !nightOverlay.renderer.enabled;
		audio.PlayOneShot(switchSound, 1f);
	}

	public virtual System.Collections.IEnumerator PlayTitlescreen()
	{
		black.gameObject.SetActive(true);
		float t = 1f;
		dialogueNum = 0;
		while (t > 0)
		{
			Color color = black.color;
			color.a = t;
			black.color = color;
			// Alpha drops 0.5 per second, so the fade from 1 to 0 takes about 2 seconds.
			t -= Time.deltaTime * 0.5f;
			yield return null;
		}
		yield return new WaitForSeconds(2);
		windowRob.SetActive(true);
		robText.text = FormatString(dialogue[0]);
		dialogueRunning = true;
	}

	public virtual void Update()
	{
		if (dialogueRunning)
		{
			if (Input.GetKeyDown(KeyCode.A) && !gameManager.gamePaused)
			{
				DialogueAdvance();
			}
		}
	}

	public virtual void DialogueAdvance()
	{
		dialogueNum += 1;
		// Counts 1, 3, 5 and 7 give Francis the line and 2, 4, 6 and 8 give it to Rob, while 9
		// hides both windows. After that only 25, 26, 50, 51 and 250 to 252 change anything, and
		// the counter keeps rising past them.
		switch (dialogueNum)
		{
			case 1:
			{
				windowRob.SetActive(false);
				windowFrancis.SetActive(true);
				francisText.text = FormatString(dialogue[1]);
				break;
			}
			case 2:
			{
				windowRob.SetActive(true);
				windowFrancis.SetActive(false);
				robText.text = FormatString(dialogue[2]);
				break;
			}
			case 3:
			{
				windowRob.SetActive(false);
				windowFrancis.SetActive(true);
				francisText.text = FormatString(dialogue[3]);
				break;
			}
			case 4:
			{
				windowRob.SetActive(true);
				windowFrancis.SetActive(false);
				robText.text = FormatString(dialogue[4]);
				break;
			}
			case 5:
			{
				windowRob.SetActive(false);
				windowFrancis.SetActive(true);
				francisText.text = FormatString(dialogue[5]);
				break;
			}
			case 6:
			{
				windowRob.SetActive(true);
				windowFrancis.SetActive(false);
				robText.text = FormatString(dialogue[6]);
				break;
			}
			case 7:
			{
				windowRob.SetActive(false);
				windowFrancis.SetActive(true);
				francisText.text = FormatString(dialogue[7]);
				break;
			}
			case 8:
			{
				windowRob.SetActive(true);
				windowFrancis.SetActive(false);
				robText.text = FormatString(dialogue[8]);
				break;
			}
			case 9:
			{
				windowRob.SetActive(false);
				windowFrancis.SetActive(false);
				break;
			}
			case 25:
			{
				windowFrancis.SetActive(true);
				francisText.text = FormatString("You must really like mashing buttons.");
				break;
			}
			case 26:
			{
				windowFrancis.SetActive(false);
				break;
			}
			case 50:
			{
				windowRob.SetActive(true);
				robText.text = FormatString("Ok we get it, you like looking for secrets.  You are going to enjoy this game, but don't you have something better to do?");
				break;
			}
			case 51:
			{
				windowRob.SetActive(false);
				break;
			}
			case 250:
			{
				windowRob.SetActive(true);
				robText.text = FormatString("Are you hoping I will say a curse word or something? BUGGER, there how's that?");
				break;
			}
			case 251:
			{
				windowRob.SetActive(true);
				robText.text = FormatString("Oh you only like American curse words? BALLS, is that good enough for you?");
				break;
			}
			case 252:
			{
				windowRob.SetActive(true);
				robText.text = FormatString("Oh I see now, you want an actual curse. 'A plague O both your houses' That's the best you'll get from me...Teh END!");
				break;
			}
		}
	}

	/// <summary>
	/// Wraps text by recording, each time charLimit characters pass since the last cut, the last
	/// separator seen, then inserting a newline there. With a limit of 30, dialogue[0] gets one
	/// break at index 29, just before the space after 'your', so that space starts the next line.
	/// </summary>
	public virtual string FormatString(string str)
	{
		char c;
		c = '\0';
		int index = 0;
		int lastSpot = 0;
		List<int> spaces = new List<int>();
		// Each count starts at lastCut, so every later break is measured from the previous break
		// point.
		int lastCut = 0;
		var enumerator = UnityRuntimeServices.GetEnumerator(str);
		while (enumerator.MoveNext())
		{
			c = RuntimeServices.UnboxChar(enumerator.Current);
			if (char.IsSeparator(c))
			{
				lastSpot = index;
			}
			if (index > 0 && (index - lastCut) % charLimit == 0)
			{
				spaces.Add(lastSpot);
				lastCut = lastSpot;
			}
			index++;
		}
		// Inserting from the last position back keeps earlier positions valid, because each insert
		// shifts later characters by one.
		for (int i = spaces.Count - 1; i >= 0; i += -1)
		{
			str = str.Insert(spaces[i], "\n");
		}
		return str;
	}

	public virtual void Main()
	{
	}
}
