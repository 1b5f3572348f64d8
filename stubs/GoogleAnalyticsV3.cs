// Stand-in for the Google Analytics plug-in: each event is logged instead of sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake()
	{
		instance = this;
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("[analytics] " + category + " / " + action + " / " + label + " / " + value);
	}
}
