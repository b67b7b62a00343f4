/*
 * Holds inspector-assigned Transform references for one row of a trade panel: the icon and name of
 * your item and of their item, the give and receive counts, a selection marker and up and down
 * buttons. Each read-only property returns its serialized field unchanged, and nothing here reads
 * or moves the transforms, so any field left unassigned in the inspector comes back null to
 * callers.
 */
using UnityEngine;

public class TradePanelEntryProperties : MonoBehaviour {
    /// <summary>
    /// Private yet serialized, so these values come from the prefab or scene rather than from code.
    /// </summary>
    [SerializeField] Transform m_yourItemIconTransform;
    [SerializeField] Transform m_yourItemNameTransform;
    [SerializeField] Transform m_theirItemIconTransform;
    [SerializeField] Transform m_theirItemNameTransform;
    [SerializeField] Transform m_selectionTransform;
    [SerializeField] Transform m_giveCountTransform;
    [SerializeField] Transform m_receiveCountTransform;
    [SerializeField] Transform m_upButtonTransform;
    [SerializeField] Transform m_downButtonTransform;

    public Transform YourItemIconTransform
    {
        get
        { 
            return m_yourItemIconTransform;
        }
    }

    public Transform YourItemNameTransform
    {
        get
        {
            return m_yourItemNameTransform;
        }
    }

    public Transform TheirItemIconTransform
    {
        get
        {
            return m_theirItemIconTransform;
        }
    }

    public Transform TheirItemNameTransform
    {
        get
        {
            return m_theirItemNameTransform;
        }
    }

    public Transform SelectionTransform
    {
        get
        {
            return m_selectionTransform;
        }
    }

    public Transform GiveCountTransform
    {
        get
        {
            return m_giveCountTransform;
        }
    }

    public Transform ReceiveCountTransform
    {
        get
        {
            return m_receiveCountTransform;
        }
    }

    public Transform UpButtonTransform
    {
        get
        {
            return m_upButtonTransform;
        }
    }

    public Transform DownButtonTransform
    {
        get
        {
            return m_downButtonTransform;
        }
    }
}
