/*
 * Tests for the level-select menu: choosing a card by position, the tutorial button, loading a
 * scene and exiting. Each test goes through Menu, which boots the engine and runs one frame before
 * returning the menu's selection component.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static LevelSelected Menu ()
	{
		Program.Boot();
		// One frame lets the scene's objects start before they are looked up.
		Program.Frames(1);
		return GameObject.Find("LevelSelected").GetComponent<LevelSelected>();
	}

	[Fact]
	public void TheCardNearestTheCentreIsSelectedShownAndEnlarged ()
	{
		LevelSelected selected = Menu();
		Assert.Equal(0, selected.LevelWasSelected);
		// Shifting the strip left by 300 puts the second card nearest the centre, so index 1 is
		// selected and only its level panel is shown.
		GameObject.Find("Levels").transform.position = new Vector3(-300, 0, 0);
		Program.Frames(30);
		Assert.Equal(1, selected.LevelWasSelected);
		Assert.Null(GameObject.Find("Level1"));
		Assert.NotNull(GameObject.Find("Level2"));
		Assert.Null(GameObject.Find("Level3"));
		// The selected card grows to about 400 high while its neighbour stays near 260.
		Assert.InRange(((RectTransform)GameObject.Find("Card2").transform).sizeDelta.y, 399, 400);
		Assert.InRange(((RectTransform)GameObject.Find("Card1").transform).sizeDelta.y, 259, 261);
	}

	[Fact]
	public void EnterShowsTheTutorialAndSetsItsFlag ()
	{
		Menu().OnButtonEnter();
		Assert.NotNull(GameObject.Find("TutorialPanel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void PlayLoadsTheGameSceneByName ()
	{
		Menu();
		GameObject.Find("LoadGame").GetComponent<LoadGame>().Load("Game");
		// The scene change takes effect only after a frame.
		Program.Frames(1);
		Assert.Null(GameObject.Find("LevelSelected"));
		Assert.NotNull(GameObject.Find("Game").GetComponent<GameBihavior>());
	}

	[Fact]
	public void ExitQuitsOnceTheAdVideoHasFinished ()
	{
		Menu();
		GameObject.Find("LoadGame").GetComponent<LoadGame>().ExitGame();
		// No frame is advanced, so the engine must stop within the ExitGame call itself.
		Assert.False(Engine.running);
	}
}
