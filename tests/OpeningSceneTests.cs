/*
 * Drives the scene OpeningScene.Build makes through its title menu: biting playMeat must close the
 * menu and ask for cutscene1, and the delete-save button must reset a saved level.
 */
using UnityEngine;
using Xunit;

public class OpeningSceneTests : GameTest
{
	[Fact]
	public void BitingThePlayMeatReachesMenuDoneAndAsksForTheFirstCutsceneOnANewSave()
	{
		OpeningScene.Build();
		Host.Wait(22);
		Assert.Contains("Francis! Check it out!", GameObject.Find("robText").GetComponent<TextMesh>().text.Replace("\n", " "));

		Host.Press(KeyCode.S);
		Host.Frame();
		Host.Contact("OnTriggerEnter", GameObject.Find("biteSensor"), GameObject.Find("playMeat"));
		Host.Wait(3);
		Assert.True(Logged("MenuDone()"));
		Assert.Equal(new[] { "cutscene1" }, Host.levelsAsked);
		Assert.False(GameObject.Find("titlescreen"));
	}

	[Fact]
	public void TheDeleteSaveDataButtonStartsANewGame()
	{
		OpeningScene.Build();
		// A nonzero saved level makes the reset to 0 observable.
		PlayerPrefs.SetInt("level", 3);
		Host.Click("Delete Save Data");
		Host.Frame();
		Assert.True(Logged("NEW GAME"));
		Assert.Equal(0, saveDataManager.level);
	}
}
