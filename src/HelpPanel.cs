/*
 * Runs a paged help tutorial. Showing the panel resets to the first page. The next and previous
 * buttons trigger a page animation and swap the text and image 0.2 seconds later. Hiding the panel
 * runs onClose only while the ShowHelp preference is still 0. The shared currentStep indexes both
 * contentList and helpImageList, so each must hold at least maxStep entries.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HelpPanel : MonoBehaviour {
    private int currentStep = 0;
    public Animator helpPanel;
    public Image image;
    public Text content;
    public Sprite[] helpImageList;
    public Button nextButton;
    public Button previousButton;
    public Action onClose;
    /// <summary>
    /// currentStep is kept within 0 to maxStep-1. The default of 4 matches the four strings in
    /// contentList, so raising it without adding strings and sprites makes SetNewData throw
    /// IndexOutOfRangeException.
    /// </summary>
    public int maxStep=4;
    private string[] contentList = new string[] {
        "Get the block to fall into the square hole at the end of each stage using your finger moves.\n\nBe careful not to fall of the edges or the level will be restarted",
        "Bridges and switches are located in many levels. The switches are activated when they are pressed down by the block.\n\nYou do not need to stay resting on the switch to keep bridges closed",
        "There are two types of switches: Soft and Hard.\nSoft switches are activated when any part of your block presses it.\nHard switches require much more pressure so your block must be standing on its end to active it",
        "Yellow tiles are more fragile than the rest of the land.\n\n If your block stands up vertically on an orange tile, the tile will give way and your block will fall"
    };
    public void SetShowHelpPanel(bool isShow)
    {
        this.helpPanel.SetBool("isShow", isShow);
        if (isShow == true)
        {
            this.currentStep = 0;
            SetNewData();
            nextButton.gameObject.SetActive(true);
            previousButton.gameObject.SetActive(false);
        }
        else
        {
            // The stored flag reads as 0 until first set. The first close therefore writes 1 and
            // invokes onClose, and every later close skips the callback.
            if (PlayerPrefs.GetInt("ShowHelp",0) == 0)
            {
                PlayerPrefs.SetInt("ShowHelp", 1);
                if (this.onClose != null)
                {
                    this.onClose();
                }
            }
        }
    }
    public void ShowNext()
    {
        StartCoroutine(ShowNextCoroutine());
    }
    private IEnumerator ShowNextCoroutine()
    {
        this.helpPanel.SetTrigger("showNext");
        // The page data changes 0.2 seconds after the "showNext" trigger, while the animation
        // runs. Rapid clicks start overlapping coroutines that each try to advance the step.
        yield return new WaitForSeconds(0.2f);
        // The increment is clamped: with maxStep 4, a step of 3 stays 3, so extra clicks cannot
        // index past the arrays.
        if (currentStep < maxStep - 1)
        {
            currentStep++;
        }
        this.previousButton.gameObject.SetActive(true);
        SetNewData();
        // The next button hides on the last page, for example step 3 when maxStep is 4, so the
        // clamp above is rarely reached.
        if (currentStep == maxStep - 1)
        {
            this.nextButton.gameObject.SetActive(false);
        }
    }
    public void ShowPrevious()
    {
        StartCoroutine(ShowPreviousCoroutine());
    }
    private IEnumerator ShowPreviousCoroutine()
    {
        this.helpPanel.SetTrigger("showPrevious");
        yield return new WaitForSeconds(0.2f);
        if (currentStep > 0)
        {
            currentStep--;
        }
        this.nextButton.gameObject.SetActive(true);
        SetNewData();
        // The previous button hides once the first page is reached, mirroring how next is hidden
        // on the last page.
        if (currentStep==0)
        {
            this.previousButton.gameObject.SetActive(false);
        }
    }

    public void SetNewData()
    {
        content.text = contentList[currentStep];
        this.image.sprite=this.helpImageList[currentStep];
        // SetNativeSize resizes the Image to the sprite's pixel size, so help images of different
        // sizes are not stretched to a shared frame.
        this.image.SetNativeSize();
    }
}
