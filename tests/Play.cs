using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the scene as the example does and plays it: a fresh player, or the same player after a restart.
public static class Play
{
	public static GameManager Game { get { return GameManager.instance; } }
	public static UIManager UI { get { return UIManager.instance; } }
	public static GameProgess Progress { get { return GameProgess.Instance; } }

	public static void Start(bool fresh = true)
	{
		Host.Clear();
		if (fresh)
		{
			Environment.SetEnvironmentVariable(Application.DATA_PATH_VARIABLE, Path.Combine(Path.GetTempPath(), "block-puzzle-tests", Guid.NewGuid().ToString()));
		}
		typeof(GameProgess).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Debug.log.Clear();
		Scene.Build();
		Host.Run(Program.SETTLE);
	}

	// A new player past the help panel, on the given level.
	public static void Level(string level)
	{
		Start();
		Click("CloseHelp");
		Game.StartCoroutine(Game.ShowMapInmediate(level));
	}

	public static void Click(string name)
	{
		Assert.True(Host.Click(name), "no button " + name);
		Host.Run(Program.SETTLE);
	}

	// u, d, r, l as in hint_moves.
	public static void Keys(string moves)
	{
		foreach (char move in moves)
		{
			Host.PressKey(move == 'u' ? KeyCode.UpArrow : move == 'd' ? KeyCode.DownArrow : move == 'r' ? KeyCode.RightArrow : KeyCode.LeftArrow);
			Host.Run(Program.SETTLE);
		}
	}

	public static void Is(int stand, float x, float z)
	{
		Assert.Equal((stand, x, z), (Game.stand, Game.cube.transform.position.x, Game.cube.transform.position.z));
	}

	public static bool Logged(string text) { return Debug.log.Any(line => line.Contains(text)); }

	public static GameObject Object(string name) { return Host.Find(name); }

	// The world or level items of the level list.
	public static List<T> Items<T>() where T : Component
	{
		return Host.Children(Object("Content")).Select(go => go.GetComponent<T>()).Where(item => item != null).ToList();
	}
}
