/*
 * Checks that saveDataManager's progress survives a PlayerPrefs reload, and that StartGame counts
 * down once a second but stands still while gamePaused is set.
 */
using UnityEngine;
using Xunit;

public class SaveAndStartTests : GameTest
{
	[Fact]
	public void NewGameAdvanceAndUpgradeLastThroughASaveAndAFreshRead()
	{
		saveDataManager save = Make("save", typeof(saveDataManager)).GetComponent<saveDataManager>();
		save.NewGame();
		save.AdvanceLevel();
		save.AdvanceLevel();
		save.SendMessage("NewUpgrade", "upg3");
		Assert.Equal(2, gameManager.level);

		PlayerPrefs.Reload();
		// Zeroing the static first means the 2 read back can come only from the saved prefs.
		saveDataManager.level = 0;
		save.GetData();
		Assert.Equal(2, saveDataManager.level);
		Assert.Equal(2, saveDataManager.highestLevel);
		Assert.Equal(2, gameManager.level);
		Assert.Equal(1, saveDataManager.upgradeStatus[3]);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void StartGameCountsTheTimerDownOnceASecondWhileNotPaused()
	{
		Make("music", typeof(musicManager));
		GameObject stage = Make("stage");
		gameManager game = Make("gameManager", typeof(gameManager)).GetComponent<gameManager>();
		game.gameParent = stage;
		gameManager.timer = 10;
		game.StartCoroutine(game.StartGame());
		// From 10, three whole seconds give 7; the extra 0.05 s keeps the third tick inside the
		// wait.
		Host.Wait(3.05f);
		Assert.Equal(7, gameManager.timer);

		gameManager.gamePaused = true;
		Host.Wait(2);
		Assert.Equal(7, gameManager.timer);
		gameManager.gamePaused = false;
		Host.Wait(1);
		Assert.Equal(6, gameManager.timer);
	}
}
