/*
 * Equipment is the Item base for wearable gear. It stores three stat bonuses, a Stats requirement,
 * a race table and the hero currently using it, and IsEquippableBy tests a hero against the race
 * table and the requirements.
 */
using UnityEngine;

public class Equipment : Item
{
    #region Variables

    protected NewHero m_currentUser;
    protected RaceTable m_equippableBy;
    protected float m_staminaBonus = 1f;
    protected float m_knowledgeBonus = 1f;
    protected float m_abilityBonus = 1f;
    protected Stats m_statsRequired = default(Stats);

    #endregion

    #region Functions

    /// <summary>
    /// Hands Item the name, the icon, the value 1 and an empty string. Every Equipment starts with
    /// no current user and a freshly built RaceTable.
    /// </summary>
    protected Equipment(string name, float staminaBonus, float knowledgeBonus, float abilityBonus, Stats required, Sprite icon) : base(name, icon, 1, string.Empty)
    {
        m_staminaBonus = staminaBonus;
        m_knowledgeBonus = knowledgeBonus;
        m_abilityBonus = abilityBonus;
        m_statsRequired = required;
        m_currentUser = null;
        m_equippableBy = new RaceTable();
    }
    
    public virtual NewHero CurrentUser
    {
        get { return m_currentUser; }
    }

    public virtual float STAMINA_BONUS
    {
        get { return m_staminaBonus; }
    }

    public virtual float KNOWLEDGE_BONUS
    {
        get { return m_knowledgeBonus; }
    }

    public virtual float ABILITY_BONUS
    {
        get { return m_abilityBonus; }
    }

    /// <summary>
    /// Every check runs even after one fails, and any failure makes the result false. Requirements
    /// are inclusive: a hero with STAMINA 10 meets a required stamina of 10, while one with 9 does
    /// not. The race check is skipped only when m_equippableBy is null, and the constructor never
    /// leaves it null.
    /// </summary>
    public virtual bool IsEquippableBy(NewHero hero)
    {
        var pass = true;
        if (m_equippableBy != null && !m_equippableBy.Check(hero.Race))
        {
            pass = false;
        }
        if (hero.STAMINA < m_statsRequired.stamina)
        {
            pass = false;
        }
        if (hero.KNOWLEDGE < m_statsRequired.knowledge)
        {
            pass = false;
        }
        if (hero.ABILITY < m_statsRequired.ability)
        {
            pass = false;
        }
        return pass;
    }

    private void _SetHero(NewHero hero)
    {
        m_currentUser = hero;
    }

    #endregion
}
