/*
 * Shows and hides the upgrade-to-premium dialog through "show" and "hide" triggers. Hiding
 * deactivates the GameObject once the hide clip's length has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePremium : MonoBehaviour {

    public GameObject restoreBtn;
    public Text upgradeDescriptText;

    public Animator upgradePremium;
    public AnimationClip hidingAnimation;

	void Start () {
        upgradeDescriptText.text = "Get Premium to remove ads";

        restoreBtn.SetActive(false);
	}

    public void SetShowUpdragePremium(bool isShow)
    {

        if (isShow)
        {
            upgradePremium.SetTrigger("show");
        }
        else
        {
            upgradePremium.SetTrigger("hide");
            // Waits the hide clip's length so the object is deactivated only after the animation
            // finishes.
            Timer.Schedule(this, hidingAnimation.length, DoClose);
        }
    }

    private void DoClose()
    {
        gameObject.SetActive(false);
    }
}
