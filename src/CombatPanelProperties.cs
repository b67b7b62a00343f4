/*
 * Holds Inspector-assigned Transform references for a combat panel's scroll list, combat and back
 * buttons and borders. Each is exposed through a read-only getter that returns the live scene
 * Transform, or null if the slot was never filled.
 */
using UnityEngine;

public class CombatPanelProperties : MonoBehaviour
{
    /// <summary>
    /// These are private SerializeField fields: Unity fills them from scene or prefab data by field
    /// name, and no code here changes them afterwards.
    /// </summary>
    [SerializeField] private Transform m_centerTransform;
    [SerializeField] private Transform m_sliderTransform;
    [SerializeField] private Transform m_scrollUpTransform;
    [SerializeField] private Transform m_scrollDownTransform;
    [SerializeField] private Transform m_panelTransform;
    [SerializeField] private Transform m_combatButtonTransform;
    [SerializeField] private Transform m_leftBorderTransform;
    [SerializeField] private Transform m_rightBorderTransform;
    [SerializeField] private Transform m_topBorderTransform;
    [SerializeField] private Transform m_backButtonTransform; 

    public Transform CenterTransform
    {
        get { return this.m_centerTransform; }
    }

    public Transform SliderTransform
    {
        get { return this.m_sliderTransform; }
    }

    public Transform ScrollUpButtonTransform
    {
        get { return this.m_scrollUpTransform; }
    }

    public Transform ScrollDownButtonTransform
    {
        get { return this.m_scrollDownTransform; }
    }

    public Transform PanelTransform
    {
        get { return this.m_panelTransform; }
    }

    /// <summary>
    /// The combat button is the one element here that the armory panel lacks. The center, slider,
    /// panel, scroll, border and back fields repeat that panel's set.
    /// </summary>
    public Transform CombatButtonTransform
    {
        get { return this.m_combatButtonTransform; }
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

    public Transform BackButtonTransform
    {
        get { return this.m_backButtonTransform; }
    }
}
