/*
 * Builds levels by hand and plays them through the host's frames, key presses and trigger
 * contacts. Every test that calls Stage() first calls Managers(), which sets up the save, music,
 * sound, light, dialogue and game managers whose static instances the tests read while the stage
 * plays. StartCoroutine on gameManager starts and ends levels the way the dialogue or cutscene
 * would, and Host.levelsAsked records each level name asked for, in order. Most tests end by
 * asserting that no error was logged.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaptorAndLevelTests : GameTest
{
	// The scene's managers (as the opening scene holds them) and gameManager.
	static gameManager Managers()
	{
		// Everything goes under a root that is switched on only at the end, so its components
		// first run with every reference below already assigned.
		GameObject root = Sleeping("managers");
		foreach (Type t in new[] { typeof(saveDataManager), typeof(musicManager), typeof(uiSoundManager) })
			Child(root, t.Name).AddComponent(t);
		Child(root, "globalLight", typeof(Renderer), typeof(globalLight));
		Child(root, "dialogue").AddComponent<dialogueManager>().robAlert = Child(root, "robAlert", typeof(tk2dSpriteAnimator));
		gameManager game = Child(root, "gameManager").AddComponent<gameManager>();
		game.titlescreen = Child(root, "titlescreen");
		game.timeLordShop = Child(root, "timeLordShop");
		// The shop grid starts off; the time-lord test expects Tab to switch it on and a finished
		// purchase to switch it off again.
		game.timeLordShop.SetActive(false);
		// FillBlanks runs while the root is still off, before any component has started.
		Host.FillBlanks(root);
		root.SetActive(true);
		Host.Frame();   // the title menu starts
		return game;
	}

	/// <summary>
	/// The first yield returns null, so the action runs on the frame after the coroutine starts,
	/// not inside StartCoroutine; the lose test follows it with one Host.Frame, which is when
	/// LoseGame runs.
	/// </summary>
	static System.Collections.IEnumerator InTheNextFrame(Action action)
	{
		yield return null;
		action();
	}

	/// <summary>
	/// Unlike the Child helper in StoryAndBossTests, new GameObject makes an active object, but
	/// under an inactive root it stays out of play until that root is switched on.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Builds a three-digit display whose digits are tk2dSprite children; the tests read each
	/// digit's spriteName as smy followed by the digit.
	/// </summary>
	static SpriteNumber Number(GameObject parent, string name)
	{
		SpriteNumber n = Child(parent, name).AddComponent<SpriteNumber>();
		n.hundreds = Child(n.gameObject, "hundreds", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		n.tens = Child(n.gameObject, "tens", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		n.ones = Child(n.gameObject, "ones", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		return n;
	}

	// A level scene as the host loads it: stage with its level data, the HUD, the baddie manager and Francis.
	static stage Stage(int duration, int robHealth = 25)
	{
		// duration becomes the count StartGame starts from: the 90-second stage below shows 88 two
		// seconds in.
		GameObject root = Sleeping("stage", typeof(stage));
		stage s = root.GetComponent<stage>();
		s.levelData.duration = duration;
		s.levelData.rateCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(10, 1));
		s.levelData.typeCurve = new AnimationCurve();
		s.levelData.chickenGenRate = 0.001f;
		foreach (string n in new[] { "tm_ground", "tm_level", "tm_walls" }) Child(root, n);
		Child(root, "takeABreak", typeof(takeABreakController));
		// fullHealth is the robHealth argument: 25 by default, 5 in the lose test and 20 in the
		// smoke test.
		GameObject rob = Child(root, "rob", typeof(Renderer), typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(AudioSource), typeof(BoxCollider), typeof(robControl));
		rob.GetComponent<robControl>().fullHealth = robHealth;
		rob.GetComponent<robControl>().damage1 = Child(rob, "damage", typeof(damageController));
		rob.GetComponent<robControl>().timeTravel = Child(rob, "timeTravel", typeof(tk2dSpriteAnimator));
		Child(root, "baddieManager", typeof(baddieManagerScript)).GetComponent<baddieManagerScript>().baitAmt = 0;

		uiManager ui = Child(root, "ui").AddComponent<uiManager>();
		ui.timer = Child(ui.gameObject, "timer", typeof(TextMesh));
		ui.eggNum = Number(ui.gameObject, "eggNum");
		// The HUD gets one selectable unit, a barrier; timer and eggNum are the two displays the
		// tests read back.
		ui.availableUnits = new[] { new UnitSelectObject { type = UnitType.barrier } };

		GameObject raptor = Child(root, "raptor", typeof(Renderer), typeof(tk2dSprite), typeof(spriteFlipper), typeof(tk2dSpriteAnimator),
			typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(raptorSounds), typeof(control));
		control c = raptor.GetComponent<control>();
		c.biteSensor = Child(raptor, "biteSensor", typeof(BoxCollider), typeof(biteSensor)).GetComponent<BoxCollider>();
		c.jumpAttackSensor = Child(raptor, "jumpAttackSensor", typeof(BoxCollider), typeof(biteSensor)).GetComponent<BoxCollider>();
		// parts and names are matched by index, so both need ten entries in the order of the field
		// assignments below; a shorter names array throws IndexOutOfRangeException.
		GameObject[] parts = new GameObject[10];
		string[] names = { "eatenChicken", "raptorEgg", "slash", "raptorScan", "skates", "tail", "jPack", "legs", "head", "carryMouth" };
		for (int i = 0; i < parts.Length; i++)
			parts[i] = Child(raptor, names[i], typeof(Renderer), typeof(tk2dAnimatedSprite), typeof(tk2dSpriteAnimator), typeof(spriteFlipper));
		c.eatenChicken = parts[0]; c.raptorEgg = parts[1]; c.slash = parts[2]; c.raptorScan = parts[3]; c.skates = parts[4];
		// Only the tail, index 5, gets upgradeJumpAttack, which the nano-program test reaches
		// through control.tail.
		parts[5].AddComponent<upgradeJumpAttack>();
		c.tail = parts[5]; c.jPack = parts[6]; c.legs = parts[7]; c.head = parts[8]; c.carryMouth = parts[9];

		comboUI combo = Child(raptor, "combo").AddComponent<comboUI>();
		c.combo = combo.gameObject;
		combo.number = Number(combo.gameObject, "number");
		Host.FillBlanks(root);
		root.SetActive(true);
		return s;
	}

	// Something Francis can bite: the object and its child collider tagged biteTarget.
	static GameObject Biteable(string name, params Type[] types)
	{
		// The sensor is made to touch the child named biteTarget, not the object itself; Bite
		// finds that child by name, so a target not built here makes Bite throw
		// NullReferenceException.
		GameObject g = Make(name, types);
		Child(g, "biteTarget", typeof(BoxCollider)).tag = "biteTarget";
		return g;
	}

	static void Bite(GameObject target)
	{
		Host.Press(KeyCode.S);   // in the air (the host's physics has no ground): a jump bite
		Host.Frame();
		// With the jump-attack upgrade the contact goes through jumpAttackSensor, otherwise
		// through biteSensor.
		Collider sensor = control.instance.jumpAttack ? control.instance.jumpAttackSensor : control.instance.biteSensor;
		Host.Contact("OnTriggerEnter", sensor.gameObject, target.transform.Find("biteTarget").gameObject);
	}

	[Fact]
	public void WinningAdvancesTheSaveAndLoadsTheNextStageWhoseTimerTheHudShows()
	{
		gameManager game = Managers();
		// CutsceneDone is expected to ask for stage0, the first entry of levelsAsked below.
		game.StartCoroutine(game.CutsceneDone());
		Stage(1);   // the host loads the stage asked for
		Host.Frame();
		game.StartCoroutine(game.StartGame());   // as the level's start dialogue does
		// A one-second stage counts from 1 to 0 within 1.1 s.
		Host.Wait(1.1f);
		Assert.Equal(0, gameManager.timer);
		// The two eggs held at the win are expected to be saved as extraEggs 2, with the saved
		// level moving from 0 to 1 and stage1 asked for.
		control.numOfEggs = 2;
		game.StartCoroutine(game.WinGame());
		Host.Frame();
		Assert.Equal(new[] { "stage0", "stage1" }, Host.levelsAsked);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Equal(2, PlayerPrefs.GetInt("extraEggs"));

		// After a frame the new stage replaces the old one as gameParent, and StartGame sets the
		// timer to 90 before any time passes; 2.05 s later the HUD reads 90 - 2 = 88.
		stage next = Stage(90);
		Host.Frame();
		Assert.Same(next.gameObject, game.gameParent);
		Assert.True(Logged("loading level 1"));
		game.StartCoroutine(game.StartGame());
		Assert.Equal(90, gameManager.timer);
		Host.Wait(2.05f);
		Assert.Equal("88", uiManager.instance.timer.GetComponent<TextMesh>().text);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void FrancisTurnsBitesBaitEarnsEggsAndCombosAndLaysAMineAfterAKamikazee()
	{
		Managers();
		Stage(60);
		// The bait draws on a pool held under a SmartPools object, and the landmine is registered
		// with SmartPool for the mine a kamikazee meal lays.
		Child(Make("SmartPools"), "baitPoolGO", typeof(SmartPool));
		GameObject bait = Biteable("bait", typeof(tk2dSpriteAnimator), typeof(Rigidbody), typeof(AudioSource), typeof(blink), typeof(baitController));
		GameObject mine = Sleeping("landmine");
		SmartPool.Register("landmine", mine);
		Host.Wait(3);   // Francis time-travels in, then has control
		control francis = control.instance;

		// One frame of holding RightArrow must set direction 1, flip both the body and the
		// carried-chicken sprite, and set horizontal velocity to speed.
		Host.Hold(KeyCode.RightArrow);
		Host.Frame();
		Host.Release(KeyCode.RightArrow);
		Assert.Equal(1, francis.myDir);
		Assert.True(francis.GetComponent<tk2dSprite>().FlipX);
		Assert.True(francis.eatenChicken.GetComponent<tk2dSprite>().FlipX);
		Assert.Equal(francis.speed, francis.rigidbody.velocity.x);

		// Without the jump-attack upgrade the bite plays raptorJumpSlash; the bait answers with
		// its bait4 clip and fullness reaches 10.
		Bite(bait);
		Assert.Equal("raptorJumpSlash", francis.anim.clipName);
		Assert.Equal("bait4", bait.GetComponent<tk2dSpriteAnimator>().clipName);
		Assert.Equal(10, control.fullness);

		// After ten combo counts the HUD is expected to show 3 eggs, and the combo display shows
		// 10 as tens smy1 and ones smy0 with the tens digit rendered.
		for (int i = 0; i < 10; i++) francis.SendMessage("ComboCount");   // as bitten chickens do
		Assert.Equal(3, control.numOfEggs);
		Assert.Equal("smy3", uiManager.instance.eggNum.ones.spriteName);
		SpriteNumber shown = francis.combo.GetComponent<comboUI>().number;
		Assert.Equal(new[] { "smy1", "smy0" }, new[] { shown.tens.spriteName, shown.ones.spriteName });
		Assert.True(shown.tens.renderer.enabled);
		// 105 puts a zero between nonzero digits: hundreds 1, tens 0, ones 5, and that middle 0
		// must stay rendered.
		uiManager.instance.eggNum.SetNumber(105);
		Assert.Equal(new[] { "smy1", "smy0", "smy5" }, new[] { uiManager.instance.eggNum.hundreds.spriteName, uiManager.instance.eggNum.tens.spriteName, uiManager.instance.eggNum.ones.spriteName });
		Assert.True(uiManager.instance.eggNum.tens.renderer.enabled);

		// Three frames later a landmine is expected 0.1 left of the raptor, compared to three
		// decimal places; GameObject.Find sees only active objects, so the mine must be in play.
		francis.SendMessage("AteChicken", "kamikazee");
		Host.Frames(3);
		Assert.Equal(francis.transform.position.x - 0.1f, GameObject.Find("landmine").transform.position.x, 3);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ANumberWithOnlyItsOnesDigitShowsItsNumber()
	{
		SpriteNumber number = Make("robotCost", typeof(SpriteNumber)).GetComponent<SpriteNumber>();
		// Only ones is assigned, hundreds and tens stay null, and SetNumber(7) must still set smy7
		// and show the digit without throwing.
		number.ones = Child(number.gameObject, "ones", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		number.SetNumber(7);
		Assert.Equal("smy7", number.ones.spriteName);
		Assert.True(number.ones.renderer.enabled);
	}

	[Fact]
	public void EatingANanoProgramUnlocksItsUpgradeAndASavedTailActsInPlay()
	{
		Managers();
		PlayerPrefs.SetInt("pass1", 2);   // the tail was bought in an earlier game
		// GetData reads the saved pref into saveDataManager before the stage loads, so
		// LoadLevelData can switch the tail on.
		saveDataManager.instance.GetData();
		stage level = Stage(60);
		GameObject program = Biteable("nanoProgram", typeof(NanoProgram));
		program.GetComponent<NanoProgram>().upgradeNumber = 3;
		program.GetComponent<NanoProgram>().giveEggs = 1;
		Host.Frame();
		level.SendMessage("LoadLevelData");   // as gameManager.CutsceneDone does
		Assert.True(control.instance.jumpAttack);
		Assert.True(control.instance.tail.renderer.enabled);
		Host.Wait(3);

		// With jumpAttack on, the same bite plays raptorJumpAttack and the tail's jump-attack
		// sprite is shown.
		Bite(program);
		Assert.Equal("raptorJumpAttack", control.instance.anim.clipName);
		Assert.True(control.instance.tail.GetComponent<upgradeJumpAttack>().jumpAttackSprite.renderer.enabled);
		// upgradeNumber 3 is stored both as pref upg3 = 1 and as upgradeStatus[3]; giveEggs 1
		// becomes one egg, and the program is switched off once eaten.
		Assert.Equal(1, PlayerPrefs.GetInt("upg3"));
		Assert.Equal(1, saveDataManager.upgradeStatus[3]);
		Assert.Equal(1, control.numOfEggs);
		Assert.False(program.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AnEggLaidForAUnitReleasesItsNanobotsAndThenLetsTheGameAndFrancisGoOn()
	{
		Managers();
		Stage(60);
		Host.Wait(3);   // Francis time-travels in, then has control
		// Assigned after control has started; LayEggForUpgrade must pause the game for the nanobot
		// release and unpause it within two seconds, after which movement answers input again.
		control.instance.nanobots = Make("nanobots", typeof(Animation), typeof(ParticleSystem));

		control.instance.LayEggForUpgrade(1);
		Host.Frames(3);
		Assert.True(gameManager.gamePaused);
		Assert.True(Logged("nanobots release being called"));
		Host.Wait(2);
		Assert.False(gameManager.gamePaused);
		Host.Hold(KeyCode.RightArrow);
		Host.Frame();
		Assert.Equal(control.instance.speed, control.instance.rigidbody.velocity.x);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ChickenHitsWreckRobsComputerAndTheLostLevelReloadsWithFrancisKeepingHisEggs()
	{
		gameManager game = Managers();
		game.StartCoroutine(game.CutsceneDone());
		// robHealth 5 makes three chicken contacts enough to end the game.
		Stage(60, 5);
		Host.Frame();
		game.StartCoroutine(game.StartGame());   // as the level's start dialogue does
		Host.Wait(2.05f);
		Assert.Equal(2, robControl.progress);
		control.instance.SendMessage("Ate", 250);

		GameObject chicken = Make("chicken", typeof(BoxCollider));
		chicken.tag = "chicken";
		// The same chicken object is reused for every contact; the test expects state 2 after one
		// and state 3 after three, with the timer parked at 999.
		Host.Contact("OnTriggerEnter", robControl.instance.gameObject, chicken);
		Assert.Equal(2, robControl.instance.state);   // swats
		Host.Contact("OnTriggerEnter", robControl.instance.gameObject, chicken);
		Host.Contact("OnTriggerEnter", robControl.instance.gameObject, chicken);
		Assert.Equal(3, robControl.instance.state);   // falls: three hits and five more
		Assert.Equal(999, gameManager.timer);   // health gone: the timer stops
		Assert.Contains("destruct", dialogueManager.instance.robAlertTxt.text);   // the lose dialogue

		game.StartCoroutine(InTheNextFrame(game.LoseGame));   // as the lose dialogue's last line does
		Host.Frame();
		// LoseGame asks for stage0 again, the level that was lost.
		Assert.Equal(new[] { "stage0", "stage0" }, Host.levelsAsked);
		Stage(60);
		// The reloaded stage is expected to keep the two eggs and show them on the HUD as smy2.
		Host.Wait(1.2f);
		Assert.Equal(2, control.numOfEggs);
		Assert.Equal("smy2", uiManager.instance.eggNum.ones.spriteName);
		game.StartCoroutine(game.StartGame());
		// The new stage starts from its own 60, and three whole seconds give 57.
		Host.Wait(3.05f);
		Assert.Equal(57, gameManager.timer);   // the lost level's count ended with it
		Assert.Equal("", Errors());
	}

	[Fact]
	public void RobsComputerSmokesAndCriesOutAgainInASecondGameAfterTheFirstGameDamagedIt()
	{
		gameManager game = Managers();
		game.StartCoroutine(game.CutsceneDone());
		Stage(60, 20);
		Host.Frame();
		robControl rob = robControl.instance;
		GameObject chicken = Make("chicken", typeof(BoxCollider));
		chicken.tag = "chicken";
		// Two rounds on the same rob: each calls StartGame again and hits it three times, and
		// robHurt1 must have played once per round so far, 1 then 2.
		for (int round = 1; round <= 2; round++)
		{
			game.StartCoroutine(game.StartGame());   // as the level's start dialogue does
			Host.Wait(1.05f);
			for (int i = 0; i < 3; i++) Host.Contact("OnTriggerEnter", rob.gameObject, chicken);   // falls: health 12 of 20
			Assert.Equal(round, rob.audio.played.Count(c => c == rob.robHurt1));
			Host.Frames(2);
		}
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ADashBoughtFromTheTimeLordStaysOnInTheNextLevel()
	{
		Managers();
		// pass11 = 2 is expected to switch dash on once the stage has run a frame; the Angry Cubes
		// test reaches the same dash through passivesStatus[11].
		PlayerPrefs.SetInt("pass11", 2);
		saveDataManager.instance.GetData();
		Stage(60);
		Host.Frame();
		Assert.True(control.instance.dash);
	}

	static GameObject CostBox(GameObject parent, string name)
	{
		// Each of the three cards uses its one tk2dSprite for all four faces, so any face's
		// spriteName is read from that sprite.
		GameObject box = Child(parent, name);
		shoppeCostBox costs = box.AddComponent<shoppeCostBox>();
		shoppeCardNumber[] cards = new shoppeCardNumber[3];
		for (int i = 0; i < 3; i++)
		{
			cards[i] = Child(box, "card" + i, typeof(tk2dSprite), typeof(shoppeCardNumber)).GetComponent<shoppeCardNumber>();
			cards[i].topFront = cards[i].bottomFront = cards[i].topBack = cards[i].bottomBack = cards[i].GetComponent<tk2dSprite>();
		}
		costs.hundreds = cards[0]; costs.tens = cards[1]; costs.ones = cards[2];
		return box;
	}

	// The Time Baron's shop in a level: its cost boxes, beads and chain, and three items that the test fills before it opens.
	static shoppeManager Shoppe()
	{
		// Managers and a running stage come first; the shop root stays off so each test can set
		// its items and current item before switching it on.
		Managers();
		Stage(60);
		Host.Frame();
		GameObject shop = Sleeping("shoppe", typeof(shoppeManager));
		shoppeManager shoppe = shop.GetComponent<shoppeManager>();
		shoppe.eggCostBox = CostBox(shop, "eggCost");
		shoppe.robotCostBox = CostBox(shop, "robotCost");
		shoppe.beads = Child(shop, "beads", typeof(tk2dSpriteAnimator));
		shoppe.chain = Child(shop, "chain", typeof(tk2dSpriteAnimator));
		// Three item slots; the tests give each a shoppeItemSprites item and, where needed, a shop
		// item component such as startWithEggsSI or nanoProgramSI.
		shoppe.shoppeItemPrefabs = new GameObject[3];
		for (int i = 0; i < 3; i++)
			shoppe.shoppeItemPrefabs[i] = Child(shop, "item" + i, typeof(Animation), typeof(shoppeItemSprites));
		return shoppe;
	}

	[Fact]
	public void TheTimeBaronSellsStartingEggsForSavedEggsAndRefusesWhatCannotBePaid()
	{
		shoppeManager shoppe = Shoppe();
		GameObject shop = shoppe.gameObject;
		// Five saved eggs, against egg1 at 2 and landmine1 at 9.
		gameManager.extraEggs = 5;
		shoppe.shoppeItemPrefabs[2].GetComponent<shoppeItemSprites>().item = new ShoppeItem("landmine1", 9, 0);
		startWithEggsSI eggs = shoppe.shoppeItemPrefabs[0].AddComponent<startWithEggsSI>();
		eggs.startWithEggsItemRef = new[] { new ShoppeItem("egg1", 2, 0), new ShoppeItem("egg2", 4, 0), new ShoppeItem("egg3", 6, 0) };
		shoppe.currentItem = eggs.startWithEggsItemRef[0];
		Host.FillBlanks(shop);
		shop.SetActive(true);
		Host.Wait(0.5f);
		// Half a second after opening, the egg cost box's ones card must show egg1's cost of 2.
		Assert.Equal(2, shoppe.eggCostBox.GetComponent<shoppeCostBox>().ones.currentNum);

		Host.Press(KeyCode.S);
		Host.Wait(1);
		// Buying egg1 leaves 5 - 2 = 3 eggs, saves one starting egg, gives one egg now, turns the
		// egg slot to egg2 and moves the selection to landmine1.
		Assert.Equal(3, gameManager.extraEggs);
		Assert.Equal("=3", shoppe.yourEggNum.text);
		Assert.Equal(1, PlayerPrefs.GetInt("startWithEggs"));
		Assert.Equal(1, control.numOfEggs);
		Assert.Equal("egg2", eggs.GetComponent<shoppeItemSprites>().item.name);
		Assert.Equal("landmine1", shoppe.currentItem.name);

		// landmine1 costs 9, more than the 3 left, so the refusal text shows and no eggs are
		// taken; Tab then closes the shop.
		Host.Press(KeyCode.S);
		Host.Frame();
		Assert.Equal("You can't afford that yet.", shoppe.wordText.text);
		Assert.Equal(3, gameManager.extraEggs);
		Host.Press(KeyCode.Tab);
		Host.Frame();
		Assert.False(shop.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TheTimeBaronSellsNothingMoreWhileHisItemsAreStillMovingOn()
	{
		shoppeManager shoppe = Shoppe();
		GameObject shop = shoppe.gameObject;
		gameManager.extraEggs = 5;
		gameManager.landmines = 0;
		foreach (GameObject item in shoppe.shoppeItemPrefabs) item.AddComponent<nanoProgramSI>();
		// The chained assignment makes slot 0's item and the current item the same slowzone at 2
		// eggs; slot 2 holds a landmine at 1.
		shoppe.currentItem = shoppe.shoppeItemPrefabs[0].GetComponent<shoppeItemSprites>().item = new ShoppeItem("slowzone", 2, 0);
		shoppe.shoppeItemPrefabs[2].GetComponent<shoppeItemSprites>().item = new ShoppeItem("landmine1", 1, 0);
		Host.FillBlanks(shop);
		shop.SetActive(true);
		Host.Wait(0.5f);

		Host.Press(KeyCode.S);
		Host.Frame();
		// Return comes one frame after the purchase, while the items are still moving, and must
		// buy nothing: eggs stay at 5 - 2 = 3, landmines at 0, with the selection on slot 2.
		Host.Press(KeyCode.Return);
		Host.Wait(1);
		Assert.Equal(3, gameManager.extraEggs);
		Assert.Equal(0, gameManager.landmines);
		Assert.Equal(2, shoppe.currentSelectedItem);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ACostBoxSetAgainWhileItsCardsStillTurnEndsOnTheNewCost()
	{
		shoppeCostBox box = CostBox(Make("shoppe"), "eggCost").GetComponent<shoppeCostBox>();
		// SetCost(0) arrives 0.3 s into the turn to 9; two seconds later the ones card must rest
		// on 0 with its back top face showing card_0_top_01.
		box.SetCost(9);
		Host.Wait(0.3f);
		box.SetCost(0);
		Host.Wait(2);
		Assert.Equal(0, box.ones.currentNum);
		Assert.Equal("card_0_top_01", box.ones.topBack.spriteName);
	}

	[Fact]
	public void SavedStartingEggsAndLandminesOnlyEverRise()
	{
		saveDataManager save = Make("save", typeof(saveDataManager)).GetComponent<saveDataManager>();
		gameManager.startWithEggs = 2;
		gameManager.landmines = 3;
		// The first pair of calls saves 2 and 3; the second offers the lower 1 and 0, and the
		// prefs must still hold 2 and 3.
		save.UpdateStartWithEggs();
		save.UpdateLandmines();
		gameManager.startWithEggs = 1;
		gameManager.landmines = 0;
		save.UpdateStartWithEggs();
		save.UpdateLandmines();
		Assert.Equal(2, PlayerPrefs.GetInt("startWithEggs"));
		Assert.Equal(3, PlayerPrefs.GetInt("landmines"));
	}

	[Fact]
	public void TheTimeLordSellsAPassiveThatLastsThroughASaveAndActsInTheNextLevel()
	{
		gameManager game = Managers();
		PlayerPrefs.SetInt("pass1", 1);   // the tail is on offer
		saveDataManager.instance.GetData();
		gameManager.extraEggs = 10;
		gameManager.mechChickens = 2;
		GameObject grid = game.timeLordShop;
		timeLordShopManager lord = grid.AddComponent<timeLordShopManager>();
		// Fifteen slots with icons and prices, of which only slot 1 is set up: the tail at 4 eggs
		// and 1 robot, so 10 eggs and 2 robots become 6 and 1.
		lord.upgrades = new GameObject[15];
		lord.upgradePrice = new Vector2[15];
		for (int i = 0; i < 15; i++)
			lord.upgrades[i] = Child(grid, "upgrade" + i, typeof(tk2dSprite), typeof(upgradeIcon));
		lord.upgrades[1].GetComponent<upgradeIcon>().mySpritePurchasedName = "tail";
		lord.upgradePrice[1] = new Vector2(4, 1);
		// The four displays are set by field name through reflection; GetField returns null for a
		// name the shop lacks, and SetValue then throws NullReferenceException.
		foreach (string n in new[] { "savedEggsNumber", "robotsNumber", "eggCost", "robotCost" })
			typeof(timeLordShopManager).GetField(n).SetValue(lord, Number(grid, n));
		Host.FillBlanks(grid);
		game.StartCoroutine(game.CutsceneDone());
		stage level = Stage(60);
		Host.Frame();
		game.StartCoroutine(game.StartGame());
		GameObject dropOff = Make("timeLordDropOff", typeof(BoxCollider));
		dropOff.tag = "timeLordDropOff";
		// Touching the object tagged timeLordDropOff lets Tab open the grid, which must also pause
		// the game.
		Host.Contact("OnTriggerEnter", control.instance.gameObject, dropOff);   // Francis walks into the shop

		Host.Press(KeyCode.Tab);
		Host.Frame();
		Assert.True(grid.activeSelf && gameManager.gamePaused);
		// One RightArrow press must land the selection on slot 1, which S then buys.
		Host.Press(KeyCode.RightArrow);
		Host.Frame();
		Host.Press(KeyCode.S);
		Host.Frame();
		Assert.Equal("tail_purchased", lord.upgrades[1].GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(new[] { 6, 1 }, new[] { gameManager.extraEggs, gameManager.mechChickens });
		Host.Wait(1.1f);
		Assert.False(grid.activeSelf || gameManager.gamePaused);   // the grid closes itself

		// Reloading the prefs and reading them again shows the purchase was saved: passive 1 at 2
		// and six eggs.
		PlayerPrefs.Reload();
		saveDataManager.instance.GetData();
		Assert.Equal(2, saveDataManager.passivesStatus[1]);
		Assert.Equal(6, gameManager.extraEggs);
		level.SendMessage("LoadLevelData");   // the next level
		Assert.True(control.instance.jumpAttack);

		// A second try at the same passive must be refused with the already-have text; leaving the
		// drop-off clears withTimeLord.
		Host.Press(KeyCode.Tab);
		Host.Frame();
		Host.Press(KeyCode.S);
		Host.Wait(1);
		Assert.Equal("Dude! You already\nhave this", lord.descText.text);
		Host.Contact("OnTriggerExit", control.instance.gameObject, dropOff);
		Assert.False(control.withTimeLord);
		Assert.Equal("", Errors());
	}
}
