/*
 * Publishes a single PanelManager, holds the panel kind enums and fills the Manager lifecycle with
 * no per-update work. Awake sets the instance and already marks it initialized, so HasInitialized
 * is true before Initialize runs; Initialize sets the same flag again. Disposal is handed to the
 * base Manager.
 */
using UnityEngine;

public class PanelManager : Manager
{
    private static PanelManager s_instance;
    private bool m_hasInitialized = false;
    /// <summary>
    /// Size is the last value in each enum, so it equals the number of entries before it, 2.
    /// </summary>
    public enum HalfPanelTypes
    {
        Top,
        Bottom,
        Size,
    }
    public enum PanelTypes
    {
        HalfPanel,
        FullPanel,
        Size,
    }

    private void Awake()
    {
        s_instance = this;
        m_hasInitialized = true;
    }

    public static PanelManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    public override void Initialize(params object[] param)
    {
        _Initialize();
    }

    #region Manager Method Block   

    #region Inherited methods
    //class inherits from Manager Base Class, overriding the methods here:
    #endregion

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
