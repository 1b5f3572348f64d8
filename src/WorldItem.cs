/*
 * Holds the button, name label, star images, lock and premium tag for one World entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldItem : MonoBehaviour
{
    public Button button;
    public Text nameLabel;
    public Image[] listStarImage;
    public Image lockImage;

    public Image premiumTag;

    public World data;
}
