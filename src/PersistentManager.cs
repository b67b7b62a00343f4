/*
 * Creates and owns the long-lived sub-managers, each on its own GameObject, and drives them as one
 * unit. Initialize builds them in a fixed order, registers each through AddUnit and initializes
 * it; UpdateManager forwards dt to every registered manager, and HasInitialized is true only when
 * all of them report ready.
 */
using UnityEngine;

public class PersistentManager : Manager
{
    #region Variables
    //SFX Management
    private GameObject m_sfxManagerObj = null;
    private const string SFX_MANAGER_NAME = "SfxManager";

    //Sound Management
    private GameObject m_soundManagerObj = null;
    private const string SOUND_MANAGER_NAME = "SoundManager";

    //Data Management
    private const string MANAGER_NAME_DB = "DatabaseManager";
    private GameObject m_dbManagerObj = null;

    //Tutorial Management
    private const string MANAGER_NAME_TUT = "Tutorial Manager";
    private GameObject m_tutManagerObj = null;

    //Input Manager
    private const string MANAGER_NAME_INPUT = "Input Manager";
    private GameObject m_inputManagerObj = null;

    //Ad Manager
    private const string MANAGER_NAME_AD = "Ad Manager";
    private GameObject m_adManagerObj = null;

    #endregion

    #region PersistentManager Method Block

    public PersistentManager()
    {
    }

    public override void Initialize(params object[] param)
    {
        _InitializeManagers();
    }

    public override bool HasInitialized()
    {
        return _HasInitialized();
    }

    public override void UpdateManager(float dt)
    {
        // Managers are updated in the list's order, and null entries are skipped.
        foreach (Manager manager in m_listManagers)
        {
            if (manager != null)
            {
                manager.UpdateManager(dt);
            }
        }
    }
    #endregion
    private void _InitializeManagers()
    {
        // Managers are created and added in this order: SFX, Ad, Sound, Input, Database, Tutorial.
        _CreateSFXManager();
        _CreateAdManager();
        _CreateSoundManager();
        _CreateInputManager();
        _CreateDbManager();
        _CreateTutManager();
    }

    private bool _HasInitialized()
    {
        //Go through all existing managers, and if any one of them isn't initialized, 
        //return false, because not everything has been initialized. 
        foreach (Manager manager in m_listManagers)
        {
            // An empty list yields true; the first manager not yet ready ends the check with
            // false.
            if (!manager.HasInitialized())
            {
                return false;
            }
        }

        return true;
    }

    #region Manager Creation
    private void _CreateSFXManager()
    {
        Manager sfxManager = ResourceLib.CreateManager<SFXManager>(ref m_sfxManagerObj, SFX_MANAGER_NAME);

        // The SFX and sound managers are initialized before AddUnit, the other four after it.
        sfxManager.Initialize();
        AddUnit(sfxManager);
    }

    private void _CreateSoundManager()
    {
        SoundManager soundManager = ResourceLib.CreateManager<SoundManager>(ref m_soundManagerObj, SOUND_MANAGER_NAME) as SoundManager;

        soundManager.Initialize();
        // Reads the saved music and effects settings from DataManager.Instance, which must already
        // exist when this runs.
        soundManager.ToggleBGMOnOff(DataManager.Instance.IsBGMPlaying);
        soundManager.ToggleSFXOnOff(DataManager.Instance.IsSFXPlaying);
        AddUnit(soundManager);
    }

    private void _CreateDbManager()
    {
        DatabaseManager dbManager = ResourceLib.CreateManager<DatabaseManager>(ref m_dbManagerObj, MANAGER_NAME_DB) as DatabaseManager;
        AddUnit(dbManager);
        dbManager.Initialize();
    }

    private void _CreateTutManager()
    {
        TutorialManager tutManager = ResourceLib.CreateManager<TutorialManager>(ref m_tutManagerObj, MANAGER_NAME_TUT) as TutorialManager;
        AddUnit(tutManager);
        tutManager.Initialize();
    }

    private void _CreateInputManager()
    {
        InputManager inputManager = ResourceLib.CreateManager<InputManager>(ref m_inputManagerObj, MANAGER_NAME_INPUT) as InputManager;
        AddUnit(inputManager);
        inputManager.Initialize();
    }

    private void _CreateAdManager()
    {
        AdManager adManager = ResourceLib.CreateManager<AdManager>(ref m_adManagerObj, MANAGER_NAME_AD) as AdManager;
        AddUnit(adManager);
        adManager.Initialize();
    }

    #endregion
}
