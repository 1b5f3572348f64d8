using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The player's progress, kept in PlayerPrefs under Settings.GAME_PROGRESS. Worlds and their level counts come
/// from the stage data in Resources; the save adds the best moves, unlocked and current level, hints and premium.
/// </summary>
public class GameProgess
{
	public const int LEVEL_OF_WORLD = 20;
	public static readonly string[] WORLD_NAMES = new string[] {
		"World 1", "World 2", "World 3", "World 4", "World 5", "World 6",
		"World 7", "World 8", "World 9", "World 10", "World 11"
	};

	private static GameProgess instance;

	public List<World> ListWorld = new List<World>();
	public string MaxUnlockedLevel = "w1l1";
	public string CurrentLevel = "w1l1";
	public int HintBalance = 3;
	public List<string> hintedLevels = new List<string>();
	// Settings.PREMIUM_CODE once premium is bought; set only by IAP.ChangeToPremium.
	public int premium;

	public static GameProgess Instance
	{
		get
		{
			if (instance == null)
			{
				instance = LoadGameProgress();
			}
			return instance;
		}
	}

	private static GameProgess LoadGameProgress()
	{
		GameProgess progress = new GameProgess();
		if (PlayerPrefs.HasKey(Settings.GAME_PROGRESS))
		{
			progress = (GameProgess)new XmlSerializer(typeof(GameProgess)).Deserialize(new StringReader(PlayerPrefs.GetString(Settings.GAME_PROGRESS)));
		}
		List<World> saved = progress.ListWorld;
		progress.ListWorld = new List<World>();
		for (int i = 0; i < WORLD_NAMES.Length; i++)
		{
			World world = new World();
			world.id = i + 1;
			world.Name = WORLD_NAMES[i];
			while (world.TotalLevel < LEVEL_OF_WORLD && Resources.Load<TextAsset>(Settings.WORLD + world.id + Settings.LEVEL + (world.TotalLevel + 1)) != null)
			{
				world.TotalLevel++;
			}
			if (i < saved.Count)
			{
				world.ListStep = saved[i].ListStep;
			}
			while (world.ListStep.Count < world.TotalLevel)
			{
				world.ListStep.Add(0);
			}
			progress.ListWorld.Add(world);
		}
		return progress;
	}

	public void SaveGameProgress()
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(GameProgess)).Serialize(writer, this);
		PlayerPrefs.SetString(Settings.GAME_PROGRESS, writer.ToString());
	}

	public static int GetWorldNo(string level)
	{
		return int.Parse(level.Substring(Settings.WORLD.Length, level.IndexOf(Settings.LEVEL) - Settings.WORLD.Length));
	}

	public static int GetLevelNo(string level)
	{
		return int.Parse(level.Substring(level.IndexOf(Settings.LEVEL) + Settings.LEVEL.Length));
	}

	/// <summary>
	/// Compares world numbers, then level numbers, so w1l10 comes after w1l9; equal levels give b.
	/// </summary>
	public static string GetLargerLevel(string a, string b)
	{
		if (GetWorldNo(a) != GetWorldNo(b))
		{
			return GetWorldNo(a) > GetWorldNo(b) ? a : b;
		}
		return GetLevelNo(a) > GetLevelNo(b) ? a : b;
	}

	public bool IsPremium()
	{
		return premium == Settings.PREMIUM_CODE;
	}

	public bool IsUnlockedWorld(int id)
	{
		return GetWorldNo(MaxUnlockedLevel) >= id;
	}
}
