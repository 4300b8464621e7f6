/*
 * Covers the kill switch, level select, pause and options, the unlock screen, the demo-finished
 * scene, pause-aware waits and the dialogue queue. Most tests build only the objects a screen
 * needs, with Make or Sleeping followed by FillBlanks. The level select and pause tests use
 * OpeningScene.Build instead. The kill switch reads a local HTTP server in real time, and
 * FramesUntil runs frames until its answer has been handled.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenusAndDialogueTests : GameTest
{
	// A web server on this machine that answers every request with the text held in body.
	sealed class TextServer : IDisposable
	{
		/// <summary>
		/// The listener and the thread that serves it live until Dispose.
		/// </summary>
		readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// body is volatile, so a value set by the test thread is read by the serving thread on its
		/// next request.
		/// </summary>
		public volatile string body = "";
		public readonly string url;

		public TextServer()
		{
			// Port 0 makes the system pick a free loopback port. The probe is stopped at once, and
			// that port number is given to the HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			url = "http://127.0.0.1:" + port + "/killswitch.txt";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				while (listener.IsListening)
				{
					// GetContext blocks until a request comes in. Each reply sends the current
					// body as UTF-8, with its length set.
					HttpListenerContext context = listener.GetContext();
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			}
			catch (Exception) { }
		}

		public void Dispose() { listener.Close(); }
	}

	// Runs frames until the condition holds (the web answer comes in real time), at most 10 s.
	static void FramesUntil(Func<bool> done)
	{
		// The deadline is real time, not game time, and a frame runs every 5 ms. The final assert
		// fails the test if the condition never held within 10 s.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done() && DateTime.Now < end) { Host.Frame(); Thread.Sleep(5); }
		Assert.True(done());
	}

	/// <summary>
	/// One frame after the press lets that frame's Update see the key.
	/// </summary>
	static void Press(KeyCode key) { Host.Press(key); Host.Frame(); }

	[Fact]
	public void KillSwitchKillItLoadsLevelOneAndQuitsEightSecondsLaterAndOtherTextChangesNothing()
	{
		using (TextServer server = new TextServer())
		{
			server.body = "keepPlaying";
			killSwitch calm = Make("killSwitch", typeof(killSwitch)).GetComponent<killSwitch>();
			calm.url = server.url;
			// "keepPlaying" is read, and after 9 more seconds no level has been asked for and the
			// game has not quit.
			FramesUntil(() => calm.myText == "keepPlaying");
			Host.Wait(9);
			Assert.Empty(Host.levelsAsked);
			Assert.False(Host.quit);

			server.body = "killIt";
			killSwitch kill = Make("killSwitch2", typeof(killSwitch)).GetComponent<killSwitch>();
			kill.url = server.url;
			FramesUntil(() => Host.levelsAsked.Count > 0);
			Assert.Equal(new[] { "1" }, Host.levelsAsked);
			// "killIt" asks for level "1". The quit comes 8 s later: it has not happened at 7.9 s
			// but has by 8.1 s.
			Host.Wait(7.9f);
			Assert.False(Host.quit);
			Host.Wait(0.2f);
			Assert.True(Host.quit);
			Assert.Equal("", Errors());
		}
	}

	[Fact]
	public void LevelSelectMovesOverUnlockedLevelsAndPlaysThePickedOne()
	{
		PlayerPrefs.SetInt("level", 1);
		PlayerPrefs.SetInt("highestLevel", 4);
		OpeningScene.Build();
		levelSelectManager select = gameManager.instance.levelSelect.GetComponent<levelSelectManager>();
		// The buttons are laid out in a 3-wide grid: button i sits at x = i % 3, y = -(i / 3), so
		// button 4 is at (1, -1).
		for (int i = 0; i < select.levelButtons.Length; i++) select.levelButtons[i].transform.position = new Vector3(i % 3, -(i / 3), 0);
		Host.Wait(22);
		Press(KeyCode.S);
		// After 22 s of opening, an S bite on the level-select meat opens the screen.
		Host.Contact("OnTriggerEnter", GameObject.Find("biteSensor"), GameObject.Find("levelSelectMeat"));
		Host.Frame();
		Assert.True(select.gameObject.activeSelf);
		Assert.Equal(1f, select.levelButtons[4].GetComponent<tk2dSprite>().color.a);
		// Button 4 is drawn at full alpha, while button 5's label is dimmed to 0.2.
		Assert.Equal(0.2f, select.levelButtons[5].GetComponentInChildren<TextMesh>().color.a);

		Press(KeyCode.LeftArrow);
		Assert.Equal(4, select.selectedLevel);
		Press(KeyCode.UpArrow);
		Press(KeyCode.RightArrow);
		// Left moves from the start to 4, and up then right moves to 2. After 0.5 s the highlight
		// sits on button 2 at (2, 0).
		Assert.Equal(2, select.selectedLevel);
		Host.Wait(0.5f);
		Assert.Equal(new Vector3(2, 0, 0), select.highlight.transform.position);

		Press(KeyCode.Return);
		Host.Frame();
		Assert.False(select.gameObject.activeSelf);
		// Return closes the screen and saves level 2, and "stage2" is asked for about 2.4 s later.
		Assert.Equal(2, saveDataManager.level);
		Host.Wait(2.4f);
		FramesUntil(() => Host.levelsAsked.Count > 0);
		Assert.Equal(new[] { "stage2" }, Host.levelsAsked);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void DownFromTheMiddleRowStaysPutWhileTheLastLevelIsLocked()
	{
		saveDataManager.highestLevel = 5;
		GameObject screen = Sleeping("levelSelect", typeof(levelSelectManager));
		levelSelectManager select = screen.GetComponent<levelSelectManager>();
		select.levelButtons = new GameObject[7];
		// Each button is a tk2dSprite with a TextMesh label child, and there are 7 in all.
		for (int i = 0; i < 7; i++) Make("label", select.levelButtons[i] = Make("level" + i, screen, typeof(tk2dSprite)), typeof(TextMesh));
		Host.FillBlanks(screen);
		screen.SetActive(true);
		foreach (int level in new[] { 3, 4, 5 })
		{
			select.selectedLevel = level;
			Press(KeyCode.DownArrow);
			// With highestLevel 5, down from 3, 4 or 5 leaves the selection unchanged.
			Assert.Equal(level, select.selectedLevel);
		}
		saveDataManager.highestLevel = 6;
		// The screen is switched off and on so that it wakes again with highestLevel 6, and down
		// from 5 then reaches 6.
		screen.SetActive(false); screen.SetActive(true);
		Press(KeyCode.DownArrow);
		Assert.Equal(6, select.selectedLevel);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TabPausesIntoOptionsThatToggleMusicMuteMinimapControlsAndQuit()
	{
		GameObject scene = OpeningScene.Build();
		GameObject.FindWithTag("MainCamera").AddComponent<muteCheck>();
		GameObject miniMap = Make("miniMapCamera", scene, typeof(Camera), typeof(miniMapCheck));
		miniMap.tag = "miniMapCamera";
		optionsScreenController options = optionsScreenController.instance;
		options.contents.SetActive(false);
		options.controls.SetActive(false);
		Host.Frame();
		// The Tab pause is checked only with the game in play and with neither time lord nor
		// squolmes along.
		gameManager.gameState = GameState.game; // in play, as StartGame leaves it
		control.withTimeLord = control.withSquolmes = false;

		Press(KeyCode.Tab);
		Host.Frame();
		Assert.True(gameManager.gamePaused);
		Assert.True(options.visible && options.contents.activeSelf);
		// S toggles the selected option, and each down arrow moves to the next one: music, then
		// mute, then minimap, then controls.
		Press(KeyCode.S);
		Assert.True(musicManager.instance.turnOffMusic);
		Assert.Equal("MUSIC OFF", options.musicTxt.text);
		Press(KeyCode.DownArrow); Press(KeyCode.S);
		Assert.True(gameManager.mute);
		Assert.Equal(0f, AudioListener.volume);
		Press(KeyCode.DownArrow); Press(KeyCode.S);
		Assert.False(gameManager.miniMapOn);
		// The minimap camera is woken again to show that it reads miniMapOn as it enables.
		miniMap.SetActive(false); miniMap.SetActive(true);
		Assert.False(miniMap.GetComponent<Camera>().enabled);
		Press(KeyCode.DownArrow); Press(KeyCode.S);
		Assert.True(options.controls.activeSelf);

		Press(KeyCode.Escape);
		Host.Frame();
		Assert.False(gameManager.gamePaused);
		Assert.False(options.visible || options.contents.activeSelf || options.controls.activeSelf);

		Press(KeyCode.Escape);
		Host.Frame();
		// Six steps down from the top reach the quit option.
		for (int i = 0; i < 6; i++) Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.True(Logged("quit the game") && Host.quit);
		Assert.Equal("", Errors());
		// The GameTest constructor does not reset these statics, so the test puts them back
		// itself.
		gameManager.mute = false; gameManager.miniMapOn = true; AudioListener.volume = 1;
	}

	[Fact]
	public void SetupScreenShowsTheUnlockedItem()
	{
		GameObject screen = Sleeping("unlockScreen", typeof(unlockScreenManager));
		unlockScreenManager unlock = screen.GetComponent<unlockScreenManager>();
		unlock.costNum = Make("costNum", screen, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		Host.FillBlanks(screen);
		unlock.jetpack.SetActive(true);
		screen.SetActive(true);
		Assert.False(unlock.jetpack.activeSelf);

		unlock.SendMessage("SetupScreen", "stomp");
		Assert.StartsWith("MECHA LEGS", unlock.descriptionText.text);
		Assert.True(unlock.raptor.activeSelf && unlock.legs.activeSelf);
		Assert.False(unlock.jetpack.activeSelf || unlock.units.activeSelf);
		// The cost for "stomp" shows as sprite "smy3".
		Assert.Equal("smy3", unlock.costNum.spriteName);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void DemoFinishedSceneGoesBackToLevelZeroOnEscReturnOrSpace()
	{
		Make("demoFinished", typeof(demoFinishedScene));
		// A is not one of the exit keys. Esc, Return and Space each ask for level "0".
		Press(KeyCode.A);
		Assert.Empty(Host.levelsAsked);
		Press(KeyCode.Escape); Press(KeyCode.Return); Press(KeyCode.Space);
		Assert.Equal(new[] { "0", "0", "0" }, Host.levelsAsked);
	}

	[Fact]
	public void WaitForSecondsAndPauseHoldsWhileTheGameIsPausedAndGoesOnAfter()
	{
		GameObject manager = Make("dialogueManager", typeof(dialogueManager), typeof(lvl6DialogueFunctions));
		Host.FillBlanks(manager);
		lvl6DialogueFunctions functions = manager.GetComponent<lvl6DialogueFunctions>();
		functions.midRob.transform.localPosition = new Vector3(0, 0, -1);
		manager.SendMessage("RobEnterRobot");
		Host.Wait(0.6f);
		// By 0.6 s, midRob has moved from z -1 to 0.05.
		Assert.Equal(0.05f, functions.midRob.transform.localPosition.z);
		gameManager.gamePaused = true;
		Host.Wait(2);
		Assert.True(dialogueManager.instance.waitForEvent);
		gameManager.gamePaused = false;
		Host.Wait(0.3f);
		// While the game was paused the wait held. After unpausing it is still going 0.3 s later
		// and has ended 0.25 s after that, so paused time was not counted.
		Assert.True(dialogueManager.instance.waitForEvent);
		Host.Wait(0.25f);
		Assert.False(dialogueManager.instance.waitForEvent);
		Assert.Equal("", Errors());
	}

	// The dialogue box as the scene holds it: Rob's and Francis's alerts and texts, the black bar, the sounds.
	static dialogueManager DialogueScene()
	{
		// uiSoundManager is made first, so it exists before the dialogue manager wakes.
		Make("uiSoundManager", typeof(uiSoundManager));
		GameObject g = Sleeping("dialogueManager", typeof(dialogueManager));
		dialogueManager dialogue = g.GetComponent<dialogueManager>();
		dialogue.robAlert = Make("robAlert", g, typeof(tk2dSpriteAnimator));
		Host.FillBlanks(g);
		// Every alert part is hidden before the manager wakes, so dialogue always starts from a
		// hidden box.
		foreach (GameObject part in new[] { dialogue.robAlert, dialogue.francisAlert, dialogue.topBlack, dialogue.pressA, dialogue.newProgramAlert }) part.SetActive(false);
		g.SetActive(true);
		return dialogue;
	}

	static GameObject Raptor()
	{
		// This object stands in for Francis: tagged "raptor", with a collider, so the program
		// area's trigger can tell it apart.
		GameObject raptor = Make("Francis", typeof(BoxCollider));
		raptor.tag = "raptor";
		return raptor;
	}

	[Fact]
	public void DialogueSceneShowsLinesAdvancesOnAAndWaitsForTheEventsItsFunctionLinesStart()
	{
		dialogueManager dialogue = DialogueScene();
		dialogue.newProgramAlert.AddComponent<NewProgAlert>();
		GameObject programArea = Make("programArea", typeof(BoxCollider), typeof(enterDialogueWaitEventToggle));
		dialogue.StartCoroutine(dialogue.PlayDialogueScene(dialogue.level3StartDialogue, false));
		Host.Wait(1);
		// The line is shown with a line break added for wrapping, and the text matches once that
		// break is removed.
		Assert.Equal(dialogue.level3StartDialogue[0].@string, dialogue.robAlertTxt.text.Replace("\n", ""));
		Assert.Contains("\n", dialogue.robAlertTxt.text);
		Assert.Equal("robAlert", dialogue.robAlert.GetComponent<tk2dSpriteAnimator>().clipName);
		// A function line has started an event, so the dialogue waits until the raptor enters the
		// program area.
		Assert.True(dialogue.waitForEvent);

		Host.Contact("OnTriggerEnter", Raptor(), programArea);
		Host.Wait(0.5f);
		Assert.False(programArea.activeSelf);
		Assert.StartsWith("Yeaoooo", dialogue.francisAlertTxt.text);
		Assert.True(dialogue.francisAlert.activeSelf);
		Press(KeyCode.A);
		Host.Wait(0.5f);
		Assert.True(dialogue.newProgramAlert.activeSelf && dialogue.waitForEvent);
		Press(KeyCode.A);
		Host.Wait(0.5f);
		Assert.False(dialogue.newProgramAlert.activeSelf || dialogue.waitForEvent);
		Assert.StartsWith("Sweet, now you", dialogue.robAlertTxt.text);
		Press(KeyCode.A);
		Host.Wait(0.5f);
		Assert.StartsWith("Teleporters", dialogue.robAlertTxt.text);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ChickensHittingRobsForceFieldRaiseItsDialogueOnceAndItsDrainRaisesForceFieldDown()
	{
		dialogueManager dialogue = DialogueScene();
		gameManager.level = 1;
		GameObject contraption = Sleeping("robsContraption", typeof(contraptionController));
		contraptionController machine = contraption.GetComponent<contraptionController>();
		machine.device = Make("robsForceField", contraption, typeof(robsForceField));
		machine.batteries.Add(Make("battery", contraption, typeof(tk2dSprite), typeof(batteryController)));
		GameObject field = Make("ffDamageTrigger", machine.device, typeof(BoxCollider), typeof(ffDamageTrigger));
		contraption.SetActive(true);
		GameObject chicken = Make("chicken", typeof(BoxCollider));
		chicken.tag = "chicken";

		Host.Wait(1);
		// The first hit on the force field raises its dialogue, and A dismisses it.
		Host.Contact("OnTriggerEnter", chicken, field);
		Host.Frame();
		Assert.StartsWith("These chickens are", dialogue.robAlertTxt.text.Replace("\n", " "));
		Press(KeyCode.A);
		Host.Wait(1);
		Assert.False(dialogue.robAlert.activeSelf);
		// Hits 2 through 10, 0.8 s apart, raise no more alerts until the tenth drains the field
		// and "FORCE FIELD is down" shows.
		for (int hit = 2; hit <= 10; hit++)
		{
			Assert.False(dialogue.robAlert.activeSelf);
			Host.Contact("OnTriggerEnter", chicken, field);
			Host.Wait(0.8f);
		}
		Assert.False(machine.device.activeSelf);
		Assert.Equal("-My FORCE FIELD is down!", dialogue.robAlertTxt.text);
		Assert.True(dialogue.robAlert.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AnUrgentLineTakesOverFromAPlainOneAndStaysUpUntilAIsPressedOnce()
	{
		dialogueManager dialogue = DialogueScene();
		dialogue.DialogueEvent("layingComplete");
		Host.Wait(1.1f);
		Assert.True(dialogue.francisAlert.activeSelf);

		// The urgent lines replace Francis's plain one at once and bring up the black bar.
		dialogue.DialogueEvent("ffDown");
		dialogue.DialogueEvent("robDamage");
		Host.Wait(1);
		Assert.False(dialogue.francisAlert.activeSelf);
		Assert.True(dialogue.robAlert.activeSelf && dialogue.topBlack.activeSelf);
		Assert.Equal("-My FORCE FIELD is down!", dialogue.robAlertTxt.text);

		// One A press moves on to the queued robDamage line, and the alert stays up.
		Press(KeyCode.A);
		Host.Wait(1);
		Assert.True(dialogue.robAlert.activeSelf);
		Assert.Equal("Need little help down here!", dialogue.robAlertTxt.text);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ALineQueuedBehindAnotherShowsOnceThatOneIsDismissed()
	{
		dialogueManager dialogue = DialogueScene();
		dialogue.DialogueEvent("layingComplete");
		// platformDrop waits behind layingComplete and shows only after A dismisses that line.
		dialogue.DialogueEvent("platformDrop");
		Host.Wait(1.1f);
		Assert.StartsWith("Not gonna lie", dialogue.francisAlertTxt.text);
		Press(KeyCode.A);
		Host.Wait(1);
		Assert.True(dialogue.robAlert.activeSelf && dialogue.topBlack.activeSelf);
		Assert.StartsWith("Just an FYI", dialogue.robAlertTxt.text);
		Assert.Equal("", Errors());
	}
}
