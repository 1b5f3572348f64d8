using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message for some seconds; a newer message takes over the time of the one before.
/// </summary>
public class Toast : MonoBehaviour
{
	public static Toast instance;
	public Text message;
	[HideInInspector]
	public bool isShowing;
	private int shown;

	void Awake()
	{
		instance = this;
	}

	public void ShowMessage(string text, float seconds)
	{
		message.text = text;
		message.gameObject.SetActive(true);
		isShowing = true;
		int current = ++shown;
		Timer.Schedule(this, seconds, () => {
			if (current == shown)
			{
				isShowing = false;
				message.gameObject.SetActive(false);
			}
		});
	}
}
