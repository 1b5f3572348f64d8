using UnityEngine;
using System;

public class CUtils
{
	// The clock at start-up, carried on by the engine's real time.
	private static double startTime = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - Time.realtimeSinceStartup;

	/// <summary>
	/// Premium is the one item bought for good.
	/// </summary>
	public static bool IsBuyItem()
	{
		return GameProgess.Instance.IsPremium();
	}

	public static void ShowBannerAd()
	{
		if (!IsBuyItem())
		{
			AdmobController.instance.ShowBanner();
		}
	}

	public static void CloseBannerAd()
	{
		AdmobController.instance.HideBanner();
	}

	/// <summary>
	/// Seconds since 1970.
	/// </summary>
	public static double GetCurrentTime()
	{
		return startTime + Time.realtimeSinceStartup;
	}

	public static void SetActionTime(string action)
	{
		PlayerPrefs.SetInt(action, (int)GetCurrentTime());
	}

	/// <summary>
	/// True once seconds have passed since the action was last done; an action never done gives availableFirstTime.
	/// </summary>
	public static bool IsActionAvailable(string action, int seconds, bool availableFirstTime)
	{
		if (!PlayerPrefs.HasKey(action))
		{
			return availableFirstTime;
		}
		return GetCurrentTime() - PlayerPrefs.GetInt(action) >= seconds;
	}
}
