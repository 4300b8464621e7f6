/*
 * Exercises units and devices in a scene assembled by hand. Each test builds the GameObjects a
 * component looks up and sends the messages, contacts or key presses that the game's own callers
 * send. It then advances frames or simulated seconds and checks sprites, active flags, charges and
 * the shared stage.currentUnits list. Most objects are wired up before being switched on, so their
 * start-up code sees a complete setup. Every test ends by asserting that Errors() is empty, so
 * anything it gathers along the way fails the test even when the visible checks pass.
 */
using UnityEngine;
using Xunit;

public class UnitsAndDevicesTests : GameTest
{
	// The level's parts stage.OnEnable finds, and a spawn point (with its flow line) that AddUnit/RemoveUnit tell to "FindFlow".
	static stage Stage()
	{
		// The three tile objects are made by name alone, matching the names stage.OnEnable finds.
		foreach (string n in new[] { "tm_ground", "tm_level", "tm_walls" }) Make(n);
		Make("spawnPoint", typeof(visualFlow)).tag = "spawnPoint";
		// The stage is made last so the level parts and spawn point already exist when it is
		// enabled.
		return Make("stage", typeof(stage)).GetComponent<stage>();
	}

	/// <summary>
	/// Builds a unit prefab of the given class and type and registers it under the pool name, so
	/// SmartPool.Spawn or SpawnSomething can produce it; the prefab is returned so a test can add
	/// more parts before spawning.
	/// </summary>
	static GameObject UnitPrefab(string pool, System.Type unitClass, UnitType type)
	{
		GameObject prefab = Sleeping(pool, typeof(tk2dSprite), typeof(BoxCollider), unitClass);
		BaseUnit unit = (BaseUnit)prefab.GetComponent(unitClass);
		// Starts at level 1 on tile zero with no object; the barrier test's checks on tileID and
		// gameObject show that placement replaces these values.
		unit.unitRef = new UnitRef(Vector2.zero, type, 1, null);
		// Two health values, alongside the two level children below; the damage tests rely on 6
		// and 12.
		unit.fullHealth = new float[] { 6, 12 };
		// The upgrade test finds these children by name to see which level's visual is switched
		// on.
		unit.levelSpecificObjects = new[] { Make("level1", prefab), Make("level2", prefab) };
		SmartPool.Register(pool, prefab);
		return prefab;
	}

	[Fact]
	public void APlacedBarrierRegistersItsTileUpgradesAndChickenPecksWearItDownToDespawnWithTheAlertBubble()
	{
		stage stage = Stage();
		// SpawnSomething below is reached through baddieManagerScript.instance, so a manager that
		// knows the spawn point must exist first.
		Make("baddieManager", typeof(baddieManagerScript)).GetComponent<baddieManagerScript>().spawnPoints = new[] { GameObject.Find("spawnPoint") };
		GameObject bubbleObject = Sleeping("alertBubble", typeof(alertBubble));
		Host.FillBlanks(bubbleObject);
		alertBubble bubble = bubbleObject.GetComponent<alertBubble>();
		// The alerts manager is handed the bubble whose icon sprites the peck checks read later.
		Make("alerts", typeof(alertsManager)).GetComponent<alertsManager>().bubble = bubble;
		// The barrier prefab gets a child tagged peckTarget; that child is what the chicken's
		// sensor touches.
		Make("peckTarget", UnitPrefab("barrier", typeof(BarrierUnit), UnitType.barrier), typeof(BoxCollider)).tag = "peckTarget";
		// One frame lets the stage and managers run their start-up before anything is spawned.
		Host.Frame();

		// As control.SetUpgrade does once the raptor's egg hatches a barrier program.
		baddieManagerScript.instance.SpawnSomething("barrier", new Vector3(1.03f, 0.3f, 0));
		GameObject barrier = GameObject.Find("barrier");
		Host.Frames(2); // BaseUnit.ColliderBugFix keeps the barrier's colliders off for its first frame
		// Spawned at x 1.03, the barrier must be the stage's only unit, sit on tile (5,2) and be
		// snapped to x 1.0 within three decimals.
		UnitRef placed = Assert.Single(stage.currentUnits);
		Assert.Same(barrier, placed.gameObject);
		Assert.Equal(new Vector2(5, 2), placed.tileID);
		Assert.Equal(1f, barrier.transform.position.x, 3);

		// As control.SetUpgrade sends a met recipe's result to the unit on that tile.
		barrier.SendMessage("UpgradeUnit", new UnitRef(placed.tileID, UnitType.barrier, 2, barrier));
		// The upgrade changes the level in the stage's existing record instead of adding a second
		// one.
		Assert.Equal(2, Assert.Single(stage.currentUnits).level);
		Assert.True(barrier.transform.Find("level2").gameObject.activeSelf);

		GameObject chicken = Make("chicken", typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(BasicChicken));
		chicken.transform.position = new Vector3(1.3f, 0.3f, 0);
		BasicChicken pecker = chicken.GetComponent<BasicChicken>();
		pecker.sprite = chicken.GetComponent<tk2dSprite>();
		pecker.anim = chicken.GetComponent<tk2dSpriteAnimator>();
		// A peck damage of 5 against the level-2 health of 12 leaves the barrier standing after
		// the first peck, which is why a damage sprite is expected next.
		pecker.peckDamage = 5;
		pecker.agression = 1;
		GameObject chickenSensor = Make("trigger", chicken, typeof(BoxCollider), typeof(chickenTrigger));
		// On first contact the bubble must already be shown with the exclamation icon, and the
		// barrier must show its level-2 damage sprite.
		Host.Contact("OnTriggerEnter", chickenSensor, barrier.transform.Find("peckTarget").gameObject);
		Assert.True(bubbleObject.activeSelf);
		Assert.Equal("alertIconExclamation", bubble.contents2_2.spriteName);
		Assert.Equal("barrier2DMG1", barrier.GetComponent<tk2dSprite>().spriteName);

		// Six frames later the barrier has despawned and left the stage's list, the bubble shows
		// the problem icon, and the sprite is back to barrier1 for its next spawn.
		Host.Frames(6);
		Assert.False(barrier.activeSelf);
		Assert.Empty(stage.currentUnits);
		Assert.Equal("alertIconProblem", bubble.contents3.spriteName);
		Assert.Equal("barrier1", barrier.GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AUnitWornDownIntoItsPoolKeepsTheSpriteOfItsLevel()
	{
		stage stage = Stage();
		GameObject bubbleObject = Sleeping("alertBubble", typeof(alertBubble));
		Host.FillBlanks(bubbleObject);
		Make("alerts", typeof(alertsManager)).GetComponent<alertsManager>().bubble = bubbleObject.GetComponent<alertBubble>();
		UnitPrefab("blower", typeof(blowerUnit), UnitType.magic);
		// Spawned straight from the pool, with no placement through the baddie manager.
		GameObject blower = SmartPool.Spawn("blower");
		Host.Frames(2);

		// A damage of 10 is more than either health value, so this one hit must wear the unit
		// down, and afterwards it shows magic1, the level-1 sprite of its type.
		blower.SendMessage("Damage", 10f); // as a chicken's peck does
		Assert.False(blower.activeSelf);
		Assert.Empty(stage.currentUnits);
		Assert.Equal("magic1", blower.GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ALaidTeleporterIsSetUpAndTheArrowsMoveItsOrb()
	{
		Stage();
		Make("baddieManager", typeof(baddieManagerScript)).GetComponent<baddieManagerScript>().spawnPoints = new[] { GameObject.Find("spawnPoint") };
		TeleporterUnit prefab = UnitPrefab("teleporter", typeof(TeleporterUnit), UnitType.teleporter).GetComponent<TeleporterUnit>();
		prefab.highlight = Make("highlight", prefab.gameObject);
		prefab.orb = Make("orb", prefab.gameObject);
		prefab.areas = new[] { Make("area1", prefab.gameObject), Make("area2", prefab.gameObject) };
		// The highlight, orb and areas start inactive, so the checks below show that laying the
		// unit switches the highlight and orb on.
		foreach (GameObject part in new[] { prefab.highlight, prefab.orb, prefab.areas[0], prefab.areas[1] }) part.SetActive(false);
		prefab.teleportRanges = new[] { new Vector4(3, 3, 1, 1), new Vector4(5, 5, 2, 2) };
		Host.FillBlanks(prefab.gameObject);
		Host.Frame();

		// As control.SetUpgrade lays a teleporter program.
		baddieManagerScript.instance.SpawnSomething("teleporter", new Vector3(1.03f, 0.3f, 0));
		TeleporterUnit laid = GameObject.Find("teleporter").GetComponent<TeleporterUnit>();
		Assert.True(laid.highlight.activeSelf);
		Assert.True(laid.orb.activeSelf);
		gameManager.gamePaused = true;   // as the teleporter's SoftPause leaves it (this scene has no raptor for it to spare)
		Host.Press(KeyCode.RightArrow);
		Host.Frame();
		// One right-arrow press, handled within a single frame, must move the highlight to local x
		// 0.2.
		Assert.Equal(0.2f, laid.highlight.transform.localPosition.x, 3);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void APrePlacedTeleporterSwitchedOffAndOnAgainKeepsOneLineToItsOrb()
	{
		GameObject teleporter = Sleeping("teleporter", typeof(tk2dSprite), typeof(TeleporterUnit));
		TeleporterUnit unit = teleporter.GetComponent<TeleporterUnit>();
		unit.prePlaced = true;
		unit.setup = false;   // as a level lays it, its orb already set
		unit.orb = Make("orb", teleporter);
		// Enabling twice with a disable in between must still leave exactly one child named tLine,
		// counted below.
		teleporter.SetActive(true);
		teleporter.SetActive(false);
		teleporter.SetActive(true);
		Host.Frame();
		int lines = 0;
		foreach (Transform child in teleporter.transform) if (child.name == "tLine") lines++;
		Assert.Equal(1, lines);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void CanWeUpgradeNeedsAMatchingRecipeItsUnlockedProgramAndTheEggs()
	{
		gameManager game = Make("gameManager", typeof(gameManager)).GetComponent<gameManager>();
		// Barrier 1 with barrier gives barrier 2 for 2 eggs; barrier 1 with shooter gives shooter
		// 2 for 1 egg.
		game.unitRecipes = new[] {
			new UpgradedUnitRecipe { type1 = UnitType.barrier, level1 = 1, type2 = UnitType.barrier, result = UnitType.barrier, resultLevel = 2, price = 2 },
			new UpgradedUnitRecipe { type1 = UnitType.barrier, level1 = 1, type2 = UnitType.shooter, result = UnitType.shooter, resultLevel = 2, price = 1 } };
		Make("save", typeof(saveDataManager)).SendMessage("NewUpgrade", "upg0");
		GameObject ui = Sleeping("ui", typeof(uiManager));
		// Only the barrier is listed as available, so the shooter recipe has no unlocked program.
		ui.GetComponent<uiManager>().availableUnits = new[] { new UnitSelectObject { type = UnitType.barrier } };
		Host.FillBlanks(ui);
		Host.FillBlanks(ui);
		ui.SetActive(true);
		control raptor = Sleeping("raptor", typeof(control)).GetComponent<control>();
		// numOfEggs is static, so it is set on the class and read back the same way.
		control.numOfEggs = 3;
		UnitRef barrier = new UnitRef(new Vector2(5, 2), UnitType.barrier, 1, null);

		// The shooter recipe matches and 3 eggs would cover its price, yet it is refused because
		// its program is locked.
		Assert.False(raptor.CanWeUpgrade(barrier, UnitType.shooter, true));
		Assert.True(Logged("This upgrade is not unlocked 1"));
		// A teleporter has no recipe at all; both refusals leave the count at 3.
		Assert.False(raptor.CanWeUpgrade(new UnitRef(Vector2.zero, UnitType.teleporter, 1, null), UnitType.barrier, true));
		Assert.Equal(3, control.numOfEggs);

		// 3 eggs minus the price of 2 leaves 1, and the egg counter's ones digit sprite is updated
		// to match.
		Assert.True(raptor.CanWeUpgrade(barrier, UnitType.barrier, true));
		Assert.True(Logged("We can upgrade this unit to a barrier2"));
		Assert.Equal(1, control.numOfEggs);
		Assert.Equal("smy1", ui.GetComponent<uiManager>().eggNum.ones.spriteName);
		// With 1 egg left against a price of 2, the same upgrade is now refused with the
		// affordability message.
		Assert.False(raptor.CanWeUpgrade(barrier, UnitType.barrier, false));
		Assert.True(Logged("1 isn't enough to afford 2 eggs"));
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TheContraptionsBatteryDrainsToAShutdownAndTheTreadmillChargesItBackOn()
	{
		GameObject root = Sleeping("contraption", typeof(contraptionController));
		GameObject battery = Make("battery", root, typeof(tk2dSprite), typeof(batteryController));
		GameObject device = Make("device", root);
		GameObject subdevice = Make("fan", root, typeof(tk2dAnimatedSprite), typeof(subdeviceController));
		GameObject treadmill = Make("treadmill", root, typeof(tk2dAnimatedSprite), typeof(treadmillController));
		contraptionController contraption = root.GetComponent<contraptionController>();
		contraption.batteries.Add(battery);
		contraption.device = device;
		contraption.subdevices.Add(subdevice);
		// The flag list gets one entry for the single subdevice added above.
		contraption.deactivateSubDeviceGO.Add(false);
		subdevice.GetComponent<subdeviceController>().activeAnimation = "fanOn";
		subdevice.GetComponent<subdeviceController>().deactiveAnimation = "fanOff";
		Host.FillBlanks(root);
		root.SetActive(true);
		Host.Frame();

		root.BroadcastMessage("GameStarted"); // as gameManager.StartGame broadcasts to the level
		// 4.1 seconds after GameStarted the battery must show battery8.
		Host.Wait(4.1f);
		Assert.Equal("battery8", battery.GetComponent<tk2dSprite>().spriteName);
		// By 20.6 seconds in total the battery has run out: the device is switched off and the fan
		// plays its off clip.
		Host.Wait(16.5f);
		Assert.False(device.activeSelf);
		Assert.Equal("fanOff", subdevice.GetComponent<tk2dAnimatedSprite>().clipName);

		treadmill.SendMessage("TreadmillRunning", true); // as control does while Francis runs on it
		Host.Wait(1);
		treadmill.SendMessage("TreadmillRunning", false);
		// One second on the treadmill must charge at least 4, with the sprite named after the
		// charge, and switch the device and fan back on.
		Assert.True(contraption.batteryCharges[0] >= 4);
		Assert.Equal("battery" + contraption.batteryCharges[0], battery.GetComponent<tk2dSprite>().spriteName);
		Assert.True(device.activeSelf);
		Assert.Equal("fanOn", subdevice.GetComponent<tk2dAnimatedSprite>().clipName);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AfterTheBatteriesRanDryTheNextGameDrainsThemAtTheUsualRate()
	{
		GameObject root = Sleeping("contraption", typeof(contraptionController));
		GameObject battery = Make("battery", root, typeof(tk2dSprite), typeof(batteryController));
		contraptionController contraption = root.GetComponent<contraptionController>();
		contraption.batteries.Add(battery);
		contraption.device = Make("device", root);
		Host.FillBlanks(root);
		root.SetActive(true);
		Host.Frame();
		root.BroadcastMessage("GameStarted");
		Host.Wait(20.5f);
		Assert.False(contraption.device.activeSelf);

		// After a shutdown, GameOver and a new GameStarted must restore the usual drain, so 4.1
		// seconds again shows battery8.
		root.BroadcastMessage("GameOver"); // as gameManager ends the level, then starts the next game
		root.BroadcastMessage("GameStarted");
		Host.Wait(4.1f);
		Assert.Equal("battery8", battery.GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void StoppingAndRestartingTheTreadmillWithinOneChargeKeepsItChargingAtItsOwnRate()
	{
		GameObject root = Sleeping("contraption", typeof(contraptionController));
		GameObject battery = Make("battery", root, typeof(tk2dSprite), typeof(batteryController));
		GameObject treadmill = Make("treadmill", root, typeof(tk2dAnimatedSprite), typeof(treadmillController));
		contraptionController contraption = root.GetComponent<contraptionController>();
		contraption.batteries.Add(battery);
		contraption.device = Make("device", root);
		Host.FillBlanks(root);
		root.SetActive(true);
		// Set after activation so the treadmill starts charging from empty.
		contraption.batteryCharges[0] = 0;
		Host.Frame();

		treadmill.SendMessage("TreadmillRunning", true); // as control does each frame Francis runs or stands on it
		Host.Frame();
		treadmill.SendMessage("TreadmillRunning", false);
		Host.Frame();
		// Running one frame, stopping one frame and running again must still reach exactly 3 after
		// 0.25 seconds.
		treadmill.SendMessage("TreadmillRunning", true);
		Host.Wait(0.25f);
		Assert.Equal(3, contraption.batteryCharges[0]);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AChickenDespawnedInTheStickyGooIsNotSlowedByItOnceItIsBack()
	{
		GameObject goo = Sleeping("goo", typeof(BoxCollider), typeof(stickyGoo));
		// The goo sits two levels below a root, under a blob, before it is switched on.
		goo.transform.parent = Make("blob", Make("gooRoot")).transform;
		goo.SetActive(true);
		GameObject chicken = Make("chicken", typeof(BoxCollider), typeof(Rigidbody));
		chicken.tag = "chicken";
		Host.Contact("OnTriggerEnter", chicken, goo);
		chicken.rigidbody.velocity = new Vector3(1, 0, 0);
		Host.Frame();
		// Inside the goo, a velocity of 1 is cut to 0.9 after one frame.
		Assert.Equal(0.9f, chicken.rigidbody.velocity.x, 3);

		SmartPool.Despawn(chicken); // as a chicken eaten in the goo goes back to its pool, with no exit from the trigger
		Host.Frame();
		chicken.SetActive(true);
		chicken.rigidbody.velocity = new Vector3(1, 0, 0);
		Host.Frame();
		// Once back from the pool with no trigger exit, the chicken keeps its full velocity of 1.
		Assert.Equal(1f, chicken.rigidbody.velocity.x, 3);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ASecondBaddieSteppingOnALandmineNeitherRestartsNorHastensItsCountdownAndItCanBeLaidAgain()
	{
		Stage();
		Make("baddieManager", typeof(baddieManagerScript)).GetComponent<baddieManagerScript>().spawnPoints = new[] { GameObject.Find("spawnPoint") };
		// The SmartPool component sits under a SmartPools parent, and the explosion is registered
		// under the name the mine is given.
		Make("landminePoolGO", Make("SmartPools"), typeof(SmartPool));
		GameObject boom = Sleeping("boom");
		boom.tag = "explosion";
		SmartPool.Register("boom", boom);
		GameObject mine = Make("landmine", typeof(tk2dSpriteAnimator), typeof(BoxCollider), typeof(landmineTrigger));
		mine.GetComponent<landmineTrigger>().explosionType = "boom";
		Host.FillBlanks(mine);
		Host.Frame();

		foreach (string name in new[] { "chicken", "snail" }) Make(name, typeof(BoxCollider)).tag = "baddie";
		Host.Contact("OnTriggerEnter", GameObject.Find("chicken"), mine);
		Host.Wait(1);
		// The snail steps on one second after the chicken.
		Host.Contact("OnTriggerEnter", GameObject.Find("snail"), mine);
		Host.Wait(1.8f);
		// At 2.8 seconds after the first contact the mine is still waiting, and by 3.2 seconds
		// exactly one explosion exists and the mine is gone; the second contact neither restarted
		// nor shortened that delay.
		Assert.True(mine.activeSelf); // still counting down the delay the first one set off
		Host.Wait(0.4f);
		Assert.Single(GameObject.FindGameObjectsWithTag("explosion"));
		Assert.False(mine.activeSelf);

		mine.SetActive(true); // laid again from its pool
		Host.Contact("OnTriggerEnter", GameObject.Find("chicken"), mine);
		// A re-enabled mine arms again and is gone 3.2 seconds after a single contact.
		Host.Wait(3.2f);
		Assert.False(mine.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ScrapDroppedOnTheScrapShooterChargesItAndSetsItsMeter()
	{
		Stage();
		GameObject prefab = UnitPrefab("scrapShooter", typeof(ScrapShooterUnit), UnitType.shooter);
		// This tag is set on the prefab, so every shooter spawned from the pool carries it.
		prefab.tag = "scrapShooterDropOff";
		// The meter child's meterSet is given that child's own sprite, which the check below
		// reads.
		Make("meter", prefab, typeof(tk2dSprite), typeof(meterSet)).GetComponent<meterSet>().sprite = prefab.transform.Find("meter").GetComponent<tk2dSprite>();
		GameObject shooter = SmartPool.Spawn("scrapShooter");
		GameObject junk = Make("scrap", typeof(BoxCollider), typeof(scrap));
		Host.Frames(2); // BaseUnit.ColliderBugFix keeps the shooter's colliders off for its first frame

		Host.Contact("OnTriggerEnter", junk, shooter);
		// One piece of scrap is used up and charges the shooter to 100; the meter shows meter04,
		// and the shooter's collider is switched off.
		Assert.False(junk.activeSelf);
		Assert.Equal(100, shooter.GetComponent<ScrapShooterUnit>().charge);
		Assert.Equal("meter04", shooter.transform.Find("meter").GetComponent<tk2dSprite>().spriteName);
		Assert.False(shooter.collider.enabled);
		Assert.Equal("", Errors());
	}
}
