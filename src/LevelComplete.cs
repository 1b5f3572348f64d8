/*
 * Fills the level-complete screen with current, best and design move counts and plays one to three
 * star animations with sounds at staggered delays. Each time the object is enabled, the premium
 * button's visibility is refreshed from CUtils.IsBuyItem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LevelComplete : MonoBehaviour {
	public Text currentMove;
	public Text bestMove;
	public Text designMove;
	public GameObject premiumBtn;
    public GameObject restoreBtn;
	public Image[] stars;
	public void SetNewMove(int current,int best,int design)
	{
		currentMove.text=current.ToString();
        bestMove.text ="Best Moves " + best.ToString();
        designMove.text = "Design Moves " + design.ToString();
		// Stars come from moves compared with design moves. With a design of 10, 12 or fewer moves
		// give 3 stars, 13 to 15 give 2, and more give 1.
		int starNumber=current<=design*1.2f?3:(current<=design*1.5f?2:1);
		float s=0.5f;
		for(int i=0;i<starNumber;i++)
		{
			// The delays accumulate: star 0 shows at 0.5 s, star 1 at 0.8 s and star 2 at 1.4 s.
			s=s+i*0.3f;
			// play the star animation;
			StartCoroutine(ShowStar(i,s));
		}
	}
	public void HideStars()
	{		
		foreach(Image star in stars)
		{
			star.GetComponent<Animator>().SetTrigger("hide");
		}
	}
    IEnumerator ShowStar(int starIndex,float delay)
    {
        yield return new WaitForSeconds(delay);        
        stars[starIndex].GetComponent<Animator>().SetTrigger("show");
		// Sound names are 1-based, running from "star_1" to "star_3".
		SoundManager.PlaySFX ("star_" + (starIndex + 1), false);
    }

    public void OnEnable()
    {
        UpdateButtonsVisibility();
    }

    public void UpdateButtonsVisibility()
    {
        premiumBtn.SetActive(!CUtils.IsBuyItem());
        restoreBtn.SetActive(false);
    }
}
