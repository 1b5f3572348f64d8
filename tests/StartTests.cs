/*
 * Runs the program's own command loop on typed input and checks the text screens it prints. The
 * run goes from the start screen with its help panel to the toast left by the first Escape.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
	// The example's own loop, fed typed commands; its screens are split on their header lines.
	private static string[] Run(string commands)
	{
		Play.Start();
		Host.Clear();
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetIn(new StringReader(commands));
		Console.SetOut(output);
		try
		{
			Program.Main();
		}
		finally
		{
			Console.SetOut(console);
		}
		// The lookahead splits before each line starting with "==" and keeps the header with its
		// screen. Index 0 holds anything printed before the first header, and index 1 is the start
		// screen.
		return Regex.Split(output.ToString(), "(?m)^(?===)");
	}

	[Fact]
	public void TheStartShowsTheFirstLevelWithTheHelpPanelAndRunsTheCommands()
	{
		string[] screens = Run("click CloseHelp\nclick Levels\ncall GameManager SetShowWorld 1 false\ncall GameManager RevertShowWorld 1\n"
			+ "call GameManager UnlockLevel w1l2\ncall GameManager SetSelectedItem w1l2\ncall GameManager UpdateStepCurrentLevel 5\nkey Escape\nkey Escape\nclick Levels\n");
		// That is one screen for each command up to the first Escape. The second Escape quits, so
		// the trailing click Levels prints nothing.
		Assert.Equal(10, screens.Length);
		Assert.StartsWith("== Level 1-1 | steps 0 | hints 3 | sound on ==", screens[1]);
		Assert.Contains("HelpPanel: (Picture) \"Get the block", screens[1]);
		Assert.Contains("    \"Level 2\" (Lock)", screens[3]);
		Assert.DoesNotContain("\"Level", screens[4]);
		Assert.Contains("    \"Level 3\" (Lock)", screens[5]);
		Assert.Contains("    \"Level 2\"" + Environment.NewLine, screens[6]);
		Assert.Contains("    \"Level 2\" (Selected)", screens[7]);
		Assert.Contains("    \"Level 1\" (Steps) \"5\"", screens[8]);
		Assert.Contains("Message: \"Press back again to quit\"", screens[9]);
	}
}
