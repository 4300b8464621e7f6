/*
 * Runs the game's top-level flow from the title menu through each stage. Update reacts to
 * gameState, MenuDone leaves the menu, and CutsceneDone loads the stage picked by
 * saveDataManager.level. Winning and losing both broadcast GameOver to the current stage root,
 * destroy it and run CutsceneDone again, so the next stage depends on what level the save holds by
 * then. Pause, timer and egg state sit in static fields shared with other scripts, and Awake
 * publishes the instance. StartGame runs the per-second countdown kept in timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class gameManager : MonoBehaviour
{
	/// <summary>
	/// When set, saved level 3 also loads the demoFinished scene additively.
	/// </summary>
	public bool demoBuild;

	/// <summary>
	/// Shared pause flag. It freezes secondsSinceStart and the countdown, and it stops the pause
	/// keys from acting again.
	/// </summary>
	[NonSerialized]
	public static bool gamePaused;

	/// <summary>
	/// Seconds left on the level clock. StartGame counts it down and clamps it at 0, and StopTimer
	/// parks it at 999.
	/// </summary>
	[NonSerialized]
	public static int timer = 240;

	/// <summary>
	/// Set in Awake to whichever gameManager woke last.
	/// </summary>
	[NonSerialized]
	public static gameManager instance;

	/// <summary>
	/// Game seconds for the current level, advanced by Update only in the game state while neither
	/// pause flag is set.
	/// </summary>
	[NonSerialized]
	public static float secondsSinceStart;

	/// <summary>
	/// Lets the R key skip the title menu.
	/// </summary>
	public bool quickStart;

	/// <summary>
	/// Separate from saveDataManager.level, which chooses the stage. This one only feeds SetTimer,
	/// the event names and the level 2 check in WinGame.
	/// </summary>
	[NonSerialized]
	public static int level;

	/// <summary>
	/// Eggs banked from won levels; each win adds control.numOfEggs before zeroing it.
	/// </summary>
	[NonSerialized]
	public static int extraEggs;

	[NonSerialized]
	public static int mechChickens;

	[NonSerialized]
	public static int startWithEggs;

	[NonSerialized]
	public static int landmines;

	[NonSerialized]
	public static bool miniMapOn = true;

	public bool ShowGUI;

	[NonSerialized]
	public static bool mute;

	/// <summary>
	/// Selects Update's branch. MenuDone sets cutscene, and CutsceneDone or StartGame set game.
	/// </summary>
	[NonSerialized]
	public static GameState gameState = GameState.mainMenu;

	public UpgradedUnitRecipe[] unitRecipes;

	/// <summary>
	/// Starts true, so the clock does not move until StartGame clears it.
	/// </summary>
	public bool timerPaused = true;

	public bool showDebugOverlay = true;

	public GameObject upgradeScreen;

	public GameObject timeLordShop;

	public GameObject unlockScreen;

	public GameObject titlescreen;

	public GameObject levelSelect;

	public GameObject[] stages;

	public GameObject gameParent;

	/// <summary>
	/// Instance copies of the two statics, refreshed at the end of every Update. Unity shows only
	/// serialized instance fields in the Inspector, so these copies expose the static values there.
	/// </summary>
	public float otherSecondsSinceStart;

	public bool otherGamePaused;

	/// <summary>
	/// Screen rectangles for the OnGUI buttons.
	/// </summary>
	public Rect deleteSaveRect;

	public Rect unlockAllRect;

	public Rect lvl0Rect;

	public Rect lvl1Rect;

	public Rect lvl2Rect;

	public Rect lvl3Rect;

	public Rect lvl4Rect;

	public Rect lvl5Rect;

	public Rect lvl6Rect;

	/// <summary>
	/// Set by StopTimer and cleared by StartGame; while it is set the countdown holds.
	/// </summary>
	private bool stopTimer;

	public virtual void Awake()
	{
		// Awake runs before any Start, so other scripts' Start methods can already use instance.
		instance = this;
	}

	public virtual void Start()
	{
		Lumos.Event("Loaded the Game");
		// Keeps the manager alive across scene loads. Stages are added additively and removed by
		// destroying gameParent.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		secondsSinceStart = 0;
		// With the title screen hidden in the scene, play begins at once using the gameParent
		// assigned in the Inspector.
		if (titlescreen.activeSelf)
		{
			gameState = GameState.mainMenu;
		}
		else
		{
			StartCoroutine(StartGame());
		}
	}

	/// <summary>
	/// Immediate-mode menu: a button returns true on the GUI event that clicks it. Each level
	/// button resets the save and then advances it once per level number, so Play Level 3 starts a
	/// new game, grants upg0 and advances three times.
	/// </summary>
	public virtual void OnGUI()
	{
		if (gameState == GameState.mainMenu)
		{
			// Resets and reloads the save; gameState is unchanged, so the menu stays up.
			if (GUI.Button(deleteSaveRect, "Delete Save Data"))
			{
				saveDataManager.instance.NewGame();
				saveDataManager.instance.GetData();
			}
			if (ShowGUI)
			{
				if (GUI.Button(lvl0Rect, "Play Level 0"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.GetData();
				}
				if (GUI.Button(lvl1Rect, "Play Level 1"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.GetData();
					saveDataManager.instance.AdvanceLevel();
				}
				if (GUI.Button(lvl2Rect, "Play Level 2"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.GetData();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
				}
				if (GUI.Button(lvl3Rect, "Play Level 3"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.GetData();
					saveDataManager.instance.SendMessage("NewUpgrade", "upg0");
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
				}
				if (GUI.Button(lvl4Rect, "Play Level 4"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.SendMessage("NewUpgrade", "upg0");
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
				}
				if (GUI.Button(lvl5Rect, "Play Level 5"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.SendMessage("NewUpgrade", "upg0");
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
				}
				if (GUI.Button(lvl6Rect, "Play Level 6"))
				{
					saveDataManager.instance.NewGame();
					saveDataManager.instance.SendMessage("NewUpgrade", "upg0");
					// Level 6 grants upg4 as well as upg0 before its six advances.
					saveDataManager.instance.SendMessage("NewUpgrade", "upg4");
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
					saveDataManager.instance.AdvanceLevel();
				}
			}
		}
	}

	public virtual void Update()
	{
		switch (gameState)
		{
			case GameState.mainMenu:
			{
				// R only starts play when quickStart is ticked.
				if (Input.GetKeyDown(KeyCode.R) && quickStart)
				{
					MenuDone();
				}
				break;
			}
			case GameState.unlock:
			{
				// MenuDone switches gameState to cutscene, so this branch runs for only one frame.
				MenuDone();
				break;
			}
			case GameState.game:
			{
				// These keys only pause from an unpaused state; while paused they do nothing here.
				if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape))
				{
					if (!gamePaused)
					{
						PauseGame();
					}
				}
				if (!gamePaused && !timerPaused)
				{
					secondsSinceStart += Time.deltaTime;
				}
				break;
			}
		}
		otherSecondsSinceStart = secondsSinceStart;
		otherGamePaused = gamePaused;
	}

	public virtual void LevelSelect()
	{
		levelSelect.SetActive(true);
	}

	/// <summary>
	/// Hides the menus, stops music and enters the cutscene state. Saved level 0 loads cutscene1 on
	/// top of the current scene, and every other saved level, 1 included, goes straight to
	/// CutsceneDone.
	/// </summary>
	public virtual void MenuDone()
	{
		Debug.Log("MenuDone()");
		titlescreen.SetActive(false);
		unlockScreen.SetActive(false);
		musicManager.instance.StopMusic();
		gameState = GameState.cutscene;
		int savedLevel = saveDataManager.level;
		if (savedLevel == 0)
		{
			UnityEngine.Application.LoadLevelAdditive("cutscene1");
		}
		else
		{
			if (savedLevel == 1)
			{
				StartCoroutine(CutsceneDone());
			}
			else
			{
				StartCoroutine(CutsceneDone());
			}
		}
	}

	/// <summary>
	/// Every stage branch follows the same order: destroy the old root, load stageN additively,
	/// wait a frame, find the new root by the name stage, send it LoadLevelData, start music, wait
	/// two seconds and play that level's opening dialogue. The one-frame wait is needed because an
	/// additive load completes only at the end of the frame, so Find would miss the new stage
	/// before then.
	/// </summary>
	public virtual IEnumerator CutsceneDone()
	{
		gameState = GameState.game;
		gamePaused = false;
		musicManager.instance.StopMusic();
		int savedLevel = saveDataManager.level;
		if (savedLevel == 0)
		{
			// A destroyed root compares as false under Unity's object equality, so it is not
			// destroyed twice.
			if (gameParent)
			{
				UnityEngine.Object.Destroy(gameParent);
			}
			UnityEngine.Application.LoadLevelAdditive("stage0");
			yield return null;
			// Find returns an active object with exactly this name, so each stage scene's root
			// must be called stage.
			gameParent = GameObject.Find("stage");
			gameParent.SendMessage("LoadLevelData");
			musicManager.instance.StartLevelMusic();
			yield return new WaitForSeconds(2);
			StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance.FirstGameDialogue,
				false));
		}
		else
		{
			if (savedLevel == 1)
			{
				if (gameParent)
				{
					UnityEngine.Object.Destroy(gameParent);
				}
				UnityEngine.Application.LoadLevelAdditive("stage1");
				yield return null;
				gameParent = GameObject.Find("stage");
				gameParent.SendMessage("LoadLevelData");
				musicManager.instance.StartLevelMusic();
				yield return new WaitForSeconds(2);
				StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance
					.level1StartDialogue, false));
			}
			else
			{
				if (savedLevel == 2)
				{
					if (gameParent)
					{
						UnityEngine.Object.Destroy(gameParent);
					}
					UnityEngine.Application.LoadLevelAdditive("stage2");
					yield return null;
					gameParent = GameObject.Find("stage");
					gameParent.SendMessage("LoadLevelData");
					musicManager.instance.StartLevelMusic();
					yield return new WaitForSeconds(2);
					StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance
						.level2StartDialogue, false));
				}
				else
				{
					if (savedLevel == 3)
					{
						// The demo build overlays demoFinished but still goes on to load stage3.
						if (demoBuild)
						{
							UnityEngine.Application.LoadLevelAdditive("demoFinished");
						}
						if (gameParent)
						{
							UnityEngine.Object.Destroy(gameParent);
						}
						UnityEngine.Application.LoadLevelAdditive("stage3");
						yield return null;
						gameParent = GameObject.Find("stage");
						gameParent.SendMessage("LoadLevelData");
						musicManager.instance.StartLevelMusic();
						yield return new WaitForSeconds(2);
						StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance
							.level3StartDialogue, false));
					}
					else
					{
						if (savedLevel == 4)
						{
							if (gameParent)
							{
								UnityEngine.Object.Destroy(gameParent);
							}
							Debug.Log("LoadLevelAdditive(stage 4)");
							UnityEngine.Application.LoadLevelAdditive("stage4");
							yield return null;
							gameParent = GameObject.Find("stage");
							gameParent.SendMessage("LoadLevelData");
							musicManager.instance.StartLevelMusic();
							yield return new WaitForSeconds(2);
							StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance
								.level4StartDialogue, false));
						}
						else
						{
							if (savedLevel == 5)
							{
								if (gameParent)
								{
									UnityEngine.Object.Destroy(gameParent);
								}
								UnityEngine.Application.LoadLevelAdditive("stage5");
								yield return null;
								gameParent = GameObject.Find("stage");
								gameParent.SendMessage("LoadLevelData");
								musicManager.instance.StartLevelMusic();
								yield return new WaitForSeconds(2);
								StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance
									.level5StartDialogue, false));
							}
							else
							{
								if (savedLevel == 6)
								{
									if (gameParent)
									{
										UnityEngine.Object.Destroy(gameParent);
									}
									UnityEngine.Application.LoadLevelAdditive("stage6");
									yield return null;
									gameParent = GameObject.Find("stage");
									gameParent.SendMessage("LoadLevelData");
									// Level 6 starts the boss track instead of the level music.
									musicManager.instance.StartBoss1Music();
									yield return new WaitForSeconds(2);
									StartCoroutine(dialogueManager.instance.PlayDialogueScene(dialogueManager.instance
										.level6StartDialogue, false));
								}
								else
								{
									// A saved level above 6 or below 0 ends on demoFinished, with
									// no stage loaded.
									UnityEngine.Application.LoadLevelAdditive("demoFinished");
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks the looping track, asks the stage to set the timer, broadcasts GameStarted and then
	/// counts timer down. A second is skipped while paused, stopped or timer-paused. The loop ends
	/// only when timer reaches 0, so 240 with no pauses lasts about 240 seconds.
	/// </summary>
	public virtual IEnumerator StartGame()
	{
		Debug.Log("start game");
		Lumos.Event("Play Level ", level);
		stopTimer = false;
		timerPaused = false;
		if (saveDataManager.level == 6)
		{
			musicManager.instance.LoopBoss1Music();
		}
		else
		{
			musicManager.instance.LoopLevelMusic();
		}
		// SetTimer receives this class's level, not saveDataManager.level.
		gameParent.SendMessage("SetTimer", level);
		// DontRequireReceiver lets children without a GameStarted method ignore the call without
		// an error.
		gameParent.BroadcastMessage("GameStarted", SendMessageOptions.DontRequireReceiver);
		gamePaused = false;
		gameState = GameState.game;
		secondsSinceStart = 0;
		while (timer > 0)
		{
			yield return new WaitForSeconds(1);
			if (!gamePaused && !stopTimer && !timerPaused)
			{
				timer--;
			}
			// Keeps timer at 0 or above if something lowers it during the wait.
			if (timer < 0)
			{
				timer = 0;
			}
		}
	}

	/// <summary>
	/// The win path without WinGame's level 2 end scene. It banks eggs, broadcasts GameOver while
	/// the stage still exists, advances the save, destroys the stage and, a frame later, loads the
	/// next stage through CutsceneDone.
	/// </summary>
	public virtual IEnumerator ForceWinGame()
	{
		Debug.Log("ForceWinGame() is called");
		gamePaused = true;
		Lumos.Event("Won level " + level);
		// For example, 5 collected eggs with 2 already banked leaves extraEggs at 7.
		extraEggs += control.numOfEggs;
		Debug.Log("numOfEggs = " + control.numOfEggs + "     extraEggs = " + extraEggs + "      mechChickens = " +
		          mechChickens);
		gameParent.BroadcastMessage("GameOver", SendMessageOptions.DontRequireReceiver);
		// Must run before CutsceneDone, which reads saveDataManager.level to pick the stage.
		saveDataManager.instance.SendMessage("AdvanceLevel");
		control.numOfEggs = 0;
		musicManager.instance.StopMusic();
		UnityEngine.Object.Destroy(gameParent);
		// Lets the destroyed root disappear before CutsceneDone searches for the new one by name.
		yield return null;
		StartCoroutine(CutsceneDone());
	}

	public virtual IEnumerator WinGame()
	{
		// On level 2 a win only starts the end scene and fades the lights; eggs, save and stage
		// stay as they are.
		if (level == 2)
		{
			Debug.Log("broadcasting EndSceneStart");
			gameParent.BroadcastMessage("EndSceneStart", SendMessageOptions.DontRequireReceiver);
			globalLight.instance.ForceLightsOffFade();
		}
		else
		{
			Debug.Log("WinGame() is called");
			gamePaused = true;
			Lumos.Event("Won level " + level);
			extraEggs += control.numOfEggs;
			Debug.Log("numOfEggs = " + control.numOfEggs + "     extraEggs = " + extraEggs + "      mechChickens = " +
			          mechChickens);
			gameParent.BroadcastMessage("GameOver", SendMessageOptions.DontRequireReceiver);
			saveDataManager.instance.SendMessage("AdvanceLevel");
			control.numOfEggs = 0;
			musicManager.instance.StopMusic();
			UnityEngine.Object.Destroy(gameParent);
			yield return null;
			Debug.Log("calling CutsceneDone()");
			StartCoroutine(CutsceneDone());
		}
	}

	public virtual void StopTimer()
	{
		timer = 999;
		stopTimer = true;
	}

	public virtual void TimerActive(bool state)
	{
		timerPaused = !state;
	}

	/// <summary>
	/// Tears down the stage without advancing the save, so CutsceneDone reloads the same stage, and
	/// then gives back the egg count the player held.
	/// </summary>
	public virtual void LoseGame()
	{
		Lumos.Event("Lost level " + level);
		// Read before teardown so the count survives into KeepEggs.
		int numOfEggs = control.numOfEggs;
		musicManager.instance.StopMusic();
		gameParent.BroadcastMessage("GameOver", SendMessageOptions.DontRequireReceiver);
		UnityEngine.Object.Destroy(gameParent);
		timer = 0;
		Debug.Log("LoseGame() is called");
		StartCoroutine(CutsceneDone());
		StartCoroutine(KeepEggs(numOfEggs));
	}

	/// <summary>
	/// Sends Ate to control.instance with eggs times 100; 3 eggs sends 300.
	/// </summary>
	public virtual IEnumerator KeepEggs(int eggs)
	{
		// The delay lets the new stage load before the message is sent.
		yield return new WaitForSeconds(0.1f);
		Debug.Log("telling Francis to have eggs " + eggs + "   " + control.instance);
		control.instance.SendMessage("Ate", eggs * 100);
	}

	/// <summary>
	/// Toggles the pause and opens one screen chosen by control's flags. The time lord shop follows
	/// the pause state; otherwise the Squolmes game is broadcast or the options screen is opened.
	/// Every tk2d animator under the stage root is then paused or resumed to match.
	/// </summary>
	public virtual void PauseGame()
	{
		gamePaused = !gamePaused;
		uiSoundManager.instance.SendMessage("PlayPauseSound", gamePaused);
		if (control.withTimeLord)
		{
			timeLordShop.SetActive(gamePaused);
		}
		else
		{
			if (control.withSquolmes)
			{
				gameParent.BroadcastMessage("PlaySquolmesGame", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				optionsScreenController.instance.SendMessage("OpenScreen");
			}
		}
		if (gameParent != null)
		{
			tk2dSpriteAnimator[] animators =
				gameParent.GetComponentsInChildren<tk2dSpriteAnimator>();
			int i = 0;
			int length = animators.Length;
			for (; i < length; i++)
			{
				tk2dSpriteAnimator animator = animators[i];
				if (gamePaused)
				{
					animator.Pause();
				}
				else
				{
					animator.Resume();
				}
			}
		}
	}

	/// <summary>
	/// Clears the pause and resumes the stage's animators; it opens or closes no screen.
	/// </summary>
	public virtual void UnPauseGame()
	{
		gamePaused = false;
		if (gameParent != null)
		{
			tk2dSpriteAnimator[] animators =
				gameParent
					.GetComponentsInChildren<tk2dSpriteAnimator>();
			int i = 0;
			for (int length = animators.Length; i < length; i++)
			{
				tk2dSpriteAnimator anim = animators[i];
				if (gamePaused)
				{
					anim.Pause();
				}
				else
				{
					anim.Resume();
				}
			}
		}
	}

	/// <summary>
	/// Sets the pause flag and pauses or resumes animators without opening any screen. With
	/// raptorPaused false, the animators on control.instance's object and on its direct children
	/// keep playing, while deeper descendants still pause. gameParent and control.instance must
	/// both exist.
	/// </summary>
	public virtual void SoftPause( bool paused, bool raptorPaused)
	{
		gamePaused = paused;
		tk2dSpriteAnimator[] animators = gameParent
			.GetComponentsInChildren<tk2dSpriteAnimator>();
		Transform raptorTransform = control.instance.transform;
		int i = 0;
		int length = animators.Length;
		for (; i < length; i++)
		{
			tk2dSpriteAnimator animator = animators[i];
			if (paused)
			{
				if (!raptorPaused)
				{
					if (animator.transform != raptorTransform && animator.transform.parent != raptorTransform)
					{
						animator.Pause();
					}
				}
				else
				{
					animator.Pause();
				}
			}
			else
			{
				animator.Resume();
			}
		}
	}

	/// <summary>
	/// Every value of lvl, including those outside 1 to 4, ends in MenuDone.
	/// </summary>
	public virtual void UnlockItems(int lvl)
	{
		switch (lvl)
		{
			case 1:
			{
				MenuDone();
				break;
			}
			case 2:
			{
				MenuDone();
				break;
			}
			case 3:
			{
				MenuDone();
				break;
			}
			case 4:
			{
				MenuDone();
				break;
			}
			default:
			{
				MenuDone();
				break;
			}
		}
	}
}
