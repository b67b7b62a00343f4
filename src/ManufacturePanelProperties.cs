/*
 * Holds Inspector-assigned Transform references for a manufacture screen. These cover the back,
 * create, ongoing and count buttons, the weapon, armor and tool tabs, and a main scroll list. They
 * also cover a primary info screen with name, description, requirement, image, amount and slider
 * parts, an ongoing info screen, and a second alt scroll list. Each getter hands out the live
 * scene Transform unchanged, or null where the Inspector slot is empty, and none can be reassigned
 * from outside.
 */
using UnityEngine;

public class ManufacturePanelProperties : MonoBehaviour
{
	[SerializeField] private Transform m_centerTransform;
	[SerializeField] private Transform m_backButtonTransform;
	[SerializeField] private Transform m_createButtonTransform;
	[SerializeField] private Transform m_ongoingButtonTransform;
	/// <summary>
	/// Count up and count down are two separate button references. Any amount they step is kept by
	/// the calling code, not here.
	/// </summary>
	[SerializeField] private Transform m_countUpTransform;
	[SerializeField] private Transform m_countDownTransform;
	[SerializeField] private Transform m_weaponTabTransform;
	[SerializeField] private Transform m_armorTabTransform;
	[SerializeField] private Transform m_toolTabTransform;
	[SerializeField] private Transform m_sliderTransform;
	[SerializeField] private Transform m_panelTransform;
	[SerializeField] private Transform m_scrollUpTransform;
	[SerializeField] private Transform m_scrollDownTransform;
	[SerializeField] private Transform m_primaryInfoScreen;
	/// <summary>
	/// Slider root and slider background are stored apart from m_sliderTransform, so each can be
	/// reached independently of the list slider.
	/// </summary>
	[SerializeField] private Transform m_sliderRootTransform;
	[SerializeField] private Transform m_sliderBGTransform;
	[SerializeField] private Transform m_nameTransform;
	[SerializeField] private Transform m_descriptionTransform;
	[SerializeField] private Transform m_requirementTransform;
	[SerializeField] private Transform m_itemSpriteTransform;
	[SerializeField] private Transform m_amountTransform;
	[SerializeField] private Transform m_selectLabelTransform;
	[SerializeField] private Transform m_leftBorderTransform;
	[SerializeField] private Transform m_rightBorderTransform;
	[SerializeField] private Transform m_topBorderTransform;
	[SerializeField] private Transform m_placeTimeBarTransform;
	/// <summary>
	/// The ongoing info screen and the manufacture list button sit next to the alt list fields
	/// below.
	/// </summary>
	[SerializeField] private Transform m_ongoingInfoScreenTransform;
	[SerializeField] private Transform m_manufactureListButtonTransform;
	/// <summary>
	/// The alt slider, panel and scroll buttons are a full second set. Code that scrolls a list
	/// must use the matching alt or non-alt getters, since nothing here links the two.
	/// </summary>
	[SerializeField] private Transform m_altSliderTransform;
	[SerializeField] private Transform m_altPanelTransform;
	[SerializeField] private Transform m_altScrollUpTransform;
	[SerializeField] private Transform m_altScrollDownTransform;

    public Transform CenterTransform
    {
        get { return this.m_centerTransform; }
    }

	public Transform BackButtonTransform
	{
		get { return this.m_backButtonTransform; }
	}

	public Transform CreateButtonTransform
	{
		get { return this.m_createButtonTransform; }
	}

	public Transform OnGoingButtonTransform
	{
		get { return this.m_ongoingButtonTransform; }
	}

	public Transform CountUpTransform
	{
		get { return this.m_countUpTransform; }
	}

	public Transform CountDownTransform
	{
		get { return this.m_countDownTransform; }
	}

	public Transform WeaponTabTransform
	{
		get { return this.m_weaponTabTransform; }
	}

	public Transform ArmorTabTransform
	{
		get { return this.m_armorTabTransform; }
	}

	public Transform ToolTabTransform
	{
		get { return this.m_toolTabTransform; }
	}

	public Transform SliderTransform
	{
		get { return this.m_sliderTransform; }
	}

	public Transform PanelTransform
	{
		get { return this.m_panelTransform; }
	}

	public Transform ScrollUpButtonTransform
	{
		get { return this.m_scrollUpTransform; }
	}

	public Transform ScrollDownButtonTransform
	{
		get { return this.m_scrollDownTransform; }
	}

    /// <summary>
    /// Unlike the other properties, its name has no Transform suffix, but it still returns the
    /// serialized screen Transform.
    /// </summary>
    public Transform PrimaryInfoScreen
    {
        get { return this.m_primaryInfoScreen; }
    }

	public Transform SliderRootTransform
	{
		get { return this.m_sliderRootTransform; }
	}

	public Transform SliderBGTransform
	{
		get { return this.m_sliderBGTransform; }
	}

	public Transform NameTransform
	{
		get { return this.m_nameTransform; }
	}

	public Transform DescriptionTransform
	{
		get { return this.m_descriptionTransform; }
	}

	public Transform RequirementTransform
	{
		get { return this.m_requirementTransform; }
	}

	/// <summary>
	/// The property is named Image but is backed by m_itemSpriteTransform.
	/// </summary>
	public Transform ItemImageTransform
	{
		get { return this.m_itemSpriteTransform; }
	}

	public Transform AmountTransform
	{
		get { return this.m_amountTransform; }
	}

	public Transform SelectLabelTransform
	{
		get { return this.m_selectLabelTransform; }
	}

	public Transform LeftBorderTransform
	{
		get { return this.m_leftBorderTransform; }
	}

	public Transform RightBorderTransform
	{
		get { return this.m_rightBorderTransform; }
	}

	public Transform TopBorderTransform
	{
		get { return this.m_topBorderTransform; }
	}

	public Transform PlaceTimeBarTransform
	{
		get { return this.m_placeTimeBarTransform; }
	}

	/// <summary>
	/// The property casing is OnGoing while the field is m_ongoingInfoScreenTransform. Callers must
	/// use the property name as written.
	/// </summary>
	public Transform OnGoingInfoScreenTransform
	{
		get { return this.m_ongoingInfoScreenTransform; }
	}

	public Transform ManufactureListButtonTransform
	{
		get { return this.m_manufactureListButtonTransform; }
	}

	public Transform AltSliderTransform
	{
		get { return this.m_altSliderTransform; }
	}

	public Transform AltPanelTransform
	{
		get { return this.m_altPanelTransform; }
	}

	public Transform AltScrollUpButtonTransform
	{
		get { return this.m_altScrollUpTransform; }
	}

	public Transform AltScrollDownButtonTransform
	{
		get { return this.m_altScrollDownTransform; }
	}
}
