using UnityEngine;

/// <summary>
/// Inspector-linked holder for one planet's building groups, tap colliders and position. Unassigned
/// slots stay null and are skipped when toggling.
/// </summary>
public class PlanetProperties : Properties {
    /// <summary>
    /// Order matters only to callers that cast or index by it. Size is not a building group: it
    /// equals the number of real entries (6), so it can serve as a count or loop bound.
    /// </summary>
    public enum Structs
    {
        Gather,
        Trade,
        Recruit,
        Combat,
        Special,
        Idle,
        Size
    }
    
    /// <summary>
    /// The position of the Planet on the PlanetScene.
    /// </summary>
    [SerializeField]
    int[] m_galaxyPosition = new int[2];

    /// <summary>
    /// The Gather Struct represented by a GameObject.
    /// </summary>
    [SerializeField]
    GameObject m_gatherStruct;

    /// <summary>
    /// List of all the gather structs on this planet
    /// </summary>
    [SerializeField]
    GameObject[] m_gatherStructs = new GameObject[2];

    /// <summary>
    /// The Trade Struct represented by a GameObject.
    /// </summary>
    [SerializeField]
    GameObject m_tradeStruct;

    /// <summary>
    /// The Recruit Struct represented by a GameObject.
    /// </summary>
    [SerializeField]
    GameObject m_recruitStruct;

    /// <summary>
    /// The sprite for the recruit indicator.
    /// </summary>
    [SerializeField]
    SpriteRenderer m_recruitSprite;

    /// <summary>
    /// The Combat Struct represented by a GameObject.
    /// </summary>
    [SerializeField]
    GameObject m_combatStruct;

    /// <summary>
    /// List of all the combat structs on this planet
    /// </summary>
    [SerializeField]
    GameObject[] m_combatStructs = new GameObject[5];

    /// <summary>
    /// The sprite for the enemy indicator.
    /// </summary>
    [SerializeField]
    SpriteRenderer m_enemySprite;

    /// <summary>
    /// The Special Struct represented by a GameObject.
    /// </summary>
    [SerializeField]
    GameObject m_specialStruct;

    /// <summary>
    /// List of all the special structs on this planet
    /// </summary>
    [SerializeField]
    GameObject[] m_specialStructs = new GameObject[5];
    
    /// <summary>
    /// The Idle Struct represented by a GameObject.
    /// </summary>
    [SerializeField]
    GameObject m_idleStruct;
    
    /// <summary>
    /// List of all the idle Structs on this planet.
    /// </summary>
    [SerializeField]
    Transform[] m_idleTransforms = new Transform[5];
  
   /// <summary>
    /// The collider associated with this planet on the GalaxyScene.
    /// </summary>
    [SerializeField]
    Collider2D m_galaxySceneCollider;

    /// <summary>
   /// The colliders associated with these planets on the PlanetScene.
   /// </summary>
    [SerializeField]
    Collider2D[] m_planetSceneColliders = new Collider2D[5];
    
    /// <summary>
    /// Enable or disable the structs on this planet.
    /// </summary>
    /// <param name="isEnabled"></param>
    public void EnableStructs(bool isEnabled)
    {
        // Every group gets the same flag. Nothing is toggled for Size, so it has no case below.
        SetActiveStruct(Structs.Gather, isEnabled);
        SetActiveStruct(Structs.Trade, isEnabled);
        SetActiveStruct(Structs.Recruit, isEnabled);
        SetActiveStruct(Structs.Combat, isEnabled);
        SetActiveStruct(Structs.Special, isEnabled);
        SetActiveStruct(Structs.Idle, isEnabled);
    }

    /// <summary>
    /// Enable or disable a struct.
    /// </summary>
    /// <param name="bldg">The struct to enable/disable.</param>
    /// <param name="isEnabled">Whether to enable or disable the struct.</param>
    public void SetActiveStruct(Structs bldg, bool isEnabled)
    {
        // Each group toggles its single object and, where one exists, its array. Any value outside
        // these cases, Size included, falls through and does nothing.
        switch (bldg)
        {
            case Structs.Gather:
                if (m_gatherStruct != null)
                {
                    m_gatherStruct.SetActive(isEnabled);
                }
                // The array sizes set here are only defaults; the inspector can change the length.
                // Null slots are skipped, so a partly filled array is fine.
                if (m_gatherStructs != null)
                {
                    foreach (GameObject nGatherStruct in m_gatherStructs)
                    {
                        if (nGatherStruct != null)
                        {
                            nGatherStruct.SetActive(isEnabled);
                        }
                    }
                }
                break;
            case Structs.Trade:
                if (m_tradeStruct != null)
                {
                    m_tradeStruct.SetActive(isEnabled);
                }
                break;
            case Structs.Recruit:
                if (m_recruitStruct != null)
                {
                    m_recruitStruct.SetActive(isEnabled);
                }
                break;
            case Structs.Combat:
                if (m_combatStruct != null)
                {
                    m_combatStruct.SetActive(isEnabled);
                }
                if (m_combatStructs != null)
                {
                    foreach (GameObject nCombatStruct in m_combatStructs)
                    {
                        if (nCombatStruct != null)
                        {
                            nCombatStruct.SetActive(isEnabled);
                        }
                    }
                }
                break;
            case Structs.Special:
                if (m_specialStruct != null)
                {
                    m_specialStruct.SetActive(isEnabled);
                }
                if (m_specialStructs != null)
                {
                    foreach (GameObject nSpecialStruct in m_specialStructs)
                    {
                        if (nSpecialStruct != null)
                        {
                            nSpecialStruct.SetActive(isEnabled);
                        }
                    }
                }
                break;
            // Only the single idle object is toggled. The idle positions in m_idleTransforms are
            // Transforms and are not changed here.
            case Structs.Idle:
                if (m_idleStruct != null)
                {
                    m_idleStruct.SetActive(isEnabled);
                }
                break;
        }
    }
    
    /// <summary>
    /// Get or set the galaxy position.
    /// </summary>
    /// <value>The galaxy position.</value>
    public int[] GalaxyPosition
    {
        // Returns the stored array itself, so writing an element through it changes this planet's
        // position directly.
        get
        {
            return m_galaxyPosition;
        }
        // Replaces the array reference without checking it. A caller may pass an array of any
        // length, or null.
        set
        {
            m_galaxyPosition = value;
        }
    }

    /// <summary>
    /// Get the Gather GameObject.
    /// </summary>
    /// <value>The Gather GameObject.</value>
    public GameObject GatherStruct
    {
        get
        {
            return m_gatherStruct;
        }
    }

    public GameObject[] GatherStructs
    {
        get
        {
            return m_gatherStructs;
        }
    }
    
    /// <summary>
    /// Get the Trade GameObject
    /// </summary>
    /// <value>The Trade GameObject.</value>
    public GameObject TradeStruct
    {
        get
        {
            return m_tradeStruct;
        }
    }
    
    /// <summary>
    /// Get the Recruit GameObject.
    /// </summary>
    /// <value>The Recruit GameObject.</value>
    public GameObject RecruitStruct
    {
        get
        {
            return m_recruitStruct;
        }
    }

    /// <summary>
    /// Get the Recruit SpriteRenderer.
    /// </summary>
    /// <value>The Recruit SpriteRenderer.</value>
    public SpriteRenderer RecruitSprite
    {
        get
        {
            return m_recruitSprite;
        }
    }
    
    /// <summary>
    /// Get the Combat Struct GameObject.
    /// </summary>
    /// <value>The Combat GameObject.</value>
    public GameObject CombatStruct
    {
        get
        {
            return m_combatStruct;
        }
    }

    public GameObject[] CombatStructs
    {
        get
        {
            return m_combatStructs;
        }
    }

    /// <summary>
    /// Get the Enemy SpriteRenderer.
    /// </summary>
    /// <value>The Enemy SpriteRenderer.</value>
    public SpriteRenderer EnemySprite
    {
        get
        {
            return m_enemySprite;
        }
    }
    
    /// <summary>
    /// Get the Special Struct GameObject.
    /// </summary>
    /// <value>The Special Struct GameObject.</value>
    public GameObject SpecialStruct
    {
        get
        {
            return m_specialStruct;
        }
    }

    public GameObject[] SpecialStructs
    {
        get
        {
            return m_specialStructs;
        }
    }
    
    /// <summary>
    /// Get the Idle Struct GameObject.
    /// </summary>
    /// <value>The Idle Struct GameObject.</value>
    public GameObject IdleStruct
    {
        get
        {
            return m_idleStruct;
        }
    }
    
    /// <summary>
    /// Get the list of idle struct GameObject.
    /// </summary>
    /// <value>The list of idle struct GameObject.</value>
    public Transform[] IdlePositions
    {
        get
        {
            // Same array instance as the serialized field. Entries may be null if left unassigned
            // in the inspector.
            return m_idleTransforms;
        }
    }

   /// <summary>
    /// Sets the activeness of this planet PlanetScene colliders.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void ColliderPlanetSceneSetActive(bool active) 
    {
        // Loops over whatever length the inspector set. Null slots are skipped, so colliders can
        // be left unassigned.
        for (int cnt = 0; cnt < m_planetSceneColliders.Length; cnt++) 
        {
            if (m_planetSceneColliders[cnt] != null) 
            {
                m_planetSceneColliders[cnt].enabled = active;
            }
        }
    }
  
    /// <summary>
   /// Set the GalaxyScene collider to be enabled or disabled.
   /// </summary>
    /// <param name="active">Enabled or disabled.</param>
   public void ColliderGalaxySceneSetActive(bool active) 
    {
        // A planet with no galaxy collider assigned is silently left as is.
        if (m_galaxySceneCollider != null) 
        {
            m_galaxySceneCollider.enabled = active;
        }
    }
}
