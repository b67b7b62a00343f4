/*
 * Publishes a single MapManager for global access and fills the Manager lifecycle. Awake sets the
 * instance and OnDestroy clears it; Initialize only marks the manager ready, update, pause and
 * unpause do nothing, and disposal is passed to the base Manager.
 */
using UnityEngine;

public class MapManager : Manager
{
    private static MapManager s_instance;
    private bool m_hasInitialized = false;

    #region Static access method
    public static MapManager Instance
    {
        get
        {
            return s_instance;
        }
    }
    #endregion

    #region Unity Methods
    private void Awake()
    {
        s_instance = this;
    }
    private void OnDestroy()
    {
        // Clearing here makes Instance return null once the object is destroyed.
        s_instance = null;
    }
    #endregion


    #region Initialization Methods
    public override void Initialize(params object[] param)
    {
        _Initialize();
    }
    #endregion

    #region Manager Method Block   
    public override void UpdateManager(float dt)
    {
        _UpdateManager();

    }

    public override void PauseManager()
    {

    }

    public override void UnpauseManager()
    {
        _UnpauseManager();
    }

    public override void DisposeManager()
    {
        _DisposeManager();
    }

    public override bool HasInitialized()
    {
        return _HasInitialized();
    }
    #endregion

    #region Body

    private void _Initialize()
    {
        m_hasInitialized = true;    
    }

    private void _UpdateManager()
    {

    }

    private void _UnpauseManager()
    {

    }


    private void _DisposeManager()
    {
        base.DisposeManager();
    }

    private bool _HasInitialized()
    {
        return m_hasInitialized;
    }
    #endregion

}
