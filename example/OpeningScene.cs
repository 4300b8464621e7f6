// The Unity player's part for the opening scene: creates the scene's objects with the game's own classes and
// sets the references between them that the scene would; the other object fields get blank placeholders.
using UnityEngine;

/// <summary>
/// Builds the scene's tree by hand: small helpers make each child under its parent and return it,
/// so Build and BuildTitle can store the result in the game components' fields before anything
/// wakes.
/// </summary>
public static class OpeningScene
{
	/// <summary>Builds the opening scene (inactive while it is wired), then wakes it as the player loads it.</summary>
	public static GameObject Build()
	{
		GameObject scene = new GameObject("scene");
		// With the root inactive, AddComponent on any child calls neither Awake nor OnEnable, so
		// every field set below is in place when SetActive(true) at the end wakes the tree.
		scene.SetActive(false);

		GameObject camera = Child(scene, "Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController2D>();
		camera.AddComponent<cameraShake>();
		camera.AddComponent<cameraMoves>();
		Child(scene, "globalLight").AddComponent<globalLight>();

		saveDataManager save = Child(scene, "saveDataManager").AddComponent<saveDataManager>();
		Child(scene, "musicManager").AddComponent<musicManager>();
		Child(scene, "uiSoundManager").AddComponent<uiSoundManager>();
		Child(scene, "dialogueManager").AddComponent<dialogueManager>();
		gameManager game = Child(scene, "gameManager").AddComponent<gameManager>();
		game.titlescreen = Child(scene, "titlescreen");
		// These four screens are made inactive, so their components wake only when something later
		// activates them.
		game.levelSelect = Inactive(scene, "levelSelect");
		game.upgradeScreen = Inactive(scene, "upgradeScreen");
		game.timeLordShop = Inactive(scene, "timeLordShop");
		game.unlockScreen = Inactive(scene, "unlockScreen");
		game.upgradeScreen.AddComponent<upgradeScreenManager>();
		game.timeLordShop.AddComponent<timeLordShopManager>();
		game.unlockScreen.AddComponent<unlockScreenManager>();
		// gameManager's Update runs before the options screen's, so that Tab or Esc there closes it for good.
		optionsScreenController options = Child(scene, "optionsScreen").AddComponent<optionsScreenController>();
		// Set before the scene wakes, so the controller's first callbacks already see it hidden.
		options.visible = false;
		Child(scene, "killSwitch").AddComponent<killSwitch>();

		levelSelectManager levels = game.levelSelect.AddComponent<levelSelectManager>();
		// Seven buttons, level0 through level6, each a tk2dSprite with a child named label that
		// holds a TextMesh.
		levels.levelButtons = new GameObject[7];
		for (int i = 0; i < levels.levelButtons.Length; i++)
		{
			levels.levelButtons[i] = Child(game.levelSelect, "level" + i);
			levels.levelButtons[i].AddComponent<tk2dSprite>();
			Child(levels.levelButtons[i], "label").AddComponent<TextMesh>();
		}
		levels.highlight = Child(game.levelSelect, "highlight");
		levels.lightPlane = Child(game.levelSelect, "lightPlane");
		levels.lightPlane.AddComponent<Renderer>().enabled = false;
		// glitch is the first clip given, so Play() with no name plays it; one frame after it is
		// played, the levelSelect object, which holds levelSelectManager, is sent LightFlare and
		// then CloseWindow.
		game.levelSelect.AddComponent<Animation>().SetClipEvents("glitch", "LightFlare", "CloseWindow");

		BuildTitle(game.titlescreen);
		// FillBlanks must run before activation: every object field still null on any component
		// under the root gets a placeholder before Awake or Start can read it.
		Host.FillBlanks(scene);
		scene.SetActive(true);
		return scene;
	}

	static void BuildTitle(GameObject titlescreen)
	{
		titlescreen.AddComponent<AudioSource>();
		titlescreenController title = titlescreen.AddComponent<titlescreenController>();
		title.black = Child(titlescreen, "black").AddComponent<tk2dSprite>();
		title.chicker = Child(titlescreen, "chicker");
		title.chicker.AddComponent<tk2dAnimatedSprite>();
		title.chicker.AddComponent<menuChickenFly>();
		title.stars = new GameObject[6];
		// Six stars, star0 to star5, start inactive and stay so when the scene wakes.
		for (int i = 0; i < title.stars.Length; i++) title.stars[i] = Inactive(titlescreen, "star" + i);

		GameObject logo = Child(titlescreen, "logo");
		logo.AddComponent<logoGlitch>().exampleSpriteGO = Child(logo, "exampleSprite");
		// The chained assignment above leaves no local for the logoGlitch, so it is fetched again
		// to give its example sprite a tk2dSprite.
		logo.GetComponent<logoGlitch>().exampleSpriteGO.AddComponent<tk2dSprite>();
		Child(titlescreen, "dinoLogo").AddComponent<dinoLogoJS>();
		logo.AddComponent<logoSounds>();

		GameObject rob = Child(titlescreen, "rob");
		title.rob = rob;
		title.robAnim = rob.AddComponent<tk2dSpriteAnimator>();

		GameObject francis = Child(titlescreen, "Francis");
		title.francis = francis;
		francis.AddComponent<tk2dAnimatedSprite>();
		francis.AddComponent<spriteFlipper>();
		francis.AddComponent<BoxCollider>();
		francis.AddComponent<raptorSounds>();
		titleControl control = francis.AddComponent<titleControl>();
		// Each sensor is a disabled trigger; only the bite sensor also gets the biteSensor
		// component.
		control.biteSensor = Sensor(francis, "biteSensor");
		control.biteSensor.gameObject.AddComponent<biteSensor>();
		control.jumpAttackSensor = Sensor(francis, "jumpAttackSensor");
		control.laserEyesSensor = Sensor(francis, "laserEyesSensor");
		control.camTarget = Child(francis, "cameraTarget").transform;
		control.eatenChicken = Sprite(francis, "eatenChicken");
		control.raptorEgg = Sprite(francis, "raptorEgg");
		control.slash = Child(francis, "slash");
		control.slash.AddComponent<tk2dSpriteAnimator>();
		control.slash.AddComponent<tk2dSprite>();
		control.slash.AddComponent<spriteFlipper>();

		Meat(titlescreen, "playMeat", "PlayGame");
		Meat(titlescreen, "levelSelectMeat", "LevelSelect");
		Meat(titlescreen, "optionsMeat", "OptionsScreen");
	}

	// A menu meat: the meat itself, and the bite target that the raptor's bite sensor meets.
	static void Meat(GameObject parent, string name, string message)
	{
		// For playMeat: a playMeatSprite object holding menuMeat with that message, and under it
		// playMeat, a trigger box tagged biteTarget.
		GameObject meat = Child(parent, name + "Sprite");
		meat.AddComponent<menuMeat>().message = message;
		GameObject target = Child(meat, name);
		target.tag = "biteTarget";
		target.AddComponent<BoxCollider>().isTrigger = true;
	}

	static Collider Sensor(GameObject parent, string name)
	{
		BoxCollider sensor = Child(parent, name).AddComponent<BoxCollider>();
		sensor.isTrigger = true;
		// While disabled, the sensor meets nothing: the host's Contact skips any pair with a
		// disabled collider.
		sensor.enabled = false;
		return sensor;
	}

	static GameObject Sprite(GameObject parent, string name)
	{
		GameObject sprite = Child(parent, name);
		sprite.AddComponent<tk2dAnimatedSprite>();
		sprite.AddComponent<spriteFlipper>();
		return sprite;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// The new object starts at the world origin, and setting parent keeps that world position.
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject Inactive(GameObject parent, string name)
	{
		GameObject child = Child(parent, name);
		// Being inactive itself, the child stays inactive when its parent or the root is later
		// activated.
		child.SetActive(false);
		return child;
	}
}
