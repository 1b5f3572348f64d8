using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays a stage: builds its tiles, rolls the block on the arrow keys, applies the tile rules, completes levels
/// and replays hints. stand 0 is upright at (x, z), 1 lies along z over z-0.5 and z+0.5, 2 along x likewise.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public UIManager uiManager;
	public GameObject cube;
	public GameObject tilePrefab;
	public GameObject animTilePrefab;
	[HideInInspector]
	public int stand;
	[HideInInspector]
	public int steps;
	private List<GameObject> tiles = new List<GameObject>();
	private bool playMode = true;
	private bool isBreaking;
	private int hintSpeed = 1;
	private Coroutine hintCoroutine;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		uiManager.UpdateHintSpeed(hintSpeed);
		// ShowMapInmediate reaches its yield break at once, so the stage is loaded before the next
		// lines run.
		StartCoroutine(ShowMapInmediate(GameProgess.Instance.CurrentLevel));
		GetComponent<CreateScrollList>().SetSelectedItem(GameProgess.Instance.CurrentLevel);
		uiManager.SetShowAllButton(true);
		// The help panel opens by itself until Settings.SHOW_HELP is stored as nonzero.
		if (PlayerPrefs.GetInt(Settings.SHOW_HELP, 0) == 0)
		{
			uiManager.SetShowHelpPanel(true);
		}
	}

	void Update()
	{
		// Keys are ignored during a hint replay or a weak-tile break, and while the list, a dialog
		// or the complete panel is up.
		if (!playMode || isBreaking || uiManager.isShowLevelList || uiManager.IsDialogOnScreen() || uiManager.levelComplete.gameObject.activeSelf)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			Move(0, 1);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			Move(0, -1);
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			Move(1, 0);
		}
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Move(-1, 0);
		}
	}

	public bool IsPlayMode()
	{
		return playMode;
	}

	public Vector3[] GetCubeCells()
	{
		Vector3 pos = cube.transform.position;
		if (stand == 0)
		{
			return new Vector3[] { pos };
		}
		if (stand == 1)
		{
			return new Vector3[] { new Vector3(pos.x, 0, pos.z - 0.5f), new Vector3(pos.x, 0, pos.z + 0.5f) };
		}
		return new Vector3[] { new Vector3(pos.x - 0.5f, 0, pos.z), new Vector3(pos.x + 0.5f, 0, pos.z) };
	}

	/// <summary>
	/// Upright tips over onto the next two cells; lying along the move stands up on the next cell; lying across
	/// it rolls one cell.
	/// </summary>
	private void Move(int dx, int dz)
	{
		// Example: upright at z 2, up gives stand 1 at z 3.5, over cells 3 and 4; up again stands
		// it at z 5.
		float distance = 1f;
		if (stand == 0)
		{
			stand = dx != 0 ? 2 : 1;
			distance = 1.5f;
		}
		else if ((stand == 1 && dz != 0) || (stand == 2 && dx != 0))
		{
			stand = 0;
			distance = 1.5f;
		}
		Vector3 pos = cube.transform.position;
		cube.transform.position = new Vector3(pos.x + dx * distance, pos.y, pos.z + dz * distance);
		steps++;
		uiManager.UpdateStep(steps);
		SoundManager.PlaySFX("move");
		AfterMove();
	}

	private void AfterMove()
	{
		MapManager mapManager = MapManager.Instance;
		string[,] map = mapManager.MAP;
		Vector3 pos = cube.transform.position;
		foreach (Vector3 cell in GetCubeCells())
		{
			int x = (int)Mathf.Round(cell.x), z = (int)Mathf.Round(cell.z);
			// Each covered cell must be on the grid, not empty and not start with 'b'; one bad
			// cell drops the block.
			if (x < 0 || z < 0 || x >= map.GetLength(0) || z >= map.GetLength(1) || map[x, z].Length == 0 || map[x, z][0] == 'b')
			{
				SoundManager.PlaySFX("fall");
				Restart();
				return;
			}
		}
		// Home is checked before weak tiles and switches; in hint mode reaching it does not
		// complete the level.
		if (mapManager.IsOnHome(stand, pos))
		{
			if (playMode)
			{
				CompleteLevel();
			}
			return;
		}
		// Only an upright block breaks a weak tile; isBreaking holds off input until the break
		// calls back and restarts.
		if (stand == 0 && mapManager.GetCellFromPos(pos).Equals("w"))
		{
			isBreaking = true;
			StartCoroutine(mapManager.BreakWeak(pos, () => {
				isBreaking = false;
				Restart();
			}));
			return;
		}
		if (mapManager.IsOnSwitch(stand, pos))
		{
			mapManager.ToggleBridge(stand, pos);
		}
	}

	private void Restart()
	{
		StartCoroutine(ShowMapInmediate(GameProgess.Instance.CurrentLevel));
	}

	/// <summary>
	/// Loads the stage at once: tiles from the grid (bridges and fragile tiles are MapManager's animObject), the
	/// block upright on the start cell, steps back to 0.
	/// </summary>
	public IEnumerator ShowMapInmediate(string level)
	{
		GameProgess.Instance.CurrentLevel = level;
		GameProgess.Instance.SaveGameProgress();
		MapManager.Instance.Load(level);
		foreach (GameObject tile in tiles)
		{
			Destroy(tile);
		}
		tiles.Clear();
		MapManager.Instance.animObject.Clear();
		string[,] map = MapManager.Instance.MAP;
		for (int x = 0; x < map.GetLength(0); x++)
		{
			for (int z = 0; z < map.GetLength(1); z++)
			{
				string cell = map[x, z];
				if (cell.Length == 0)
				{
					continue;
				}
				// A tile starting with 'b' begins lowered, with no collider; 'B' and 'w' begin
				// shown.
				bool isAnim = cell.Equals("w") || cell[0] == 'b' || cell[0] == 'B';
				GameObject tile = Instantiate(isAnim ? animTilePrefab : tilePrefab) as GameObject;
				tile.transform.position = new Vector3(x, 0, z);
				tiles.Add(tile);
				if (isAnim)
				{
					tile.GetComponent<Animator>().SetBool("isShow", cell[0] != 'b');
					tile.collider.enabled = cell[0] != 'b';
					MapManager.Instance.animObject.Add(tile);
				}
				if (cell.Equals("9"))
				{
					cube.transform.position = new Vector3(x, 0, z);
				}
			}
		}
		stand = 0;
		steps = 0;
		uiManager.SetStage("Level " + GameProgess.GetWorldNo(level) + "-" + GameProgess.GetLevelNo(level));
		uiManager.UpdateStep(0);
		uiManager.UpdateHintButton();
		yield break;
	}

	/// <summary>
	/// Keeps the best moves, unlocks the next level and shows the level-complete panel.
	/// </summary>
	private void CompleteLevel()
	{
		GameProgess progress = GameProgess.Instance;
		string level = progress.CurrentLevel;
		List<int> listStep = progress.ListWorld[GameProgess.GetWorldNo(level) - 1].ListStep;
		int index = GameProgess.GetLevelNo(level) - 1;
		CreateScrollList scrollList = GetComponent<CreateScrollList>();
		// 0 means no record yet. Example: best 12, now 10: the effect plays and 10 is kept; 12
		// again changes nothing.
		if (listStep[index] == 0 || steps < listStep[index])
		{
			if (listStep[index] > 0)
			{
				uiManager.PlayLowerStepEffect();
			}
			listStep[index] = steps;
			scrollList.UpdateStepCurrentLevel(steps);
		}
		string next = GetNextLevel(level);
		if (next != null)
		{
			progress.MaxUnlockedLevel = GameProgess.GetLargerLevel(next, progress.MaxUnlockedLevel);
			scrollList.UnlockLevel(next);
		}
		progress.SaveGameProgress();
		SoundManager.PlaySFX("complete");
		uiManager.ShowLevelComplete(steps, listStep[index], MapManager.Instance.GetDesignMove(level));
	}

	private string GetNextLevel(string level)
	{
		int worldNo = GameProgess.GetWorldNo(level);
		int levelNo = GameProgess.GetLevelNo(level);
		// Next level of the same world, else level 1 of the next world; null after the last
		// world's last level.
		if (levelNo < GameProgess.Instance.ListWorld[worldNo - 1].TotalLevel)
		{
			return Settings.WORLD + worldNo + Settings.LEVEL + (levelNo + 1);
		}
		if (worldNo < GameProgess.Instance.ListWorld.Count)
		{
			return Settings.WORLD + (worldNo + 1) + Settings.LEVEL + 1;
		}
		return null;
	}

	public void OnNextClick()
	{
		uiManager.StartHideLevelComplete();
		// After the last level, Next reloads the current one.
		string next = GetNextLevel(GameProgess.Instance.CurrentLevel) ?? GameProgess.Instance.CurrentLevel;
		// Worlds past NUM_FREE_WORLD need premium; otherwise the upgrade dialog opens and no level
		// loads.
		if (GameProgess.GetWorldNo(next) > Settings.NUM_FREE_WORLD && !GameProgess.Instance.IsPremium())
		{
			uiManager.SetShowUpgradePremium(true);
			return;
		}
		GetComponent<CreateScrollList>().SetSelectedItem(next);
		StartCoroutine(ShowMapInmediate(next));
	}

	public void OnReplayClick()
	{
		uiManager.StartHideLevelComplete();
		Restart();
	}

	public void ShowLevelList()
	{
		StartCoroutine(uiManager.ShowLevelList(!uiManager.isShowLevelList));
	}

	public void OnHintClick()
	{
		if (GameProgess.Instance.HintBalance > 0)
		{
			uiManager.ShowHintDialog();
		}
		else
		{
			uiManager.ShowShopDialog();
		}
	}

	/// <summary>
	/// The level counts as hinted from now on; the stage restarts and its solution is played move by move.
	/// </summary>
	public void StartHintMode()
	{
		GameProgess progress = GameProgess.Instance;
		if (!progress.hintedLevels.Contains(progress.CurrentLevel))
		{
			progress.hintedLevels.Add(progress.CurrentLevel);
		}
		progress.SaveGameProgress();
		StopCoroutine(hintCoroutine);
		SetPlayMode(false);
		// The stage restarts before the replay begins, so the moves play from the start cell with
		// keys already off.
		Restart();
		hintCoroutine = StartCoroutine(PlayHint(MapManager.Instance.GetHint(progress.CurrentLevel)));
	}

	private IEnumerator PlayHint(string[] moves)
	{
		foreach (string move in moves)
		{
			// 0.5 s per move at speed 1, 0.25 s at speed 2, re-read before each move.
			yield return new WaitForSeconds(0.5f / hintSpeed);
			Move(move.Equals("r") ? 1 : (move.Equals("l") ? -1 : 0), move.Equals("u") ? 1 : (move.Equals("d") ? -1 : 0));
		}
		yield return new WaitForSeconds(0.5f / hintSpeed);
		StopHintMode();
	}

	public void StopHintMode()
	{
		StopCoroutine(hintCoroutine);
		SetPlayMode(true);
		Restart();
	}

	public void ChangeHintSpeed()
	{
		hintSpeed = hintSpeed == 1 ? 2 : 1;
		uiManager.UpdateHintSpeed(hintSpeed);
	}

	// The right-hand buttons are hidden under the old mode and shown under the new one.
	private void SetPlayMode(bool isPlayMode)
	{
		uiManager.SetShowRightButton(false);
		playMode = isPlayMode;
		uiManager.SetShowRightButton(true);
	}
}
