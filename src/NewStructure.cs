using UnityEngine;

/*
NewStructures are defined as anything that can house heroes on a planet, hence houseable
NewStructures are instantiated with names, and a capacity of hero slots.
The Idle Area and hangar bay on the Ship and the marketplace are examples of structures
*/
public class NewStructure
{
    /*
     * CONSTANTS
     * 
     */
    protected string m_name = string.Empty;

    //hero data
    protected NewHeroPool m_heroPool;

    //location
    protected NewPlanet m_location;


    /*
     * CONSTRUCTORS
     * 
     */
    protected NewStructure(string name, int heroCapacity)
    {
        m_name = name;
        m_location = null;
        m_heroPool = new NewHeroPool(heroCapacity);
    }

    /*
     * PROPERTIES
     * 
     */
    public string Name { get { return m_name; } }
    public NewPlanet Location { get { return m_location; } }
    public NewHero[] Heroes { get { return m_heroPool.All; } }
    public int TotalHeroSlots { get { return m_heroPool.Capacity; } }
    public int OccupiedHeroSlots { get { return m_heroPool.OccupiedSlots; } }
    public int RemainingHeroSlots { get { return m_heroPool.RemainingSlots; } }

    public bool IsOnShip { get { return m_location != null == true ? m_location.IsOnShip : false; } }

    //hero manipulation
    private void _AddHero(NewHero hero) { m_heroPool.Add(hero); }
    private void _RemoveHero(NewHero hero) { m_heroPool.Remove(hero); }

    //location manipulation
    private void _SetLocation(NewPlanet loc) { m_location = loc; }
}
