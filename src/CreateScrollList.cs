/*
 * Builds a scrolling level-select list, with a header row for each world followed by a row for
 * each of its levels, all parented under one content panel in order. Start first flattens every
 * world's levels into Item records holding a step count and lock state. PopulateList then walks
 * the worlds again and uses those records in the same order through a running index, so both loops
 * must agree on TotalLevel. The rows are kept in two lists that the public methods search to
 * unlock levels, update steps, show or hide worlds and move the single highlight held in
 * focusItem.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class CreateScrollList : MonoBehaviour {

	public ScrollRect scrollRect;
	public Transform contentPanel;
	public GameObject levelItemPrefab;
	public GameObject worldItemPrefab;
	public List<Item> itemList;
	private List<LevelItem> levelItemList;
	private List<WorldItem> worldItemList;
	private LevelItem focusItem;

	// Use this for initialization
	void Start () {
		itemList = new List<Item>();
		foreach (World world in GameProgess.Instance.ListWorld) {
			for (int i = 0; i < world.TotalLevel; ++i) {
				Item item = new Item();
				// Level key for world id 3 and i = 0 is "w3l1".
				item.level = "w" + world.id + "l" + (i + 1);
				// ListStep may be shorter than TotalLevel, and levels past its end get 0 steps.
				if (i < world.ListStep.Count) {
					item.step = world.ListStep[i];
				} else {
					item.step = 0;
				}
				// A level is unlocked only when the larger of it and MaxUnlockedLevel, as chosen
				// by GetLargerLevel, equals MaxUnlockedLevel.
				item.isLock = !GameProgess.GetLargerLevel(item.level, GameProgess.Instance.MaxUnlockedLevel).Equals(GameProgess.Instance.MaxUnlockedLevel);
				itemList.Add(item);
			}
		}
		levelItemList = new List<LevelItem>();
		worldItemList = new List<WorldItem>();
		PopulateList();
	}

	void PopulateList()
	{
		// Advances through itemList once per level row, in the order Start filled it.
		int index = 0;
		for (int i = 0; i < GameProgess.Instance.ListWorld.Count; ++i)
		{
			var tmpWorldItem = Instantiate(worldItemPrefab) as GameObject;
			var worldItem = tmpWorldItem.GetComponent<WorldItem>();
			worldItem.nameLabel.text = GameProgess.Instance.ListWorld[i].Name;
			// The star image is picked by the world's position i, so listStarImage needs an entry
			// for every world.
			worldItem.listStarImage[i].gameObject.SetActive(true);
			worldItem.button.onClick.AddListener(() => OnWorldItemClick(worldItem));
			worldItem.transform.SetParent(contentPanel);
			worldItem.transform.localScale = Vector3.one;
			//Kiem tra dieu kien de show hinh anh premium
			worldItem.data = GameProgess.Instance.ListWorld[i];
			// Worlds with id above 10 show the premium tag to non-premium players, and the lock
			// image below is shown for them only when the player is premium.
			if (worldItem.data.id > 10 && !GameProgess.Instance.IsPremium()) {
				worldItem.premiumTag.gameObject.SetActive(true);
			}
			if (!GameProgess.Instance.IsUnlockedWorld(worldItem.data.id)) {
				if (GameProgess.Instance.IsPremium() || worldItem.data.id <= 10) {
					worldItem.lockImage.gameObject.SetActive(true);
				}
			} 
			worldItemList.Add(worldItem);
			for (int j = 0; j < GameProgess.Instance.ListWorld[i].TotalLevel; ++j) {
				Item level = itemList[index];
				index++;
				var tmp = Instantiate(levelItemPrefab) as GameObject;
				var levelItem = tmp.GetComponent<LevelItem>();
				levelItem.button.onClick.AddListener(() => OnItemClick(levelItem));
				levelItem.data = level;
				levelItem.nameLabel.text = "Level " + GameProgess.GetLevelNo(level.level);
				//Star and Lock
				if (level.step > 0)
				{
					levelItem.stepImage.gameObject.SetActive(true);
					levelItem.stepLabel.gameObject.SetActive(true);
					levelItem.stepLabel.text = level.step.ToString();
				} else {
					levelItem.stepImage.gameObject.SetActive(false);
					levelItem.stepLabel.gameObject.SetActive(false);
					// The lock image is only set for levels with no recorded steps.
					levelItem.lockImage.gameObject.SetActive(level.isLock);
				}
				// Focus on Current Level
				if (level.level == GameProgess.Instance.MaxUnlockedLevel)
				{
				    levelItem.selectedImage.gameObject.SetActive(true);
					focusItem = levelItem;
				}
				tmp.transform.SetParent(contentPanel);
				tmp.transform.localScale = Vector3.one;
				levelItemList.Add(levelItem);
			}
		}
	}

	void OnItemClick(LevelItem target) {
		if (target.data.isLock) {
			return;
		}
		// A second click on the focused row opens the level list instead of reselecting it.
		if (focusItem == target) 
		{
			GetComponent<GameManager>().ShowLevelList();
			return;
		}
		if (focusItem != null){
			focusItem.selectedImage.gameObject.SetActive(false);
		}
		target.selectedImage.gameObject.SetActive(true);
		focusItem = target;
		StartCoroutine(GetComponent<GameManager>().ShowMapInmediate(target.data.level));
	}

	// Nhay den level hien tai
	public void SetSelectedItem(string level) {
		// Filters and scrolls to the level's world first; if that world is premium-gated or
		// locked, the rows stay as they were but the highlight still moves.
		ShowOnlyWorldSpecified(GameProgess.GetWorldNo(level), GameProgess.GetLevelNo(level));
		foreach (var item in levelItemList) {
			if (item.data.level.Equals(level)) {
				// Level keys are unique, so skipping here ends the search with no change.
				if (focusItem == item) 
				{
					continue;
				}
				if (focusItem != null){
					focusItem.selectedImage.gameObject.SetActive(false);
				}
				item.selectedImage.gameObject.SetActive(true);
				focusItem = item;
				break;
			}
		}
	}

	public void UnlockLevel(string level) {
		//Image Lock cua World
		int worldId = GameProgess.GetWorldNo(level) - 1;
		worldItemList[worldId].lockImage.gameObject.SetActive(false);
		//Hide level lock tren level item
		foreach (var item in levelItemList) {
			if (item.data.level.Equals(level)) {
				item.data.isLock = false;
				item.lockImage.gameObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Finds the row by CurrentLevel and shows its step count, leaving its lock image unchanged.
	/// </summary>
	public void UpdateStepCurrentLevel(int step){
		foreach (var item in levelItemList) {
			if (item.data.level.Equals(GameProgess.Instance.CurrentLevel)) {
				item.data.step = step;
				item.stepImage.gameObject.SetActive(true);
				item.stepLabel.gameObject.SetActive(true);
				item.stepLabel.text = step.ToString();
				break;
			}
		}
	}

	//Ham duoc dung trong Worldlist UI khi clict vao "+" thi SHOW, hoac khi nhan "-" thi HIDE
	public void SetShowWorld(int worldId, bool isShow) {
		foreach (var item in levelItemList) {
			if (GameProgess.GetWorldNo(item.data.level) == worldId) {
				item.gameObject.SetActive(isShow);
			}
		}
	}

	//Ham duoc dung trong Worldlist UI khi clict vao "REVERT(dao nguoc)"
	public void RevertShowWorld(int worldId) {
		foreach (var item in levelItemList) {
			if (GameProgess.GetWorldNo(item.data.level) == worldId) {
				// Flips each row of the world on its own, so rows that differ stay different.
				item.gameObject.SetActive(!item.gameObject.activeSelf);
			}
		}
	}
		
	public void ShowOnlyWorldSpecified(int worldId, int levelId) {
		// The premium check comes first, and a locked world leaves the list unchanged.
		if (worldId > 10 && !GameProgess.Instance.IsPremium()) {
			UIManager.instance.SetShowUpgradePremium(true);
			return;
		}
		if (GameProgess.Instance.IsUnlockedWorld(worldId)) {
			foreach (var item in levelItemList) {
				if (GameProgess.GetWorldNo(item.data.level) == worldId) {
					if (!item.gameObject.activeSelf) {
						item.gameObject.SetActive(true);
					}
				} else {
					item.gameObject.SetActive(false);
				}
			}
			ScrollToWorld(worldId, levelId);
		}
	}

	public void OnWorldItemClick(WorldItem itemClicked) {
		// The toast follows the same rule as the lock image, and levelId 0 scrolls to the world's
		// header.
		if (!GameProgess.Instance.IsUnlockedWorld(itemClicked.data.id)) {
			if (GameProgess.Instance.IsPremium() || itemClicked.data.id <= 10) {
				Toast.instance.ShowMessage("This world is locked!", 2f);
			}
		}
		ShowOnlyWorldSpecified(itemClicked.data.id, 0);
	}

	private void ScrollToWorld(int worldId, int levelId){
		float worldHeight = worldItemPrefab.GetComponent<RectTransform>().rect.height;
		float levelHeight = levelItemPrefab.GetComponent<RectTransform>().rect.height;
       	// The content height comes from constant counts, not from the rows currently active.
       	float totalContentHeight = worldHeight * (GameProgess.WORLD_NAMES.Length) + (GameProgess.LEVEL_OF_WORLD)* levelHeight;
        float scrollRectHeight = scrollRect.GetComponent<RectTransform>().rect.height;
        float scrollHeight = (totalContentHeight - scrollRectHeight);
        // Levels below 7 scroll to the world's top; with levelHeight 100 and levelId 9 the offset
        // is 950.
        float levelWorldPosition = (levelId < 7)? 0f: levelHeight * (0.5f + levelId);
        // Position 1 is the top, so with worldHeight 80, worldId 3, levelId 0 and scrollHeight
        // 1000 the target is 1 - 160/1000 = 0.84.
        float target = Mathf.Clamp01((1f - (worldHeight *(worldId - 1) + levelWorldPosition) / scrollHeight));
        // Updates the layout for the rows just toggled before the position is set.
        Canvas.ForceUpdateCanvases();
       	// When the list sits at the top, the position is applied after a half-second delay.
       	if (Mathf.Approximately(scrollRect.verticalNormalizedPosition, 1f))
 		{
 			StartCoroutine(DoTrickScroll(target));
 		}
		else 
		{
			scrollRect.verticalNormalizedPosition = target;
		}
 	}

	IEnumerator DoTrickScroll(float value)
	{
	    yield return new WaitForSeconds(0.5f);
	    scrollRect.verticalNormalizedPosition = value;
	}

	/// <summary>
	/// Called after a premium upgrade to drop every premium tag and show the lock on worlds that
	/// are still locked.
	/// </summary>
	public void UnlockForPremium() {
		foreach (var item in worldItemList) {
			item.premiumTag.gameObject.SetActive(false);
			if (!GameProgess.Instance.IsUnlockedWorld(item.data.id)) {
				item.lockImage.gameObject.SetActive(true);
			}
		}
	}
}
