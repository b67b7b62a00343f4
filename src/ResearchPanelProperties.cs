using UnityEngine;

/// <summary>
/// Research panel properties.
/// </summary>
public class ResearchPanelProperties : MonoBehaviour {
    /// <summary>
    /// Inspector-linked parts of the research panel layout. Each property below returns its field
    /// as set in the inspector, or null if the slot was left empty.
    /// </summary>
    [SerializeField] Transform m_centerTransform;
    [SerializeField] Transform m_backButtonTransform;
    [SerializeField] Transform m_researchButtonTransform;
    [SerializeField] Transform m_ongoingButtonTransform;
    [SerializeField] Transform m_sliderTransform;
    [SerializeField] Transform m_panelTransform;
    [SerializeField] Transform m_scrollUpTransform;
    [SerializeField] Transform m_scrollDownTransform;
    [SerializeField] Transform m_primaryInfoScreen;
    [SerializeField] Transform m_sliderRootTransform;
    [SerializeField] Transform m_sliderBGTransform;
    [SerializeField] Transform m_nameTransform;
    [SerializeField] Transform m_descriptionTransform;
    [SerializeField] Transform m_usefulDescriptionTransform;
    [SerializeField] Transform m_requirementTransform;
    [SerializeField] Transform m_itemSpriteTransform;

    ///<summary>
    ///Location of all the left bordering objects
    ///</summary>
    [SerializeField]
    private Transform m_leftBorderTransform;

    /// <summary>
    /// Location of all the right bordering objects
    /// </summary>
    [SerializeField]
    private Transform m_rightBorderTransform;

    /// <summary>
    /// Location of all the top bordering objects
    /// </summary>
    [SerializeField]
    private Transform m_topBorderTransform;

   ///<summary>
   ///Location of the Bar which Indicates Completion %
   ///</summary>
   [SerializeField]
    private Transform m_placeTimeBarTransform;

   ///<summary>
   ///Location of the OnGoingInfoScreen panel
   ///</summary>
   [SerializeField]
    private Transform m_ongoingInfoScreenTransform;

    /// <summary>
    /// Location of the Back button on the Tech list screen, left one
    /// </summary>
    [SerializeField]
    private Transform m_techListButtonTransform;

    /// <summary>
    /// A second slider, panel and scroll-button set, separate from the primary ones above. Callers
    /// pick which set to lay out.
    /// </summary>
    [SerializeField] Transform m_altSliderTransform;
    [SerializeField] Transform m_altPanelTransform;
    [SerializeField] Transform m_altScrollUpTransform;
    [SerializeField] Transform m_altScrollDownTransform;

    /// <summary>
    /// All getters are read-only. The layout is fixed by the inspector and cannot be reassigned
    /// from code.
    /// </summary>
    public Transform CenterTransform
    {
        get
        {
            return m_centerTransform;
        }
    }

    public Transform BackButtonTransform
    {
        get
        {
            return m_backButtonTransform;
        }
    }

    public Transform ResearchButtonTransform
    {
        get
        {
            return m_researchButtonTransform;
        }
    }

    public Transform OnGoingButtonTransform
    {
        get
        {
            return m_ongoingButtonTransform;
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

    public Transform ScrollUpButtonTransform
    {
        get
        {
            return m_scrollUpTransform;
        }
    }

    public Transform ScrollDownButtonTransform
    {
        get
        {
            return m_scrollDownTransform;
        }
    }

    public Transform PrimaryInfoScreen
    {
        get
        {
            return m_primaryInfoScreen;
        }
    }

    public Transform SliderRootTransform
    {
        get
        {
            return m_sliderRootTransform;
        }
    }

    public Transform SliderBGTransform
    {
        get
        {
            return m_sliderBGTransform;
        }
    }

    public Transform NameTransform
    {
        get
        {
            return m_nameTransform;
        }
    }

    public Transform DescriptionTransform
    {
        get
        {
            return m_descriptionTransform;
        }
    }

    public Transform UsefulDescriptionTransform
    {
        get
        {
            return m_usefulDescriptionTransform;
        }
    }

    public Transform RequirementTransform
    {
        get
        {
            return m_requirementTransform;
        }
    }

    /// <summary>
    /// The name says image while the field is m_itemSpriteTransform; both refer to the same slot.
    /// </summary>
    public Transform ItemImageTransform
    {
        get
        {
            return m_itemSpriteTransform;
        }
    }
    
    /// <summary>
    /// Gets the left border transform.
    /// </summary>
    /// <value>The left border transform.</value>
    public Transform LeftBorderTransform
    {
        get
        {
            return m_leftBorderTransform;
        }
    }

    /// <summary>
    /// Gets the right border transform.
    /// </summary>
    /// <value>The right border transform.</value>
    public Transform RightBorderTransform
    {
        get
        {
            return m_rightBorderTransform;
        }
    }

    /// <summary>
    /// Gets the top border transform.
    /// 
    /// </summary>
   /// <value>The top border transform.</value>
    public Transform TopBorderTransform
    {
        get
        {
            return m_topBorderTransform;
        }
    }

   /// <summary>
    /// Gets the place time bar transform.
    /// </summary>
   /// <value>The place time bar transform.</value>
   public Transform PlaceTimeBarTransform
    {
        get
        {
            return m_placeTimeBarTransform;
        }
    }

   /// <summary>
    /// Gets the ongoing info screen transform.
    /// </summary>
   /// <value>The ongoing info screen transform.</value>
   public Transform OnGoingInfoScreenTransform
    {
        get
        {
            return m_ongoingInfoScreenTransform;
        }
    }

    /// <summary>
    /// Gets the tech list button transform.
    /// </summary>
    /// <value>The tech list button transform.</value>
    public Transform TechListButtonTransform
    {
        get
        {
            return m_techListButtonTransform;
        }
    }

    /// <summary>
    /// The Alt properties mirror SliderTransform, PanelTransform and the scroll buttons, but point
    /// at the second set.
    /// </summary>
    public Transform AltSliderTransform
    {
        get
        {
            return m_altSliderTransform;
        }
    }
    
    public Transform AltPanelTransform
    {
        get
        {
            return m_altPanelTransform;
        }
    }
    
    public Transform AltScrollUpButtonTransform
    {
        get
        {
            return m_altScrollUpTransform;
        }
    }
    
    public Transform AltScrollDownButtonTransform
    {
        get
        {
            return m_altScrollDownTransform;
        }
    }
}
