/*
 * Holds references to one level button's UI parts and the Item data it shows.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelItem : MonoBehaviour {

	public Button button;
	public Text nameLabel;
	public Image stepImage;
	public Text stepLabel;
	public Image lockImage;
	public Image selectedImage;
	public Item data;
}
