// Stand-in for the AdMob ad controller: a requested interstitial arrives on the next frame and raises AdLoaded;
// showing it and the banner is logged.
using System;
using System.Collections;
using UnityEngine;

public class InterstitialAd
{
	public event EventHandler<EventArgs> AdLoaded;
	internal bool loaded;
	internal void OnLoaded(object sender) { loaded = true; AdLoaded?.Invoke(sender, EventArgs.Empty); }
}

public class AdmobController : MonoBehaviour
{
	public static AdmobController instance;
	public InterstitialAd interstitial = new InterstitialAd();
	public InterstitialAd videoInterstitial = new InterstitialAd();

	void Awake()
	{
		instance = this;
	}

	public bool ShowInterstitial(bool video)
	{
		InterstitialAd ad = video ? videoInterstitial : interstitial;
		if (!ad.loaded)
		{
			return false;
		}
		ad.loaded = false;
		Debug.Log("[ads] showing " + (video ? "video " : "") + "interstitial");
		return true;
	}

	public void RequestInterstitial(bool video, bool show)
	{
		Debug.Log("[ads] requesting " + (video ? "video " : "") + "interstitial");
		StartCoroutine(Load(video, show));
	}

	private IEnumerator Load(bool video, bool show)
	{
		// Each load here succeeds one frame later; in the Google Mobile Ads SDK a load goes over
		// the network and can fail.
		yield return null;
		(video ? videoInterstitial : interstitial).OnLoaded(this);
		if (show)
		{
			ShowInterstitial(video);
		}
	}

	public void ShowBanner() { Debug.Log("[ads] banner shown"); }
	public void HideBanner() { Debug.Log("[ads] banner hidden"); }
}
