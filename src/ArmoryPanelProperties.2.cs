/*
 * Holds references to objects in the armory and equip layouts, assigned in the Unity inspector,
 * and exposes each through a read-only property. ArmoryScene takes this component from whichever
 * root prefab it loads and reads these transforms to attach buttons, list panels, sliders and
 * text. A field left unassigned stays null. ArmoryScene null-checks some of these before use but
 * reads others directly, such as the stat texts, item name and hero name. Those must therefore be
 * set on any prefab whose layout reaches that code.
 */
using UnityEngine;

public class ArmoryPanelProperties : MonoBehaviour
{
    // Transforms
    [SerializeField] Transform m_BackButtonTransform = null;
    [SerializeField] Transform m_EquipButtonTransform = null;
    [SerializeField] Transform m_RemoveButtonTransform = null;

    /// <summary>
    /// Tab buttons plus a label that ArmoryScene fills with the selected tab's enum name. The Units
    /// tab may stay unassigned, because ArmoryScene wires it only on the armory layout and swaps
    /// its sprite only when it is present.
    /// </summary>
    [SerializeField] Transform m_WeaponTabTransform = null;
    [SerializeField] Transform m_ArmorTabTransform = null;
    [SerializeField] Transform m_UnitTabTransform = null;
    [SerializeField] Transform m_SelectLabelTransform = null;

    /// <summary>
    /// Text and portrait that ArmoryScene fills with the chosen hero's name and icon.
    /// </summary>
    [SerializeField] Transform m_HeroNameTransform = null;
    [SerializeField] Transform m_HeroImageTransform = null;

    /// <summary>
    /// The primary screen shows equipped weapon and armor details. On the armory layout ArmoryScene
    /// makes it active for the Units tab and hides it for item tabs, toggling it against
    /// AltInfoScreenTransform.
    /// </summary>
    [SerializeField] Transform m_PrimaryInfoScreenTransform = null;
    [SerializeField] Transform m_WeaponValueTransform = null;
    [SerializeField] Transform m_WeaponNameTransform = null;
    [SerializeField] Transform m_WeaponImageTransform = null;
    [SerializeField] Transform m_WeaponDescBoxTransform = null;
    [SerializeField] Transform m_WeaponElementIconTransform = null;

    [SerializeField] Transform m_ArmorValueTransform = null;
    [SerializeField] Transform m_ArmorNameTransform = null;
    [SerializeField] Transform m_ArmorImageTransform = null;
    [SerializeField] Transform m_ArmorDescBoxTransform = null;
    [SerializeField] Transform m_ArmorElementIconTransform = null;

    /// <summary>
    /// Each stat text is written as the base value, " + ", and then the bonus.
    /// </summary>
    [SerializeField] Transform m_ABLTextTransform = null;
    [SerializeField] Transform m_KNWTextTransform = null;
    [SerializeField] Transform m_STATextTransform = null;

    /// <summary>
    /// Single-item view for the armory item tabs. ItemSpriteTransform must have a child named
    /// "border", and SpecBox and DescBox must each have a child named "Text".
    /// </summary>
    [SerializeField] Transform m_AltInfoScreenTransform = null;
    [SerializeField] Transform m_ItemSpriteTransform = null;
    [SerializeField] Transform m_ItemNameTransform = null;
    [SerializeField] Transform m_SpecBoxTransform = null;
    [SerializeField] Transform m_DescBoxTransform = null;

    /// <summary>
    /// The slider must have a child "BG" for its tapped and untapped sprite swap. The parent of the
    /// scroll-down button is shown and hidden together with the slider.
    /// </summary>
    [SerializeField] Transform m_SliderTransform = null;
    [SerializeField] Transform m_PanelTransform = null;
    [SerializeField] Transform m_ScrollUpButtonTransform = null;
    [SerializeField] Transform m_ScrollDownButtonTransform = null;
    [SerializeField] Transform m_LeftBorderTransform = null;
    [SerializeField] Transform m_RightBorderTransform = null;
    [SerializeField] Transform m_TopBorderTransform = null;

    /// <summary>
    /// ArmoryScene rescales PlaceTimeBar horizontally to the screen width, then centres Center and
    /// runs the opening and closing scale animation on it.
    /// </summary>
    [SerializeField] Transform m_PlaceTimeBarTransform = null;
    [SerializeField] Transform m_CenterTransform = null;

    #region Properties

    /// <summary>
    /// Getters only, so other code can read these references but can't replace them.
    /// </summary>
    public Transform BackButtonTransform { get { return m_BackButtonTransform; } }
    public Transform EquipButtonTransform { get { return m_EquipButtonTransform; } }
    public Transform RemoveButtonTransform { get { return m_RemoveButtonTransform; } }

    public Transform WeaponTabTransform { get { return m_WeaponTabTransform; } }
    public Transform ArmorTabTransform { get { return m_ArmorTabTransform; } }
    public Transform UnitTabTransform { get { return m_UnitTabTransform; } }
    public Transform SelectLabelTransform { get { return m_SelectLabelTransform; } }

    public Transform HeroNameTransform { get { return m_HeroNameTransform; } }
    public Transform HeroImageTransform { get { return m_HeroImageTransform; } }

    public Transform PrimaryInfoScreenTransform { get { return m_PrimaryInfoScreenTransform; } }
    public Transform WeaponValueTransform { get { return m_WeaponValueTransform; } }
    public Transform WeaponNameTransform { get { return m_WeaponNameTransform; } }
    public Transform WeaponImageTransform { get { return m_WeaponImageTransform; } }
    public Transform WeaponDescBoxTransform { get { return m_WeaponDescBoxTransform; } }
    public Transform WeaponElementIconTransform { get { return m_WeaponElementIconTransform; } }

    public Transform ArmorValueTransform { get { return m_ArmorValueTransform; } }
    public Transform ArmorNameTransform { get { return m_ArmorNameTransform; } }
    public Transform ArmorImageTransform { get { return m_ArmorImageTransform; } }
    public Transform ArmorDescBoxTransform { get { return m_ArmorDescBoxTransform; } }
    public Transform ArmorElementIconTransform { get { return m_ArmorElementIconTransform; } }

    public Transform ABLTextTransform { get { return m_ABLTextTransform; } }
    public Transform KNWTextTransform { get { return m_KNWTextTransform; } }
    public Transform STATextTransform { get { return m_STATextTransform; } }

    public Transform AltInfoScreenTransform { get { return m_AltInfoScreenTransform; } }
    public Transform ItemSpriteTransform { get { return m_ItemSpriteTransform; } }
    public Transform ItemNameTransform { get { return m_ItemNameTransform; } }
    public Transform SpecBoxTransform { get { return m_SpecBoxTransform; } }
    public Transform DescBoxTransform { get { return m_DescBoxTransform; } }

    public Transform SliderTransform { get { return m_SliderTransform; } }
    public Transform PanelTransform { get { return m_PanelTransform; } }
    public Transform ScrollUpButtonTransform { get { return m_ScrollUpButtonTransform; } }
    public Transform ScrollDownButtonTransform { get { return m_ScrollDownButtonTransform; } }
    public Transform LeftBorderTransform { get { return m_LeftBorderTransform; } }
    public Transform RightBorderTransform { get { return m_RightBorderTransform; } }
    public Transform TopBorderTransform { get { return m_TopBorderTransform; } }

    public Transform PlaceTimeBarTransform { get { return m_PlaceTimeBarTransform; } }
    public Transform CenterTransform { get { return m_CenterTransform; } }

    #endregion
}
