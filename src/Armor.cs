/*
 * Armor extends Equipment with a defense value, an elemental affinity and a dodge chance, all
 * fixed at construction and read through virtual properties. After setting them, the constructor
 * replaces the icon and description with lookups keyed on the ArmorID.
 */
using UnityEngine;

public class Armor : Equipment
{
    #region Variables
    
    protected int m_defenseVal;
    /// <summary>
    /// Only the constructor writes these fields, and it sets all four, so initializers such as
    /// ArmorID.Size and the .05f dodge chance never reach a built Armor.
    /// </summary>
    protected ArmorID m_id = ArmorID.Size;
    protected Affinity m_defenseElement = Affinity.None;
    protected float m_dodgeChance = .05f;
    
    #endregion
    
    #region Functions
    
    public Armor(ArmorID id, string name, float staminaBonus, float knowledgeBonus, float abilityBonus, Stats required, 
                    Sprite icon, int defenseValue, Affinity elementalDefenses, float dodgeChance) : 
                base(id.ToString(), staminaBonus, knowledgeBonus, abilityBonus, required, icon)
    {            
        m_id = id;
        m_defenseVal = defenseValue;
        m_defenseElement = elementalDefenses;
        m_dodgeChance = dodgeChance;

        // Runs after m_id is set because m_id is the lookup key; the icon argument handed to the
        // base constructor is overwritten here.
        _SetIcon();
    }

    public Armor CreateCopy()
    {
        return new Armor(m_id, Name, STAMINA_BONUS, KNOWLEDGE_BONUS, ABILITY_BONUS, m_statsRequired, m_icon,
                            m_defenseVal, m_defenseElement, m_dodgeChance);
    }

    public virtual ArmorID ID
    {
        get { return m_id; }
    }
    
    public virtual int Defense
    {
        get { return m_defenseVal; }
    }
    
    public virtual Affinity Element
    {
        get { return m_defenseElement;  }
    }

    public virtual float DodgeChance
    {
        get { return m_dodgeChance; }
    }

    private void _SetIcon()
    {
        m_icon = ResourceLoader.GetResource(ResourceLoader.GetArmorIcon(m_id));
        m_description = DescriptionSource.GetDescription(m_id);
    }
    
    #endregion
}
