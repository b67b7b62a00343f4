/*
 * Holds Inspector-assigned Transform references for every element of an armory screen and hands
 * them out through read-only properties. Other code uses them to reach the panel's buttons, tabs,
 * scroll list, info screens and text fields without searching the hierarchy. Nothing here assigns
 * the fields at runtime: each value comes from the serialized scene or prefab, and any slot left
 * empty in the Inspector reads as null through its property. Each getter returns the scene
 * Transform itself, so callers that move, enable or re-parent it change the live panel, but they
 * cannot replace the reference stored here.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour so that Unity serializes the fields below from the component's scene
/// or prefab data.
/// </summary>
public class ArmoryPanelProperties : MonoBehaviour
{
    /// <summary>
    /// The fields in this block are private but marked SerializeField, so the Inspector can fill
    /// them while other classes see only the read-only properties further down.
    /// </summary>
    [SerializeField] private Transform m_centerTransform;
    [SerializeField] private Transform m_backButtonTransform;
    [SerializeField] private Transform m_equipButtonTransform;
    [SerializeField] private Transform m_removeButtonTransform;
    [SerializeField] private Transform m_weaponTabTransform;
    [SerializeField] private Transform m_armorTabTransform;
    [SerializeField] private Transform m_unitTabTransform;
    [SerializeField] private Transform m_sliderTransform;
    [SerializeField] private Transform m_panelTransform;
    [SerializeField] private Transform m_scrollUpTransform;
    [SerializeField] private Transform m_scrollDownTransform;
    /// <summary>
    /// From here to the armor element icon, the fields are named for hero, weapon and armor
    /// readouts. Each is a separate reference and is not looked up as a child of the primary info
    /// screen.
    /// </summary>
    [SerializeField] private Transform m_primaryInfoScreenTransform;
    [SerializeField] private Transform m_heroNameTransform;
    [SerializeField] private Transform m_heroSpriteTransform;
    [SerializeField] private Transform m_weaponNameTransform;
    [SerializeField] private Transform m_weaponSpriteTransform;
    [SerializeField] private Transform m_weaponValueTransform;
    [SerializeField] private Transform m_weaponElementTransform;
    [SerializeField] private Transform m_weaponDescBoxTransform;
    [SerializeField] private Transform m_weaponElementIcon;
    [SerializeField] private Transform m_armorNameTransform;
    [SerializeField] private Transform m_armorSpriteTransform;
    [SerializeField] private Transform m_armorValueTransform;
    [SerializeField] private Transform m_armorElementTransform;
    [SerializeField] private Transform m_armorDescBoxTransform;
    [SerializeField] private Transform m_armorElementIcon;
    [SerializeField] private Transform m_selectLabelTransform;
    /// <summary>
    /// These are the three stat text references. The third is named for int but is exposed as
    /// KNWTextTransform below.
    /// </summary>
    [SerializeField] private Transform m_ablTextTransform;
    [SerializeField] private Transform m_staTextTransform;
    [SerializeField] private Transform m_intTextTransform;
    [SerializeField] private Transform m_leftBorderTransform;
    [SerializeField] private Transform m_rightBorderTransform;
    [SerializeField] private Transform m_topBorderTransform;
    [SerializeField] private Transform m_placeTimeBarTransform;
    /// <summary>
    /// The alt info screen and the spec, item name, description and item sprite references after it
    /// form a second set of info fields, apart from the primary screen's.
    /// </summary>
    [SerializeField] private Transform m_altInfoScreen;
    [SerializeField] private Transform m_specBoxTransform;
    [SerializeField] private Transform m_itemNameTransform;
    /// <summary>
    /// The field is spelled m_descBoxTranform. Unity matches saved scene data by field name, so
    /// renaming it without FormerlySerializedAs would drop the Inspector assignment.
    /// </summary>
    [SerializeField] private Transform m_descBoxTranform;
    [SerializeField] private Transform m_itemSpriteTransform;

    /// <summary>
    /// Every property below is a getter with no setter and no null check, and it returns the field
    /// exactly as serialized.
    /// </summary>
    public Transform CenterTransform
    {
        get { return this.m_centerTransform; }
    }

    public Transform BackButtonTransform
    {
        get { return this.m_backButtonTransform; }
    }

    public Transform EquipButtonTransform
    {
        get { return this.m_equipButtonTransform; }
    }

    public Transform RemoveButtonTransform
    {
        get { return this.m_removeButtonTransform; }
    }

    public Transform WeaponTabTransform
    {
        get { return this.m_weaponTabTransform; }
    }

    public Transform ArmorTabTransform
    {
        get { return this.m_armorTabTransform; }
    }

    public Transform UnitTabTransform
    {
        get { return this.m_unitTabTransform; }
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

    public Transform PrimaryInfoScreenTransform
    {
        get { return this.m_primaryInfoScreenTransform; }
    }

    public Transform HeroNameTransform
    {
        get { return this.m_heroNameTransform; }
    }

    /// <summary>
    /// The property is named Image but is backed by the hero sprite field. The weapon and armor
    /// image properties follow the same pattern.
    /// </summary>
    public Transform HeroImageTransform
    {
        get { return this.m_heroSpriteTransform; }
    }

    public Transform WeaponNameTransform
    {
        get { return this.m_weaponNameTransform; }
    }

    public Transform WeaponImageTransform
    {
        get { return this.m_weaponSpriteTransform; }
    }

    public Transform WeaponValueTransform
    {
        get { return this.m_weaponValueTransform; }
    }

    public Transform WeaponElementTransform
    {
        get { return this.m_weaponElementTransform; }
    }

    public Transform WeaponDescBoxTransform
    {
        get { return this.m_weaponDescBoxTransform; }
    }

    /// <summary>
    /// Reads m_weaponElementIcon, which lacks the Transform suffix the other fields carry. The
    /// armor element icon property does the same.
    /// </summary>
    public Transform WeaponElementIconTransform
    {
        get { return this.m_weaponElementIcon; }
    }

    public Transform ArmorNameTransform
    {
        get { return this.m_armorNameTransform; }
    }

    public Transform ArmorImageTransform
    {
        get { return this.m_armorSpriteTransform; }
    }

    public Transform ArmorValueTransform
    {
        get { return this.m_armorValueTransform; }
    }

    public Transform ArmorElementTransform
    {
        get { return this.m_armorElementTransform; }
    }

    public Transform ArmorDescBoxTransform
    {
        get { return this.m_armorDescBoxTransform; }
    }

    public Transform ArmorElementIconTransform
    {
        get { return this.m_armorElementIcon; }
    }

    public Transform SelectLabelTransform
    {
        get { return this.m_selectLabelTransform; }
    }

    public Transform ABLTextTransform
    {
        get { return this.m_ablTextTransform; }
    }

    public Transform STATextTransform
    {
        get { return this.m_staTextTransform; }
    }

    /// <summary>
    /// Returns m_intTextTransform. The property name says KNW and the field says int, but both
    /// refer to the same serialized reference.
    /// </summary>
    public Transform KNWTextTransform
    {
        get { return this.m_intTextTransform; }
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

    public Transform AltInfoScreenTransform
    {
        get { return this.m_altInfoScreen; }
    }

    public Transform SpecBoxTransform
    {
        get { return this.m_specBoxTransform; }
    }

    public Transform ItemNameTransform
    {
        get { return this.m_itemNameTransform; }
    }

    /// <summary>
    /// Backed by the m_descBoxTranform field, which is distinct from the weapon and armor
    /// description boxes.
    /// </summary>
    public Transform DescBoxTransform
    {
        get { return this.m_descBoxTranform; }
    }

    public Transform ItemSpriteTransform
    {
        get { return this.m_itemSpriteTransform; }
    }
}
