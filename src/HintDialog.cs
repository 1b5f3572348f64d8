/*
 * Asks whether to spend a hint. Yes decrements HintBalance and starts hint mode. Either answer
 * plays the "hide" trigger and deactivates the object once the hiding clip's length has passed.
 */
using UnityEngine;

public class HintDialog : MonoBehaviour {

	public Animator anim;
	public AnimationClip hidingAnimation;
	public void ShowDialog()
	{
		this.anim.SetTrigger("show");
	}
	private void CloseDialog()
	{
		this.anim.SetTrigger("hide");		
		Timer.Schedule(this,hidingAnimation.length,DoClose);
	}
	private void DoClose()
	{
		this.gameObject.SetActive(false);
	}

	public void OnYesClick()
	{
		GameProgess.Instance.HintBalance--;		
		GameManager.instance.StartHintMode();
		CloseDialog();
	}
	public void OnNoClick()
	{
		CloseDialog();
	}
}
