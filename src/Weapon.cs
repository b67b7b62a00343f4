/*
 * Weapon is an Equipment item that adds an attack value, an element, a speed modifier and a race
 * table of targets it is strong against. Construction mirrors Armor: the fields are set, then the
 * icon and description are looked up from the WeaponID. CreateCopy rebuilds a Weapon from the
 * stored values.
 */
using UnityEngine;

public class Weapon : Equipment
{
    #region Variables

    protected int m_attack;
    protected RaceTable m_strongAgainst;
    protected float m_speedModifier;
    protected WeaponID m_id = WeaponID.Size;
    protected Affinity m_attackElement = Affinity.None;

    #endregion

    #region Functions

    public Weapon(WeaponID id, string name, float staminaBonus, float knowledgeBonus, float abilityBonus, Stats required, Sprite icon,
        int attack, Affinity attackElement, RaceTable strongAgainst, float speedMod) : base(id.ToString(), staminaBonus, knowledgeBonus, abilityBonus, required, icon)
    {
        m_id = id;
        m_attack = attack;
        m_attackElement = attackElement;
        // A null table is replaced by one built from a null RaceID array. The cast selects that
        // constructor overload, and the replacement lets IsStrongAgainst call Check without a null
        // test.
        m_strongAgainst = (strongAgainst == null) ? new RaceTable((RaceID[])null) : strongAgainst;
        m_speedModifier = speedMod;

        _SetIcon();
    }

    public Weapon CreateCopy()
    {
        return new Weapon(m_id, Name, STAMINA_BONUS, KNOWLEDGE_BONUS, ABILITY_BONUS, m_statsRequired, m_icon,
                            m_attack, m_attackElement, m_strongAgainst, m_speedModifier);
    }
    
    public virtual WeaponID ID
    {
        get { return m_id; }
    }

    /// <summary>
    /// The stored int is widened to float on return.
    /// </summary>
    public virtual float Attack
    {
        get { return m_attack; }
    }
    
    public virtual Affinity Element
    {
        get { return m_attackElement; }
    }
    
    public virtual float SpeedModifier
    {
        get { return m_speedModifier; }
    }

    public virtual bool IsStrongAgainst(RaceID race)
    {
        return m_strongAgainst.Check(race);
    }

    private void _SetIcon()
    {
        m_icon = ResourceLoader.GetResource(ResourceLoader.GetWeaponIcon(m_id));
        m_description = DescriptionSource.GetDescription(m_id);
    }

    #endregion
}
