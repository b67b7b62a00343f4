/*
 * Exposes read-only Transform references to the parts of a hero panel: the frame and selected
 * frame, name, icon and icon border, weapon, armor and location names, and the ABL, STA and KNW
 * entries. Each reference lives in a private field marked SerializeField, so it is filled in on
 * the component in the Unity editor and never assigned by this code.
 */
using UnityEngine;

public class HeroPanelProperties : MonoBehaviour
{
    // Private variables
    [SerializeField] private Transform m_frameTransform = null;
    [SerializeField] private Transform m_frameSelectedTransform = null;
    [SerializeField] private Transform m_nameTransform = null;
    [SerializeField] private Transform m_iconTransform = null;
    [SerializeField] private Transform m_iconBorderTransform = null;
    [SerializeField] private Transform m_weaponNameTransform = null;
    [SerializeField] private Transform m_armorNameTransform = null;
    [SerializeField] private Transform m_locationNameTransform = null;
    [SerializeField] private Transform m_ablTransform = null;
    [SerializeField] private Transform m_staTransform = null;
    [SerializeField] private Transform m_knwTransform = null;

    //--------------------------------------------------------
    // Public Accessors
    //--------------------------------------------------------

    public Transform FrameTransform
    {
        // No getter checks or assigns its field; a slot left empty on the component comes back as
        // null, so callers must test the result before using it.
        get
        {
            return m_frameTransform;
        }
    }

    public Transform FrameSelectedTransform
    {
        get
        {
            return m_frameSelectedTransform;
        }
    }

    public Transform NameTransform
    {
        get
        {
            return m_nameTransform;
        }
    }

    public Transform IconTransform
    {
        get
        {
            return m_iconTransform;
        }
    }

    public Transform IconBorderTransform
    {
        get
        {
            return m_iconBorderTransform;
        }
    }

    public Transform WeaponNameTransform
    {
        get
        {
            return m_weaponNameTransform;
        }
    }

    public Transform ArmorNameTransform
    {
        get
        {
            return m_armorNameTransform;
        }
    }

    public Transform LocationNameTransform
    {
        get
        {
            return m_locationNameTransform;
        }
    }

    public Transform ABLTransform
    {
        get
        {
            return m_ablTransform;
        }
    }

    public Transform STATransform
    {
        get
        {
            return m_staTransform;
        }
    }

    public Transform KNWTransform
    {
        get
        {
            return m_knwTransform;
        }
    }
}
