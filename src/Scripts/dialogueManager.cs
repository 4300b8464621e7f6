/*
 * Shows the game's dialogue in two ways: single lines picked by importance from a fixed string
 * table, and scripted scenes built as DialogueLine arrays in OnEnable. Game code calls
 * DialogueEvent with an event name. Single lines go through DialogueDecide into dQueue;
 * ShowDialogue displays the head of the queue, and DialogueMonitor restarts it once a second.
 * Scenes run in PlayDialogueScene and block the queue through playingDialogueScene. A scene line
 * whose speaker is 100 is a method name sent to this GameObject, and many of those methods hold
 * the scene by setting waitForEvent until another call clears it. Both ways share the top bar, the
 * alert panels and the press-A prompt, which RemoveCurrentDialogue hides.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


[Serializable]
public class dialogueManager : MonoBehaviour {
	/// <summary>
	/// Set in OnEnable to the first dialogueManager on this GameObject, so other scripts can reach
	/// it without a reference.
	/// </summary>
	public static dialogueManager instance;
	/// <summary>
	/// Line width used by FormatString: a break is considered every charLimit characters, counted
	/// from the previous break.
	/// </summary>
	public int charLimit = 34;
	public GameObject pressA;
	public GameObject robAlert;
	public TextMesh robAlertTxt;
	public GameObject francisAlert;
	public TextMesh francisAlertTxt;
	public GameObject topBlack;
	public GameObject laptopScreen;
	public GameObject treadmillTutorialTrigger;
	public GameObject chickenTutorial;
	public GameObject arrow;
	public GameObject arrow2;
	public GameObject fallblockTutObj;
	public GameObject newProgramAlert;
	/// <summary>
	/// Pending single lines, each packed as (index into dialogue, speaker, importance) in x, y and
	/// z and cast back to int when read. Slot 0 is the line on screen or the next to show.
	/// </summary>
	public List<Vector3> dQueue = new List<Vector3>();
	/// <summary>
	/// String table for DialogueDecide. Only indices 0 to 21 are filled, and 16 to 21 hold empty
	/// strings.
	/// </summary>
	string[] dialogue = new string[30];
	bool showingDialogue = false;
	bool playingDialogueScene = false;
	private float newDialogueTime;
	float  dialogueDisplayTime = 5;
	/// <summary>
	/// Hold flag for scenes: after a line with zero duration, PlayDialogueScene waits while this is
	/// true. Command methods set it and other calls clear it.
	/// </summary>
	public bool waitForEvent = false;
	/// <summary>
	/// Importance of the single line on screen. DialogueDecide resets it to 0 when nothing is
	/// showing, so any importance of 2 or more then shows at once.
	/// </summary>
	public int currentImportance;
	TweenConfig dTweenDown, dTweenUp;
	Vector3 upPos;
	/// <summary>
	/// One-shot guards for DialogueEvent. Most are assigned DialogueDecide's result, so a line that
	/// was turned down can be tried again later.
	/// </summary>
	bool dAteGreen = false, dLayingEgg = false, ateTutorial = false,
		platformDrop = false, fallblock = false, nanobotTutorial = false, chickenHitFF = false, timeLordShop = false, dinoSkeleton = false,
		squolmes1 = false, Explode = false, firstWaveDone = false;

	#region dialogue lines list
	/// <summary>
	/// These arrays are filled only in OnEnable, which rebuilds them each time the component is
	/// enabled. Any inspector value or runtime edit is replaced then.
	/// </summary>
	[HideInInspector]
	public DialogueLine[] level1WaveDialogue;
	[HideInInspector]
	public DialogueLine[] FirstGameDialogue;
	[HideInInspector]
	public DialogueLine[] GameFinishedDialogue;
	[HideInInspector]
	public DialogueLine[] loseGameDialogue;
	[HideInInspector]
	public DialogueLine[] level1StartDialogue;
	[HideInInspector]
	public DialogueLine[] AteTutorialDialogue;
	[HideInInspector]
	public DialogueLine[] level2StartDialogue;
	[HideInInspector]
	public DialogueLine[] level3StartDialogue;
	[HideInInspector]
	public DialogueLine[] level4StartDialogue;
	[HideInInspector]
	public DialogueLine[] level5StartDialogue;
	[HideInInspector]
	public DialogueLine[] GameFinishedLevel5Dialogue;
	[HideInInspector]
	public DialogueLine[] level6StartDialogue;
	[HideInInspector]
	public DialogueLine[] nanobotsDialogue;
	[HideInInspector]
	public DialogueLine[] timeLordFirstDialogue;
	[HideInInspector]
	public DialogueLine[] dinoSkeletonDialogue;
	[HideInInspector]
	public DialogueLine[] squolmes1Dialogue;
	[HideInInspector]
	public DialogueLine[] takeABreak1Dialogue;
	[HideInInspector]
	public DialogueLine[] takeAMeatBreak1Dialogue;
	[HideInInspector]
	public DialogueLine[] blockerChickenAppear;
	[HideInInspector]
	public DialogueLine[] level2EndSceneDialogue;
	[HideInInspector]
	public DialogueLine[] squolmesUnlock11;
	[HideInInspector]
	public DialogueLine[] boss1Lose;
	[HideInInspector]
	public DialogueLine[] boss1Win;
	#endregion

	#region inherited methods

	public void OnEnable () {
		instance = gameObject.GetComponent<dialogueManager>();

		//sets up the up and down tweens
		Go.defaultEaseType = EaseType.ElasticInOut;
		// The false argument makes the target an absolute local position. The bar slides between
		// local y 1 (shown) and y 1.9 (hidden, upPos).
		dTweenDown = new TweenConfig().localPosition (new Vector3 (-0.1f, 1f, 0.05f), false);
		upPos = new Vector3 (-0.1f, 1.9f, 0.05f);
		dTweenUp = new TweenConfig().localPosition (upPos, false);

		//creates dialogue queue
		dQueue.Capacity = 25;

		//creates dialogue array lists
		dialogue [0] = "-My FORCE FIELD is down!";
		dialogue [1] = "Need little help down here!";
		dialogue [2] = "Woah coolbeans Francis! Your new tail will allow you to JUMP ATTACK Just  in the air to try it!";
		dialogue [3] = "These chickens are depleting my FORCE FIELD everytime one hits it!";
		dialogue [4] = "-There's more bait spreaders!   Eat them or we'll be overrun!";
		dialogue [5] = "What the!!! AAAAAaaaaa!!";

		dialogue [6] = "You're running the wrong way!";
		dialogue [7] = "Why are the green ones licorice flavored? That really blows my mind. I mean I would assume they would be mint, or maybe even lime. WTF.";
		dialogue [8] = "Not gonna lie   that was rough.-";

		dialogue [9] = "PRESS TAB Francis!, You have more EGGS!";
		dialogue [10] = "I''m getting my butt kicked down here!!!";
		dialogue [11] = "These blocks don't feel stable.";
		dialogue [12] = "Just PRESS TAB when you're down here to have a look at my shop.";
		dialogue [13] = "Hey that was one of my ROBOT CHICKENS!  Those things are valuable! Bring them back to me for a reward!";
		dialogue [14] = "OHHH NOOOO!";
		dialogue [15] = "Just an FYI, you can PRESS DOWN ARROW to drop off platforms if you want.";

		dialogue [16] = "";
		dialogue [17] = "Try PRESSING S right before you land a jump.";
		dialogue [18] = "";
		dialogue [19] = "";
		dialogue [20] = "";
		dialogue [21] = "";

		// As read in PlayDialogueScene, the first number is the speaker (d.character) and the
		// second is d.duration. Speaker 100 marks a command: its string is sent as a method name
		// to this GameObject.
		blockerChickenAppear = new DialogueLine[] {
			new DialogueLine(1,3,"Uhhh, I don't like the looks of that thing"),
			new DialogueLine(0,3,"I am almost done with this game! Take care of it and we can get outta here!"),
			new DialogueLine(100,0,"PanToRaptor")
		};

		takeABreak1Dialogue = new DialogueLine[] {
			new DialogueLine(0,3,"Woah that was intense Francis! Let's take a quick break"),
			new DialogueLine(0,3,"Now would be a great time to place more UNITS. Just PRESS A when you want to Start going again."),
			new DialogueLine(100,0,"ResumePlaying")
		};

		takeAMeatBreak1Dialogue = new DialogueLine[] {
			new DialogueLine(0,3,"Woah that was intense Francis! Let's take a quick break"),
			new DialogueLine(0,3,"You did a great Job Francis Nothing bothered me at all! Thanks Buddy!"),
			new DialogueLine(100,0,"DropMeat"),
			new DialogueLine(0,3,"Now would be a great time to place more UNITS. Just PRESS A when you want to Start going again."),
			new DialogueLine(100,0,"ResumePlaying")
		};

        // Duration 0 on a speech line means the scene does not wait for A. It only waits while
        // waitForEvent is true, so that line may be replaced after the 0.25 second buffer.
        FirstGameDialogue = new DialogueLine[] {
			new DialogueLine(0,3,"-I brought us forward in TIME Francis!."),
            new DialogueLine(1, 3, "What happened here?-"),
            new DialogueLine(0, 5, "-Some NANOBOT APOCOLYPSE thingy. Anyway, everyone's dead so it'll be peaceful"),
            new DialogueLine(1, 5, "Are you sure this is the best place you could have brought us?-"),
            new DialogueLine(0, 0, "Trust me! Lemme show you how this is gonna work.  Everything here is laced with NANOBOTS.  Go eat some of that meat."),
            new DialogueLine(100, 0, "DropMeat"),
            new DialogueLine(100, 0, "WaitEventToggle"),
            new DialogueLine(0, 4, "Now your insides are teeming with tiny ROBOTS! Now you can LAY AN EGG!"),
            new DialogueLine(1, 4, "WOAH WOAH WOAH! I am a boy dinosaur I am not laying any EGGS!"),
            new DialogueLine(0, 0, "Don't be a baby!  The NANOBOTS can be progammed to take the form of almost anything! Go to the ARROW and PRESS W to lay an egg."),
            new DialogueLine(100, 0, "ShowArrow"),
            new DialogueLine(100, 0, "EggCheckAndWait"),
            new DialogueLine(0, 5, "These BARRIERS are really important. Use them to control the PATH of any enemies that come out of those pipes."),
            new DialogueLine(0, 5, "Be careful though because BARRIERS can break down if they sustain too much damage."),
            new DialogueLine(0, 5, "Just make sure NOTHING comes down here and bothers me. I need TOTAL CONCETRATION if I am going to make the BEST GAME EVER!"),
            //level start done
			new DialogueLine(100, 0, "StartGame")
		};

		//completed game dialogue
		GameFinishedDialogue = new DialogueLine[] {
			new DialogueLine(0,4,"I did it!! The game is finished!"),
			new DialogueLine(1,4,"Sweet! Lemme see it."),
			new DialogueLine(0,0,"This game is AWESOME!! Come check it out!"),
			new DialogueLine(100,0,"WaitForRaptor"),
			new DialogueLine(100,0,"LoadLaptopScreen"),
			new DialogueLine(1,5,"Uhhhh, I guess it wasn't THE BEST GAME EVER."),
			new DialogueLine(100, 0, "TimeTravelOut"),
			new DialogueLine(100,0,"WinGameDialogueDone")
		};

		loseGameDialogue = new DialogueLine[] {
			new DialogueLine(0,0,"This thing is about to self destruct! Get down here quick its gonna TIME GLITCH outta here and I can't stop it!!!"),
			new DialogueLine(100,0,"WaitForRaptor"),
			new DialogueLine(100,0,"TimeTravelOut"),
			new DialogueLine(100,0,"LoseGameEnding")
		};

		//01 start dialogue
		level1StartDialogue = new DialogueLine[] {
			new DialogueLine(1,4,"Woah! Where am I"),
			new DialogueLine(2,5,"You're in The Baron of Time and Space SHOPPE."),
			new DialogueLine(1,5,"Why are you dressed like that? Can't you afford clothes?"),
			new DialogueLine(2,5,"NEVER judge a TIME BARON! old rags are all the rage in the year 21XX"),
			new DialogueLine(1,3,"SORRY, so what's up TIME BARON?"),
			new DialogueLine(2,5,"I want to make a deal with you. I will hold any EXTRA EGGS you have at the end of the level."),
			new DialogueLine(2,5,"And you can use them to buy stuff. To see what I have come down here and PRESS TAB"),
			new DialogueLine(2,5,"Also, all but one of my ROBOT CHICKENS have escaped! If you see any more bring them down here too and I'll make it worth your while."),
			new DialogueLine(1,4,"Cool beans TIME BARON I'm gonna go back topside now. Enjoy your little hording cave thingy"),
			new DialogueLine(100,0,"OpenShoppe"),
			new DialogueLine(100,0,"WaitEventToggle"),
			new DialogueLine(0,5,"Francis! Where have you been!?"),
			new DialogueLine(1,5,"You made me appear underground! I had to climb out of a hole just to get up here!"),
			new DialogueLine(0,0,"Francis, we need to stop these CHICKENS from falling on my head go up and stand on those blocks"),
			new DialogueLine(100,0,"FallBlockTutStart"),
			new DialogueLine(1,5,"Hey Cool! Now the CHICKENS will drop down and not fall directly on your head anymore."),
			new DialogueLine(0,4,"You're getting the hang of this thing buddy!"),
			new DialogueLine(100,0,"StartGame")
		};
		//01 end dialogue

		level1WaveDialogue = new DialogueLine[]{
			new DialogueLine (0, 5, "Uh... why is it making that noise?"),
			new DialogueLine (1, 5, "TURN IT OFF DUDE! Its calling everything right to us!"),
			new DialogueLine (0, 5, "I cant! Its got a mind of its own!")			
		};

		//02 start dialogue
		level2StartDialogue = new DialogueLine[] {
						new DialogueLine(0,0,"Hey Francis, look over there!  That is a NANOBOT PROGRAM.  Eat that and it will program your nanobots to do something new!"),
						new DialogueLine(100,0,"PanToNanoProgram"),
						new DialogueLine(1,5,"Yeeeohhhh this feels weird."),
						new DialogueLine(100, 0,"NewProgramAlert"),
						new DialogueLine(0,0,"Francis now you can UPGRADE your UNITS.  Just lay another BARRIER on top of an existing one to UPGRADE IT.  Give it a shot now."),
						new DialogueLine(100,0,"WaitForBarrierUpgrade"),
						new DialogueLine(0,5,"I bet we can find more of these programs so you can do even cooler things with the NANOBOTS."),
						new DialogueLine(100, 0, "StartGame")
		};

		level2EndSceneDialogue = new DialogueLine[] {
			new DialogueLine (4,5,"There must be a few left...They can't ALL be gone!"),
			new DialogueLine (4,5,"Francis!!"),
			new DialogueLine (4,5,"Wait a minute... That GLITCH is fresh!"),
			new DialogueLine (4,5,"I still may be able to pull this off."),
			new DialogueLine(100,0,"EndSceneFinished")
		};
		
		//on dino skelty
		dinoSkeletonDialogue = new DialogueLine[] {
			new DialogueLine(1,5, "Woooah, why is there a DINOSAUR SKELETON sitting here!?"),
			new DialogueLine(0,5, "It's probably just a fossil. Nothing to worry about Francis."),
			new DialogueLine(1,5, "'probably don't worry' is what stupid people say right before they are killed!")

		};
		
		//03 start diaogue
		level3StartDialogue = new DialogueLine[] {
			new DialogueLine(0,0, "Francis look its another NANOBOT PROGRAM.  Go check it out!"),
			new DialogueLine(100,0,"WaitEventToggle"),
			new DialogueLine(1,4,"Yeaoooo, It feel like getting licked by a thousand cats at once!"),
			new DialogueLine(100, 0,"NewProgramAlert"),
			new DialogueLine(0,3,"Sweet, now you can lay down 2 types of UNITS.  Use the Q and E KEYS to cycle between your UNIT TYPES"),
			new DialogueLine(0,3,"Teleporters will let you move these chickens around the level. Lay one down now. Then place the orb where you want the chicken to go and PRESS S."),
			new DialogueLine(100,0,"WaitForTeleporter"),
			new DialogueLine(0,3,"One thing to remember. TELEPORTERS have a long recharge time, you might want to lay down more than one."),
			new DialogueLine(0,3,"You're gonna need to use that big dinosaur brain of yours buddy. Be sure to set your units before we get going. PRESS A when you're ready."),
			new DialogueLine(100,0,"StartGame")
		};
		
		//squolmes dialogue
		squolmes1Dialogue = new DialogueLine[] {
			new DialogueLine(3,5,"Hey Buddy! Check out this AWESOME video game I found laying here just PRESS TAB if you want to play."),
			new DialogueLine(1,5,"Thanks man, don't mind if I do!")
		};
		
		squolmesUnlock11 = new DialogueLine[] {
			new DialogueLine(3,5,"Nice job! Thanks for showing me how to beat the game.  That's going to really help me out."),
			new DialogueLine(3,5,"Let me help you out.  I can teach you one of my SMOOTH MOVES"),
			new DialogueLine(3,5,"Just DOUBLE TAP an ARROW KEY to do a DASH FLASH"),
			new DialogueLine(3,5,"If you do that to those big chickens it will be pretty sweet man."),
			new DialogueLine(1,5,"Thanks!"),
			new DialogueLine(3,5,"SURE, sure sure...  Hey one more thing.  Have you seen any other squirrels around?"),
			new DialogueLine(1,5,"No, sorry, but if I do I will send them your way.")
		};



		//04 start
		level4StartDialogue = new DialogueLine[] {
			new DialogueLine(0,5, "Uhhh, this place looks weird..."),
			new DialogueLine(1,5, "Well you are the one that brought us here!"),
			new DialogueLine(0,5, "Yeah well the TIME BARON never told me how to use a TIME GLITCHER. Im just pressing a button that says\n'BELIEVE IN YOUR DREAMS'"),
			new DialogueLine(1,5, "What!? Are we just LOST IN TIME AND SPACE?"),
			new DialogueLine(0,5, "Lost is a frame of mind Francis I choose to believe that we are on an Adventure!"),
			new DialogueLine(1,5, "I think your faith in a positive attitude is a bit deluded. We're screwed dude!"),
			new DialogueLine(0,5, "I respect your opinion buddy, but we've got this in the bag. Trust me!"),
			new DialogueLine(100,0, "CameraPanNanojar"),
			new DialogueLine(1,5, "Woah, what is that thing?"),
			new DialogueLine(0,5, "Go check it out Francis.  Maybe it's something that can help us."),
			new DialogueLine(100,0, "NanoJarActivate"),
			new DialogueLine(100,0,"SpawnKamikazee"),
			new DialogueLine(0,5, "Woah! Watch out for those black exploding chickens. Hey did you get rocket skates? I told you nanobots are awesome!"),
			new DialogueLine(100,0, "StartGame")
		};

		//05 start dialogue
		level5StartDialogue = new DialogueLine[] {
			new DialogueLine(0, 0, "Francis look its another NANOBOT PROGRAM.  Go check it out!"),
			new DialogueLine(100, 0, "WaitEventToggle"),
			new DialogueLine(1, 4, "GAH! It feels like being thrown in a bag filled with hedgehogs!"),
			new DialogueLine(100, 0, "NewProgramAlert"),
			new DialogueLine(0, 3, "The Scrap Shooter can help fight off our enemies but it NEEDS AMMO"),
			new DialogueLine(0, 3, "Carry anything made of METAL up and spit it out on the shooter to RECHARGE IT."),
			new DialogueLine(100, 0, "StartGame")
		};

		//completed game dialogue
		GameFinishedLevel5Dialogue = new DialogueLine[] {
			new DialogueLine(0,4,"I did it!! The game is finished!"),
			new DialogueLine(1,4,"Sweet! Lemme see it."),
			new DialogueLine(0,0,"This game is AWESOME!! Come check it out!"),
			new DialogueLine(100,0,"WaitForRaptor"),
			new DialogueLine(100,0,"LoadLaptopScreen"),
			new DialogueLine(1,5,"Uhhhh, I guess it wasn't THE BEST GAME EVER."),
			new DialogueLine(100, 0, "TimeTravelOut"),
			new DialogueLine(100, 0, "FrancisDidntTravel"),
			new DialogueLine(1, 5, "Huh, I think your GLITCHY THINGY broke.  We didn't go anywhere."),
			new DialogueLine(1, 5, "Uh...Rob?"),
			new DialogueLine(100, 0, "MidRobAppear"),
			new DialogueLine(4, 5, "Hello Francis, Its been a long time my friend..."),
			new DialogueLine(4, 5, "I am a version of Rob from what you would consider THE FUTURE"),
			new DialogueLine(4, 5, "I need your help briefly."),
			new DialogueLine(1, 5, "What if I don't want to help you? No offense but you look creepy."),
			new DialogueLine(4, 5, "We are working together for the same reason buddy, when we are done I will return you to YOUR ROB."),
			new DialogueLine(4, 5, "Come over and we can go."),
			new DialogueLine(100, 0, "MidRobWaitForRaptor"),
			new DialogueLine(100,0,"WinGameDialogueDone")
		};

		//06 start dialogue.
		level6StartDialogue = new DialogueLine[] {
			new DialogueLine(4,5,"OK so here's the deal Francis. This robot is being a bit too.. AGRESSIVE."),
			new DialogueLine(4,5,"I need to reprogram it, but it has been...RESISTING."),
			new DialogueLine(4,5,"I need you to keep it busy while I get my work done."),
			new DialogueLine(1,5,"How the heck to I do that!?"),
			new DialogueLine(4,5,"You'll find a way buddy, one of these times you've got to find a way."),
			new DialogueLine(100,0,"RobEnterRobot"),
			new DialogueLine(4,5,"One more thing, watch out for his EYES!"),
			new DialogueLine(100,0, "RobotDoorClose"),
			new DialogueLine(100, 0, "StartGame")
		};

		boss1Lose = new DialogueLine[]
		{
			new DialogueLine(100,0,"CameraPanToMidRob"),
			new DialogueLine(4, 5, "Huh, This one couldn't do it either..."),
			new DialogueLine(4, 5, "Francis, I need you to work harder..."),
			new DialogueLine(4, 5, "if there are any more Francis's..."),
			new DialogueLine(4, 5, "Guess I had better get looking for one."),
			new DialogueLine(100, 0,"EndLoseState")
		};

		boss1Win = new DialogueLine[]
		{
			new DialogueLine(100, 0, "RobExitRobot"),
			new DialogueLine(4, 5, "Francis you did it! Great job buddy! Now I can rebuild this thing and hopefully make it work this time."),
			new DialogueLine(1, 5, "Why are you working on this ROBOT anyway?  I thought we were making THE BEST GAME EVER."),
			new DialogueLine(4, 5, "Oh god, you don't know about THE WURMS yet! Ignorance is bliss buddy"),
			new DialogueLine(4, 5, "I'll get you back to YOUR ROB.  I think you two will go far, you've got gumption."),
			new DialogueLine(100,0, "ClearDialogue"),
			new DialogueLine(100, 0,"MidRobWaitForRaptor"),
			new DialogueLine(100,0,"WinGameDialogueDone")
		};



		// The first call comes after one second and then every second, so a queued line can wait
		// up to a second before it shows.
		InvokeRepeating ("DialogueMonitor", 1, 1);
	}
	#endregion

	//when the game receives an event, this decides what dialogue to play
	public void DialogueEvent(string @event){
		// Single lines go through DialogueDecide as (table index, speaker, importance). Scene
		// events start PlayDialogueScene, and the bool says whether the game is soft-paused while
		// it runs.
		switch (@event) {
		case "ateGreen":
			// Example: with nothing on screen, importance 0 equals the reset currentImportance of
			// 0, so the line is queued and the flag becomes true.
			if (!dAteGreen)
				dAteGreen = DialogueDecide (7, 1, 0);
			break;
		case "layingEgg":
			if (!dLayingEgg)
				dLayingEgg = DialogueDecide (5, 1, 1);
			break;
		case "layingComplete":
			// No guard here, so this line is offered every time the event arrives.
			DialogueDecide (8, 1, 0);
			break;
		case "robDamage":
			DialogueDecide (1, 0, 2);
			break;
		case "robBigDamage":
			DialogueDecide (10, 0, 2);
			break;
		case "ffDown":
			DialogueDecide (0, 0, 2);
			break;
		case "chickenHitFF":
			if (!chickenHitFF)
				chickenHitFF = DialogueDecide (3, 0, 2);
			break;
		case "moreMeat":
			DialogueDecide (4, 0, 1);
			break;
		case "computerDestroyed":
			// Clearing the flag first lets the new scene skip the wait at the top of
			// PlayDialogueScene and start at once, even if another scene is running.
			playingDialogueScene= false;
			StartCoroutine(PlayDialogueScene(loseGameDialogue,false));
			break;
		case "platformDrop":
			if(!platformDrop)
				platformDrop = DialogueDecide(15,0,1);
			break;
		case "fallblock":
			if (!fallblock)
				fallblock = DialogueDecide (11, 1, 1);
			break;
		case "gameCompleted":
			

			Debug.Log ("Should play the end dialogue scene");
			// Level 5 gets the longer ending scene. All other levels play the standard finish
			// scene.
			if (saveDataManager.level == 5) {
				playingDialogueScene = false;
				StartCoroutine(PlayDialogueScene(GameFinishedLevel5Dialogue,false));
			}
			else{
			playingDialogueScene = false;
			StartCoroutine(this.PlayDialogueScene(GameFinishedDialogue,false));}
			break;
		case "timeLordShop":
			break;
		case "dinoSkeleton":
			// Unlike squolmes1, this event is ignored while a scene plays instead of waiting for
			// it, and its flag stays false, so a later event can still play it.
			if(!dinoSkeleton && !playingDialogueScene){
				StartCoroutine(PlayDialogueScene(dinoSkeletonDialogue,true));
				dinoSkeleton = true;
			}
			break;

		case "squolmes1":
			if(!squolmes1){
				StartCoroutine(PlayDialogueScene(squolmes1Dialogue,true));
				squolmes1 = true;
			}
			break;
		case "takeABreak":
			StartCoroutine(PlayDialogueScene(takeABreak1Dialogue,false));
			break;
		case "takeAMeatBreak":
			StartCoroutine(PlayDialogueScene(takeAMeatBreak1Dialogue,false));
			break;
			
			
		case "blockerChickenAppear":
			
			StartCoroutine(PlayDialogueScene(blockerChickenAppear,true));
			break;
		case "Explode":
			// Only fires on gameManager.level 1. Speaker 2 uses the timeLordAlert animation on the
			// robAlert panel.
			if(!Explode && gameManager.level == 1)
				Explode = DialogueDecide (13, 2, 2);
			
			break;
		case "level1WaveDialogue":
			if(!firstWaveDone){
				StartCoroutine(PlayDialogueScene(level1WaveDialogue,true));
				firstWaveDone = true;
			}
			break;
		case"endSceneLevel2":
			StartCoroutine(PlayDialogueScene(level2EndSceneDialogue,false));
			break;
		case"squolmesUnlock11":
			StartCoroutine(PlayDialogueScene(squolmesUnlock11,true));
			break;
		case"boss1Lose":
			StartCoroutine(PlayDialogueScene(boss1Lose,false));
			break;
		case"boss1Win":
			StartCoroutine(PlayDialogueScene(boss1Win,false));
			break;
		// Any other event name is sent as a method name to this GameObject. With the default
		// options, Unity reports an error if no component has a matching method.
		default: 
			
			SendMessage(@event);			
			break; 
		}
	}

	//clears the dialogue queue
	public void ClearDQueue(){
		// The list is replaced, not cleared, and nothing on screen is hidden. Only the flag
		// changes, so DialogueMonitor can start the next queued line.
		showingDialogue = false;
		dQueue = new List<Vector3>();
	}

	//this decides if a received event should be played, based on its importance
	public bool DialogueDecide(int dIndex, int characterTalking, int importance){		
		// Nothing is showing, so the importance left over from the last line no longer counts.
		if(!showingDialogue)
			currentImportance = 0;
		// While a scene plays, every single line is turned down and false is returned.
		if(!playingDialogueScene){
		// A line at least 2 above the current one takes over the screen. Example: on screen at 0,
		// a new line at 2 shows at once, while one at 1 is only queued.
		if (importance > currentImportance &&  importance >= currentImportance + 2 && !playingDialogueScene) {

			if(showingDialogue){
				// This works only because ShowDialogue is always started by its string name.
				StopCoroutine("ShowDialogue");
				//the new line is queued first, so the one on screen is taken off at once and the bar stays down
				dQueue.Add(new Vector3 (dIndex, characterTalking, importance));
				// With the queue non-empty, RemoveCurrentDialogue skips the tween, so it runs to
				// the end inside this call. It drops slot 0, the old line, and hides the panels.
				StartCoroutine(RemoveCurrentDialogue(false));
				// Every other pending line is dropped as well, so after a takeover the queue holds
				// only the new line.
				dQueue.Clear();
			}

			dQueue.Add(new Vector3 (dIndex, characterTalking, importance));
			StartCoroutine ("ShowDialogue", dQueue [0]);
			return true;		
		} else if (importance > currentImportance) {
			dialogueDisplayTime = 3;

            if (dQueue.Count >= 2)
            {
                    dQueue.Insert(1, new Vector3(dIndex, characterTalking, importance));
            }
			else
				dQueue.Add (new Vector3 (dIndex, characterTalking, importance));
			return true;
		}
		else if (importance == currentImportance) {
			dQueue.Add (new Vector3 (dIndex, characterTalking, importance));
			return true;
		}


		return false;
		}
		return false;
	}//endDialogueDecide

	//monitors whether or not to show new dialogue
	public void DialogueMonitor(){
		// Restarts the queue after a line is dismissed or a scene ends. It is started by name so
		// DialogueDecide can stop it.
		if (!playingDialogueScene && dQueue.Count >= 1 && !showingDialogue) {
			StartCoroutine ("ShowDialogue", dQueue [0]);
		}
	}//end dialogue monitor

	//deletes current dialogue 
	public IEnumerator RemoveCurrentDialogue(bool lastLine){
				// Slot 0 is the line that was just on screen. Scene lines never enter the queue,
				// so nothing is removed while a scene plays.
				if (dQueue.Count > 0 && !playingDialogueScene)
			dQueue.RemoveAt (0);
		showingDialogue = false;
				// && binds tighter than ||, so the bar slides up when the queue is empty outside a
				// scene, or whenever lastLine is true.
				if (dQueue.Count == 0 && !playingDialogueScene || lastLine) {
			Go.to (topBlack.transform, 0.75f, dTweenUp);
			// Without this wait, the panels below would vanish before the slide-up finishes.
			// Without the tween branch, the whole method finishes at once.
			yield return new WaitForSeconds(0.75f);
		}




				// The bar ends inactive, so the next ShowDialogue or ShowDialogue2 sees it
				// inactive and slides it down again.
				francisAlert.SetActive(false);
				francisAlertTxt.gameObject.SetActive(false);
				robAlert.SetActive(false);
				robAlertTxt.gameObject.SetActive(false);
				pressA.gameObject.SetActive(false);
				topBlack.SetActive (false);
	}

	//format the strings to show properly on screen
	public string FormatString(string str){
			// Example with charLimit 34 and "These chickens are depleting my FORCE FIELD everytime
			// one hits it!": at position 34 the last space is at 31, and at 65 it is at 62. The
			// result is "These chickens are depleting my\n FORCE FIELD everytime one hits\n it!".
			int charPos = 0;
			int lastSeparator = 0;
			List<int> addNewLine = new List<int>();
			int lastBreak = 0; 

			foreach(char letter in str){
				// Char.IsSeparator matches space-type characters but not control characters such
				// as '\n', so an embedded newline neither counts as a break point nor resets the
				// count.
				if(Char.IsSeparator(letter))
					lastSeparator = charPos;
				// Counting restarts from the recorded separator, not from the position where the
				// limit was reached, so the next line is measured from where the text really
				// breaks.
				if(charPos > 0 && (charPos-lastBreak)% charLimit == 0){
					addNewLine.Add(lastSeparator);
					lastBreak = lastSeparator;
				}
				charPos++;
			}
			// Inserting from the highest index down keeps the lower indices valid, since each
			// insert shifts only the characters after it.
			for(int k = addNewLine.Count -1; k >= 0; k--){
            str = str.Insert( addNewLine[k],"\n");
        }
			return str;
	}

	//shows the passed dialogue 
	public IEnumerator ShowDialogue(Vector3 info){
		// Called only through StartCoroutine by name with a packed queue entry: x is the table
		// index, y the speaker and z the importance.
		showingDialogue = true;
		dialogueDisplayTime = 5;
		newDialogueTime = Time.time;
		// DialogueDecide compares later lines against this value.
		currentImportance = (int)info.z;

		pressA.SetActive(true);
		if (!topBlack.activeSelf) {
			topBlack.SetActive (true);
			Go.to (topBlack.transform, 0.75f, dTweenDown);
		}

		// Speakers 0 and 2 share the robAlert panel and differ only in animation and sound. Any
		// other speaker value shows no text but still waits for A.
		if (info.y == 0) {
			robAlert.SetActive(true);
			robAlert.GetComponent<tk2dSpriteAnimator>().Play("robAlert");
			uiSoundManager.instance.SendMessage("PlayRobTalk");
			pressA.gameObject.SetActive(true);
			robAlertTxt.gameObject.SetActive(true);
			robAlertTxt.text = FormatString (dialogue [(int)info.x]);
		}			
		else if (info.y == 1) {
			francisAlert.SetActive(true);
			uiSoundManager.instance.SendMessage("PlayFrancisTalk");
			pressA.gameObject.SetActive(true);
			francisAlertTxt.gameObject.SetActive(true);
			francisAlertTxt.text = FormatString (dialogue [(int)info.x]);
		}	
		else if (info.y == 2) {//#timeLord
			Debug.Log ("time lord should be talking");
			robAlert.SetActive(true);
			robAlert.GetComponent<tk2dSpriteAnimator>().Play("timeLordAlert");
			uiSoundManager.instance.SendMessage("PlayTimeLordTalk");
			pressA.gameObject.SetActive(true);
			robAlertTxt.gameObject.SetActive(true);
			robAlertTxt.text = FormatString (dialogue [(int)info.x]);
		}	

		// GetKeyDown is true only in the frame the key goes down, so checking it every frame
		// catches a single press.
		while ((!Input.GetKeyDown (KeyCode.A))) {
			
			yield return null;
		}
		uiSoundManager.instance.SendMessage("PlayAButtonPress");
		// The next queued line is left to DialogueMonitor, up to a second later.
		StartCoroutine(RemoveCurrentDialogue(false));
	}

	//shows dialogue from the scenes dialogue lists
	public void ShowDialogue2(DialogueLine d){
		// Same display as ShowDialogue but for scene lines. It does not set currentImportance and
		// does not wait for input, because PlayDialogueScene does the waiting.
		showingDialogue = true;
		dialogueDisplayTime = 5;
		newDialogueTime = Time.time;
	
		pressA.SetActive(true);
		if (!topBlack.activeSelf) {
			topBlack.SetActive (true);
			Go.to (topBlack.transform, 0.75f, dTweenDown);
		}
		

		
		// Only speaker 1 uses the francisAlert panel. Speakers 0, 2, 3 and 4 reuse the robAlert
		// panel with different animations, and 3 and 4 reuse the PlayRobTalk sound.
		if (d.character == 0) {
			robAlert.SetActive(true);
			robAlert.GetComponent<tk2dSpriteAnimator>().Play("robAlert");
			uiSoundManager.instance.SendMessage("PlayRobTalk");
			pressA.gameObject.SetActive(true);
			robAlertTxt.gameObject.SetActive(true);
			robAlertTxt.text = FormatString (d.@string);
		}			
		else if (d.character == 1) {
			francisAlert.SetActive(true);
			uiSoundManager.instance.SendMessage("PlayFrancisTalk");
			pressA.gameObject.SetActive(true);
			francisAlertTxt.gameObject.SetActive(true);
			francisAlertTxt.text = FormatString (d.@string);
		}	
		else if (d.character == 2) {//#timeLord
			robAlert.SetActive(true);
			robAlert.GetComponent<tk2dSpriteAnimator>().Play("timeLordAlert");
			uiSoundManager.instance.SendMessage("PlayTimeLordTalk");
			pressA.gameObject.SetActive(true);
			robAlertTxt.gameObject.SetActive(true);
			robAlertTxt.text = FormatString (d.@string);
		}		
		else if (d.character == 3) {//#Squolmes
			robAlert.SetActive(true);
			robAlert.GetComponent<tk2dSpriteAnimator>().Play("squolmesAlert");
			uiSoundManager.instance.SendMessage("PlayRobTalk");
			pressA.gameObject.SetActive(true);
			robAlertTxt.gameObject.SetActive(true);
			robAlertTxt.text = FormatString (d.@string);
		}	
		else if (d.character == 4) {//#Mid Rob
			robAlert.SetActive(true);
			robAlert.GetComponent<tk2dSpriteAnimator>().Play("midRobAlert");
			uiSoundManager.instance.SendMessage("PlayRobTalk");
			pressA.gameObject.SetActive(true);
			robAlertTxt.gameObject.SetActive(true);
			robAlertTxt.text = FormatString (d.@string);
		}	
	}


	//plays dialogue scene
	public IEnumerator PlayDialogueScene(DialogueLine[] scene,bool pauseGame){
		// A second scene waits here, checking once a second, until the first clears
		// playingDialogueScene. DialogueEvent clears the flag before some scenes to skip this
		// wait.
		while (playingDialogueScene) {
			Debug.Log("THERE ARE 2 DIALOGUE SCENES PLAYING AT ONCE, TRYING TO FIX IT ");
			yield return new WaitForSeconds(1);
		}
		playingDialogueScene = true;
		if(pauseGame)SoftPauseOn();
		Debug.Log ("should be playing dialogue!!");
		foreach (DialogueLine d in scene) {
			// Command lines hide the prompt because no A press is expected. Any hold they need
			// comes from waitForEvent, checked below.
			if(d.character == 100){//if the line should perform a function instead of a dialogue line
				pressA.SetActive(false);
				gameObject.SendMessage(d.@string);
			}
			else{
				// The removal must run before ShowDialogue2. With the scene flag set it skips the
				// tween and hides the previous panels at once, so doing it afterward would hide
				// the new line.
				StartCoroutine(RemoveCurrentDialogue(false));
				ShowDialogue2(d);
			}
			//bufer between each dialogue line
			yield return new WaitForSeconds(.25f);
			// Only the sign of duration matters: 3, 4 and 5 all just wait for an A press, while 0
			// moves on as soon as waitForEvent is false.
			if(d.duration > 0){//if the line waits for user input
				while ((!Input.GetKeyDown (KeyCode.A))) {
					yield return null;
				}
				uiSoundManager.instance.SendMessage("PlayAButtonPress");
			}
			else{
				while(waitForEvent)
					yield return null;
			}

		}

		// lastLine true forces the bar to slide up. The scene flag is cleared right away, while
		// that slide is still running.
		StartCoroutine(RemoveCurrentDialogue(true));
		if(pauseGame)SoftPauseOff();
		playingDialogueScene = false;

	}

	#region GAME EVENTS


	//clears all dialogue when game restarts
	public void  GameOver() {
		// Only the queue and the bar position are reset here. showingDialogue,
		// playingDialogueScene and waitForEvent keep their values.
		dQueue = new List<Vector3>();
		dQueue.Capacity = 25;
		topBlack.transform.localPosition = new Vector3(-0.5f,1.1f,0.05f);
		// Stops this component's coroutines, including any running scene. DialogueMonitor keeps
		// running because InvokeRepeating is not a coroutine.
		StopAllCoroutines();
	}

	//resets events before new game starts
	public void GameStarted () {
		// Only these guards are reset between games. fallblock, dinoSkeleton, squolmes1, Explode
		// and firstWaveDone stay set for the life of the component.
		dAteGreen = false;
		dLayingEgg = false;
		ateTutorial = false;
		platformDrop = false;
		nanobotTutorial = false;
		chickenHitFF = false;
	}

	//toggles whether dialogue is waiting for user input before continuing
	public void WaitEventToggle(){
		// A toggle, not a set: a scene that calls this once to hold needs a second call, or
		// StartGame, to release.
		waitForEvent = !waitForEvent;
	}

	//clears all dialogue
	public void ClearDialogue(){
		StartCoroutine(RemoveCurrentDialogue(false));
	}
	#endregion

	#region starting level functions

	public void DropMeat() {
		baddieManagerScript.instance.SendMessage("SpreadBait",5);
	}

	public void ShowArrow(){
		arrow.SetActive(true);
	}

	public void ShowArrow2(){
		arrow2.SetActive(true);
	}
	//keeps francis supplied with eggs until the waiting event is cleared
	public IEnumerator EggCheckAndWait(){
		// Holds the scene. Every 5 seconds, while the hold lasts, the control object is sent "Ate"
		// with 100 if it has 1 egg or fewer.
		waitForEvent = true;
		while(waitForEvent){
			if(control.numOfEggs <= 1)
				control.instance.SendMessage("Ate",100);
			yield return new WaitForSeconds(5);
		}
	}
	//turns off Fallen Robs force field
	public void TurnOffFF(){
		GameObject.Find("ffRob").SendMessage ("DepleteCharge",10);
	}
	//turns on stuff
	public void TurnOnTreadmillTrigger(){
		treadmillTutorialTrigger.SetActive (true);

	}

	public void TurnOnChickenTutorial(){
		chickenTutorial.SetActive(true);
	}

	#endregion

	//softpasues the game but visually shows to player
	public void SoftPauseOn(){
		Debug.Log ("SoftPause called in dialogueManager");
		// Both arguments are true here, and SoftPauseOff passes false then true. Their meaning
		// lies in gameManager.SoftPause.
		gameManager.instance.SoftPause (true,true);
	}

	public void SoftPauseOff(){
		gameManager.instance.SoftPause (false,true);
	}

	public void StartGame() {
		// Clearing waitForEvent also releases any hold still set, such as the WaitEventToggle in
		// the level 1 and level 3 start scenes.
		gameManager.instance.SendMessage ("StartGame");
		waitForEvent = false;
	}

	//writes the rating the player got to the game finished dialogue
	public void PutRatingInDialogue(){
		// Concatenating with string.Empty turns robControl.progress into text. It replaces the
		// string of element 4, and OnEnable rebuilds the array when the component is next enabled.
		GameFinishedDialogue[4].@string = string.Empty + robControl.progress;
	}

	public void FadeToPurple(){
		StartCoroutine(backgroundManager.instance.FadeToPurple());
	}

	public void WinGameDialogueDone(){
		gameManager.instance.SendMessage("WinGame");
	}

	public void PanToRaptor() {
		cameraMoves.instance.SendMessage("PanToRaptor");
	}

	public void PanToLeftPipe() {
		cameraMoves.instance.SendMessage("PanToLeftPipe");
	}

	public void PanToFeeder() {
		// The camera target is looked up by hierarchy path on each call.
		cameraMoves.instance.SendMessage("PanToTransform",GameObject.Find("level/feederCameraTarget").transform);
	}

	public IEnumerator PanToChicken() {
		Debug.Log ("pan to chicken");
		cameraMoves.instance.SendMessage("PanToTransform",chickenTutorial.transform);
		// The camera stays on the chicken for 4 seconds before panning back.
		yield return new WaitForSeconds(4);
		PanToRaptor ();
	}

	public void SpawnBaitRobot() {
		// BroadcastMessage reaches the object tagged "tutorials" and all of its children.
		GameObject.FindGameObjectWithTag("tutorials").BroadcastMessage("SpawnRobot");
	}

	public void ShowGameCover() {
		Debug.Log ("Show game cover");
		uiManager.instance.SendMessage ("ShowFinishedGame", gameManager.level);
		// Releases the scene hold, like LaptopScreenDone.
		waitForEvent = false;
	}

	public void HideGameCover() {
	}

	public void TimeLordDone() {
		// DontRequireReceiver lets the broadcast go through with no error when no child has the
		// method.
		gameManager.instance.gameParent.BroadcastMessage ("TimeLordDissappear", SendMessageOptions.DontRequireReceiver);
	}

	public void FallBlockTutStart() {
		// Holds the level 1 start scene until another call clears waitForEvent.
		fallblockTutObj.SendMessage ("WaitingForFall");
		waitForEvent = true;
	}

	public void OpenShoppe() {
		// Hides the current line before the shop blocks move. In level 1 a WaitEventToggle follows
		// to hold the scene.
		StartCoroutine (RemoveCurrentDialogue (false));
		gameManager.instance.gameParent.BroadcastMessage ("MoveShoppeBlocks", SendMessageOptions.DontRequireReceiver);
	}

	public void ResumePlaying(){
		takeABreakController.instance.SendMessage ("EndABreak");
	}

	public IEnumerator PauseDialogue() {
		// A fixed 3-second hold with no condition.
		waitForEvent = true;
		yield return new WaitForSeconds (3f);
		waitForEvent = false;
	}

	public IEnumerator WaitForRaptor() {
		// Set before the check so the scene is held even if this coroutine is stopped early.
		waitForEvent = true;
		Debug.Log ("Waiting for Francis");
		// If raptorHere is already true, the hold is cleared at once and the scene moves on after
		// its 0.25 second buffer.
		if (robControl.instance.raptorHere) {
			Debug.Log ("Francis is already here, moving to the next dialogue Line");
			waitForEvent = false;
			yield break;
		}

		waitForEvent = true;
		Debug.Log ("waiting for raptor to go to Rob");
		// Checked every frame. The hold lasts until robControl reports raptorHere.
		while (!robControl.instance.raptorHere)
			yield return null;
		Debug.Log ("francis got here finally, so now we will move on");
		waitForEvent = false;
	}

	public void LoadLaptopScreen() {
		// Takes control from the player and holds the scene until LaptopScreenDone clears
		// waitForEvent.
		control.hasControl = false;
		control.instance.ForceIdle ();
		laptopScreen.SetActive (true);
		waitForEvent = true;
	}

	public void LaptopScreenDone() {
		laptopScreen.SetActive (false);
		waitForEvent = false;
	}

	public IEnumerator TimeTravelOut() {
		// lastLine true slides the bar up even in the middle of a scene. Later speech lines slide
		// it back down.
		waitForEvent = true;
		StartCoroutine (RemoveCurrentDialogue (true));
		Debug.Log ("rob should time travel out now");
		robControl.instance.SendMessage ("TimeTravelOut");
		// Only level 2 fades the lights during the time travel.
		if (gameManager.level == 2)
			globalLight.instance.ForceLightsOffFade ();
		yield return StartCoroutine(Wait.WaitForSecondsAndPause(1.7f));
		waitForEvent = false;

	}

	public void NewProgramAlert() {
		// Shows the alert and holds on one call, then hides it and releases on the next, as long
		// as both start out of step the same way.
		newProgramAlert.SetActive (!newProgramAlert.activeSelf);
		waitForEvent = !waitForEvent;
	}

	public void LoseGameEnding() {
		gameManager.instance.LoseGame();
	}

	public void EndSceneFinished() {
		// DontRequireReceiver lets the broadcast go through with no error when no child has an
		// EndSceneDone method.
		gameManager.instance.gameParent.BroadcastMessage ("EndSceneDone", SendMessageOptions.DontRequireReceiver);
	}
}
