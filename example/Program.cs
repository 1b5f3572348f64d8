// The host: builds the scene, runs its frames and reads commands from standard input; after each it prints the
// screen as text. Stand-ins' log lines ([ads], [billing], [analytics], [url], [audio], ...) go to the same stream.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// Engine seconds run after a click, key, call, pause or resume, so what it starts can play out.
	public const float SETTLE = 1f;
	private const string USAGE = "commands: click NAME | key UpArrow|DownArrow|LeftArrow|RightArrow|Escape | wait SECONDS | pause | resume | call OBJECT METHOD ARGS | quit";

	public static void Main()
	{
		Scene.Build();
		Host.Run(SETTLE);
		Console.WriteLine(Screen());
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Split only at the first space, so a click label or a call keeps its inner spaces.
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			float seconds = SETTLE;
			KeyCode key;
			// A failed click still runs frames and reprints the screen.
			if (words[0] == "click" && !Host.Click(arg))
			{
				Console.WriteLine("no button " + arg);
			}
			else if (words[0] == "key" && Enum.TryParse(arg, out key))
			{
				Host.PressKey(key);
			}
			else if (words[0] == "pause" || words[0] == "resume")
			{
				Host.Pause(words[0] == "pause");
			}
			else if (words[0] == "call")
			{
				Call(arg.Split(' '));
			}
			else if (words[0] == "quit")
			{
				return;
			}
			else if (!(words[0] == "click" || (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))))
			{
				Console.WriteLine(USAGE);
				continue;
			}
			Host.Run(seconds);
			if (!Host.quitRequested)
			{
				Console.WriteLine(Screen());
			}
		}
	}

	// What only a purchase or a spent hint may start.
	private static readonly string[] PAID = { "ChangeToPremium", "StartHintMode", "ShowHintDialog", "OnYesClick" };

	// A public method of a component on the named object, as a scene's event would call it, but for PAID ones.
	private static void Call(string[] words)
	{
		GameObject go = Host.Find(words[0]);
		string[] args = words.Skip(2).ToArray();
		// A missing object, no method name or a PAID name searches nothing and ends in the
		// not-found line.
		foreach (Component component in go == null || words.Length < 2 || PAID.Contains(words[1]) ? new Component[0] : go.GetComponents<Component>())
		{
			// Matched by name and argument count only; the first match across the components is
			// called.
			MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == args.Length);
			if (method != null)
			{
				// Invariant culture, so 0.5 parses the same everywhere; an argument that cannot
				// convert throws.
				object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				object result = method.Invoke(component, values);
				// Calling an IEnumerator method alone runs none of it, so it is started as a
				// coroutine.
				if (result is IEnumerator routine)
				{
					((MonoBehaviour)component).StartCoroutine(routine);
				}
				else if (method.ReturnType != typeof(void))
				{
					Console.WriteLine("=> " + result);
				}
				return;
			}
		}
		Console.WriteLine("no such object or method: " + string.Join(" ", words));
	}

	public static string Screen()
	{
		UIManager ui = UIManager.instance;
		GameManager game = GameManager.instance;
		List<string> lines = new List<string>();
		lines.Add("== " + ui.lblStage.text + " | steps " + ui.lblStep.text + " | hints " + ui.hintNumber.text + " | sound " + (ui.tgSound.GetBool("isOn") ? "on" : "off") + (game.IsPlayMode() ? "" : " | hint mode " + ui.hintSpeed.text) + " ==");
		foreach (Animator group in new[] { ui.playModeBtns, ui.hintModeBtns, ui.expandPanel })
		{
			if (group.GetBool("isShow"))
			{
				lines.Add(group.gameObject.name + ": " + Describe(group.gameObject));
			}
		}
		foreach (GameObject shown in new GameObject[] { ui.helpPanel.gameObject, ui.hintDialog.gameObject, ui.shopDialog.gameObject, ui.upgradePremium.gameObject, ui.levelComplete.gameObject, ui.premiumEffect.gameObject, LoadingProgress.instance.progress, Toast.instance.message.gameObject })
		{
			if (shown.activeInHierarchy)
			{
				lines.Add(shown.name + ": " + Part(shown));
			}
		}
		if (ui.isShowLevelList)
		{
			lines.Add("level list:");
			lines.AddRange(Host.Children(Host.Find("Content")).Where(item => item.activeSelf).Select(item => (item.GetComponent<LevelItem>() != null ? "    " : "  ") + Describe(item)));
		}
		string[,] map = MapManager.Instance.MAP;
		Vector3[] cube = game.GetCubeCells();
		// Highest row holding any tile, or 0 on an empty grid; empty rows above it are not
		// printed.
		int top = Enumerable.Range(0, map.GetLength(1)).Last(z => z == 0 || Enumerable.Range(0, map.GetLength(0)).Any(x => map[x, z].Length > 0));
		lines.Add("block " + (game.stand == 0 ? "upright" : "lying along " + (game.stand == 1 ? "z" : "x")) + " at " + game.cube.transform.position + "; grid (z down to 0, x across, * block):");
		for (int z = top; z >= 0; z--)
		{
			string row = z.ToString().PadLeft(2) + " |";
			for (int x = 0; x < map.GetLength(0); x++)
			{
				// A lying block's cells are at whole numbers, e.g. z 3.5 gives 3 and 4; rounding
				// absorbs float error.
				bool covered = cube.Any(c => Mathf.Round(c.x) == x && Mathf.Round(c.z) == z);
				// Five characters per cell, e.g. "w" under the block prints "   w*".
				row += ((map[x, z].Length > 0 ? map[x, z] : ".") + (covered ? "*" : "")).PadLeft(5);
			}
			lines.Add(row);
		}
		return string.Join(Environment.NewLine, lines);
	}

	// The active parts of an object: [buttons], "texts" and (images).
	private static string Describe(GameObject go)
	{
		return string.Join(" ", Host.Children(go).Where(child => child.activeSelf).Select(Part).Where(part => part.Length > 0));
	}

	private static string Part(GameObject go)
	{
		Button button = go.GetComponent<Button>();
		Text text = go.GetComponent<Text>();
		Animator animator = go.GetComponent<Animator>();
		string inner = Describe(go);
		if (button != null)
		{
			return "[" + go.name + (button.interactable ? "" : " (disabled)") + (inner.Length > 0 ? " " + inner : "") + "]";
		}
		if (go.GetComponent<ScrollRect>() != null)
		{
			return "";
		}
		if (text != null && text.text.Length > 0)
		{
			return ("\"" + text.text.Replace("\n", " ") + "\" " + inner).Trim();
		}
		if (go.GetComponent<Image>() != null && (animator == null || animator.triggers.LastOrDefault() == "show"))
		{
			return "(" + go.name + ")";
		}
		return inner;
	}
}
