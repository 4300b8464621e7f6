/*
 * Plays story scenes, a boss fight, minigames and camera and background effects on top of the
 * opening scene's managers. Scene() builds those managers and puts the title away; each test then
 * adds its own objects with Child() or Make, wires their fields, runs FillBlanks on the new roots
 * and switches them on afterwards. Animation events such as Done(), Crash(), PlayTransition() and
 * TransitionTime() are called directly, while Host.Press, Wait and Frame drive input and time.
 * Several tests finish by running frames with Until until a level name turns up in levelsAsked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryAndBossTests : GameTest
{
	// The opening scene's managers (game, music, sounds, dialogue, camera, light), with the title screen put away.
	static GameObject Scene()
	{
		GameObject scene = OpeningScene.Build();
		// The animator goes on robAlert before the first frame runs the scene's components; the
		// title screen is switched off only after that frame.
		GameObject.Find("robAlert").AddComponent<tk2dSpriteAnimator>();
		Host.Frame();
		GameObject.Find("titlescreen").SetActive(false);
		return scene;
	}

	static GameObject Child(GameObject parent, string name, params System.Type[] types)
	{
		// Unlike the Child helper in RaptorAndLevelTests, the object comes from Sleeping and is
		// only parented here, so each test switches on what it builds with it.
		GameObject g = Sleeping(name, types);
		g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Raptor(GameObject stage)
	{
		return Child(stage, "raptor", typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(tk2dSprite), typeof(Rigidbody), typeof(BoxCollider), typeof(control));
	}

	static GameObject Pooled(string pool, string tag, params System.Type[] types)
	{
		// The prefab is tagged before it is registered, so the tests can count pooled baddies by
		// the baddie tag.
		GameObject prefab = Sleeping(pool, types);
		prefab.tag = tag;
		SmartPool.Register(pool, prefab);
		return prefab;
	}

	// One press of Space fires one bullet from the player's cube; the physics engine meets it with the target.
	static void Shoot(GameObject target)
	{
		Host.Press(KeyCode.Space);
		Host.Frame();
		// Last() throws InvalidOperationException if no object carries the landmine tag after the
		// shot's frame.
		Host.Contact("OnTriggerEnter", GameObject.FindGameObjectsWithTag("landmine").Last(), target);
		Host.Wait(0.4f);
	}

	static void PressA(int times)
	{
		// Half a second passes before each A press, then one frame lets the press be read; the
		// dialogue tests step their lines with it.
		for (int i = 0; i < times; i++) { Host.Wait(0.5f); Host.Press(KeyCode.A); Host.Frame(); }
	}

	static void Until(System.Func<bool> done)
	{
		// Gives up after 1200 frames even if done never holds, so a stall ends the loop and the
		// asserts that follow report it.
		for (int i = 0; i < 1200 && !done(); i++) Host.Frame();
	}

	[Fact]
	public void CutsceneTypesItsTextSwitchesShotsAndEscapeSkipsToTheFirstStage()
	{
		Scene();
		// Level 0 in cutscene state: skipping must switch to game state and ask for stage0.
		gameManager.gameState = GameState.cutscene;
		saveDataManager.level = 0;
		GameObject cutscene = Sleeping("cutscene1", typeof(cutsceneManager));
		GameObject[] shots = { Child(cutscene, "shot0", typeof(shotManager)), Child(cutscene, "shot1"), Child(cutscene, "shot2") };
		cutscene.GetComponent<cutsceneManager>().scenes = shots;
		// The wipe on shot 0 messages the cutscene with transition1, and shot 0 plays it as its
		// transition.
		GameObject wipe = Child(shots[0], "wipe", typeof(Renderer), typeof(transition));
		wipe.GetComponent<transition>().thingToMessage = cutscene;
		wipe.GetComponent<transition>().messageName = "transition1";
		shots[0].GetComponent<shotManager>().transition = wipe;
		GameObject line = Child(shots[0], "line", typeof(TextMesh), typeof(cutsceneText));
		line.GetComponent<cutsceneText>().txt = "Dalsarix Games";
		line.SetActive(true);

		cutscene.SetActive(true);
		// One second must be enough to type the whole line into the TextMesh.
		Host.Wait(1);
		Assert.Equal("Dalsarix Games", line.GetComponent<TextMesh>().text);

		shots[0].GetComponent<shotManager>().PlayTransition(); // animation events on the shot's and the wipe's clips
		wipe.GetComponent<transition>().TransitionTime();
		// PlayTransition then TransitionTime must move the cutscene from shot 0 to shot 1.
		Assert.False(shots[0].activeSelf);
		Assert.True(shots[1].activeSelf);

		// Escape skips: the cutscene and the shot on screen both go off.
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.False(cutscene.activeSelf);
		Assert.False(shots[1].activeSelf);
		Assert.Equal(GameState.game, gameManager.gameState);
		Assert.Equal("stage0", Host.levelsAsked.Last());
		Assert.Equal("", Errors());
	}

	[Fact]
	public void CutscenePlayerShowsEachShotAndTypesItsLineThenEndsTheCutscene()
	{
		Scene();
		saveDataManager.level = 7;
		GameObject player = Make("cutscenePlayer", typeof(allCutscenes), typeof(cutscenePlayer));
		GameObject[] shots = new GameObject[6];
		for (int i = 0; i < shots.Length; i++)
		{
			shots[i] = Sleeping("shot" + i, typeof(cutsceneShot));
			// Each shot gets two TextMesh lines, index 0 left and index 1 right, which the asserts
			// below read.
			shots[i].GetComponent<cutsceneShot>().text = new[] { Make("left", typeof(TextMesh)).GetComponent<TextMesh>(), Make("right", typeof(TextMesh)).GetComponent<TextMesh>() };
		}
		player.GetComponent<cutscenePlayer>().cutsceneShots = shots;
		Host.Frame();

		// level0_0Win comes from the allCutscenes component on the same object; shot 4 must be on
		// by 2.9 s with its right line typed, and its left line begins 3 s later.
		player.SendMessage("PlayCutscene", player.GetComponent<allCutscenes>().level0_0Win);
		Host.Wait(2.9f);
		Assert.True(shots[4].activeSelf);
		Assert.Equal("What's going on!?\nI thought you\nfinished the game!!", shots[4].GetComponent<cutsceneShot>().text[1].text);
		Host.Wait(3);
		Assert.StartsWith("I don't know man", shots[4].GetComponent<cutsceneShot>().text[0].text);
		// Seven more seconds end the cutscene: shot 4 goes off and demoFinished is asked for.
		Host.Wait(7);
		Assert.False(shots[4].activeSelf);
		Assert.Equal("demoFinished", Host.levelsAsked.Last());
		Assert.Equal("", Errors());
	}

	[Fact]
	public void LevelTwoEndSceneBringsRobInTalksAndForcesTheWin()
	{
		Scene();
		gameManager.gameState = GameState.game;
		saveDataManager.instance.NewGame();
		// NewGame and two AdvanceLevel calls put the save at level 2; the forced win must move it
		// to 3 and ask for stage3.
		saveDataManager.instance.AdvanceLevel();
		saveDataManager.instance.AdvanceLevel();
		GameObject stage = Make("stage");
		gameManager.instance.gameParent = stage;
		GameObject endScene = Child(stage, "endScene", typeof(endSceneLevel2));
		endSceneLevel2 end = endScene.GetComponent<endSceneLevel2>();
		end.timeTravel = Child(stage, "timeTravel", typeof(Renderer), typeof(tk2dSpriteAnimator));
		end.midRob = Child(stage, "midRob");
		Host.FillBlanks(stage);
		endScene.SetActive(true);

		// WinGame goes to gameManager while endSceneLevel2 is active on the stage; three seconds
		// later midRob must be on and the dialogue must end with its closing line.
		gameManager.instance.SendMessage("WinGame");
		Host.Wait(3);
		Assert.True(end.midRob.activeSelf);
		Assert.EndsWith("ALL be gone!", GameObject.Find("robAlertTxt").GetComponent<TextMesh>().text);
		// Four A presses step the dialogue, then Until waits for stage3, by which time midRob is
		// off again.
		PressA(4);
		Until(() => Host.levelsAsked.Contains("stage3"));
		Assert.False(end.midRob.activeSelf);
		Assert.True(Logged("ForceWinGame() is called"));
		Assert.Equal(3, saveDataManager.level);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void RobsFailedGameCrashesCountsDownAndRobTimeTravelsOutToTheWin()
	{
		Scene();
		gameManager.gameState = GameState.game;
		// Level 0 after NewGame; the win this scene forces must move it to 1 and ask for stage1.
		saveDataManager.instance.NewGame();
		GameObject stage = Make("stage");
		gameManager.instance.gameParent = stage;
		GameObject raptor = Raptor(stage);
		GameObject rob = Child(stage, "rob", typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(tk2dSprite), typeof(robControl));
		rob.GetComponent<robControl>().timeTravel = Child(rob, "timeTravel", typeof(Renderer), typeof(tk2dSpriteAnimator));
		GameObject trigger = Child(stage, "timeTravelOutTrigger", typeof(BoxCollider), typeof(timeTravelOutTrigger));
		GameObject laptop = Child(stage, "laptop", typeof(AudioSource), typeof(failedGameScreenManager));
		failedGameScreenManager screen = laptop.GetComponent<failedGameScreenManager>();
		screen.logo = Child(laptop, "logo", typeof(dinoLogoJS));
		screen.gameMenu = Child(laptop, "gameMenu", typeof(failedGameMenu));
		screen.BSOD = Child(laptop, "BSOD", typeof(bsod));
		// Switching the laptop on and straight off runs its components' Awake and OnEnable once
		// and leaves it hidden until the dialogue shows it.
		laptop.SetActive(true);
		laptop.SetActive(false);
		dialogueManager.instance.laptopScreen = laptop;
		Host.FillBlanks(stage);
		foreach (GameObject g in new[] { raptor, rob, trigger, screen.logo, screen.gameMenu, screen.BSOD }) g.SetActive(true);
		Host.Wait(4);

		// The raptor enters timeTravelOutTrigger before the gameCompleted dialogue; two A presses
		// and a second then bring up the laptop with its logo.
		Host.Contact("OnTriggerEnter", trigger, raptor);
		dialogueManager.instance.DialogueEvent("gameCompleted");
		PressA(2);
		Host.Wait(1);
		Assert.True(laptop.activeSelf);
		Assert.True(screen.logo.activeSelf);
		screen.logo.GetComponent<dinoLogoJS>().Done(); // animation events on the logo's and the menu's clips
		Assert.True(screen.gameMenu.activeSelf);
		// With the menu showing, the laptop's AudioSource must hold gameMusic.
		Assert.Same(screen.gameMusic, laptop.audio.clip);
		screen.gameMenu.GetComponent<failedGameMenu>().Crash();
		Assert.True(screen.BSOD.activeSelf);
		Assert.StartsWith("Wowzers", screen.BSOD.GetComponent<bsod>().mainText.text);
		// 1.1 s into the blue screen the countdown must read 3...2, and two more seconds close the
		// laptop.
		Host.Wait(1.1f);
		Assert.Equal("3...2", screen.BSOD.GetComponent<bsod>().countdownText.text);
		Host.Wait(2);
		Assert.False(laptop.activeSelf);
		// One more A press ends the scene: the raptor goes off, WinGame is logged and the save
		// moves from 0 to 1.
		PressA(1);
		Until(() => Host.levelsAsked.Contains("stage1"));
		Assert.False(raptor.activeSelf);
		Assert.True(Logged("WinGame() is called"));
		Assert.Equal(1, saveDataManager.level);
		Assert.Equal("", Errors());
	}

	// A boss arm with one segment per section, its control panel and its sparks.
	static GameObject Arm(GameObject boss, string name, System.Type type)
	{
		// arm1, arm2 and arm3 each get a one-element Transform array, then myController and
		// sparks, all set by field name through reflection; a name the type lacks makes GetField
		// return null and SetValue throw.
		GameObject arm = Child(boss, name, type);
		Component c = arm.GetComponent(type);
		foreach (string section in new[] { "arm1", "arm2", "arm3" })
			type.GetField(section).SetValue(c, new[] { Make(section, arm, typeof(Rigidbody)).transform });
		type.GetField("myController").SetValue(c, Make("controlPanel", arm, typeof(AudioSource), typeof(boss1ControlPanel)));
		type.GetField("sparks").SetValue(c, Make("sparks", arm, typeof(ParticleSystem)));
		return arm;
	}

	[Fact]
	public void BreakingTheFourTethersDestroysBossOneItsArmsAndPlaysTheWinDialogue()
	{
		Scene();
		GameObject.Find("dialogueManager").AddComponent<lvl6DialogueFunctions>();
		Make("baddieManager", typeof(baddieManagerScript));
		GameObject explosion = Make("explosion");
		explosion.SetActive(false);
		SmartPool.Register("explosion", explosion);
		GameObject stage = Make("stage");
		gameManager.instance.gameParent = stage;
		GameObject bossObject = Child(stage, "boss1", typeof(AudioSource), typeof(boss1Controller));
		boss1Controller boss = bossObject.GetComponent<boss1Controller>();
		boss.leftArm = Arm(bossObject, "leftArm", typeof(boss1ArmControlLEFT));
		boss.rightArm = Arm(bossObject, "rightArm", typeof(boss1ArmControl));
		// Four tethers and four anchors numbered 0 to 3; the boss must count as beaten once all
		// four anchors are off.
		boss.tethers = Enumerable.Range(0, 4).Select(i => Make("tether" + i, stage, typeof(Rigidbody))).ToArray();
		tetherAnchor[] anchors = Enumerable.Range(0, 4).Select(i => Make("anchor" + i, stage, typeof(tetherAnchor)).GetComponent<tetherAnchor>()).ToArray();
		for (int i = 0; i < 4; i++) anchors[i].tetherNum = i;
		Host.FillBlanks(stage);
		Host.FillBlanks(GameObject.Find("dialogueManager"));
		foreach (GameObject g in new[] { bossObject, boss.leftArm, boss.rightArm }) g.SetActive(true);
		Host.Frames(2);

		stage.BroadcastMessage("GameStarted"); // as gameManager.StartGame does
		for (int i = 0; i < 4; i++) anchors[i].gameObject.SetActive(false); // the scene's tether anchors break away
		// No frame runs between the loop and this check, so the defeat must be logged within the
		// anchors' SetActive(false) calls, with the boss fire already off.
		Assert.True(Logged("Boss is defeated, you winn!!!!"));
		Assert.False(boss.fire.activeSelf);
		Host.Wait(1);
		Assert.StartsWith("Francis you did it!", GameObject.Find("robAlertTxt").GetComponent<TextMesh>().text);
		// Five more seconds must disable both arms, switch off the last tether and log the final
		// defeat line.
		Host.Wait(5);
		Assert.Equal(armState.disabled, boss.leftArmState);
		Assert.Equal(armState.disabled, boss.rightArmState);
		Assert.False(boss.tethers[3].activeSelf);
		Assert.True(Logged("the boss is defeated"));
		Assert.Equal("", Errors());
	}

	[Theory]
	[InlineData(typeof(boss1ArmControl), -1)]
	[InlineData(typeof(boss1ArmControlLEFT), 1)]
	public void AChickenGoneFromTheClawWhileTheArmDeliversItLeavesTheArmFreeInsteadOfDeliveringNothing(System.Type type, float bossX)
	{
		Scene();
		GameObject stage = Make("stage");
		GameObject bossObject = Child(stage, "boss1", typeof(AudioSource), typeof(boss1Controller));
		boss1Controller boss = bossObject.GetComponent<boss1Controller>();
		GameObject armObject = Arm(bossObject, "arm", type);
		// One arm fills both slots, so whichever side boss1Controller picks for the chicken, this
		// arm is the one that reaches.
		boss.leftArm = boss.rightArm = armObject;
		GameObject chicken = Make("chicken", stage, typeof(Rigidbody), typeof(BoxCollider));
		chicken.tag = "chicken";
		Host.FillBlanks(stage);
		bossObject.transform.position = new Vector3(bossX, 0, 0); // the arm's grip is on its own side of the boss
		foreach (GameObject g in new[] { bossObject, armObject }) g.SetActive(true);
		Host.Frames(2);
		// dynamic reaches reachArea, arm1Sectors, trolleyMax, trolleyMin and gripTrigger on either
		// arm type; a name the type lacks fails only at run time.
		dynamic arm = armObject.GetComponent(type);
		arm.reachArea = new Bounds(Vector3.zero, Vector3.one * 100); // a reach and a track as the scene's arm has
		arm.arm1Sectors = new[] { new Vector2(-100, 100) };
		arm.trolleyMax = Vector3.right;
		arm.trolleyMin = -Vector3.right;
		// The chicken is placed on the grip trigger so the claw can take it once the trolley
		// arrives.
		chicken.transform.position = arm.gripTrigger.transform.position;
		boss.OnTriggerEnter(chicken.collider); // the chicken walks into the arm's reach
		Host.Wait(1); // the trolley rolls past the chicken, the claw grips it and the arm starts to carry it off
		// bossX below 0 goes with boss1ArmControl and rightArmState, above 0 with
		// boss1ArmControlLEFT and leftArmState, as the two data rows pair them.
		Assert.Equal(armState.deliveringTarget, bossX < 0 ? boss.rightArmState : boss.leftArmState);
		chicken.SetActive(false); // blown up in the claw
		// With the chicken gone mid-delivery, eight seconds must bring the arm back to idle.
		Host.Wait(8);
		Assert.Equal(armState.idle, bossX < 0 ? boss.rightArmState : boss.leftArmState);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AnArmControlPanelHitPastSeveralDamageStagesAtOnceShowsTheLastAndIsDestroyedAtZeroHealth()
	{
		GameObject panelObject = Sleeping("controlPanel", typeof(AudioSource), typeof(BoxCollider), typeof(boss1ControlPanel));
		boss1ControlPanel panel = panelObject.GetComponent<boss1ControlPanel>();
		panel.damageEffects = Enumerable.Range(0, 4).Select(i => Make("damage" + i, panelObject)).ToArray();
		Host.FillBlanks(panelObject);
		panelObject.SetActive(true);

		panel.Damage(30); // from 50 to 20: past three quarters and half
		// One hit of 30 crosses two damage stages at once and the lights must show the later one,
		// controlPanelLights03, while the collider stays on.
		Assert.Equal("controlPanelLights03", panel.lights.spriteName);
		Assert.True(panelObject.collider.enabled);
		// 20 more takes the remaining health to 0: the panel must log its destruction, switch its
		// collider off and hide its lights.
		panel.Damage(20);
		Assert.True(Logged("Arm Controller is Destroyed"));
		Assert.False(panelObject.collider.enabled);
		Assert.False(panel.lights.gameObject.activeSelf);
	}

	[Fact]
	public void AngryCubesWavesAndBigAngryShotDownUnlockTheDash()
	{
		Scene();
		gameManager.gameState = GameState.game;
		// squolmesGames sits on the stage; the raptor's contact with the squolmesGame-tagged
		// object, then Tab, opens the minigame.
		GameObject stage = Make("stage", typeof(squolmesGames));
		gameManager.instance.gameParent = stage;
		GameObject raptor = Raptor(stage);
		GameObject squolmes = Make("squolmes", stage, typeof(BoxCollider));
		squolmes.tag = "squolmesGame";
		// Four pools feed the game: baddies tagged baddie for counting, bullets, explosions and
		// missiles.
		Pooled("baddie", "baddie", typeof(Renderer), typeof(tk2dSprite), typeof(Rigidbody), typeof(BoxCollider), typeof(cube_enemy));
		Pooled("bullet", "Untagged", typeof(tk2dSprite), typeof(Rigidbody), typeof(BoxCollider));
		Pooled("cubesExplosion", "Untagged", typeof(tk2dAnimatedSprite));
		Pooled("missle", "Untagged", typeof(Rigidbody), typeof(missleJS));
		GameObject game = Make("squolmesGame", typeof(AudioSource), typeof(AngryCubesGame));
		GameObject big = Child(game, "bigAngry", typeof(Renderer), typeof(Rigidbody), typeof(BoxCollider), typeof(bigAngryController));
		AngryCubesGame cubes = game.GetComponent<AngryCubesGame>();
		cubes.sounds = new AudioClip[10];
		cubes.playAgainScreen = Child(game, "playAgain");
		cubes.WinScreen = Child(game, "youWin");
		cubes.bigAngry = big;
		big.GetComponent<bigAngryController>().speed = new Vector3(0.5f, -0.5f, 0);
		GameObject[] arms = { Make("leftArm", big, typeof(Renderer), typeof(tk2dSprite), typeof(BoxCollider), typeof(angryArm)), Make("rightArm", big, typeof(Renderer), typeof(tk2dSprite), typeof(BoxCollider), typeof(angryArm)) };
		arms[0].GetComponent<angryArm>().whichSideAmI = "left";
		arms[1].GetComponent<angryArm>().whichSideAmI = "right";
		Make("player", game, typeof(tk2dSprite), typeof(BoxCollider), typeof(cubeControl));
		Host.FillBlanks(stage);
		Host.FillBlanks(game);
		raptor.SetActive(true);
		Host.Wait(3);

		Host.Contact("OnTriggerEnter", raptor, squolmes);
		Host.Press(KeyCode.Tab);
		Host.Wait(4.5f);
		// Wave n must hold n baddies, each taking three shots; after three waves bigAngry must be
		// active.
		for (int wave = 1; wave <= 3; wave++)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("baddie");
			Assert.Equal(wave, enemies.Length);
			foreach (GameObject enemy in enemies) for (int hit = 0; hit < 3; hit++) Shoot(enemy);
			Host.Frame();
		}
		Assert.True(big.activeSelf);
		// Ten shots on each arm make bigAngry vaulnerable and three more on it end the game; 4.5 s
		// later the minigame is gone, passive 11 is at 1 and dash is on.
		foreach (GameObject arm in arms) for (int hit = 0; hit < 10; hit++) Shoot(arm);
		Assert.True(big.GetComponent<bigAngryController>().vaulnerable);
		for (int hit = 0; hit < 3; hit++) Shoot(big);
		Host.Wait(4.5f);
		Assert.False(GameObject.Find("squolmesGame"));
		Assert.Equal(1, saveDataManager.passivesStatus[11]);
		Assert.True(control.instance.dash);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AngryCubesPlayerMovesUpWithTheUpArrow()
	{
		GameObject player = Make("player", typeof(tk2dSprite), typeof(cubeControl));
		// Holding the up arrow for 0.1 s must raise y and leave x at exactly 0.
		Host.Hold(KeyCode.UpArrow);
		Host.Wait(0.1f);
		Assert.True(player.transform.localPosition.y > 0);
		Assert.Equal(0f, player.transform.localPosition.x);
	}

	// An angry cube that sees the player below it (the physics engine's part: its downward ray meets the player).
	public class CubeOverThePlayer : cube_enemy
	{
		public override int checkInFront() { return 2; }
	}

	[Fact]
	public void AnAngryCubeThatEntersHighFiresOneBulletAtATime()
	{
		Pooled("baddie", "baddie", typeof(Renderer), typeof(tk2dSprite), typeof(Rigidbody), typeof(BoxCollider), typeof(CubeOverThePlayer));
		Pooled("bullet", "Untagged", typeof(tk2dSprite), typeof(Rigidbody), typeof(BoxCollider));
		AngryCubesGame game = Make("squolmesGame", typeof(AudioSource), typeof(AngryCubesGame)).GetComponent<AngryCubesGame>();
		game.sounds = new AudioClip[10];
		game.playAgainScreen = Sleeping("playAgain");
		// generateEnemies off leaves SpawnEnemy(1) as the only source of cubes, so every bullet
		// counted comes from that one cube.
		game.generateEnemies = false;
		game.StartGame(null);
		game.SpawnEnemy(1);
		Host.Frames(2);
		// Counting baddie-tagged objects whose names start with bullet leaves the cube itself out;
		// exactly one must exist after two frames.
		Assert.Equal(1, GameObject.FindGameObjectsWithTag("baddie").Count(g => g.name.StartsWith("bullet")));
		Assert.Equal("", Errors());
	}

	[Fact]
	public void LateNightChatStepsWithAAndABiteOnTheSwitchTogglesTheDark()
	{
		GameObject room = Sleeping("lateNightAtWork", typeof(AudioSource), typeof(lateNightAtWorkController));
		lateNightAtWorkController night = room.GetComponent<lateNightAtWorkController>();
		night.black = Make("black", room, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		night.windowRob = Child(room, "windowRob");
		night.windowFrancis = Child(room, "windowFrancis");
		night.robText = Make("robText", room, typeof(TextMesh)).GetComponent<TextMesh>();
		night.francisText = Make("francisText", room, typeof(TextMesh)).GetComponent<TextMesh>();
		night.nightOverlay = Make("nightOverlay", room, typeof(Renderer));
		GameObject lightSwitch = Make("switch", room, typeof(BoxCollider));
		lightSwitch.tag = "biteTarget";
		GameObject rob = Make("rob", room, typeof(AudioSource), typeof(tk2dSpriteAnimator), typeof(LNWrobType));
		rob.GetComponent<LNWrobType>().anim = rob.GetComponent<tk2dSpriteAnimator>();
		// biteSensor stands outside the room; the switch is reached only through Host.Contact
		// below.
		GameObject bite = Make("biteSensor", typeof(BoxCollider), typeof(biteSensor));
		Host.FillBlanks(room);
		room.SetActive(true);

		bool robPaused = false;
		// Ten half-second checks over five seconds: LNWrobType.typing must drop to false at least
		// once.
		for (int i = 0; i < 10; i++) { Host.Wait(0.5f); robPaused |= !rob.GetComponent<LNWrobType>().typing; }
		Assert.True(robPaused);
		Assert.True(night.windowRob.activeSelf);
		Assert.StartsWith("Francis! Someone", night.robText.text);
		// A must close rob's window and show the reply in francisText; line breaks are stripped
		// before comparing.
		Host.Press(KeyCode.A);
		Host.Frame();
		Assert.False(night.windowRob.activeSelf);
		Assert.Equal("Woah! Cool!  I wonder who it is?", night.francisText.text.Replace("\n", ""));

		// The overlay state is read first, so the bite passes whether it turns the dark on or off.
		bool dark = night.nightOverlay.renderer.enabled;
		Host.Contact("OnTriggerEnter", bite, lightSwitch);
		Assert.NotEqual(dark, night.nightOverlay.renderer.enabled);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ShakesPansAndLightsAnswerTheGamesMessages()
	{
		Scene();
		GameObject cam = GameObject.Find("Main Camera");
		// Enabling a ScreenShakeOnEnable of type BigHit must start cameraShake with the
		// orthographic size between 1.5 and 1.8; half a second later shaking must have stopped
		// with the size back at 2.
		GameObject hit = Sleeping("hit", typeof(ScreenShakeOnEnable));
		hit.GetComponent<ScreenShakeOnEnable>().shakeType = "BigHit";
		hit.SetActive(true);
		Host.Frame();
		Assert.True(cameraShake.shake);
		Assert.InRange(cam.camera.orthographicSize, 1.5f, 1.8f);
		Host.Wait(0.5f);
		Assert.False(cameraShake.shake);
		Assert.Equal(2f, cam.camera.orthographicSize);

		cameraMoves moves = cam.GetComponent<cameraMoves>();
		moves.leftPipe = Make("leftPipe").transform;
		// PanToLeftPipe must make leftPipe the CameraController2D target.
		dialogueManager.instance.PanToLeftPipe();
		Assert.Same(moves.leftPipe, cam.GetComponent<CameraController2D>().target);

		GameObject light = GameObject.Find("globalLight");
		globalLight.instance.SendMessage("GreenFlash"); // as an eaten nano program sends it
		bool shown = false, hidden = false;
		// Over 30 frames the light must be seen both on and off, and a second later it must stay
		// off.
		for (int i = 0; i < 30; i++) { Host.Frame(); shown |= light.renderer.enabled; hidden |= !light.renderer.enabled; }
		Assert.True(shown && hidden);
		Host.Wait(1);
		Assert.False(light.renderer.enabled);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void BackgroundFadesToPurpleRustTintsAndParallaxFollowsTheCamera()
	{
		Scene();
		GameObject background = Make("background", typeof(backgroundManager));
		tk2dSprite sky = Make("sky", background, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		GameObject far = Make("far", background, typeof(parallax));
		// rust must tint the child pipe sprite with rustColor when switched on.
		GameObject rusty = Sleeping("rustyPipe", typeof(rust));
		rusty.GetComponent<rust>().rustColor = new Color(0.6f, 0.3f, 0.1f, 1);
		tk2dSprite pipe = Make("pipe", rusty, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		rusty.SetActive(true);
		Assert.Equal(new Color(0.6f, 0.3f, 0.1f, 1), pipe.color);

		// FadeToPurple, sent to the dialogue manager, must move the sky away from white within a
		// second and reach backgroundManager's purple by 2.1 s.
		dialogueManager.instance.SendMessage("FadeToPurple");
		Host.Wait(1);
		Assert.NotEqual(Color.white, sky.color);
		Host.Wait(1.1f);
		Assert.Equal(backgroundManager.instance.purple, sky.color);

		Vector3 start = far.transform.position;
		// The camera moves 1 right and 0.5 up; far must move 0.2 and 0.1, a fifth of that, checked
		// to three decimals.
		GameObject.Find("Main Camera").transform.position += new Vector3(1, 0.5f, 0);
		Host.Frame();
		Assert.Equal(start.x + 0.2f, far.transform.position.x, 3);
		Assert.Equal(start.y + 0.1f, far.transform.position.y, 3);
		Assert.Equal("", Errors());
	}
}
