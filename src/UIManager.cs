/*
 * Drives the game's on-screen interface from one persistent MonoBehaviour that other code reaches
 * through the static instance property. It shows and hides buttons, labels and panels by setting
 * Animator bools and triggers, and uses coroutines with fixed waits so a hide animation can play
 * before its GameObject is deactivated. Hint and progress state come from GameProgess.Instance,
 * and GameManager.instance decides which button set the right-hand side shows. It also handles the
 * back key, outbound links with analytics events, the level-complete panel with its banner ad, and
 * sharing a screenshot through an Android intent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.IO;

public class UIManager : MonoBehaviour
{
    [HideInInspector]
    public bool isShowLevelList = false;
    public Text lblStage;
    public GameObject hintBtn;
    public GameObject hintedBtn;
    public Animator playModeBtns;
    public Animator expandPanel;
    public Animator premiumEffect;
    public Animator hintModeBtns;
    public Animator tgSound;
    public LevelComplete levelComplete;
    public Text lblStep;
    public Image imgStep;
    public Text hintNumber;
    public Text hintSpeed;
    public HintDialog hintDialog;
	public ShopDialog shopDialog;

    /// <summary>
    /// True while RotateUI runs, so UpdateStep starts no second rotation over one still turning.
    /// </summary>
    private bool rotating;

    public HelpPanel helpPanel;

    public UpgradePremium upgradePremium;

    public BackgroundChanger backgroundChanger;

    private static UIManager _instance;

    /// <summary>
    /// Finds the scene's UIManager on first access when Awake has not yet set _instance, and keeps
    /// its GameObject across scene loads.
    /// </summary>
    public static UIManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<UIManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// The first instance keeps itself and survives scene loads, and any later copy destroys its
    /// own GameObject so only one UIManager stays alive.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
            {
                GameObject.Destroy(this.gameObject);
            }
        }
    }

    public void UpdateStep(int step)
    {
        lblStep.text = step + "";

        // A step that arrives mid-rotation still updates the label but adds no extra quarter turn.
        if (!rotating)
        {
            StartCoroutine(RotateUI(imgStep.rectTransform, -90));
        }

    }

    public void PlayLowerStepEffect()
    {
        SoundManager.PlaySFX("lower_step");
        lblStep.GetComponent<Animator>().SetTrigger("lowerStep");
    }

    public void UpdateHintButton()
    {
        bool isViewedHint = GameProgess.Instance.hintedLevels.Contains(GameProgess.Instance.CurrentLevel);

        hintBtn.SetActive(!isViewedHint);
        hintedBtn.SetActive(isViewedHint);
    }

    public void SetShowAllButton(bool isShow)
    {
        lblStage.GetComponent<Animator>().SetBool("isShow", isShow);
        SetShowRightButton(isShow);
        tgSound.SetBool("isShow", isShow);
        lblStep.GetComponent<Animator>().SetBool("isShow", isShow);
    }

    /// <summary>
    /// In play mode the play buttons and the expand panel follow isShow, and hint buttons are only
    /// ever hidden here. In hint mode the hint buttons follow isShow, while play buttons and the
    /// expand panel are only hidden. The hint count is refreshed first so a newly shown button
    /// shows the current balance.
    /// </summary>
    public void SetShowRightButton(bool isShow)
    {
        UpdateHintNumber();
        if (GameManager.instance.IsPlayMode())
        {
            if (!isShow)
            {
                hintModeBtns.SetBool("isShow", isShow);
            }
            playModeBtns.SetBool("isShow", isShow);
            expandPanel.SetBool("isShow", isShow);
        }
        else
        {
            if (!isShow)
            {
                playModeBtns.SetBool("isShow", isShow);
            }
            hintModeBtns.SetBool("isShow", isShow);

            if (!isShow)
            {
                expandPanel.SetBool("isShow", isShow);
            }
        }
    }

    public void SetStage(string stage)
    {
        lblStage.text = stage;
    }

    /// <summary>
    /// eulerAngles.z reads back in the range 0 to 360. For example, a start of 270 with angle -90
    /// targets 180. At 350 degrees a second, a 90 degree turn takes about 0.26 s.
    /// </summary>
    IEnumerator RotateUI(RectTransform rectTransform, float angle)
    {
        rotating = true;
        
        float currentAngleZ = rectTransform.transform.rotation.eulerAngles.z;
        float newAngleZ = currentAngleZ + angle;

        // Mathf.MoveTowards returns the target exactly once it is within one step, so this exact
        // float comparison does end the loop.
        while (currentAngleZ != newAngleZ)
        {
			currentAngleZ = Mathf.MoveTowards (currentAngleZ, newAngleZ, Time.deltaTime * 350);
            rectTransform.transform.rotation = Quaternion.Euler(rectTransform.transform.rotation.eulerAngles.x, rectTransform.transform.rotation.eulerAngles.y, currentAngleZ);
            yield return null;
        }



        rotating = false;
    }

    /// <summary>
    /// The order depends on direction. Hiding the list first collapses the expand panel and waits
    /// 0.5 s before the labels and play buttons return. Showing it first hides those and waits 0.5
    /// s before the panel expands. isShowLevelList changes only after the whole transition.
    /// </summary>
    public IEnumerator ShowLevelList(bool isShow)
    {
        if (!isShow)
        {
            expandPanel.SetBool("isSuperShow", isShow);
            yield return new WaitForSeconds(0.5f);
        }
        lblStep.GetComponent<Animator>().SetBool("isShow", !isShow);
        playModeBtns.SetBool("isShow", !isShow);
        lblStage.GetComponent<Animator>().SetBool("isShow", !isShow);
        if(isShow)
        {   
            yield return new WaitForSeconds(0.5f);
            expandPanel.SetBool("isSuperShow", isShow);
        }

        this.isShowLevelList = isShow;
    }

    public void SetShowHelpPanel(bool isShow, Action onClose)
    {

        if (onClose != null)
        {
            // Each non-null callback is subscribed to the panel's onClose event.
            helpPanel.onClose += onClose;
        }

        if (isShow)
        {

            helpPanel.gameObject.SetActive(true);
            helpPanel.SetShowHelpPanel(isShow);
        }
        else
        {
            StartCoroutine(DeactiveHelpPanel());
        }
    }

    public void SetShowHelpPanel(bool isShow)
    {
        SetShowHelpPanel(isShow, null);
    }

    /// <summary>
    /// Deactivation waits 0.5 s so the panel's hide animation can play. Turning the object off at
    /// once would cut it off.
    /// </summary>
    private IEnumerator DeactiveHelpPanel()
    {
        helpPanel.SetShowHelpPanel(false);
        yield return new WaitForSeconds(0.5f);
        helpPanel.gameObject.SetActive(false);
    }

    public void SetShowUpgradePremium(bool isShow)
    {
        if (isShow)
        {
            // Premium players never see the upgrade dialog.
            if (!GameProgess.Instance.IsPremium())
            {
                upgradePremium.gameObject.SetActive(true);
                upgradePremium.SetShowUpdragePremium(isShow);
            }
        }
        else
        {
            StartCoroutine(DeactiveUpdragePremium());
        }
    }

    IEnumerator DeactiveUpdragePremium()
    {
        upgradePremium.SetShowUpdragePremium(false);
        yield return new WaitForSeconds(0.2f);
        upgradePremium.gameObject.SetActive(false);
    }

    public void ShowPremiumEffect()
    {
        if (upgradePremium.gameObject.activeSelf)
        {
            SetShowUpgradePremium(false);
        }
        StartCoroutine(ShowPremiumStamp(2));
    }

    /// <summary>
    /// The stamp stays shown for delay seconds, then gets 0.6 s for its hide animation before it is
    /// deactivated. The level-complete buttons are refreshed only after that.
    /// </summary>
    IEnumerator ShowPremiumStamp(float delay)
    {
        premiumEffect.gameObject.SetActive(true);
        premiumEffect.SetBool("isShow", true);
        
        yield return new WaitForSeconds(delay);
        premiumEffect.SetBool("isShow", false);

        yield return new WaitForSeconds(0.6f);
        premiumEffect.gameObject.SetActive(false);
        levelComplete.UpdateButtonsVisibility();
    }

    void Update()
    {
        // A first back press shows a 1.5 s toast. A second press while that toast is still showing
        // quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Toast.instance.isShowing)
            {
                Application.Quit();
            }
            else
            {
                Toast.instance.ShowMessage("Press back again to quit", 1.5f);
            }
        }
    }


    /// <summary>
    /// Indices 1 to 4 each open a page and log a matching Google Analytics event. Any other index
    /// does nothing.
    /// </summary>
    public void OnLinkPageButtonClick(int index)
    {
        switch (index)
        {
            case 1:
                {
                    Application.OpenURL("https://www.facebook.com/examplestudio");
                    GoogleAnalyticsV3.instance.LogEvent("Google Analytics", "Visit page", "Facebook", 0);
                    break;
                }
            case 2:
                {
                    Application.OpenURL("https://plus.google.com/000000000000000000000/posts");
                    GoogleAnalyticsV3.instance.LogEvent("Google Analytics", "Visit page", "Google", 0);
                    break;
                }
            case 3:
                {
                    Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
                    GoogleAnalyticsV3.instance.LogEvent("Google Analytics", "Visit page", "My store", 0);
                    break;
                }
            case 4:
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.bomber");
                    GoogleAnalyticsV3.instance.LogEvent("Promotion", "Expand Panel Promotion", "com.examplestudio.bomber", 0);
                    break;
                }
        }
    }

    /// <summary>
    /// True while any of the five overlay dialogs is active. The level-complete panel is not
    /// counted.
    /// </summary>
    public bool IsDialogOnScreen()
    {
        if (helpPanel.gameObject.activeSelf || 
            upgradePremium.gameObject.activeSelf ||
            premiumEffect.gameObject.activeSelf ||
            hintDialog.gameObject.activeSelf ||
			shopDialog.gameObject.activeSelf)
        {
            return true;
        }

        return false;
    }
        
	/// <summary>
	/// The panel is activated before its move counts are set and its show animation starts. A
	/// banner ad is shown alongside it and closed in HideLevelComplete.
	/// </summary>
	public void ShowLevelComplete(int current, int best, int designMove)
    {
        levelComplete.gameObject.SetActive(true);
		levelComplete.SetNewMove(current, best, designMove);
        levelComplete.GetComponent<Animator>().SetBool("isShow", true);

        // Show banner ad;
        CUtils.ShowBannerAd();

		GoogleAnalyticsV3.instance.LogEvent("Levels", "Completed level", "Completed level " + GameProgess.Instance.CurrentLevel, 0);
    }

    public void StartHideLevelComplete()
    {
        StartCoroutine(HideLevelComplete());
    }

    /// <summary>
    /// The panel gets 0.3 s to animate out before it is deactivated and the banner ad is closed.
    /// </summary>
    IEnumerator HideLevelComplete()
    {
        levelComplete.GetComponent<Animator>().SetBool("isShow", false);
        levelComplete.HideStars();

        yield return new WaitForSeconds(0.3f);
        levelComplete.gameObject.SetActive(false);

        CUtils.CloseBannerAd();
    }

    public void ShareMyBestMove()
    {
		GoogleAnalyticsV3.instance.LogEvent("Google Analytics", "More actions", "Click share", 0);

        StartCoroutine(ShareScreenshot());

    }

    /// <summary>
    /// Waits for the end of the frame so the capture holds a fully rendered frame. The old file is
    /// deleted first so the File.Exists loop waits for the new screenshot rather than finding a
    /// stale one.
    /// </summary>
    IEnumerator ShareScreenshot()
    {
        yield return new WaitForEndOfFrame();

        string destination = Path.Combine(Application.persistentDataPath, "MagicBloxorz.png");
        File.Delete(destination);
        Application.CaptureScreenshot("MagicBloxorz.png");        
        while (!File.Exists(destination)) yield return null;

        // Outside the editor, builds an Android ACTION_SEND intent carrying the PNG as a file URI
        // with text and subject extras, and starts it from Unity's current activity.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Let's play with me: https://play.google.com/store/apps/details?id=com.examplestudio.bloxorz");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Magic Bloxorz");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }

    public void UpdateHintNumber()
    {
        hintNumber.text = GameProgess.Instance.HintBalance.ToString();
    }

    public void UpdateHintSpeed(int speed)
    {
        // Any speed other than 1 is shown as "2x".
        hintSpeed.text = speed == 1 ? "1x" : "2x";
    }

	public void ShowHintDialog()
	{
		hintDialog.gameObject.SetActive (true);
		hintDialog.ShowDialog ();
	}

	public void ShowShopDialog()
	{
		shopDialog.gameObject.SetActive (true);
		shopDialog.ShowDialog ();
	}

}
