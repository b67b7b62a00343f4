using UnityEngine;

/// <summary>
/// Inspector-linked parts of the special mission panel. Each getter returns the assigned Transform,
/// or null if the slot is empty.
/// </summary>
public class SpecialPanelProperties : MonoBehaviour {
    [SerializeField] Transform m_centerTransform;
    [SerializeField] Transform m_sliderTransform;
    [SerializeField] Transform m_scrollUpTransform;
    [SerializeField] Transform m_scrollDownTransform;
    [SerializeField] Transform m_panelTransform;
    [SerializeField] Transform m_commenceButtonTransform;
    [SerializeField] Transform m_leftBorderTransform;
    [SerializeField] Transform m_rightBorderTransform;
    [SerializeField] Transform m_topBorderTransform;
    [SerializeField] Transform m_backButtonTransform;

    /// <summary>
    /// Read-only. The layout is set in the inspector, not from code.
    /// </summary>
    public Transform CenterTransform
    {
        get
        {
            return m_centerTransform;
        }
    }

    public Transform SliderTransform
    {
        get
        {
            return m_sliderTransform;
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

    public Transform PanelTransform
    {
        get
        {
            return m_panelTransform;
        }
    }

    /// <summary>
    /// Commence takes the place that the trade panel gives to its trade button. The rest of the
    /// layout matches TradePanelProperties.
    /// </summary>
    public Transform CommenceButtonTransform
    {
        get
        {
            return m_commenceButtonTransform;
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
    /// Gets the back button transform.
    /// </summary>
   /// <value>The back button transform.</value>
   public Transform BackButtonTransform
   {
        get
        {
            return m_backButtonTransform;
        }
   }
}
