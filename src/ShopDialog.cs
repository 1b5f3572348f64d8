/*
 * A hint shop dialog. Pack buttons buy hints through Unibill. A free button shows a video
 * interstitial, and the reward depends on how long the app stayed paused. Purchases are matched
 * back by their position in Unibiller.AllPurchasableItems with an offset of one, then credited
 * from VALUES. The free button is interactable only once the ACTION_WATCH_ADS clock allows it. The
 * dialog subscribes to IAP purchase completion in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ShopDialog : MonoBehaviour {
	public const string ACTION_WATCH_ADS = "action_watch_ads";
	public Animator anim;
	public AnimationClip hidingAnimation;
	/// <summary>
	/// VALUES and PRICES run parallel by button index: button 0 gives 3 hints and button 3 gives
	/// 40.
	/// </summary>
	protected int[] VALUES = new int[]{3,8,20,40};
	protected string[] PRICES= new string[]{"0.99$","1.99$","3.99$","5.99$"};
	protected PurchasableItem[] items;
    private bool watchVideo = false;
    private int watchVideoTime;
    public Button freeButton;
    public ClockText watchVideoCLock;

    /// <summary>
    /// Threshold compared against the gap between pause and resume times from
    /// CUtils.GetCurrentTime. The toast text calls it 8 seconds.
    /// </summary>
    private int WATCH_VIDEO_TIME = 8;

    /// <summary>
    /// The cooldown duration given to the watch-video clock and to CUtils.IsActionAvailable.
    /// </summary>
    private int WATCH_VIDEO_DURATION = 1800;
    // Use this for initialization	
	void Start () {
		// If Unibill is not ready yet, items stays null here and is reread on each click and each
		// purchase.
		if (Unibiller.Initialised) 
		{
			items = Unibiller.AllPurchasableItems;
		}
		else
		{
			IAP.instance.InitializeUnibill();
		}

		IAP.instance.onCompletePurchasing+=onPurchased;
	}	
	public void OnButtonClick(int index)
	{
		if (index < VALUES.Length)
		{
			if (Unibiller.Initialised)
			 {
				items = Unibiller.AllPurchasableItems;
				// Button index+1 skips the first catalogue item, so button 0 buys item 1.
				// onPurchased subtracts the same offset.
				Unibiller.initiatePurchase(items[index+1], string.Empty);
			}
			else  
			{
				Toast.instance.ShowMessage("Check your internet connection and try again", 2.5f);
			}
		}
	}
	private void onPurchased(PurchaseEvent e)
	{
        items = Unibiller.AllPurchasableItems;
        // IndexOf gives -1 for an item not in the list, which makes no -2 and credits nothing.
        // Catalogue item 0 gives -1 and is also skipped, but the success toast still shows in both
        // cases.
        int no = Array.IndexOf(items,e.PurchasedItem)-1;
        if (no >= 0 && no < VALUES.Length)
        {
			GameProgess.Instance.HintBalance+=VALUES[no];
			GameManager.instance.uiManager.UpdateHintNumber();
            // Packs 2 and 3 (20 and 40 hints) switch a non-premium player to premium. In every
            // other credited case, progress is saved directly here.
            if (no >= 2 && GameProgess.Instance.IsPremium()==false)
            {
                IAP.instance.ChangeToPremium();
            }
            else
            {

                GameProgess.Instance.SaveGameProgress();
            }
        }
	    Toast.instance.ShowMessage("Your purchase is successful", 2.5f);
	}	
	
	public void ShowDialog()
	{
        watchVideoCLock.duration = WATCH_VIDEO_DURATION;
        watchVideoCLock.action = ACTION_WATCH_ADS;
        // Removing before adding keeps a single subscription no matter how often the dialog is
        // shown.
        watchVideoCLock.onClockComplete -= UpdateUIClock;
        watchVideoCLock.onClockComplete += UpdateUIClock;
        watchVideoCLock.ShowClockText();
        UpdateUIClock();
        anim.SetTrigger("show");
	}

	public void CloseDialog()
	{
		this.anim.SetTrigger("hide");		
		Timer.Schedule(this,hidingAnimation.length,DoClose);
	}

	private void DoClose()
	{
		this.gameObject.SetActive(false);
	}

    public void OnFreeHintClick()
    {
        WatchVideo();
    }
    private void WatchVideo()
    {
        LoadingProgress.instance.ShowProgress(3f);
        // ShowInterstitial's result becomes watchVideo. When it is false, an ad is requested and
        // shown from the AdLoaded handler, which is registered with a -= then += pair so it never
        // doubles.
        watchVideo=AdmobController.instance.ShowInterstitial(true);
        if (!watchVideo)
        {
            AdmobController.instance.RequestInterstitial(true, false);
            AdmobController.instance.videoInterstitial.AdLoaded -= VideoInterstitialLoaded;
            AdmobController.instance.videoInterstitial.AdLoaded += VideoInterstitialLoaded;
        }
    }
    private void VideoInterstitialLoaded(object sender, EventArgs args)
    {
        watchVideo = AdmobController.instance.ShowInterstitial(true);
    }

    /// <summary>
    /// The reward relies on the app pausing while the video plays: the time is stored on pause and
    /// compared on resume. watchVideo is cleared after one resume, whether or not the hint was
    /// granted.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (watchVideo)
        {

            if (pause == true)
            {
                this.watchVideoTime = (int)CUtils.GetCurrentTime();
            }
            else
            {

                int currentTime = (int)CUtils.GetCurrentTime();
                if (currentTime - this.watchVideoTime > WATCH_VIDEO_TIME)
                {
                    ShowRewardWatchVideo();
                    Toast.instance.ShowMessage("You have just received a free hint!", 2.5f);
                }
                else
                {
                    Toast.instance.ShowMessage("Watching video is not finished, please wait at least 8 seconds!", 2.5f);
                }
                watchVideo = false;
            }
        }
    }
    private void ShowRewardWatchVideo()
    {
        GameProgess.Instance.HintBalance++;
        GameManager.instance.uiManager.UpdateHintNumber();
        GoogleAnalyticsV3.instance.LogEvent("Free Hint", "watch video", "watch video", 0);                  
        // Recording the action time restarts the cooldown, so UpdateUIClock then disables the free
        // button.
        CUtils.SetActionTime(ShopDialog.ACTION_WATCH_ADS);
        watchVideoCLock.ShowClockText();
        UpdateUIClock();
    }


    private void UpdateUIClock()
    {
        bool isAvailable = CUtils.IsActionAvailable(watchVideoCLock.action, watchVideoCLock.duration, true);
        this.freeButton.interactable = isAvailable;
    }

    public void OnDestroy()
    {
        IAP.instance.onCompletePurchasing -= onPurchased;
        
    }
}
