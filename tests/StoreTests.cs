/*
 * Checks the shop, the video reward, the premium upgrade and the share links against the store,
 * the log and the toast. A purchase takes two steps. A Buy click only logs an unpaid request, and
 * hints or premium arrive only when Unibiller.CompletePurchase is called with an entry of
 * AllPurchasableItems.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests
{
	[Fact]
	public void ABuyIsUnpaidAndACompletedPurchaseAddsItsHints()
	{
		Level("w1l1");
		UI.ShowShopDialog();
		Host.Run(Program.SETTLE);
		// Buy1 asks for hints_3, but the balance stays at 3 until a purchase completes.
		Click("Buy1");
		Assert.True(Logged("purchase of hints_3 asked: unpaid"));
		Assert.Equal(3, Progress.HintBalance);
		// Item 2 adds 8 (3 to 11) without premium, and item 3 adds 20 (11 to 31) and turns premium
		// on.
		Unibiller.CompletePurchase(Unibiller.AllPurchasableItems[2]);
		Assert.Equal(11, Progress.HintBalance);
		Assert.False(Progress.IsPremium());
		Unibiller.CompletePurchase(Unibiller.AllPurchasableItems[3]);
		Assert.Equal(31, Progress.HintBalance);
		Assert.True(Progress.IsPremium());
		Assert.Equal("Your purchase is successful", Toast.instance.message.text);
	}

	[Fact]
	public void AStoreReadyOnlyAfterTheShopOpenedStillSellsAndPays()
	{
		// With Offline set, Buy1 only shows the connection toast. After Offline is cleared, a
		// second Buy1 goes through and item 1 adds 3 (3 to 6).
		Unibiller.Offline = true;
		Level("w1l1");
		UI.ShowShopDialog();
		Host.Run(Program.SETTLE);
		Click("Buy1");
		Assert.Equal("Check your internet connection and try again", Toast.instance.message.text);
		Unibiller.Offline = false;
		Click("Buy1");
		Assert.True(Logged("purchase of hints_3 asked: unpaid"));
		Unibiller.CompletePurchase(Unibiller.AllPurchasableItems[1]);
		Assert.Equal(6, Progress.HintBalance);
	}

	[Fact]
	public void WatchingTheVideoLongEnoughGivesAFreeHintThenTheButtonWaits()
	{
		Level("w1l1");
		UI.ShowShopDialog();
		Host.Run(Program.SETTLE);
		// This uses Host.Click directly so the loading indicator can be seen before the settle
		// run.
		Host.Click("FreeHint");
		Assert.True(LoadingProgress.instance.progress.activeSelf);
		Host.Run(Program.SETTLE);
		Assert.True(Logged("[ads] showing video interstitial"));
		// The time runs while the app is paused. Three seconds pays nothing, and nine seconds adds
		// one hint (3 to 4).
		Host.Pause(true);
		Host.Run(3);
		Host.Pause(false);
		Assert.Equal(3, Progress.HintBalance);
		Assert.StartsWith("Watching video is not finished", Toast.instance.message.text);
		Click("FreeHint");
		Host.Pause(true);
		Host.Run(9);
		Host.Pause(false);
		Assert.Equal(4, Progress.HintBalance);
		Assert.Equal("You have just received a free hint!", Toast.instance.message.text);
		Host.Run(Program.SETTLE);
		// The button then waits on a clock just under 30 minutes, and is usable again after 1800
		// s.
		Assert.False(UI.shopDialog.freeButton.interactable);
		Assert.StartsWith("29:5", UI.shopDialog.watchVideoCLock.clockText.text);
		Host.Run(1800);
		Assert.True(UI.shopDialog.freeButton.interactable);
	}

	[Fact]
	public void PremiumIsOnlyBoughtAndThenRemovesTheLocksTagsAndBanner()
	{
		Level("w1l1");
		// Without premium, the completed level shows the ad banner.
		Keys("ruurrur");
		Assert.True(Logged("[ads] banner shown"));
		Click("Premium");
		Assert.True(UI.upgradePremium.gameObject.activeSelf);
		Click("BuyPremium");
		Assert.True(Logged("purchase of premium asked: unpaid"));
		Assert.False(Progress.IsPremium());
		Click("CloseUpgrade");
		Assert.False(UI.upgradePremium.gameObject.activeSelf);
		Click("Premium");
		// Completing item 0 while the upgrade panel is open plays the premium effect. Three
		// seconds later the panel and the level-complete premium button are gone.
		Unibiller.CompletePurchase(Unibiller.AllPurchasableItems[0]);
		Assert.True(UI.premiumEffect.gameObject.activeSelf);
		Host.Run(3);
		Assert.False(UI.upgradePremium.gameObject.activeSelf);
		Assert.False(UI.levelComplete.premiumBtn.activeSelf);
		// The eleventh world loses its premium tag but keeps its lock, and clicking it no longer
		// opens the upgrade panel.
		WorldItem world11 = Items<WorldItem>()[10];
		Assert.False(world11.premiumTag.gameObject.activeSelf);
		Assert.True(world11.lockImage.gameObject.activeSelf);
		Click("World 11");
		Assert.False(UI.upgradePremium.gameObject.activeSelf);
		Click("Replay");
		Debug.log.Clear();
		// The replay no longer shows the banner, and premium survives a restart on the same data.
		Keys("ruurrur");
		Assert.False(Logged("[ads] banner shown"));
		Start(false);
		Assert.True(Progress.IsPremium());
	}

	[Fact]
	public void LinksOpenAndShareSendsTheScreenshot()
	{
		Level("w1l1");
		Click("Facebook");
		Assert.True(Logged("[url] " + Settings.FACEBOOK_PAGE));
		Assert.True(Logged("[analytics] Google Analytics / Visit page / Facebook"));
		Keys("ruurrur");
		// The share button is clicked twice, and the first logged screenshot path must exist as a
		// file.
		Click("Share");
		Click("Share");
		Assert.True(File.Exists(Debug.log.Find(line => line.StartsWith("[screenshot] ")).Substring("[screenshot] ".Length)));
		// Each intent goes out after its own screenshot is written.
		Assert.Equal("sasa", string.Concat(Debug.log.Where(line => line.StartsWith("[screenshot] ") || line.StartsWith("[android] ")).Select(line => line[1])));
		Assert.True(Logged("[android] startActivity android.content.Intent {setAction(ACTION_SEND)"));
		Assert.True(Logged("putExtra(EXTRA_TEXT, Let's play with me"));
	}
}
