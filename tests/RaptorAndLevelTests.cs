using System;
using UnityEngine;
using Xunit;

public class RaptorAndLevelTests : GameTest
{
	// The scene's managers (as the opening scene holds them) and gameManager.
	static gameManager Managers()
	{
		GameObject root = Sleeping("managers");
		foreach (Type t in new[] { typeof(saveDataManager), typeof(musicManager), typeof(uiSoundManager) })
			Child(root, t.Name).AddComponent(t);
		Child(root, "dialogue").AddComponent<dialogueManager>().robAlert = Child(root, "robAlert", typeof(tk2dSpriteAnimator));
		gameManager game = Child(root, "gameManager").AddComponent<gameManager>();
		game.titlescreen = Child(root, "titlescreen");
		game.timeLordShop = Child(root, "timeLordShop");
		game.timeLordShop.SetActive(false);
		Host.FillBlanks(root);
		root.SetActive(true);
		return game;
	}

	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}

	static SpriteNumber Number(GameObject parent, string name)
	{
		SpriteNumber n = Child(parent, name).AddComponent<SpriteNumber>();
		n.hundreds = Child(n.gameObject, "hundreds", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		n.tens = Child(n.gameObject, "tens", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		n.ones = Child(n.gameObject, "ones", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		return n;
	}

	// A level scene as the host loads it: stage with its level data, the HUD, the baddie manager and Francis.
	static stage Stage(int duration)
	{
		GameObject root = Sleeping("stage", typeof(stage));
		stage s = root.GetComponent<stage>();
		s.levelData.duration = duration;
		s.levelData.rateCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(10, 1));
		s.levelData.typeCurve = new AnimationCurve();
		s.levelData.chickenGenRate = 0.001f;
		foreach (string n in new[] { "tm_ground", "tm_level", "tm_walls" }) Child(root, n);
		Child(root, "baddieManager", typeof(baddieManagerScript)).GetComponent<baddieManagerScript>().baitAmt = 0;

		uiManager ui = Child(root, "ui").AddComponent<uiManager>();
		ui.timer = Child(ui.gameObject, "timer", typeof(TextMesh));
		ui.eggNum = Number(ui.gameObject, "eggNum");
		ui.availableUnits = new[] { new UnitSelectObject { type = UnitType.barrier } };

		GameObject raptor = Child(root, "raptor", typeof(Renderer), typeof(tk2dSprite), typeof(spriteFlipper), typeof(tk2dSpriteAnimator),
			typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(raptorSounds), typeof(control));
		control c = raptor.GetComponent<control>();
		c.biteSensor = Child(raptor, "biteSensor", typeof(BoxCollider), typeof(biteSensor)).GetComponent<BoxCollider>();
		GameObject[] parts = new GameObject[10];
		string[] names = { "eatenChicken", "raptorEgg", "slash", "raptorScan", "skates", "tail", "jPack", "legs", "head", "carryMouth" };
		for (int i = 0; i < parts.Length; i++)
			parts[i] = Child(raptor, names[i], typeof(Renderer), typeof(tk2dAnimatedSprite), typeof(tk2dSpriteAnimator), typeof(spriteFlipper));
		c.eatenChicken = parts[0]; c.raptorEgg = parts[1]; c.slash = parts[2]; c.raptorScan = parts[3]; c.skates = parts[4];
		c.tail = parts[5]; c.jPack = parts[6]; c.legs = parts[7]; c.head = parts[8]; c.carryMouth = parts[9];

		comboUI combo = Child(raptor, "combo").AddComponent<comboUI>();
		c.combo = combo.gameObject;
		combo.number = Number(combo.gameObject, "number");
		Host.FillBlanks(root);
		root.SetActive(true);
		return s;
	}

	static GameObject Raptor() { return control.instance.gameObject; }

	[Fact]
	public void WinningAdvancesTheSaveAndLoadsTheNextStageWhoseTimerTheHudShows()
	{
		gameManager game = Managers();
		game.StartCoroutine(game.CutsceneDone());
		Stage(1);   // the host loads the stage asked for
		Host.Frame();
		game.StartCoroutine(game.StartGame());   // as the level's start dialogue does
		Host.Wait(1.1f);
		Assert.Equal(0, gameManager.timer);
		control.numOfEggs = 2;
		game.StartCoroutine(game.WinGame());
		Host.Frame();
		Assert.Equal(new[] { "stage0", "stage1" }, Host.levelsAsked);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Equal(2, PlayerPrefs.GetInt("extraEggs"));

		stage next = Stage(90);
		Host.Frame();
		Assert.Same(next.gameObject, game.gameParent);
		Assert.True(Logged("loading level 1"));
		game.StartCoroutine(game.StartGame());
		Assert.Equal(90, gameManager.timer);
		Host.Wait(2.05f);
		Assert.Equal("88", uiManager.instance.timer.GetComponent<TextMesh>().text);
		System.IO.File.WriteAllText("/tmp/b-errs.txt", string.Join("\n", Host.log)); Assert.Equal("", Errors());
	}
}
