/*
 * Holds the hero shown by a UI panel, along with switches for which kinds of input the panel
 * accepts: a master switch and one flag per InputType. Initialize(hero) stores the hero before the
 * inherited parameterless Initialize runs. SetHero swaps the hero without re-initializing, and
 * ResetInput returns the switches to a fixed state.
 */
using UnityEngine;

public class HeroPanel : UIPanel
{
    public enum InputType
    {
        DRAG_PANEL, // Drag the panel
        TAP_PANEL,  // Tap on the panel
    }

    // Private variables
    private NewHero m_hero = null;
    [SerializeField] private bool m_isInputMasterEnabled = true;
    /// <summary>
    /// One flag per InputType, indexed by the enum's integer value (DRAG_PANEL is 0, TAP_PANEL is
    /// 1), so the array needs at least as many slots as the enum has members.
    /// </summary>
    [SerializeField] private bool[] m_isInputEnabled = new bool[2];

    //--------------------------------------------------------
    // Public Accessors
    //--------------------------------------------------------

    public NewHero Hero
    {
        get
        {
            return m_hero;
        }
    }

    //--------------------------------------------------------
    // Private Functions
    //--------------------------------------------------------

    private void _SetHero(NewHero hero)
    {
        m_hero = hero;
    }

    //--------------------------------------------------------
    // Public Functions
    //--------------------------------------------------------

    public void SetHero(NewHero hero)
    {
        _SetHero(hero);
    }

    public void Initialize(NewHero hero)
    {
        _SetHero(hero);
        // The hero is stored first, so anything the parameterless Initialize reads already sees
        // the new hero.
        Initialize();
    }

    private void _Initialize(NewHero hero)
    {
    }

    public bool IsInputMasterEnabled()
    {
        return m_isInputMasterEnabled;
    }

    public void SetInputMasterEnabled(bool isInputMasterEnabled)
    {
        m_isInputMasterEnabled = isInputMasterEnabled;
    }

    public bool IsInputEnabled(InputType inputType)
    {
        // The enum is cast straight to an index, so a value outside the array's length throws
        // IndexOutOfRangeException.
        return m_isInputEnabled[(int)inputType];
    }

    public void SetInputEnabled(InputType inputType, bool isInputEnabled)
    {
        m_isInputEnabled[(int)inputType] = isInputEnabled;
    }

    public void ResetInput()
    {
        // After a reset the master switch is on but every per-type flag is off, so IsInputEnabled
        // returns false for both types until SetInputEnabled turns one back on.
        m_isInputMasterEnabled = true;
        for (int i = 0; i < m_isInputEnabled.Length; ++i)
        {
            m_isInputEnabled[i] = false;
        }
    }
}
