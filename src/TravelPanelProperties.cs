using UnityEngine;

/// <summary>
/// Inspector-linked parts of the travel panel. It holds two requirement rows, each with an icon, a
/// name and an amount.
/// </summary>
public class TravelPanelProperties : MonoBehaviour {
    [SerializeField] Transform m_centerTransform;
    [SerializeField] Transform m_travelButtonTransform;
    [SerializeField] Transform m_cancelButtonTransform;
    [SerializeField] Transform m_reqIconTransform;
    /// <summary>
    /// The field names are spelled Transfrom while the properties say Transform. Renaming these
    /// fields would break their inspector links.
    /// </summary>
    [SerializeField] Transform m_reqNameTransfrom;
    [SerializeField] Transform m_reqAmountTransfrom;
    /// <summary>
    /// The fields ending in 2 are the second requirement row. They parallel the first row one to
    /// one.
    /// </summary>
    [SerializeField] Transform m_reqIconTransform2;
    [SerializeField] Transform m_reqNameTransfrom2;
    [SerializeField] Transform m_reqAmountTransfrom2;

    /// <summary>
    /// Pertaining to the text description of the required resources
    /// </summary>
    [SerializeField] Transform m_labelTransform;
    [SerializeField] Transform m_bodyTransform;

	/// <summary>
	/// Gets the center transform.
	/// </summary>
	/// <value>The center transform.</value>
    public Transform CenterTransform
    {
        // Read-only. A slot left empty in the inspector yields null.
        get
        {
            return m_centerTransform;
        }
    }

	/// <summary>
	/// Gets the travel button transform.
	/// </summary>
	/// <value>The travel button transform.</value>
    public Transform TravelButtonTransform
    {
        get
        {
            return m_travelButtonTransform;
        }
    }

	/// <summary>
	/// Gets the cancel button transform.
	/// </summary>
	/// <value>The cancel button transform.</value>
    public Transform CancelButtonTransform
    {
        get
        {
            return m_cancelButtonTransform;
        }
    }

	/// <summary>
	/// Gets the req icon transform.
	/// </summary>
	/// <value>The req icon transform.</value>
    public Transform ReqIconTransform
    {
        get
        {
            return m_reqIconTransform;
        }
    }

	/// <summary>
	/// Gets the req name transform.
	/// </summary>
	/// <value>The req name transform.</value>
    public Transform ReqNameTransform
    {
        get
        {
            return m_reqNameTransfrom;
        }
    }

	/// <summary>
	/// Gets the req amount transform.
	/// </summary>
	/// <value>The req amount transform.</value>
    public Transform ReqAmountTransform
    {
        get
        {
            return m_reqAmountTransfrom;
        }
    }
    
	/// <summary>
	/// Gets the req icon transform2.
	/// </summary>
	/// <value>The req icon transform2.</value>
    public Transform ReqIconTransform2
    {
        get
        {
            return m_reqIconTransform2;
        }
    }

	/// <summary>
	/// Gets the req name transform2.
	/// </summary>
	/// <value>The req name transform2.</value>
    public Transform ReqNameTransform2
    {
        get
        {
            return m_reqNameTransfrom2;
        }
    }

	/// <summary>
	/// Gets the req amount transform2.
	/// </summary>
	/// <value>The req amount transform2.</value>
    public Transform ReqAmountTransform2
    {
        get
        {
            return m_reqAmountTransfrom2;
        }
    }

	/// <summary>
	/// Gets the label transform.
	/// </summary>
	/// <value>The label transform.</value>
    public Transform LabelTransform
    {
        get
        {
            return m_labelTransform;
        }
    }

	/// <summary>
	/// Gets the body transform.
	/// </summary>
	/// <value>The body transform.</value>
    public Transform BodyTransform
    {
        get
        {
            return m_bodyTransform;
        }
    }
}
