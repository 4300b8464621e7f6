/*
 * Runs the title-screen intro and the dialogue that follows it, and exposes itself through a
 * static instance. Awake fills the eleven dialogue lines, and Start covers the screen with the
 * black sprite and launches PlayTitlescreen. PlayTitlescreen is a timed coroutine that shows the
 * logo and disclaimer, fades in the scene, plays the sky and chicker sequence, and opens windowRob
 * with the first line before setting dialogueRunning. From then on, Update turns each A press into
 * a DialogueAdvance run while the game isn't paused; each run bumps the shared dialogueNum and
 * swaps windows, animations and text, with FormatString wrapping every line. LevelSelect, PlayGame
 * and OptionsScreen pass control back to gameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]

public class titlescreenController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake so other scripts can reach this controller; if several exist, the last one to
	/// wake wins.
	/// </summary>
	public static titlescreenController instance;
	public AudioClip songSection1;
	public AudioClip songSection2;
	
	public AudioClip chickenHitAudio;
	
	public tk2dSprite black;
	
	public GameObject dalsarixLogo;
	public GameObject disclaimer;
	public GameObject[] bait;
	
	public GameObject nightSky;
	public GameObject daySky;
	public GameObject camera;
	public GameObject[] trees;
	public GameObject sun;
	public GameObject moon;
	public GameObject[] stars;
	public GameObject cam;
	public GameObject chicker;
	public GameObject feathers;
	public GameObject shootingStar;
	
	public GameObject timeLord;
	public GameObject timeLordTimeTravel;
	public GameObject nanos;
	public GameObject timeMachine;
	
	public GameObject robTimeTravel;
	public GameObject rob;
	public tk2dSpriteAnimator robAnim;
	public GameObject francis;
	
	public GameObject squolmes;
	public GameObject squeems;
	public GameObject hole;
	
	/// <summary>
	/// Number of characters FormatString counts from the last break before it inserts a new line
	/// break.
	/// </summary>
	public int charLimit = 30;
	public GameObject windowTL;
	public TextMesh TLText;
	public GameObject windowRob;
	public TextMesh robText;
	public GameObject windowFrancis;
	public TextMesh francisText;
	
	public string[] dialogue;
	/// <summary>
	/// PlayTitlescreen resets this to 0, and DialogueAdvance increments it before choosing a case.
	/// It is never capped, so extra presses past the story keep raising it toward the hidden lines
	/// at 25, 50 and 250 to 252.
	/// </summary>
	public int dialogueNum;
	/// <summary>
	/// Stays false through the whole intro, so A presses there do nothing; nothing sets it back to
	/// false afterwards.
	/// </summary>
	bool dialogueRunning;
	
	public void Awake()
	{
		instance = this;
		// Eleven entries, indices 0 to 10, which match dialogue steps 0 through 10.
		dialogue = new string[11];
		
		
		dialogue[0] = "Francis! Check it out! I built this machine that FREEZES TIME.  Now we can make games in NO TIME AT ALL!"; 
		dialogue[1] = "Woah! Cool!  How does it work?"; 
		dialogue[2] = "Uh, I'm not really sure.  I got the plans online and then made a few modifications of my own. Lets try it!"; 	
		dialogue[3] = "Be careful with that you ignorant whelp! What you have there is a TIME GLITCHER"; 
		dialogue[4] = "It creates a GLITCH in SPACE-TIME to allow you to pass between two TIME STREAMS."; 
		dialogue[5] = "Who are you and how did you just appear like that!?"; 
		dialogue[6] = "I am THE BARON OF TIME AND SPACE, I came from the FUTURE with an URGENT MESSAGE!"; 
		dialogue[7] = "You need to travel into THE FUTURE and create THE BEST GAME EVER or the world is DOOOOOOMED!"; 
		dialogue[8] = "No time to waste, get to it IMMEDIATELY!"; 
		dialogue[9] = "No time to waste? How can you waste time if you control it?"; 
		dialogue[10] = "Come on Francis it looks like we have work to do."; 
	}
	
	public void Start ()
	{
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 6.5f, cam.transform.localPosition.z);
		black.gameObject.SetActive(true);
		StartCoroutine(PlayTitlescreen());
	}
	
	public IEnumerator PlayTitlescreen ()
	{
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 6.5f, cam.transform.localPosition.z);
		dalsarixLogo.SetActive(true);
		yield return new WaitForSeconds(3);
		dalsarixLogo.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		disclaimer.SetActive(true);
		yield return new WaitForSeconds(3);
		disclaimer.SetActive(false);
		// Alpha of the black overlay. It drops by Time.deltaTime each frame, so the fade takes
		// about one second at any frame rate.
		float fade = 1;
		dialogueNum = 0;
		
		//play music
		audio.clip = songSection1;
		audio.Play ();
		
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 6.5f, cam.transform.localPosition.z);
		cam.animation.Play("move1");
		
		
		while (fade > 0) //fade from black
		{
			var fadeCol = black.color;
			fadeCol.a = fade;
			black.color = fadeCol;
			fade -= Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(2);
		((tk2dAnimatedSprite)chicker.GetComponent(typeof(tk2dAnimatedSprite))).Play();
		chicker.audio.Play();
		yield return new WaitForSeconds(1);
		sun.animation.Play();
		sun.audio.Play();
		yield return new WaitForSeconds(1);
		daySky.SetActive(false);
		nightSky.SetActive(true);
		moon.renderer.enabled = false;
		yield return new WaitForSeconds(0.5f);
		moon.renderer.enabled = true;
		moon.animation.Play();
		moon.audio.Play();
		StartCoroutine(StarsAppear());
		yield return new WaitForSeconds(1.5f);
		shootingStar.SetActive(true);
		yield return new WaitForSeconds(1.05f);
		((tk2dAnimatedSprite)chicker.GetComponent(typeof(tk2dAnimatedSprite))).Play("inAirHit");
		feathers.SetActive(true);
		chicker.audio.clip = chickenHitAudio;
		chicker.audio.Play();
		yield return new WaitForSeconds(0.5f);
		chicker.renderer.enabled = false;
		// The chicker has been hit and hidden, so musicManager takes over the music from this
		// object's audio.
		musicManager.instance.PlayTitleMusic();

		robAnim.Play("robBuild");
		yield return new WaitForSeconds(3);
		logoGlitch.instance.SendMessage("Glitch");
		foreach (GameObject trail in bait)
		{
			trail.SetActive(true);
		}
		yield return new WaitForSeconds(2);
		robAnim.Play("robTalkHappy");
		windowRob.SetActive(true);
		// Step 0 is shown here because DialogueAdvance increments before it chooses a case, so the
		// first press lands on step 1.
		robText.text = FormatString(dialogue[0]);	
		dialogueRunning = true;
	}
	
	public IEnumerator StarsAppear ()
	{
		var starNum = 0;
		foreach(GameObject star in stars)
		{
			star.SetActive(true);
			starNum++;
			if (starNum > 1) 
			{
				// Waits 0.1 s after every second star. For example, six stars appear as three
				// pairs.
				yield return new WaitForSeconds(0.1f);
				starNum = 0;
			}
			
		}
	}
	
	public void Update ()
	{
		// GetKeyDown fires once per press. Each press starts its own DialogueAdvance coroutine, so
		// presses made during the half-second wait in step 3 run alongside it.
		if(dialogueRunning && Input.GetKeyDown(KeyCode.A) && !gameManager.gamePaused)
		{
			StartCoroutine(DialogueAdvance());
		}
	}
	
	public IEnumerator DialogueAdvance() 
	{
		dialogueNum++;	
	switch (dialogueNum) {
	case 1:
		windowRob.SetActive(false);
		robAnim.Play("robTalkNormalLeft");
		windowFrancis.SetActive(true);
		francisText.text = FormatString(dialogue[1]);				
		break;
	case 2:
		windowRob.SetActive(true);
		windowFrancis.SetActive(false);
		robText.text = FormatString(dialogue[2]);	
		break;
	case 3:
		StartCoroutine(TimeLordAppear());
		windowRob.SetActive(false);
		robAnim.Play("robTalkNormalRight");
		// windowTL only becomes visible after this wait, and step 5 checks for that.
		yield return new WaitForSeconds(0.5f);
		windowTL.SetActive(true);
		TLText.text = FormatString(dialogue[3]);	
		break;
	case 4:
		TLText.text = FormatString(dialogue[4]);	
		break;
	case 5:
		// A fast press can reach step 5 before step 3 has shown windowTL. In that case the counter
		// goes back to 3, so the next press repeats step 4 instead of skipping past the TL lines.
		if (windowTL.activeSelf)
		{
			windowTL.SetActive(false);
			windowFrancis.SetActive(true);
			francisText.text = FormatString(dialogue[5]);	
		}
		else
		{
			dialogueNum = 3;
		}
		break;
	case 6:
		windowTL.SetActive(true);
		windowFrancis.SetActive(false);
		TLText.text = FormatString(dialogue[6]);
		break;
	case 7:
		TLText.text = FormatString(dialogue[7]);	
		break;
	case 8:
		TLText.text = FormatString(dialogue[8]);	
		break;
	case 9:
		// Same guard as step 5: if windowTL is hidden, the counter returns to 7 and the next press
		// replays step 8.
		if (windowTL.activeSelf)
		{
			windowTL.SetActive(false);
			StartCoroutine(TimeLordDissapear());
			windowFrancis.SetActive(true);
			francisText.text = FormatString(dialogue[9]);	
		}
		else
		{
			dialogueNum = 7;
		}
		break;	
	case 10:
		windowFrancis.SetActive(false);
		windowRob.SetActive(true);
		rob.transform.localPosition = new Vector3(0.53f, -1.35f, -0.11f);
		robAnim.Play("robType");
		robText.text = FormatString(dialogue[10]);
		break;
	case 11:
		windowRob.SetActive(false);
		break;
	// Steps 12 to 24 match no case and change nothing, so this line appears only after 14 more
	// presses past step 11.
	case 25:
		windowFrancis.SetActive(true);
		francisText.text = FormatString("You must really like mashing buttons, just eat the meat and lets get on with it");
		break;
	case 26:
		windowFrancis.SetActive(false);
		break;
	case 50:
		windowRob.SetActive(true);
		robText.text = FormatString("Ok we get it, you like looking for secrets.  You are going to enjoy this game, but you need to play it to enjoy it!");
		break;
	case 51:
		windowRob.SetActive(false);
		break;
	// Steps 250 to 252 each show one line. Presses after 252 match no case, so the last of these
	// lines stays on screen.
	case 250:
		windowRob.SetActive(true);
		robText.text = FormatString("Are you hoping I will say a curse word or something? BUGGER, there how's that?");
		break;	
	case 251:
		windowRob.SetActive(true);
		robText.text = FormatString("Oh you only like American curse words? BALLS, is that good enough for you?");
		break;
	case 252:
		windowRob.SetActive(true);
		robText.text = FormatString("Oh I see now, you want an actual curse. 'A plague O both your houses' How's that?");
		break;
	}
	yield break;
	}

	public IEnumerator TimeLordDissapear()
	{
		timeLordTimeTravel.SetActive(true);
		// Only the exit effect is told to Play; TimeLordAppear just activates it.
		timeLordTimeTravel.SendMessage("Play");
		yield return new WaitForSeconds(0.25f);
		timeLord.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		timeLordTimeTravel.SetActive(false);
		yield break;
	}

	public IEnumerator TimeLordAppear()
	{
		timeLordTimeTravel.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		timeLord.SetActive(true);
		nanos.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		timeLordTimeTravel.SetActive(false);
		yield break;
	}
	
	/// <summary>
	/// Wraps text by recording, each time charLimit characters have passed since the last break,
	/// the position of the most recent separator. A newline is inserted before that separator, and
	/// the separator itself stays at the start of the next line.
	/// </summary>
	public string FormatString(string str)
	{
		int charPos = 0;
		int targetBreakPoint = 0;
		List<int> breakPoints = new List<int>();
		int nextTargetBreakPos = 0;
		
		foreach(char letter in str)
		{
			if (char.IsSeparator(letter)) 
			{
				targetBreakPoint = charPos;
			}
			// Example with charLimit 5 and "ab cd ef gh": at position 5 the last separator is 5,
			// so 5 is recorded and counting restarts there. At position 10 the last separator is
			// 8, so 8 is recorded.
			if (charPos > 0 && (charPos - nextTargetBreakPos) % charLimit == 0)
			{
				breakPoints.Add(targetBreakPoint);
				nextTargetBreakPos = targetBreakPoint;
			}
			charPos++;
		}
		// Inserts run from the last recorded position backward, so each insert leaves the earlier
		// indices valid; the example becomes "ab cd\n ef\n gh".
		for (int i = breakPoints.Count-1; i >= 0;i--)
		{
			str = str.Insert(breakPoints[i], "\n");
		}
		return str;
	}
	
	/// <summary>
	/// Turns off the titleControl on francis before asking gameManager for the level select.
	/// </summary>
	public void LevelSelect ()
	{
		((titleControl)francis.GetComponent(typeof(titleControl))).enabled = false;
		gameManager.instance.SendMessage("LevelSelect");
	}
	
	/// <summary>
	/// The robTimeTravel effect is shown while, after 0.25 s, the characters and timeMachine are
	/// hidden and hole appears. The effect goes away 0.25 s later, and gameManager gets MenuDone
	/// after a further 2 s.
	/// </summary>
	public IEnumerator PlayGame ()
	{
		Debug.Log("PlayGame()");
		((titleControl)francis.GetComponent(typeof(titleControl))).enabled = false;
		windowRob.SetActive(false);
		windowFrancis.SetActive(false);
		rob.transform.localPosition = new Vector3(0.53f, -1.35f, -0.11f);
		robAnim.Play("robType");
		robTimeTravel.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		francis.SetActive(false);
		rob.SetActive(false);
		squolmes.SetActive(false);
		squeems.SetActive(false);
		hole.SetActive(true);
		timeMachine.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		robTimeTravel.SetActive(false);
		yield return new WaitForSeconds(2);
		gameManager.instance.SendMessage("MenuDone");
	}
	
	public void OptionsScreen ()
	{
		gameManager.instance.PauseGame();
	}
	
}
