/*
 * Drives the game through helpers imported from Play and checks the level list. The tests cover
 * the eleven world names and lock marks a new player sees, and clicks on locked and open levels
 * and worlds. They also check that a finished level keeps its best moves across a restart, that
 * level names are compared as numbers, and that design moves and hints are read from the tables
 * through MapManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class LevelListTests
{
	/// <summary>
	/// Finds the item whose data names this level; Single throws when there is none or more than
	/// one, so a missing level fails the test.
	/// </summary>
	private static LevelItem LevelItem(string level) { return Items<LevelItem>().Single(item => item.data.level == level); }

	[Fact]
	public void NewPlayerSeesElevenWorldsWithOnlyTheFirstLevelOpenAndFocused()
	{
		Start();
		List<WorldItem> worlds = Items<WorldItem>();
		Assert.Equal(GameProgess.WORLD_NAMES, worlds.Select(world => world.nameLabel.text));
		Assert.Equal(13, Items<LevelItem>().Count);
		Assert.All(worlds.Skip(1).Take(9), world => Assert.True(world.lockImage.gameObject.activeSelf));
		Assert.True(worlds[10].premiumTag.gameObject.activeSelf);
		Assert.False(worlds[10].lockImage.gameObject.activeSelf);
		Assert.Equal(new[] { "w1l1" }, Items<LevelItem>().Where(item => !item.data.isLock).Select(item => item.data.level));
		Assert.True(LevelItem("w1l1").selectedImage.gameObject.activeSelf);
		// Of the 13 level items, only those of the open world are active, here world 1's three.
		Assert.Equal(new[] { "w1l1", "w1l2", "w1l3" }, Items<LevelItem>().Where(item => item.gameObject.activeSelf).Select(item => item.data.level));
	}

	[Fact]
	public void ClickingLevelsAndWorldsInTheList()
	{
		Start();
		Click("CloseHelp");
		Click("Levels");
		Assert.True(UI.isShowLevelList);
		Click("Level 2");
		// Level 2 is still locked, as the check on w1l1 above shows, so clicking it leaves the
		// current level at w1l1.
		Assert.Equal("w1l1", Progress.CurrentLevel);
		Click("World 2");
		Assert.Equal("This world is locked!", Toast.instance.message.text);
		Assert.True(Toast.instance.isShowing);
		Click("World 11");
		Assert.True(UI.upgradePremium.gameObject.activeSelf);
		Click("CloseUpgrade");
		Progress.MaxUnlockedLevel = "w2l1";
		// Both the saved maximum and the list are updated, opening world 2 without playing world 1
		// through.
		GetScrollList().UnlockLevel("w2l1");
		Click("World 2");
		Assert.Equal(new[] { "w2l1" }, Items<LevelItem>().Where(item => item.gameObject.activeSelf).Select(item => item.data.level));
		Click("Level 1");
		Assert.Equal("w2l1", Progress.CurrentLevel);
		Assert.Equal("Level 2-1", UI.lblStage.text);
		Assert.True(LevelItem("w2l1").selectedImage.gameObject.activeSelf);
		Assert.False(LevelItem("w1l1").selectedImage.gameObject.activeSelf);
		// Clicking the level that is already current closes the list.
		Click("Level 1");
		Assert.False(UI.isShowLevelList);
	}

	private static CreateScrollList GetScrollList() { return Game.GetComponent<CreateScrollList>(); }

	[Fact]
	public void AFinishedLevelStaysFinishedAfterARestart()
	{
		Level("w1l1");
		// Seven keys, which come back below as w1l1's step label 7 and as w1l2 unlocked.
		Keys("ruurrur");
		Start(false);
		Assert.Equal("w1l2", Progress.MaxUnlockedLevel);
		Assert.False(LevelItem("w1l2").data.isLock);
		Assert.Equal("7", LevelItem("w1l1").stepLabel.text);
		Assert.True(LevelItem("w1l1").stepLabel.gameObject.activeSelf);
		Assert.False(UI.helpPanel.gameObject.activeSelf);
	}

	[Fact]
	public void LevelNamesCompareAsNumbers()
	{
		// Compared as numbers, 10 beats 9; compared as text, w1l9 would sort after w1l10.
		Assert.Equal("w1l10", GameProgess.GetLargerLevel("w1l9", "w1l10"));
		Assert.Equal("w10l1", GameProgess.GetLargerLevel("w10l1", "w9l12"));
		Assert.Equal((11, 12), (GameProgess.GetWorldNo("w11l12"), GameProgess.GetLevelNo("w11l12")));
	}

	[Fact]
	public void DesignMovesAndHintsComeFromTheTables()
	{
		Start();
		Assert.Equal(18, MapManager.Instance.GetDesignMove("w1l2"));
		Assert.Equal(7, MapManager.Instance.GetDesignMove("w11l1"));
		Assert.Equal(0, MapManager.Instance.GetDesignMove("w2l2"));
		Assert.Equal(new[] { "r", "u", "r", "r", "r" }, MapManager.Instance.GetHint("w2l1"));
		Assert.Empty(MapManager.Instance.GetHint("w2l2"));
	}
}
