using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Counts down, as mm:ss, the time left until duration seconds have passed since the action was last done
/// (CUtils.SetActionTime), then clears its text and raises onClockComplete.
/// </summary>
public class ClockText : MonoBehaviour
{
	public Text clockText;
	[HideInInspector]
	public int duration;
	[HideInInspector]
	public string action;
	public Action onClockComplete;
	private Coroutine countDown;

	public void ShowClockText()
	{
		StopCoroutine(countDown);
		countDown = StartCoroutine(CountDown());
	}

	private IEnumerator CountDown()
	{
		while (!CUtils.IsActionAvailable(action, duration, true))
		{
			int remain = (int)(PlayerPrefs.GetInt(action) + duration - CUtils.GetCurrentTime());
			clockText.text = (remain / 60).ToString("00") + ":" + (remain % 60).ToString("00");
			yield return new WaitForSeconds(1f);
		}
		clockText.text = string.Empty;
		if (onClockComplete != null)
		{
			onClockComplete();
		}
	}
}
