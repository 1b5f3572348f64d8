using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each world has its own background, taken in turn from the list.
/// </summary>
public class BackgroundChanger : MonoBehaviour
{
	public Image background;
	public Sprite[] backgrounds;

	public void UpdateBackground()
	{
		int worldNo = GameProgess.GetWorldNo(GameProgess.Instance.CurrentLevel);
		background.sprite = backgrounds[(worldNo - 1) % backgrounds.Length];
	}
}
