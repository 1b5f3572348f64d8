/*
 * Drives the game with simulated key presses and button clicks. It checks rolling, falls,
 * switches, fragile tiles, level completion, hints, the help panel, sound and input blocking
 * against the map cells, the block's pose and the UI. Each test opens with a fresh player through
 * Level or Start. Start(false) later in the same test reloads that player's saved data.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlayTests
{
	/// <summary>
	/// Returns the map's cell code at column x, row z; the switch tests watch its letter case flip.
	/// </summary>
	private static string Cell(int x, int z) { return MapManager.Instance.MAP[x, z]; }

	[Fact]
	public void TheArrowKeysRollTheBlockAndCountSteps()
	{
		// Trace: upright at (1,1); u lays it along z over rows 2 and 3 (z 2.5); d stands it at
		// (2,1); r lays it along x over 3 and 4 (x 3.5); the last r stands it at x 5.
		Level("w1l1");
		Is(0, 1, 1);
		Keys("u");
		Is(1, 1, 2.5f);
		Keys("r");
		Is(1, 2, 2.5f);
		Keys("d");
		Is(0, 2, 1);
		Keys("r");
		Is(2, 3.5f, 1);
		Keys("u");
		Is(2, 3.5f, 2);
		Keys("r");
		Is(0, 5, 2);
		// Six presses give six steps, and the label shows the same count.
		Assert.Equal(6, Game.steps);
		Assert.Equal("6", UI.lblStep.text);
	}

	[Fact]
	public void FallingOffTheGridOrIntoAGapRestartsTheStage()
	{
		Level("w1l1");
		// Both the single d and the rd pair send the block off its footing, and each time the
		// stage restarts at (1,1) with steps reset.
		Keys("d");
		Is(0, 1, 1);
		Keys("rd");
		Is(0, 1, 1);
		Assert.Equal(0, Game.steps);
	}

	[Fact]
	public void SoftSwitchTogglesABridgeThatOnlyCarriesWhenShown()
	{
		Level("w1l2");
		// The first r press changes cell (3,1) to "B1", and pressing it again with lr turns it
		// back to "b1".
		Keys("r");
		Assert.Equal("B1", Cell(3, 1));
		Keys("lr");
		Assert.Equal("b1", Cell(3, 1));
		// While the cell reads "b1" the roll does not hold, and the block is back upright at
		// (0,1).
		Keys("r");
		Is(0, 0, 1);
		// These two rolls press the switch again and cross, ending upright at (3,1), where the
		// bridge's animator and collider both report it shown.
		Keys("rr");
		Is(0, 3, 1);
		GameObject bridge = MapManager.Instance.GetAnimObjectAtPositon(new Vector3(3, 0, 1));
		Assert.True(bridge.GetComponent<Animator>().GetBool("isShow") && bridge.collider.enabled);
	}

	[Fact]
	public void HardSwitchNeedsTheUprightBlockAndOpenOrCloseOnlySwitchesDoOnlyThat()
	{
		Level("w1l2");
		// Once the block is upright on the hard switch, cell (7,3) reads "b2". The later presses
		// check that one switch only sets "B2" and another only resets "b1", then the route
		// reaches the hole.
		Keys("rrrrr");
		Assert.Equal("b2", Cell(7, 3));
		Keys("uldrur");
		Assert.Equal("b1", Cell(3, 1));
		Keys("dl");
		Assert.Equal("B2", Cell(7, 3));
		Keys("rl");
		Assert.Equal("B2", Cell(7, 3));
		Keys("ru");
		Assert.Equal("b1", Cell(3, 1));
		Keys("luu");
		Assert.True(UI.levelComplete.gameObject.activeSelf);
	}

	[Fact]
	public void AnUprightBlockBreaksAFragileTileButALyingOneDoesNot()
	{
		Level("w1l3");
		// The block ends lying along x over 3 and 4 at z 0. The next r stands it upright on a
		// fragile tile, so the stage restarts at (0,0) with steps 0.
		Keys("urrdr");
		Is(2, 3.5f, 0);
		Keys("r");
		Assert.Equal(0, Game.steps);
		Is(0, 0, 0);
		// Six animated tiles still sit on "w" cells after the restart.
		Assert.Equal(6, MapManager.Instance.animObject.Count(tile => Cell((int)tile.transform.position.x, (int)tile.transform.position.z) == "w"));
	}

	[Fact]
	public void CompletingALevelKeepsTheBestAndUnlocksTheNext()
	{
		Level("w1l1");
		// Nine moves against a design of seven earn two stars once the star animations have had 2
		// s to run.
		Keys("rlruurrur");
		Assert.True(UI.levelComplete.gameObject.activeSelf);
		Assert.Equal(new[] { "9", "Best Moves 9", "Design Moves 7" }, new[] { UI.levelComplete.currentMove.text, UI.levelComplete.bestMove.text, UI.levelComplete.designMove.text });
		Host.Run(2);
		Assert.Equal(2, UI.levelComplete.stars.Count(star => star.GetComponent<Animator>().triggers.LastOrDefault() == "show"));
		Assert.Equal("w1l2", Progress.MaxUnlockedLevel);
		// Moves are ignored while the dialog is up, so steps stay at 9.
		Keys("r");
		Assert.Equal(9, Game.steps);
		Click("Replay");
		Assert.False(UI.levelComplete.gameObject.activeSelf);
		Assert.Equal(0, Game.steps);
		// A seven-move replay lowers the stored best from 9 to 7 and fires the label's lowerStep
		// trigger.
		Keys("ruurrur");
		Assert.Equal(7, Progress.ListWorld[0].ListStep[0]);
		Assert.Contains("lowerStep", UI.lblStep.GetComponent<Animator>().triggers);
		Click("Next");
		Assert.Equal("w1l2", Progress.CurrentLevel);
		Assert.False(UI.levelComplete.gameObject.activeSelf);
	}

	[Fact]
	public void AHintIsBoughtOnceAndPlaysTheSolutionToTheHole()
	{
		Level("w1l1");
		Click("Hint");
		Click("No");
		Assert.False(UI.hintDialog.gameObject.activeSelf);
		Click("Hint");
		// Yes costs one of the three starting hints.
		Click("Yes");
		Assert.Equal(2, Progress.HintBalance);
		Assert.False(Game.IsPlayMode());
		// After 2.5 s the playback has the block upright at the hole (7,4) without opening the
		// completion dialog. One second later play resumes with the block back at the start.
		Host.Run(2.5f);
		Is(0, 7, 4);
		Assert.False(UI.levelComplete.gameObject.activeSelf);
		Host.Run(1);
		Assert.True(Game.IsPlayMode());
		Is(0, 1, 1);
		Assert.Contains("w1l1", Progress.hintedLevels);
		// Replaying an already hinted level costs nothing: Speed switches to 2x, Stop ends
		// playback and the balance stays 2.
		Click("Hinted");
		Click("Speed");
		Assert.Equal("2x", UI.hintSpeed.text);
		Click("Stop");
		Assert.True(Game.IsPlayMode());
		Assert.Equal(2, Progress.HintBalance);
		// With no hints left, Hint opens the shop instead.
		Progress.HintBalance = 0;
		Game.StartCoroutine(Game.ShowMapInmediate("w1l2"));
		Click("Hint");
		Assert.True(UI.shopDialog.gameObject.activeSelf);
	}

	[Fact]
	public void TheHelpPanelOpensAtTheFirstStartOnly()
	{
		Start();
		Assert.True(UI.helpPanel.gameObject.activeSelf);
		string first = UI.helpPanel.content.text;
		Click("NextPage");
		Assert.NotEqual(first, UI.helpPanel.content.text);
		Click("PreviousPage");
		Assert.Equal(first, UI.helpPanel.content.text);
		Click("CloseHelp");
		Assert.False(UI.helpPanel.gameObject.activeSelf);
		// Start(false) keeps the same data path, so the closed help panel stays closed until Help
		// is clicked.
		Start(false);
		Assert.False(UI.helpPanel.gameObject.activeSelf);
		Click("Help");
		Assert.True(UI.helpPanel.gameObject.activeSelf);
	}

	[Fact]
	public void TheSoundToggleIsKept()
	{
		Level("w1l1");
		Keys("r");
		Assert.True(Logged("[audio] play move"));
		Click("Sound");
		// The sound setting survives the restart, and moves log no audio afterwards.
		Start(false);
		Assert.False(UI.tgSound.GetBool("isOn"));
		Keys("r");
		Assert.False(Logged("[audio]"));
	}

	[Fact]
	public void MovesWaitWhileADialogOrTheListIsUpAndEscapeTwiceQuits()
	{
		Start();
		// The first r comes while the help panel is up and the second while the level list is
		// open, so only the third counts.
		Keys("r");
		Click("CloseHelp");
		Click("Levels");
		Keys("r");
		Click("Levels");
		Keys("r");
		Assert.Equal(1, Game.steps);
		Host.PressKey(KeyCode.Escape);
		Host.Run(Program.SETTLE);
		Assert.Equal("Press back again to quit", Toast.instance.message.text);
		Assert.False(Host.quitRequested);
		// A second Escape after the toast sets quitRequested within a single frame.
		Host.PressKey(KeyCode.Escape);
		Host.RunFrame();
		Assert.True(Host.quitRequested);
	}
}
