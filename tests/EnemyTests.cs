/*
 * Each test builds a chicken level and drives it through Host's frames, waits, key presses and
 * contacts, then reads the results from the level's singletons: baddieManagerScript's enemy list,
 * takeABreakController's enemy count, gameManager's timer and control's carried state. Chicken and
 * Snail register pool prefabs, and the tests call them before Level or QuietLevel. QuietLevel's
 * generator rate is close to zero, so those tests make their own chickens with Spawn. Bite fakes
 * the raptor's bite as a key press followed by a trigger contact. Every test ends by checking that
 * no logged line starts with "Error:".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	// The level scene as LoadLevelAdditive("stageN") and the opening scene hold it (the host's part): managers,
	// Rob, the raptor and the stage with its spawn point; the chickens' pools are registered by each test.
	static GameObject Level(LevelObject data)
	{
		// Both level statics are set while the scene is still asleep, so any component that reads
		// them as it wakes sees level 1.
		gameManager.level = 1;
		saveDataManager.level = 1;
		// Every part below is made under this inactive root, so no Awake or OnEnable runs until
		// SetActive(true) further down, after all the wiring and FillBlanks.
		GameObject scene = Sleeping("scene");
		Part(scene, "Main Camera", typeof(Camera), typeof(cameraShake));
		Part(scene, "globalLight", typeof(Renderer), typeof(globalLight));
		Part(scene, "musicManager", typeof(AudioSource), typeof(musicManager));
		Part(scene, "uiSoundManager", typeof(AudioSource), typeof(uiSoundManager));
		// One statement adds the dialogueManager and hands it a robAlert child that carries a
		// tk2dSpriteAnimator.
		Part(scene, "dialogueManager", typeof(dialogueManager)).GetComponent<dialogueManager>().robAlert = Part(scene, "robAlert", typeof(tk2dSpriteAnimator));
		uiManager ui = Part(scene, "ui", typeof(uiManager)).GetComponent<uiManager>();
		// The unit picker gets two empty entries.
		ui.availableUnits = new[] { new UnitSelectObject(), new UnitSelectObject() };
		// The egg counter is wired as a SpriteNumber with a tens sprite and a ones sprite.
		ui.eggNum = Part(scene, "eggNum", typeof(SpriteNumber)).GetComponent<SpriteNumber>();
		ui.eggNum.tens = Part(scene, "tens", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		ui.eggNum.ones = Part(scene, "ones", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		Part(scene, "timer", typeof(TextMesh));
		gameManager game = Part(scene, "gameManager", typeof(gameManager)).GetComponent<gameManager>();
		game.titlescreen = Part(scene, "titlescreen");

		// One object carries the stage, the baddie manager and the break controller, and
		// gameManager.gameParent points at it.
		GameObject level = Part(scene, "stage", typeof(stage), typeof(baddieManagerScript), typeof(takeABreakController));
		game.gameParent = level;
		level.GetComponent<stage>().levelData = data;
		foreach (string n in new[] { "tm_ground", "tm_level", "tm_walls" }) Part(level, n);
		// The spawn point and level bounds are known only by these tags, so the tag must be set as
		// well as the name.
		Part(level, "spawnPoint").tag = "spawnPoint";
		Part(level, "levelBounds", typeof(Renderer)).tag = "levelBounds";
		GameObject rob = Part(level, "rob", typeof(Renderer), typeof(AudioSource), typeof(BoxCollider), typeof(tk2dSpriteAnimator), typeof(robControl));
		rob.GetComponent<robControl>().timeTravel = Part(rob, "timeTravel", typeof(Renderer), typeof(tk2dSpriteAnimator));
		rob.GetComponent<robControl>().siren = Part(rob, "siren", typeof(Animation));
		// The siren starts hidden, and the first test checks that the level shows it once the rate
		// curve rises.
		rob.GetComponent<robControl>().siren.SetActive(false);

		// The raptor's control gets its sensors and effect children below, and Bite later uses
		// biteSensor as the source of each contact.
		GameObject raptor = Part(level, "raptor", typeof(Renderer), typeof(AudioSource), typeof(Rigidbody), typeof(SphereCollider), typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(spriteFlipper), typeof(raptorSounds), typeof(control));
		raptor.tag = "raptor";
		control c = raptor.GetComponent<control>();
		c.biteSensor = Part(raptor, "biteSensor", typeof(BoxCollider), typeof(biteSensor)).GetComponent<BoxCollider>();
		c.jumpAttackSensor = Part(raptor, "jumpAttackSensor", typeof(BoxCollider)).GetComponent<BoxCollider>();
		c.laserEyesSensor = Part(raptor, "laserEyesSensor", typeof(BoxCollider)).GetComponent<BoxCollider>();
		c.slash = Part(raptor, "slash", typeof(Renderer), typeof(tk2dAnimatedSprite));
		c.eatenChicken = Part(raptor, "eatenChicken", typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(spriteFlipper));
		c.carryMouth = Part(raptor, "carryMouth", typeof(Renderer));
		c.raptorEgg = Part(raptor, "raptorEgg", typeof(tk2dAnimatedSprite), typeof(spriteFlipper));
		// The bait pool holds the objects that the break test counts by name: 5 at the start and 5
		// more from the break.
		SmartPool.Register("bait", Sleeping("bait"));
		foreach (string pool in new[] { "featherPop", "inAirHit", "explosion", "bigExplosion" })
			SmartPool.Register(pool, Sleeping(pool, typeof(ParticleSystem), typeof(tk2dSprite)));
		// A "SmartPools" holder is created here, and the bait robot test later finds it by that
		// name to hang its own pool under it.
		Part(Part(scene, "SmartPools"), "devourerChickenPoolGO", typeof(SmartPool));
		// FillBlanks runs over the whole tree while it is still inactive, before anything wakes.
		Host.FillBlanks(scene);
		scene.SetActive(true);
		// One frame lets the newly woken components run their first frame before the level data is
		// sent.
		Host.Frame();
		level.SendMessage("LoadLevelData");          // as gameManager.CutsceneDone does
		game.StartCoroutine(game.StartGame());       // as the level's opening dialogue ends
		return level;
	}

	// A part of a scene being wired: made under its parent, so it wakes with the scene.
	static GameObject Part(GameObject parent, string name, params System.Type[] types)
	{
		// Unlike GameTest.Make, the object is parented before its components are added, so under a
		// sleeping parent no component wakes until the parent does.
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (System.Type t in types) g.AddComponent(t);
		return g;
	}

	// The level's data: chickens per minute scaled by the rate curve, white chickens ridden by snails at snailRate.
	static LevelObject Data(float perMinute, AnimationCurve rate, float snailRate = 0, string snailType = "snail", params ExplicitEnemySpawn[] moments)
	{
		// Every generated chicken is white, because chickenProb holds only a white weight of 1 and
		// typeCurve is flat at 0. Curve times read as minutes of play, as EarlyWave shows: 0.25
		// gives 15 s and 0.1 gives 6 s. Any snailType other than "snail" gives orange snails.
		return new LevelObject { duration = 240, chickenGenRate = perMinute, rateCurve = rate, typeCurve = new AnimationCurve(new Keyframe(0, 0)),
			chickenProb = new[] { new EnemyProbability { white = 1 } }, explicitEnemyMoments = moments, snailRate = snailRate,
			includedObjects = new GameObject[0], inactiveObjects = new GameObject[0],
			snailProb = snailType == "snail" ? new SnailProbability { snail = 1 } : new SnailProbability { orangeSnail = 1 } };
	}

	static AnimationCurve Curve(params float[] timeValue)
	{
		// The arguments are read as (time, value) pairs, so Curve(0, 1, 0.3f, 1) gives the keys
		// (0, 1) and (0.3, 1). Integer division drops an odd trailing value.
		Keyframe[] keys = new Keyframe[timeValue.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	// No chickens from the curves (the tests spawn their own as the generator does).
	static GameObject QuietLevel(float snailRate = 0, string snailType = "snail")
	{
		// At 0.001 chickens per minute with a flat curve of 1, the generator spawns nothing in the
		// few seconds a test runs.
		GameObject level = Level(Data(0.001f, Curve(0, 1), snailRate, snailType));
		Host.Wait(3);   // the raptor time-travels in before it has control
		return level;
	}

	// A chicken prefab registered in its pool: sprite (with spriteFlipper and animator), bite target and trigger sensor.
	static T Chicken<T>(string pool) where T : BasicChicken
	{
		// The prefab is registered while inactive, so the pool hands out copies of a wired object.
		// Tests send contacts to its "sensor" child, and Bite needs its "biteTarget" child.
		GameObject g = Sleeping(pool, typeof(AudioSource), typeof(Rigidbody), typeof(BoxCollider), typeof(T));
		g.tag = "chicken";
		T chicken = g.GetComponent<T>();
		GameObject sprite = Part(g, "sprite", typeof(tk2dSprite), typeof(spriteFlipper), typeof(tk2dSpriteAnimator));
		chicken.sprite = sprite.GetComponent<tk2dSprite>();
		chicken.anim = sprite.GetComponent<tk2dSpriteAnimator>();
		chicken.snailSnap = Part(g, "snailSnap").transform;
		Part(g, "biteTarget", typeof(BoxCollider)).tag = "biteTarget";
		Part(g, "sensor", typeof(BoxCollider), typeof(chickenTrigger));
		// Blanks are filled before registering, so whatever the pool takes from this prefab is
		// already wired.
		Host.FillBlanks(g);
		SmartPool.Register(pool, g);
		return chicken;
	}

	static T Snail<T>(string pool) where T : BasicSnail
	{
		// Snails get a sprite and a biteTarget but no sensor. The biteTarget lets Bite hit a shell
		// that has come loose.
		GameObject g = Sleeping(pool, typeof(AudioSource), typeof(Rigidbody), typeof(CapsuleCollider), typeof(T));
		g.tag = "snail";
		g.GetComponent<T>().sprite = Part(g, "sprite", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		Part(g, "biteTarget", typeof(BoxCollider)).tag = "biteTarget";
		Host.FillBlanks(g);
		SmartPool.Register(pool, g);
		return g.GetComponent<T>();
	}

	// The raptor bites what its bite sensor meets (S, then the physics engine's contact); onGround is where the ground would put it.
	static void Bite(GameObject target, bool onGround)
	{
		// The S press and its frame start the bite. onGround is then set just before the contact,
		// so the bite resolves with the given value.
		Host.Press(KeyCode.S);
		Host.Frame();
		control.instance.onGround = onGround;
		// Transform.Find returns null when the target has no "biteTarget" child, and then
		// .gameObject throws.
		Host.Contact("OnTriggerEnter", control.instance.biteSensor.gameObject, target.transform.Find("biteTarget").gameObject);
	}

	static GameObject Spawn(string type, float x)
	{
		// The type is the short name, such as "white", "devourer" or "mech", and every spawn is at
		// height 1.
		return baddieManagerScript.instance.SpawnChicken(type, new Vector3(x, 1, 0));
	}

	[Fact]
	public void ChickensSpawnByTheRateCurveAndExplicitMomentsAndTheSirenSoundsBeforeTheRateRises()
	{
		// Both pools are registered before the level is built, because the generator and the
		// explicit moment draw from them.
		Chicken<BasicChicken>("whiteChicken");
		Chicken<BasicChicken>("brownChicken");
		// The rate is 12 a minute, scaled by 1 up to 0.3 min (18 s) and by 3 from 0.35 min (21 s).
		// A brown chicken is also placed at (3, 1, 0) at 0.1 min (6 s).
		GameObject level = Level(Data(12, Curve(0, 1, 0.3f, 1, 0.35f, 3, 1, 3), 0, "snail", new ExplicitEnemySpawn(0.1f, "brown", new Vector3(3, 1, 0))));
		robControl rob = robControl.instance;
		Host.Wait(8);
		baddieManagerScript baddies = baddieManagerScript.instance;
		// After 8 s the generated white chicken comes first in the list and the explicit brown one
		// second.
		Assert.Equal(new[] { "whiteChicken", "brownChicken" }, baddies.currentEnemyRefs.Select(t => t.name));
		Assert.Equal(new Vector3(3, 1, 0), baddies.currentEnemyRefs[1].position);
		Assert.Equal(2, takeABreakController.instance.currentEnemies);
		Assert.DoesNotContain(rob.sirenSound, rob.audio.played);

		// At 17 s, still before the rise at 18 s, the siren sound has played.
		Host.Wait(9);
		Assert.Contains(rob.sirenSound, rob.audio.played);
		Assert.True(LoggedStart("Found wave between"));
		Host.Wait(8);
		Assert.True(rob.siren.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ALevelWhoseRateCurveEndsInAWaveSetsUpItsWaveIconAndRunsOn()
	{
		Chicken<BasicChicken>("whiteChicken");
		// Setting up the level runs on a background thread with a 20 s join. A setup that never
		// returns then fails the test instead of hanging it, and the background flag keeps that
		// thread from holding the process open.
		System.Threading.Thread load = new System.Threading.Thread(() => { Level(Data(4, Curve(0, 1, 3.5f, 1, 3.6f, 0))); Host.Wait(1); }) { IsBackground = true };
		load.Start();
		Assert.True(load.Join(20000), "the HUD's wave icons are still being set up");
		Assert.True(LoggedStart("found a wave at second 21"));
		Assert.True(uiManager.instance.waveIcon.renderer.enabled);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AWaveEndsInABreakOnlyOnceItsChickensAreEatenAndPressingAThroughTheBreakResumesTheWaves()
	{
		Chicken<BasicChicken>("whiteChicken");
		// The rate is 1 up to 0.45 min (27 s), 0 from 0.5 to 0.8 min (30–48 s), and 1 again from
		// 0.85 min (51 s).
		Level(Data(4, Curve(0, 1, 0.45f, 1, 0.5f, 0, 0.8f, 0, 0.85f, 1)));
		Host.Wait(31);
		// At 31 s the wave is over and the timer is paused, but one chicken is left, so no break
		// dialogue has started by 33 s.
		Assert.True(gameManager.instance.timerPaused);
		Assert.Equal(1, takeABreakController.instance.currentEnemies);
		Host.Wait(2);
		Assert.False(Logged("should play take a break dialogue"));

		// ToArray copies the list first, because each bite removes an entry from currentEnemyRefs
		// while the loop runs.
		foreach (Transform t in baddieManagerScript.instance.currentEnemyRefs.ToArray()) { Bite(t.gameObject, true); Host.Frames(3); }
		Host.Wait(1);
		Assert.True(Logged("should play take a break dialogue"));
		// Three A presses, 0.6 s apart, step through the break dialogue.
		for (int i = 0; i < 3; i++) { Host.Wait(0.6f); Host.Press(KeyCode.A); Host.Frame(); }
		Host.Wait(1);
		Assert.False(gameManager.instance.timerPaused);
		// 0.8 min is 48 s, where the curve's quiet stretch ends.
		Assert.True(gameManager.secondsSinceStart / 60 > 0.8f);
		Assert.Equal(10, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "bait"));   // 5 at the start, 5 from the break's DropMeat
		Assert.Equal("", Errors());
	}

	// A wave that ends at 15 seconds with one white chicken left from 6 seconds.
	static void EarlyWave()
	{
		Chicken<BasicChicken>("whiteChicken");
		// The explicit white chicken at 6 s is the only one, since the generator rate is 0.001.
		// The wave ends at 0.25 min (15 s), and the check comes 2 s after that.
		Level(Data(0.001f, Curve(0, 1, 0.2f, 1, 0.25f, 0, 0.9f, 0, 0.95f, 1), 0, "snail", new ExplicitEnemySpawn(0.1f, "white", new Vector3(1, 1, 0))));
		Host.Wait(17);
		Assert.True(gameManager.instance.timerPaused);
		Assert.Equal(1, takeABreakController.instance.currentEnemies);
	}

	/// <summary>
	/// Counts exact matches of the break line, so a second break shows up as 2.
	/// </summary>
	static int Breaks() { return Host.log.Count(l => l == "should play take a break dialogue"); }

	[Fact]
	public void AWaveWhoseLastChickenStaysEndsInABreakOnlyOnceTheFailsafeTimeHasPassed()
	{
		EarlyWave();
		Host.Wait(2);
		// At 19 s there is still no break, because the last chicken is alive.
		Assert.Equal(0, Breaks());
		Host.Wait(25);
		// At 44 s the failsafe has run out and exactly one break has happened.
		Assert.Equal(1, Breaks());
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ABreakTakenOnceTheWavesChickenIsEatenIsNotTakenAgainWhenTheFailsafeTimePasses()
	{
		EarlyWave();
		// Eating the only chicken lets the break start within a second, without the failsafe.
		Bite(baddieManagerScript.instance.currentEnemyRefs[0].gameObject, true);
		Host.Wait(1);
		Assert.Equal(1, Breaks());
		for (int i = 0; i < 3; i++) { Host.Wait(0.6f); Host.Press(KeyCode.A); Host.Frame(); }
		// The 26 s wait carries play past the point where the failsafe fired in the test above,
		// and there is still only one break.
		Host.Wait(26);
		Assert.False(gameManager.instance.timerPaused);
		Assert.Equal(1, Breaks());
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AChickenBittenOnTheGroundAndADevourerBittenToAPoofDespawnAndCountDownTheEnemies()
	{
		Chicken<BasicChicken>("whiteChicken");
		// The devourer prefab is built by hand with an animated sprite and a shock child. It gets
		// the "chicken" tag, and a biteTarget so Bite can reach it.
		GameObject prefab = Sleeping("devourerChicken", typeof(Rigidbody), typeof(BoxCollider), typeof(devourerController));
		prefab.tag = "chicken";
		prefab.GetComponent<devourerController>().anim = Part(prefab, "sprite", typeof(tk2dAnimatedSprite), typeof(spriteFlipper)).GetComponent<tk2dAnimatedSprite>();
		Part(prefab, "shock", typeof(tk2dAnimatedSprite));
		prefab.GetComponent<devourerController>().shock = prefab.transform.Find("shock").gameObject;
		Part(prefab, "biteTarget", typeof(BoxCollider)).tag = "biteTarget";
		SmartPool.Register("devourerChicken", prefab);
		QuietLevel();
		GameObject white = Spawn("white", 1), devourer = Spawn("devourer", 2);
		takeABreakController breaks = takeABreakController.instance;
		// Both spawns raise the count, which drops back to 0 only once both are gone.
		Assert.Equal(2, breaks.currentEnemies);

		Bite(white, true);
		Host.Frames(3);
		Assert.False(white.activeSelf);
		Assert.Equal(1, breaks.currentEnemies);
		Assert.DoesNotContain(white.transform, baddieManagerScript.instance.currentEnemyRefs);

		// The devourer takes repeated bites, each followed by three frames, before it poofs and
		// leaves the enemy count.
		for (int i = 0; i < 6; i++) { Bite(devourer, true); Host.Frames(3); }
		Assert.False(devourer.activeSelf);
		Assert.Equal(0, breaks.currentEnemies);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AGrownDevourerPecksRobAndAfterItsPoofComesBackFromThePoolSmallAndSlow()
	{
		Chicken<BasicChicken>("whiteChicken");
		GameObject prefab = Sleeping("devourerChicken", typeof(Rigidbody), typeof(BoxCollider), typeof(devourerController));
		devourerController dev = prefab.GetComponent<devourerController>();
		dev.anim = Part(prefab, "sprite", typeof(tk2dAnimatedSprite), typeof(spriteFlipper)).GetComponent<tk2dAnimatedSprite>();
		dev.shock = Part(prefab, "shock", typeof(tk2dAnimatedSprite));
		dev.agression = 1;   // it pecks whatever it meets
		SmartPool.Register("devourerChicken", prefab);
		QuietLevel();
		GameObject devourer = Spawn("devourer", 2);
		dev = devourer.GetComponent<devourerController>();
		// Each white chicken is spawned at the devourer's x, and its collider is passed straight
		// to the devourer's TriggerEnter. After two chickens it has grown to speedBig.
		for (int i = 0; i < 2; i++) { devourer.SendMessage("TriggerEnter", Spawn("white", 2).collider); Host.Frames(2); }   // as its trigger meets a chicken
		Assert.Equal(dev.speedBig, dev.speed);
		GameObject rob = robControl.instance.gameObject;
		// Rob gets the "rob" tag just before the contact, and the peck is checked only by the
		// empty error log.
		rob.tag = "rob";
		devourer.SendMessage("TriggerEnter", rob.collider);
		Assert.Equal("", Errors());

		devourer.SendMessage("Explode");
		Host.Frames(3);
		Assert.False(devourer.activeSelf);
		// The pool hands back the same instance, now reset to speedSmall.
		Assert.Same(devourer, Spawn("devourer", 2));
		Assert.Equal(dev.speedSmall, dev.speed);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ATurnedChickenFlipsItsSpriteAndItsSnailAndWalksTheOtherWay()
	{
		Snail<BasicSnail>("snail");
		Chicken<BasicChicken>("whiteChicken");
		// With snailRate 1 the spawned chicken comes with a snail child, which
		// GetComponentInChildren finds.
		QuietLevel(1);
		GameObject chicken = Spawn("white", 1);
		tk2dSprite sprite = chicken.GetComponent<BasicChicken>().sprite, shell = chicken.GetComponentInChildren<BasicSnail>().sprite;
		// The walk trigger stands outside the level, and the chicken meets it only through the
		// contacts sent from its sensor.
		GameObject turn = Make("walkTrigger", typeof(BoxCollider));
		turn.tag = "walkTrigger";
		Host.Frame();
		// A fresh chicken walks left at -0.6. Each turn flips the sign and flips the sprite and
		// the shell together.
		Assert.Equal(-0.6f, chicken.rigidbody.velocity.x);

		Host.Contact("OnTriggerEnter", chicken.transform.Find("sensor").gameObject, turn);
		Host.Frame();
		Assert.True(sprite.FlipX);
		Assert.True(shell.FlipX);
		Assert.Equal(0.6f, chicken.rigidbody.velocity.x);
		Host.Contact("OnTriggerEnter", chicken.transform.Find("sensor").gameObject, turn);
		Host.Frame();
		Assert.False(sprite.FlipX);
		Assert.False(shell.FlipX);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ABaitRobotOrChickenStompedAgainWhileUpsideDownStaysFlippedUntilItRightsItself()
	{
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel();
		// The bait robot's pool holder has to be under "SmartPools" before the robot wakes.
		Make("baitRobotPoolGO", GameObject.Find("SmartPools"), typeof(SmartPool));
		GameObject robot = Sleeping("baitRobot", typeof(Rigidbody), typeof(BoxCollider), typeof(tk2dAnimatedSprite), typeof(spriteFlipper), typeof(baitRobotScript));
		Host.FillBlanks(robot);
		robot.SetActive(true);
		GameObject chicken = Spawn("white", 1), stomp = Make("stomp", typeof(BoxCollider));
		stomp.tag = "stomp";
		Host.Frame();
		tk2dSprite sprite = chicken.GetComponent<BasicChicken>().sprite;
		for (int i = 0; i < 2; i++)
		{
			// Nothing puts the robot on the ground, so onGround is set again before each of the
			// two stomps.
			robot.GetComponent<baitRobotScript>().onGround = true;   // where the ground puts it
			robot.SendMessage("TriggerEnter", stomp.collider);
			Host.Contact("OnTriggerEnter", chicken.transform.Find("sensor").gameObject, stomp);
			Host.Frame();
		}
		Assert.True(robot.GetComponent<tk2dAnimatedSprite>().FlipY);
		Assert.True(sprite.FlipY);
		// Upside down, the sprite is moved by flipYOffset, and that offset returns to 0 once the
		// chicken rights itself 3.2 s later.
		Assert.Equal(chicken.GetComponent<BasicChicken>().flipYOffset, sprite.transform.localPosition.y);
		Host.Wait(3.2f);
		Assert.False(robot.GetComponent<tk2dAnimatedSprite>().FlipY);
		Assert.False(sprite.FlipY);
		Assert.Equal(0, sprite.transform.localPosition.y);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ARiddenChickensFirstBitePopsTheSnailAndItsShellBittenInTheAirExplodesAnotherChicken()
	{
		Snail<BasicSnail>("snail");
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel(1);
		GameObject ridden = Spawn("white", 1), other = Spawn("white", 2);
		BasicSnail shell = ridden.GetComponentInChildren<BasicSnail>();
		Bite(ridden, true);
		Host.Wait(0.2f);
		Assert.True(ridden.activeSelf);
		// The first bite takes the snail off: it has no parent and is dead, while the chicken
		// itself stays active.
		Assert.Null(shell.transform.parent);
		Assert.True(shell.dead);

		// Biting the loose shell in the air (onGround false) fires it, and its contact with the
		// second chicken removes that chicken.
		Bite(shell.gameObject, false);
		Host.Contact("OnTriggerEnter", shell.gameObject, other);
		Host.Frame();
		Assert.True(Logged("Snail hit a chicken in bullet mode!"));
		Assert.False(other.activeSelf);
		// One enemy is left, the ridden chicken, which is still alive.
		Assert.Equal(1, takeABreakController.instance.currentEnemies);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AnExplodedRiddenChickenLetsGoOfItsShellWhichPops()
	{
		Snail<BasicSnail>("snail");
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel(1);
		GameObject ridden = Spawn("white", 1);
		BasicSnail shell = ridden.GetComponentInChildren<BasicSnail>();
		ridden.SendMessage("Explode");
		Host.Wait(0.2f);
		Assert.False(ridden.activeSelf);
		Assert.Null(shell.transform.parent);
		Assert.True(shell.dead);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ARiddenChickenThatFallsOutOfTheLevelLetsGoOfItsShellAndComesBackWithoutIt()
	{
		Snail<BasicSnail>("snail");
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel(1);
		GameObject ridden = Spawn("white", 1);
		BasicSnail shell = ridden.GetComponentInChildren<BasicSnail>();
		// y = -1 drops the chicken below the level, and the chicken lets go of its shell.
		ridden.transform.position = new Vector3(1, -1, 0);
		Host.Wait(0.2f);
		Assert.False(ridden.activeSelf);
		Assert.Null(shell.transform.parent);
		Assert.True(shell.dead);
		// The respawned chicken has exactly one snail. The loose shell was not carried back, and a
		// new snail mounted at snailRate 1.
		Assert.Single(Spawn("white", 1).GetComponentsInChildren<BasicSnail>());
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AChickenHatchedFromACrackedEggCountsAsAnEnemy()
	{
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel();
		GameObject egg = Make("egg", typeof(Rigidbody), typeof(eggControl));
		egg.GetComponent<eggControl>().spawnName = "whiteChicken";
		Host.FillBlanks(egg);
		// Crack is called directly, and the hatched white chicken raises the enemy count to 1.
		egg.GetComponent<eggControl>().Crack();   // as the egg's clip calls it
		Assert.Equal(1, takeABreakController.instance.currentEnemies);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AnOrangeSnailPoppedOffRemountsAChickenAndWhenRobIsDoneItsOwnKillDespawnsIt()
	{
		Snail<OrangeSnail>("orangeSnail");
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel(1, "orangeSnail");
		GameObject chicken = Spawn("white", 1);
		OrangeSnail snail = chicken.GetComponentInChildren<OrangeSnail>();
		Bite(chicken, true);
		Host.Frame();
		// The first bite starts the orange snail's pop-off and takes it off its chicken.
		Assert.True(snail.poppingOff);
		Assert.Null(snail.transform.parent);

		// Touching the chicken again puts the snail back on, with the chicken as its parent.
		Host.Contact("OnTriggerEnter", snail.gameObject, chicken);
		Assert.True(chicken.GetComponent<BasicChicken>().hasSnail);
		Assert.Equal(chicken.transform, snail.transform.parent);
		Bite(chicken, true);
		snail.SendMessage("RobIsDone");   // as Rob's broadcast reaches the stage's pools
		// After the second bite and RobIsDone, the snail is despawned by its own kill within 4.2
		// s.
		Host.Wait(4.2f);
		Assert.False(snail.gameObject.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AVenomChickenSpewsOnItsTimerAndItsVenomTurnsAWhiteChickenGreen()
	{
		VenomChicken prefab = Chicken<VenomChicken>("venomChicken");
		// The prefab's settings carry over to each spawned copy. The venom cloud child starts
		// hidden and is tagged "venom", so a chicken's sensor knows it.
		prefab.spewPerMinute = 2;
		prefab.venomTrigger = Part(prefab.gameObject, "venom", typeof(BoxCollider));
		prefab.venomTrigger.tag = "venom";
		prefab.venomTrigger.SetActive(false);
		Chicken<BasicChicken>("whiteChicken");
		// Venom turns a white chicken into a green one, so the green pool has to exist.
		Chicken<BasicChicken>("greenChicken");
		QuietLevel();
		GameObject venom = Spawn("venom", 1), white = Spawn("white", 1.2f);
		Host.Wait(2.05f);
		Assert.True(Logged("Spewing!"));
		GameObject cloud = venom.transform.Find("venom").gameObject;
		Assert.True(cloud.activeSelf);

		Host.Contact("OnTriggerEnter", white.transform.Find("sensor").gameObject, cloud);
		Assert.False(white.activeSelf);
		// The white chicken is despawned, and a green one is appended at the end of
		// currentEnemyRefs.
		Assert.Equal("greenChicken", baddieManagerScript.instance.currentEnemyRefs.Last().name);
		Host.Wait(0.15f);
		Assert.False(cloud.activeSelf);
		// About 0.15 s after the check above, the cloud is hidden again and the venom chicken is
		// back in its "walk" state.
		Assert.Equal("walk", venom.GetComponent<VenomChicken>().state);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AStunnedGreenChickenThatFallsOutOfTheLevelComesBackFromThePoolWithoutItsSpeedTrail()
	{
		// The green chicken prefab is built by hand with its speed trail child hidden, and it has
		// no sensor.
		GameObject prefab = Sleeping("greenChicken", typeof(AudioSource), typeof(Rigidbody), typeof(BoxCollider), typeof(greenChicken));
		greenChicken green = prefab.GetComponent<greenChicken>();
		GameObject sprite = Part(prefab, "sprite", typeof(tk2dSprite), typeof(spriteFlipper), typeof(tk2dSpriteAnimator));
		green.sprite = sprite.GetComponent<tk2dSprite>();
		green.anim = sprite.GetComponent<tk2dSpriteAnimator>();
		green.speedParticles = Part(prefab, "speedParticles", typeof(ParticleSystem));
		green.speedParticles.SetActive(false);
		Part(prefab, "biteTarget", typeof(BoxCollider)).tag = "biteTarget";
		Host.FillBlanks(prefab);
		SmartPool.Register("greenChicken", prefab);
		QuietLevel();
		GameObject chicken = Spawn("green", 1);
		// A bite in the air (onGround false) stuns the green chicken and shows its speed trail.
		Bite(chicken, false);
		Host.Frame();
		Assert.Equal("stunned", chicken.GetComponent<greenChicken>().state);
		Assert.True(chicken.transform.Find("speedParticles").gameObject.activeSelf);

		chicken.transform.position = new Vector3(1, -1, 0);
		Host.Frame();
		Assert.False(chicken.activeSelf);
		// The pool returns the same instance, and the speed trail is hidden again.
		Assert.Same(chicken, Spawn("green", 1));
		Assert.False(chicken.transform.Find("speedParticles").gameObject.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AnEatenMechChickenIsThrownUpsideDownWithSAndExplodesOnAChickenWithoutCountingAsAnEnemy()
	{
		// The "mech" color is set on the prefab, so each spawned copy has it.
		Chicken<MechChicken>("mechChicken").color = "mech";
		Chicken<BasicChicken>("whiteChicken");
		QuietLevel();
		GameObject mech = Spawn("mech", 1), white = Spawn("white", 3);
		// Only the white chicken counts, because the mech chicken adds nothing to currentEnemies.
		Assert.Equal(1, takeABreakController.instance.currentEnemies);
		Bite(mech, true);
		Host.Wait(0.2f);
		Assert.False(mech.activeSelf);
		Assert.True(control.instance.carryingMechChicken);

		// While a mech chicken is carried, S throws it: it comes back active and upside down.
		Host.Press(KeyCode.S);
		Host.Frame();
		Assert.True(mech.activeSelf);
		Assert.True(mech.GetComponent<MechChicken>().sprite.FlipY);
		Host.Contact("OnTriggerEnter", mech, white);
		Assert.False(mech.activeSelf);
		Assert.True(white.activeSelf);
		// Find returns only active objects, so this finds the big explosion drawn from its pool.
		Assert.True(GameObject.Find("bigExplosion").activeSelf);
		Assert.Equal(1, takeABreakController.instance.currentEnemies);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void AMechChickenEatenInsideTheTimeLordsPenLeavesItsCountAndCountsOnceWhenItComesBackIn()
	{
		Chicken<MechChicken>("mechChicken").color = "mech";
		QuietLevel();
		GameObject pen = Make("timeLordPen", typeof(BoxCollider));
		pen.tag = "timeLordDropOff";
		// mechChickens is static, so it is zeroed here and not by the GameTest constructor.
		gameManager.mechChickens = 0;
		GameObject mech = Spawn("mech", 1);
		Host.Contact("OnTriggerEnter", mech, pen);
		// Entering the pen counts the mech chicken once, and eating it takes the count back to 0.
		Assert.Equal(1, gameManager.mechChickens);
		Bite(mech, true);
		Host.Wait(0.2f);
		Assert.False(mech.activeSelf);
		Assert.Equal(0, gameManager.mechChickens);

		Assert.Same(mech, Spawn("mech", 1));   // as the raptor drops it in the pen
		Host.Contact("OnTriggerEnter", mech, pen);
		// Coming back in counts once more, giving 1 and not 2.
		Assert.Equal(1, gameManager.mechChickens);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void EnemyAndSnailRollsNeverPickAZeroWeightAndAlwaysPickASoleWeight()
	{
		// GameTest seeds Random with 1, so these rolls repeat from run to run.
		EnemyProbability venomOnly = new EnemyProbability { venom = 1 }, whiteOrBrown = new EnemyProbability { white = 0.5f, brown = 1 };
		SnailProbability orangeOnly = new SnailProbability { orangeSnail = 1 };
		string[] rolls = Enumerable.Range(0, 200).Select(i => whiteOrBrown.RollEnemyType()).ToArray();
		for (int i = 0; i < 200; i++)
		{
			Assert.Equal("venom", venomOnly.RollEnemyType());
			Assert.Equal("orangeSnail", orangeOnly.RollSnailType());
		}
		// Out of 200 rolls with white 0.5 and brown 1, both types come up.
		Assert.Equal(new[] { "brown", "white" }, rolls.Distinct().OrderBy(r => r));
		Assert.Equal("", Errors());
	}
}
