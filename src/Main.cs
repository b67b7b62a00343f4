/*
 * Boots the game as the root Manager and then drives it each frame through a small state machine.
 * Awake records the singleton and the screen scale factors. Update first instantiates a
 * black-screen prefab and sets up orientation, frame rate, camera and the child managers. It then
 * waits until every registered manager reports it is ready, and from then on passes the frame's
 * delta time to each child in registration order. The child managers are attached through the
 * inherited AddUnit, so their GameObjects become children of this one's transform.
 */
using UnityEngine;

public class Main : Manager
{
    private enum State
    {
        INITIALIZE,
        WAIT_INITIALIZE,
        RUNNING,
        NONE
    }

    private const int TARGET_FRAME_RATE = 60;
    private const ScreenOrientation ORIENTATION = ScreenOrientation.AutoRotation;

    private const float IDEAL_WIDTH = 1280f;
    private const float IDEAL_HEIGHT = 800f;


    private const string GAME_MANAGER_NAME = "GameManager";
    private const string DATA_MANAGER_NAME = "DataManager";
    private const string SCENE_MANAGER_NAME = "SceneManager";
    private const string RESOURCE_MANAGER_NAME = "ResourceManager";
    private const string PERSISTENT_MANAGER_NAME = "PersistentManager";
    private const string TUTORIAL_HARDCODE_NAME = "TutorialHardcode";

    /// <summary>
    /// Set in Awake and returned by Instance; null before any Main has woken, and the last Main to
    /// run Awake overwrites it if there are several.
    /// </summary>
    private static Main s_main;
    /// <summary>
    /// Stays NONE, which _Update ignores, until Awake moves it to INITIALIZE; from there it only
    /// advances, to WAIT_INITIALIZE and then RUNNING.
    /// </summary>
    private State m_state = State.NONE;

    /// <summary>
    /// Instantiated copy of the black-screen prefab, kept so RemoveBlackScreen can destroy it
    /// later.
    /// </summary>
    private GameObject m_blackScreen;

    private Vector3 m_aspectScale = Vector3.zero;

    private Vector3 m_fillToWidth = Vector3.zero;

    private GameObject m_gameManagerObj;
    private GameObject m_dataManagerObj;
    private GameObject m_sceneManagerObj;
    private GameObject m_resourceManagerObj;
    private GameObject m_persistentManagerObj;
    private GameObject m_tutorialHardcodeObj;

    /// <summary>
    /// Static, so the value set through LoadSaveObject is shared by every Main and remains after
    /// the instance is destroyed.
    /// </summary>
    private static GameObject m_loadSaveObject;

    private void Awake()
    {
        s_main = this;
        m_state = State.INITIALIZE;

        // Both scale vectors are computed only here, from the screen size at wake-up.
        _ComputeScale();
        _ComputeToWidth();
    }

    public static Main Instance
    {
        get
        {
            return s_main;
        }
    }

    public void RemoveBlackScreen()
    {
        if (m_blackScreen != null)
        {
            Destroy(m_blackScreen);
        }
    }


    // Update is called once per frame
    void Update()
    {
        _Update();
    }

    private void _Update()
    {
        switch (m_state)
        {
            case State.INITIALIZE:
                {
                    // Retried every frame while the prefab cannot be loaded or instantiated;
                    // nothing else is set up until this succeeds.
                    if (!_InitializeBlackScreen())
                    {
                        break;
                    }
                    if (!_Initialize())
                    {
                        break;
                    }

                    // _Initialize returns true on every path, so one successful black-screen frame
                    // is enough to move on.
                    m_state = State.WAIT_INITIALIZE;
                }
                break;

            case State.WAIT_INITIALIZE:
                {
                    // Polled every frame; the managers only start receiving UpdateManager calls
                    // after this returns true.
                    if (!_WaitInitialize())
                    {
                        break;
                    }

                    m_state = State.RUNNING;
                }
                break;
            case State.RUNNING:
                {
                    _UpdateManagers();
                }
                break;
        }
    }

    public Vector3 AspectScale
    {
        get
        {
            return m_aspectScale;
        }
    }

    public Vector3 FillToWidth
    {
        get
        {
            return m_fillToWidth;
        }
    }

    private void _ComputeScale()
    {
        const float IDEAL_ASPECT = 1.6f;
        // IDEAL_ASPECT equals IDEAL_WIDTH / IDEAL_HEIGHT, so x reduces to Screen.height / 800 and
        // matches y: for a 600-pixel-high screen, 1.6 * 600 / 1280 = 0.75 and 600 / 800 = 0.75.
        // Both axes therefore scale by height alone, keeping the 1280x800 layout's proportions.
        m_aspectScale.x = (IDEAL_ASPECT * Screen.height) / IDEAL_WIDTH;
        m_aspectScale.y = ((float)Screen.height) / IDEAL_HEIGHT;
        m_aspectScale.z = 1f;
    }

    private void _ComputeToWidth()
    {
        // 0.625 is 1 / 1.6, so x reduces to Screen.width / 1280 and matches y: for a
        // 1920-pixel-wide screen, 0.625 * 1920 / 800 = 1.5 and 1920 / 1280 = 1.5. This is the
        // width-driven counterpart of AspectScale.
        m_fillToWidth.x = (0.625f * (float)Screen.width) / IDEAL_HEIGHT;
        m_fillToWidth.y = (float)Screen.width / IDEAL_WIDTH;
        m_fillToWidth.z = 1f;
    }

    private bool _InitializeBlackScreen()
    {
        GameObject blackScreenPre = Resources.Load("Splash/Prefabs/Black Screen") as GameObject;

        if (blackScreenPre != null)
        {
            m_blackScreen = Instantiate(blackScreenPre) as GameObject;
            if (m_blackScreen != null)
            {
                return true;
            }
        }

        // Reached when the prefab is missing or Instantiate gave null; returning false keeps the
        // state at INITIALIZE, so the load is tried again next frame.
        Debug.Log("Loading black screen prefab");
        return false;
    }

    private bool _Initialize()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Application.targetFrameRate = TARGET_FRAME_RATE;
        // Combined with the autorotate flags above, the screen may only rotate between the two
        // landscape orientations.
        Screen.orientation = ScreenOrientation.AutoRotation;

        if (Camera.main != null && Camera.main.isOrthoGraphic)
        {
            // An orthographic camera's size is half the view's height in world units, so this
            // makes one world unit equal one screen pixel vertically.
            Camera.main.orthographicSize = Screen.height * 0.5f;
        }

        // Managers are created before the components below are added; _WaitInitialize later
        // requires the TapHandler to be present.
        _InitializeManagers();
        gameObject.AddComponent<TapHandler>();
        gameObject.AddComponent<DialogBuilder>();
        gameObject.AddComponent<QuickInfoBuilder>();

        return true;
    }

    private bool _WaitInitialize()
    {
        // m_listManagers is created by the first AddUnit, so null means no manager has been
        // registered yet.
        if (m_listManagers == null)
        {
            return false;
        }

        if (gameObject.GetComponent<TapHandler>() == null)
        {
            return false;
        }

        // A manager that keeps the base HasInitialized, which returns false, holds Main in
        // WAIT_INITIALIZE.
        for (int index = 0; index < m_listManagers.Count; ++index)
        {
            if (!m_listManagers[index].HasInitialized())
            {
                return false;
            }
        }

        return true;
    }

    private void _UpdateManagers()
    {
        float dt = Time.deltaTime;

        for (int index = 0; index < m_listManagers.Count; ++index)
        {
            // Entries whose Unity object has been destroyed compare equal to null and are skipped
            // rather than called.
            if (m_listManagers[index] != null)
            {
                m_listManagers[index].UpdateManager(dt);
            }
        }
    }

    private void _InitializeManagers()
    {
        _CreateGameManager();
        _CreateDataManager();
        _CreateSceneManager();
        _CreateResourceManager();
        _CreatePersistentManager();

        // Runs after the SceneManager component has been created; if SceneManager.Instance is
        // still null, no scene is requested.
        _InitializeSceneManager();
    }

    private void _InitializeSceneManager()
    {
        if (SceneManager.Instance == null)
        {
            return;
        }

        SceneManager.Instance.SetCurrentSceneChild<SplashScene>();
    }


    private void _CreateGameManager()
    {
        // CreateManager reuses m_gameManagerObj if it already holds an object, otherwise it
        // creates a GameObject with this name. AddUnit then makes this Main the manager's boss and
        // parents its transform under Main's; the other _Create methods follow the same steps.
        GameManager manager = (GameManager)ResourceLib.CreateManager<GameManager>(ref m_gameManagerObj, GAME_MANAGER_NAME);
        manager.Initialize();

        AddUnit(manager);
    }

    private void _CreateDataManager()
    {
        DataManager manager = (DataManager)ResourceLib.CreateManager<DataManager>(ref m_dataManagerObj, DATA_MANAGER_NAME);
        manager.Initialize();

        AddUnit(manager);
    }

    private void _CreateSceneManager()
    {
        Manager manager = ResourceLib.CreateManager<SceneManager>(ref m_sceneManagerObj, SCENE_MANAGER_NAME);
        manager.Initialize();

        AddUnit(manager);
    }

    private void _CreateResourceManager()
    {
        Manager manager = ResourceLib.CreateManager<ResourceLoader>(ref m_resourceManagerObj, RESOURCE_MANAGER_NAME);
        manager.Initialize();

        AddUnit(manager);
    }

    private void _CreatePersistentManager()
    {
        Manager manager = ResourceLib.CreateManager<PersistentManager>(ref m_persistentManagerObj, PERSISTENT_MANAGER_NAME);
        manager.Initialize();

        AddUnit(manager);
    }

    private void _CreateTutorialHardcode()
    {
        Manager manager = ResourceLib.CreateManager<TutorialHardcode>(ref m_tutorialHardcodeObj, TUTORIAL_HARDCODE_NAME);
        manager.Initialize();

        AddUnit(manager);
    }

    public GameObject LoadSaveObject
    {
        get { return m_loadSaveObject; }
        set { m_loadSaveObject = value; }
    }
};
