using UnityEngine;

/// <summary>
/// Shows the loading indicator for some seconds, while an ad is fetched.
/// </summary>
public class LoadingProgress : MonoBehaviour
{
	public static LoadingProgress instance;
	public GameObject progress;

	void Awake()
	{
		instance = this;
	}

	public void ShowProgress(float seconds)
	{
		progress.SetActive(true);
		Timer.Schedule(this, seconds, () => progress.SetActive(false));
	}
}
