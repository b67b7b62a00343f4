/*
 * Exposes read-only Transform references to a planet panel's name, slot label, planet icon and
 * sprite root, each filled in through a SerializeField field in the Unity editor.
 */
using UnityEngine;

public class PlanetPanelProperties : MonoBehaviour
{
    // Private variables
    [SerializeField] private Transform m_nameTransform = null;
    [SerializeField] private Transform m_slotLabelTransform = null;
    [SerializeField] private Transform m_planetIconTransform = null;
    [SerializeField] private Transform m_spriteRootTransform = null;

    //--------------------------------------------------------
    // Public Accessors
    //--------------------------------------------------------

    public Transform NameTransform
    {
        get
        {
            // Returns null if the field was left unassigned on the component.
            return m_nameTransform;
        }
    }

    public Transform SlotLabelTransform
    {
        get
        {
            return m_slotLabelTransform;
        }
    }

    public Transform PlanetIconTransform
    {
        get
        {
            return m_planetIconTransform;
        }
    }

    public Transform SpriteRootTransform
    {
        get
        {
            return m_spriteRootTransform;
        }
    }
}
