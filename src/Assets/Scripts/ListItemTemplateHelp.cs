/*
 * Holds references to the named parts of a list item template and its text colors, so code filling
 * the item can reach them directly.
 */
using UnityEngine;

public class ListItemTemplateHelp : MonoBehaviour
{
	// Various named objects in the template
	public UIStateToggleBtn StateToggle;
	public UIRadioBtn RadioButton;
	public SpriteText NAME;
	public SpriteText POWER;
	public SpriteText PRICE;
	public Transform ManufacturerTransform;
	public Transform PreviewTransform;
	public CurrencySwitch Currency;
	public StatArrowSwitch StatArrow;
	
	// Text colors
	public Color CreditColor;
	public Color SpaceBucksColor;
	public Color InAffordableColor;	

}
