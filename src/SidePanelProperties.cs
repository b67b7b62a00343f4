/*
 * Exposes read-only Transform references to the parts of a side panel: its label, unit and planet
 * buttons, left part, slider, panel body, and up and down arrows. Each comes from a private
 * SerializeField field set in the Unity editor; none is assigned in code.
 */
using UnityEngine;

public class SidePanelProperties : MonoBehaviour
{
    // Private variables
    [SerializeField] private Transform m_labelTransform = null;
    [SerializeField] private Transform m_unitButtonTransform = null; 
    [SerializeField] private Transform m_planetButtonTransform = null;
    [SerializeField] private Transform m_leftTransform = null;    
    [SerializeField] private Transform m_sliderTransform = null;
    [SerializeField] private Transform m_panelTransform = null;
    [SerializeField] private Transform m_arrowUpTransform = null;
    [SerializeField] private Transform m_arrowDownTransform = null;

    //--------------------------------------------------------
    // Public Accessors
    //--------------------------------------------------------

    public Transform LabelTransform
    {
        // Like every getter here, this returns the field as stored, so an unassigned slot yields
        // null and callers must check before use.
        get
        {
            return m_labelTransform;
        }
    }

    public Transform UnitButtonTransform
    {
        get
        {
            return m_unitButtonTransform;
        }
    }

    public Transform PlanetButtonTransform
    {
        get
        {
            return m_planetButtonTransform;
        }
    }

    public Transform LeftTransform
    {
        get
        {
            return m_leftTransform;
        }
    }

    public Transform SliderTransform
    {
        get
        {
            return m_sliderTransform;
        }
    }

    public Transform PanelTransform
    {
        get
        {
            return m_panelTransform;
        }
    }

    public Transform ArrowUpTransform
    {
        get
        {
            return m_arrowUpTransform;
        }
    }

    public Transform ArrowDownTransform
    {
        get
        {
            return m_arrowDownTransform;
        }
    }
}
