/*
 * Represents one planet: its undirected weighted links to other planets, its buildings, its idle
 * area and its ghost reservations for incoming travellers. The idle area is itself added to the
 * building pool. As a result, hero listings and slot counts include idle heroes, while the
 * remaining hero capacity is measured against the idle area's capacity.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class NewPlanet 
{
    private const int DEFAULT_BUILDING_CAPACITY = 6;
    private const int DEFAULT_HERO_CAPACITY = 5;

    protected PlanetID m_id = PlanetID.Size;
    protected string m_name = string.Empty;
    /// <summary>
    /// Holds only direct neighbours. AddRouteTo writes both directions, so the map is symmetric.
    /// </summary>
    protected Dictionary<NewPlanet, int> m_routeMap;

    protected BuildingPool m_buildings;
    /// <summary>
    /// Also stored in m_buildings, so it takes one of the building slots.
    /// </summary>
    protected NewBuilding m_idleArea;
    /// <summary>
    /// Placeholders for heroes travelling here. They count toward occupied hero slots before the
    /// heroes arrive.
    /// </summary>
    protected GhostPool m_ghostArea;
    protected PlanetTappable m_tapRef;

    protected bool m_travellable;
    protected bool m_shrouded;

    /*
     * METHODS
     * 
     */
    public NewPlanet(PlanetID id, string name)
    {
        m_id = id;
        m_name = name;
        m_routeMap = new Dictionary<NewPlanet, int>();

        m_buildings = new BuildingPool(DEFAULT_BUILDING_CAPACITY);

        m_idleArea = new NewBuilding("Idle Area", DEFAULT_HERO_CAPACITY, DEFAULT_HERO_CAPACITY);
        m_ghostArea = new GhostPool(DEFAULT_HERO_CAPACITY);

        AddBuilding(m_idleArea);

        m_travellable = false;
        m_shrouded = true;
    }

    /*
     * PROPERTIES
     * 
     */
    public PlanetID ID { get { return m_id; } }
    public string Name { get { return m_name; } }
    /// <summary>
    /// Collects heroes from every building, including the idle area.
    /// </summary>
    public NewHero[] Heroes
    {
        get
        {
            List<NewHero> list = new List<NewHero>();
            if (m_buildings == null || m_buildings.All == null)
            {
                return list.ToArray();
            }
            foreach(NewBuilding b in m_buildings.All)
            {
                if(b.Heroes!=null)
                    list.AddRange(b.Heroes);
            }
            return list.ToArray();
        }
    }
    public NewHero[] IdleHeroes { get { return m_idleArea.Heroes; } }
    public bool IsOnShip { get { return m_id == PlanetID.Ship; } }
    public PlanetTappable Tappable { get { return m_tapRef; } set { m_tapRef = value; } }

    public bool IsTravellable { get { return m_travellable; } set { m_travellable = value; } }
    public bool IsShrouded { get { return m_shrouded; } set { m_shrouded = value; } }

    public List<NewPlanet> Connections
    {
        get
        {
            return m_routeMap.Keys.ToList();
        }
    }

    public NewBuilding IdleArea { get { return m_idleArea; } }
    public GhostPool GhostArea { get { return m_ghostArea; } }

    public NewBuilding[] Buildings { get { return m_buildings.All; } }

    public int TotalBuildingSlots { get { return m_buildings.Capacity; } }
    public int OccupiedBuildingSlots { get { return m_buildings.OccupiedSlots; } }
    public int RemainingBuildingSlots { get { return m_buildings.RemainingSlots; } }

    public int TotalHeroSlots { get { return m_idleArea.TotalHeroSlots; } }
    public int OccupiedHeroSlots
    {
        get
        {
            // Counts ghosts together with the heroes in every building.
            int num = m_ghostArea.OccupiedSlots;

            if (m_buildings == null || m_buildings.All == null)
            {
                return num;
            }
            foreach (NewBuilding b in m_buildings.All)
            {
                num += b.OccupiedHeroSlots;
            }
            return num;
        }
    }
    /// <summary>
    /// Example: idle capacity 5, with 1 ghost, 2 idle heroes and 1 hero in a factory, gives 5 − 4 =
    /// 1.
    /// </summary>
    public int RemainingHeroSlots { get { return m_idleArea.TotalHeroSlots - OccupiedHeroSlots; } }

    /// <summary>
    /// Reports only a direct route, not a multi-hop distance. Itself gives 0, and a planet with no
    /// direct route gives int.MaxValue.
    /// </summary>
    public int CheckRouteTo(NewPlanet location)
    {
        if (this == location) { return 0; }
        if (!m_routeMap.ContainsKey(location))
        {
            return int.MaxValue;
        }

        return m_routeMap[location];
    }

    /*
     * STRUCTURE MANIPULATION FUNCTIONS
     * 
     */
    public void AddRouteTo(NewPlanet location, int distance)
    {
        // Duplicate calls are ignored, including ones with a different distance.
        if (!m_routeMap.ContainsKey(location))
        {
            m_routeMap.Add(location, distance);
            location.m_routeMap.Add(this, distance);
        }
    }

    public bool AddBuilding(NewBuilding building)
    {
        // Only a building the pool accepts gets its location set to this planet, through
        // NewStructure's private setter.
        if (!m_buildings.Add(building)) { return false; }
        typeof(NewStructure).GetMethod("_SetLocation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(building, new System.Object[]
        {
            this
        });

        return true;
    }
    public bool RemoveBuilding(NewBuilding building)
    {
        if (!m_buildings.Remove(building)) { return false; }
        typeof(NewStructure).GetMethod("_SetLocation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(building, new System.Object[]
        {
            null
        });

        return true;
    }
    /// <summary>
    /// Builds fresh building, idle and ghost pools and resets the travel and shroud flags. Routes,
    /// ID and name are kept.
    /// </summary>
    public void ResetVariables()
    {
        m_buildings = new BuildingPool(DEFAULT_BUILDING_CAPACITY);

        m_idleArea = new NewBuilding("Idle Area", DEFAULT_HERO_CAPACITY, DEFAULT_HERO_CAPACITY);
        m_ghostArea = new GhostPool(DEFAULT_HERO_CAPACITY);

        AddBuilding(m_idleArea);

        m_travellable = false;
        m_shrouded = true;
    }
}
