// The game's one scene, as its Unity scene file would hold it: objects, components, serialized references,
// prefabs and button wiring. Sprites, sounds and animation clips are blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
	public static void Build()
	{
		// Until EndLoad nothing gets Awake or OnEnable, so every reference below is wired before
		// any component runs, as on a scene load.
		Host.BeginLoad();
		GameObject services = new GameObject("Services", typeof(DonotDestroyOnLoad), typeof(IAP), typeof(AdmobController), typeof(GoogleAnalyticsV3));
		Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(UIManager)).transform;
		UIManager ui = canvas.GetComponent<UIManager>();

		GameObject game = new GameObject("GameManager", typeof(CreateScrollList), typeof(GameManager));
		GameManager gameManager = game.GetComponent<GameManager>();
		gameManager.uiManager = ui;
		gameManager.cube = new GameObject("Block");
		new GameObject("Target", typeof(TargetReset)).transform.SetParent(gameManager.cube.transform);
		gameManager.tilePrefab = Prefab(new GameObject("Tile"));
		gameManager.animTilePrefab = Prefab(new GameObject("AnimTile", typeof(Animator), typeof(Collider), typeof(Rigidbody)));

		SoundManager sound = new GameObject("SoundManager", typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
		sound.audioSource = sound.GetComponent<AudioSource>();
		// These names include the ones GameManager passes to PlaySFX: move, fall, complete.
		sound.clips = "move fall switch weak_break lower_step complete star_1 star_2 star_3".Split(' ').Select(n => new AudioClip { name = n }).ToArray();

		BackgroundChanger background = Add<BackgroundChanger>("Background", canvas);
		background.background = background.gameObject.AddComponent<Image>();
		background.backgrounds = new Sprite[] { new Sprite { name = "background1" }, new Sprite { name = "background2" } };
		ui.backgroundChanger = background;

		// HUD
		ui.lblStage = Label("Stage", canvas, "");
		ui.lblStage.gameObject.AddComponent<Animator>();
		ui.lblStep = Label("Steps", canvas, "0");
		ui.lblStep.gameObject.AddComponent<Animator>();
		ui.imgStep = Add<Image>("StepIcon", canvas);
		// The Animator sits on the Sound button; Program.Screen reads its isOn bool.
		ui.tgSound = Button("Sound", canvas, () => SoundManager.instance.ToggleSound()).gameObject.AddComponent<Animator>();
		ui.playModeBtns = Add<Animator>("PlayButtons", canvas);
		ui.hintBtn = Button("Hint", ui.playModeBtns.transform, gameManager.OnHintClick).gameObject;
		ui.hintNumber = Label("HintNumber", ui.hintBtn.transform, "");
		ui.hintedBtn = Button("Hinted", ui.playModeBtns.transform, gameManager.StartHintMode).gameObject;
		Button("Levels", ui.playModeBtns.transform, gameManager.ShowLevelList);
		Button("Help", ui.playModeBtns.transform, () => ui.SetShowHelpPanel(true));
		ui.hintModeBtns = Add<Animator>("HintButtons", canvas);
		Button("Stop", ui.hintModeBtns.transform, gameManager.StopHintMode);
		// The speed label sits inside the Speed button, so Screen shows it within that button's
		// brackets.
		ui.hintSpeed = Label("SpeedLabel", Button("Speed", ui.hintModeBtns.transform, gameManager.ChangeHintSpeed).transform, "");
		ui.premiumEffect = Add<Animator>("PremiumStamp", canvas);
		// Starts inactive like the panels below; Program.Screen lists such an object only while it
		// is active in the hierarchy.
		ui.premiumEffect.gameObject.SetActive(false);

		// Expand panel: links and the level list
		ui.expandPanel = Add<Animator>("ExpandPanel", canvas);
		string[] links = { "Facebook", "Google", "Store", "Promote" };
		for (int i = 0; i < links.Length; i++)
		{
			// A copy per pass, since a lambda on i itself would see its value after the loop;
			// links are numbered from 1.
			int index = i + 1;
			Button(links[i], ui.expandPanel.transform, () => ui.OnLinkPageButtonClick(index));
		}
		CreateScrollList scrollList = game.GetComponent<CreateScrollList>();
		scrollList.scrollRect = Add<ScrollRect>("LevelList", ui.expandPanel.transform);
		((RectTransform)scrollList.scrollRect.transform).rect = new Rect(0, 0, 400, 600);
		// Program.Screen finds this by the name Content, and Host.Find returns the first match, so
		// it must be built before the help panel's Content label.
		scrollList.contentPanel = UI("Content", scrollList.scrollRect.transform).transform;
		scrollList.levelItemPrefab = LevelItemPrefab();
		scrollList.worldItemPrefab = WorldItemPrefab();

		// Level complete
		LevelComplete levelComplete = Add<LevelComplete>("LevelComplete", canvas);
		levelComplete.gameObject.AddComponent<Animator>();
		Transform panel = levelComplete.transform;
		levelComplete.currentMove = Label("Moves", panel, "");
		levelComplete.bestMove = Label("Best", panel, "");
		levelComplete.designMove = Label("Design", panel, "");
		levelComplete.stars = Enumerable.Range(1, 3).Select(i => {
			Image star = Add<Image>("Star" + i, panel);
			star.gameObject.AddComponent<Animator>();
			return star;
		}).ToArray();
		Button("Next", panel, gameManager.OnNextClick);
		Button("Replay", panel, gameManager.OnReplayClick);
		Button("Share", panel, ui.ShareMyBestMove);
		levelComplete.premiumBtn = Button("Premium", panel, () => ui.SetShowUpgradePremium(true)).gameObject;
		levelComplete.restoreBtn = UI("Restore", panel, typeof(Button));
		levelComplete.gameObject.SetActive(false);
		ui.levelComplete = levelComplete;

		// Help
		HelpPanel help = Add<HelpPanel>("HelpPanel", canvas);
		help.helpPanel = help.gameObject.AddComponent<Animator>();
		help.image = Add<Image>("Picture", help.transform);
		help.content = Label("Content", help.transform, "");
		help.helpImageList = Enumerable.Range(1, 4).Select(i => new Sprite { name = "help" + i }).ToArray();
		help.nextButton = Button("NextPage", help.transform, help.ShowNext);
		help.previousButton = Button("PreviousPage", help.transform, help.ShowPrevious);
		Button("CloseHelp", help.transform, () => ui.SetShowHelpPanel(false));
		help.gameObject.SetActive(false);
		ui.helpPanel = help;

		// Hint dialog
		HintDialog hintDialog = Add<HintDialog>("HintDialog", canvas);
		hintDialog.anim = hintDialog.gameObject.AddComponent<Animator>();
		hintDialog.hidingAnimation = new AnimationClip { length = 0.3f };
		Label("Question", hintDialog.transform, "Use a hint to see the solution?");
		Button("Yes", hintDialog.transform, hintDialog.OnYesClick);
		Button("No", hintDialog.transform, hintDialog.OnNoClick);
		hintDialog.gameObject.SetActive(false);
		ui.hintDialog = hintDialog;

		// Shop
		ShopDialog shop = Add<ShopDialog>("ShopDialog", canvas);
		shop.anim = shop.gameObject.AddComponent<Animator>();
		shop.hidingAnimation = new AnimationClip { length = 0.3f };
		// Host.Click also matches a button by the text inside it, so "click 3 hints 0.99$" presses
		// Buy1.
		string[] packs = { "3 hints 0.99$", "8 hints 1.99$", "20 hints 3.99$", "40 hints 5.99$" };
		for (int i = 0; i < packs.Length; i++)
		{
			// Packs are passed from 0, unlike the links above.
			int index = i;
			Label("Pack", Button("Buy" + (i + 1), shop.transform, () => shop.OnButtonClick(index)).transform, packs[i]);
		}
		shop.freeButton = Button("FreeHint", shop.transform, shop.OnFreeHintClick);
		shop.watchVideoCLock = Add<ClockText>("Clock", shop.transform);
		shop.watchVideoCLock.clockText = shop.watchVideoCLock.gameObject.AddComponent<Text>();
		Button("CloseShop", shop.transform, shop.CloseDialog);
		shop.gameObject.SetActive(false);
		ui.shopDialog = shop;

		// Upgrade to premium
		UpgradePremium upgrade = Add<UpgradePremium>("UpgradePremium", canvas);
		upgrade.upgradePremium = upgrade.gameObject.AddComponent<Animator>();
		upgrade.hidingAnimation = new AnimationClip { length = 0.2f };
		upgrade.upgradeDescriptText = Label("Description", upgrade.transform, "");
		Button("BuyPremium", upgrade.transform, () => IAP.instance.BuyPremium());
		upgrade.restoreBtn = UI("RestorePremium", upgrade.transform, typeof(Button));
		Button("CloseUpgrade", upgrade.transform, () => ui.SetShowUpgradePremium(false));
		upgrade.gameObject.SetActive(false);
		ui.upgradePremium = upgrade;

		LoadingProgress loading = Add<LoadingProgress>("Loading", canvas);
		loading.progress = Label("Progress", loading.transform, "Loading...").gameObject;
		loading.progress.SetActive(false);
		Toast toast = Add<Toast>("Toast", canvas);
		toast.message = Label("Message", toast.transform, "");
		toast.message.gameObject.SetActive(false);
		// Now Awake and OnEnable reach every active object from the roots down; inactive ones wait
		// until activated.
		Host.EndLoad();
	}

	private static GameObject LevelItemPrefab()
	{
		// Null parent: a root, made a prefab below.
		LevelItem item = Add<LevelItem>("LevelItem", null);
		((RectTransform)item.transform).rect = new Rect(0, 0, 400, 100);
		item.button = item.gameObject.AddComponent<Button>();
		item.nameLabel = Label("Name", item.transform, "");
		// Hidden parts start inactive, and Program.Describe skips inactive children.
		item.stepImage = Hidden<Image>("Steps", item.transform);
		item.stepLabel = Hidden<Text>("StepCount", item.transform);
		item.lockImage = Hidden<Image>("Lock", item.transform);
		item.selectedImage = Hidden<Image>("Selected", item.transform);
		return Prefab(item.gameObject);
	}

	private static GameObject WorldItemPrefab()
	{
		WorldItem item = Add<WorldItem>("WorldItem", null);
		((RectTransform)item.transform).rect = new Rect(0, 0, 400, 120);
		item.button = item.gameObject.AddComponent<Button>();
		item.nameLabel = Label("Name", item.transform, "");
		item.listStarImage = GameProgess.WORLD_NAMES.Select(n => Hidden<Image>("Badge", item.transform)).ToArray();
		item.lockImage = Hidden<Image>("Lock", item.transform);
		item.premiumTag = Hidden<Image>("Premium", item.transform);
		return Prefab(item.gameObject);
	}

	/// <summary>
	/// Prefabs leave the running scene: they get no messages, and Host.Find and Click do not see
	/// them.
	/// </summary>
	private static GameObject Prefab(GameObject go)
	{
		Host.MakePrefab(go);
		return go;
	}

	private static GameObject UI(string name, Transform parent, params Type[] types)
	{
		// RectTransform goes first so the object's transform is one; the RectTransform casts above
		// rely on it.
		GameObject go = new GameObject(name, types.Prepend(typeof(RectTransform)).ToArray());
		go.transform.SetParent(parent);
		return go;
	}

	private static T Add<T>(string name, Transform parent) where T : Component
	{
		return UI(name, parent, typeof(T)).GetComponent<T>();
	}

	private static T Hidden<T>(string name, Transform parent) where T : Component
	{
		T component = Add<T>(name, parent);
		component.gameObject.SetActive(false);
		return component;
	}

	private static Text Label(string name, Transform parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	private static Button Button(string name, Transform parent, UnityAction onClick)
	{
		Button button = Add<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}
}
