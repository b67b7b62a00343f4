/*
 * HUDRootProperties is a MonoBehaviour that holds references to the transforms of the HUD's parts
 * and exposes each through a get-only property. Those parts are the root, the lower, side, upper
 * and notification bars, their buttons, the days and fuel readouts with their floaty counterparts,
 * and the galaxy name text. It does no work of its own; it only gathers these references in one
 * component so they can be read without being assigned.
 */
using UnityEngine;

public class HUDRootProperties : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Each field is private but marked SerializeField, so Unity shows it in the Inspector and
    /// fills it from the scene or prefab. The null initializers apply only when nothing is assigned
    /// there, and the matching property then returns null.
    /// </summary>
    [SerializeField] private Transform m_root = null;
    [SerializeField] private Transform m_lowerBarTransform = null;
    [SerializeField] private Transform m_nextButtonTransform = null;
    [SerializeField] private Transform m_daysTextTransform = null;
    /// <summary>
    /// The floaty transforms are separate fields from the days text and fuel transforms beside
    /// them, so each pair has to be wired independently in the Inspector.
    /// </summary>
    [SerializeField] private Transform m_daysFloatyTransform = null;
    [SerializeField] private Transform m_fuelTransform = null;
    [SerializeField] private Transform m_fuelFloatyTransform = null;
    [SerializeField] private Transform m_galaxyNameTextTransform = null;
    [SerializeField] private Transform m_sideBarTransform = null;
    [SerializeField] private Transform m_questButtonTransform = null;
    [SerializeField] private Transform m_inventoryButtonTransform = null;
    [SerializeField] private Transform m_notificationButtonTransform = null;
    [SerializeField] private Transform m_notificationBarTransform = null;
    [SerializeField] private Transform m_settingsButtonTransform = null;
    [SerializeField] private Transform m_encyclopediaButtonTransform = null;
    [SerializeField] private Transform m_upperBarTransform = null;

    #endregion

    #region Functions

    #region Properties

    /// <summary>
    /// The properties have no setters, so the references cannot be reassigned through this class's
    /// public members; only serialization sets them.
    /// </summary>
    public Transform RootTransform
    {
        get { return m_root; }
    }

    public Transform LowerBarTransform
    {
        get { return m_lowerBarTransform; }
    }

    /// <summary>
    /// This property name spells "transform" in lower case, unlike the others, and callers must use
    /// it exactly as written.
    /// </summary>
    public Transform NextButtontransform
    {
        get { return m_nextButtonTransform; }
    }

    public Transform DaysTextTransform
    {
        get { return m_daysTextTransform; }
    }

    public Transform DaysFloatyTransform
    {
        get { return m_daysFloatyTransform; }
    }

    public Transform FuelTransform
    {
        get { return m_fuelTransform; }
    }

    public Transform FuelFloatyTransform
    {
        get { return m_fuelFloatyTransform; }
    }

    public Transform GalaxyNameTextTransform
    {
        get { return m_galaxyNameTextTransform; }
    }

    public Transform SideBarTransform
    {
        get { return m_sideBarTransform; }
    }

    public Transform QuestButtonTransform
    {
        get { return m_questButtonTransform; }
    }

    public Transform InventoryButtonTransform
    {
        get { return m_inventoryButtonTransform; }
    }

    public Transform NotificationButtonTransform
    {
        get { return m_notificationButtonTransform; }
    }

    public Transform NotificationBarTransform
    {
        get { return m_notificationBarTransform; }
    }

    public Transform SettingsButtonTransform
    {
        get { return m_settingsButtonTransform; }
    }

    public Transform EncyclopediaButtonTransform
    {
        get { return m_encyclopediaButtonTransform; }
    }

    public Transform UpperBarTransform
    {
        get { return m_upperBarTransform; }
    }

    #endregion

    #endregion
}
