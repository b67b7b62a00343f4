using UnityEngine;

/// <summary>
/// Inspector-linked parts of the trade panel. It has the same layout slots as
/// SpecialPanelProperties, with a trade button in place of commence.
/// </summary>
public class TradePanelProperties : MonoBehaviour {
    [SerializeField] Transform m_centerTransform;
    [SerializeField] Transform m_sliderTransform;
    [SerializeField] Transform m_scrollUpTransform;
    [SerializeField] Transform m_scrollDownTransform;
    [SerializeField] Transform m_panelTransform;
    [SerializeField] Transform m_tradeButtonTransform;
    [SerializeField] Transform m_leftBorderTransform;
    [SerializeField] Transform m_rightBorderTransform;
    [SerializeField] Transform m_topBorderTransform;
    [SerializeField] Transform m_backButtonTransform;

    /// <summary>
    /// Read-only. An unassigned slot yields null.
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

    public Transform TradeButtonTransform 
    {
        get
        {
            return m_tradeButtonTransform;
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
