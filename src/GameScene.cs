using UnityEngine;

/// <summary>
/// The main game scene: the star chart (galaxy view) and the view of one planet. Its object,
/// named "GameScene", holds the scene's prefab, the HUD, the game's UI and camera managers and the
/// world objects of the planets under "World"; it keeps its own animation manager for the idle
/// heroes and icons, and picks the music of the current view.
/// </summary>
public class GameScene : Scene
{
	private const string MANAGER_NAME_ANIM		= "Animation Manager";
	private const string MANAGER_NAME_HUD		= "HUD Manager";
	private const string MANAGER_NAME_GAME_UI	= "Game UI Manager";
	private const string MANAGER_NAME_CAMERA	= "Camera Manager";
	private const string WORLD_NAME				= "World";

	/// <summary>
	/// Set in Awake, so a new GameScene is the instance as soon as it is made; cleared when its
	/// object goes at the end of the frame it is disposed in, only if no newer GameScene has taken
	/// over, as the rest of that frame's turn change still reaches it.
	/// </summary>
	private static GameScene	s_instance;

	private bool				m_hasInitialized = false;
	private GameObject			m_gameRoot;
	private GameObject			m_hudManagerObj;
	private GameObject			m_gameUIManagerObj;
	private GameObject			m_cameraManagerObj;
	private Transform			m_world;

	public static GameScene Instance { get { return s_instance; } }

	public GameScene() : base() { }

	private void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// Takes no parameter, or one bool: GameManager passes true when it has just rebuilt and saved
	/// the session for the start of sector one.
	/// </summary>
	public override void Initialize(params object[] param)
	{
		bool isSectorOneStart = param != null && param.Length > 0 && param[0] is bool && (bool)param[0];
		_Initialize(isSectorOneStart);
	}

	public override void UpdateManager(float dt)
	{
		_UpdateManager(dt);
	}

	public override void PauseManager()
	{
		_PauseManager();
	}

	public override void UnpauseManager()
	{
		_UnpauseManager();
	}

	public override void DisposeManager()
	{
		_DisposeManager();
		base.DisposeManager();
	}

	public override bool HasInitialized()
	{
		return m_hasInitialized;
	}

	/// <summary>
	/// The parent of the game's world objects (the planets).
	/// </summary>
	public Transform World
	{
		get
		{
			if (m_world == null)
			{
				m_world = new GameObject(WORLD_NAME).transform;
				m_world.parent = transform;
			}
			return m_world;
		}
	}

	/// <summary>
	/// Plays the music of the current view: the tutorial's during the tutorial, the ship's or a
	/// planet's in the view of one, space music on the star chart. A track already playing goes
	/// on undisturbed. These tracks are looping environment sounds, which StopBGM stops with the
	/// title's music; they start at the effects' volume, so the music switch sets theirs here.
	/// </summary>
	public void SetBGM()
	{
		if (SoundManager.Instance == null)
		{
			return;
		}

		SoundManager.GameSoundName bgm = _GetViewBGM();
		if (SoundManager.Instance.CurBGM == bgm)
		{
			return;
		}

		SoundManager.Instance.StopBGM();
		InGameSoundObject track = SoundManager.Instance.PlayLoopSound(bgm, 0.0f);
		if (track != null && track.GetComponent<AudioSource>() != null)
		{
			track.GetComponent<AudioSource>().volume = SoundManager.Instance.ToggleBGM ? SoundBase.BGM_MAX_VOLUME : 0f;
		}
		SoundManager.Instance.PrevBGM = SoundManager.Instance.CurBGM;
		SoundManager.Instance.CurBGM = bgm;
	}

	//===========================================
	// 				Private Methods
	//===========================================
	/// <summary>
	/// Order matters. The animation manager comes first, as GameManager's view changes use it. The
	/// camera and the HUD come before the session, which places the camera and shows the turn. The
	/// planets the player can travel to are made from the slot's data, before the session unlocks
	/// the rest. The game's UI links the planets and draws the routes, so it comes after them, and
	/// the routes asked for before it existed are replayed once it does; the heroes' icons and the
	/// saved zoom need it too. A saved game's session replays the tasks done, each unlock raising
	/// its notice again, and the HUD lists the heroes before they are loaded: its HUD is made anew
	/// once the heroes are, with no notice, before the zoom sets its view.
	/// </summary>
	private void _Initialize(bool isSectorOneStart)
	{
		_CreateAnimationManager();

		m_gameRoot = ResourceLoader.GetResource(PrefabID.GameScene);
		if (m_gameRoot != null)
		{
			m_gameRoot.transform.parent = transform;
		}

		_CreateCameraManager();
		_CreateHUDManager();

		GameManager.Instance.LoadSave();
		bool isNewGame = DataManager.Instance.CheckIfNewGame();
		_CreatePlanets();

		GameManager.Instance.LoadSession();
		// The session names the galaxy after the HUD has shown the name it had before.
		HUDManager.Instance.ChangeGalaxyText(GameManager.Instance.GalaxyName);

		if (isNewGame)
		{
			DatabaseManager.Instance.InitalizeTutorial();
		}
		else if (isSectorOneStart)
		{
			DatabaseManager.Instance.InitializeSectorOne();
		}

		_CreateGameUIManager();
		DatabaseManager.Instance.UnlockRoutes();
		GameManager.Instance.LoadHeroes();
		if (!isNewGame)
		{
			HUDManager.Instance.Initialize();
			HUDManager.Instance.UpdateHUD();
		}
		GameManager.Instance.LoadZoom();

		_StartTutorial(isNewGame);

		m_hasInitialized = true;
		SetBGM();
	}

	private void _UpdateManager(float dt)
	{
		_ForEachOwnManager(manager => manager.UpdateManager(dt));
	}

	/// <summary>
	/// A scene opened over this one pauses its managers (the HUD hides).
	/// </summary>
	private void _PauseManager()
	{
		_ForEachOwnManager(manager => manager.PauseManager());
	}

	private void _UnpauseManager()
	{
		_ForEachOwnManager(manager => manager.UnpauseManager());
	}

	private void _DisposeManager()
	{
		// The animation manager goes with the scene's object at the end of the frame, as the other
		// scenes' do: the rest of that frame's turn change still clears the idle heroes' from it.
		_ForEachOwnManager(manager =>
		{
			if (manager != m_animManager)
			{
				manager.DisposeManager();
			}
		});
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// The scene's own managers; the scenes stacked on this one are units of it too, and are left
	/// to the SceneManager.
	/// </summary>
	private void _ForEachOwnManager(System.Action<Manager> action)
	{
		if (m_listManagers == null)
		{
			return;
		}

		for (int i = 0; i < m_listManagers.Count; ++i)
		{
			if (m_listManagers[i] != null && !(m_listManagers[i] is Scene))
			{
				action(m_listManagers[i]);
			}
		}
	}

	private void _CreateAnimationManager()
	{
		m_animManager = ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		m_animManager.Initialize();
	}

	private void _CreateCameraManager()
	{
		Manager cameraManager = ResourceLib.CreateManager<CameraManager>(ref m_cameraManagerObj, MANAGER_NAME_CAMERA);
		AddUnit(cameraManager);
		cameraManager.Initialize();
	}

	private void _CreateHUDManager()
	{
		Manager hudManager = ResourceLib.CreateManager<HUDManager>(ref m_hudManagerObj, MANAGER_NAME_HUD);
		AddUnit(hudManager);
		hudManager.Initialize();
	}

	private void _CreateGameUIManager()
	{
		Manager gameUIManager = ResourceLib.CreateManager<GameUIManager>(ref m_gameUIManagerObj, MANAGER_NAME_GAME_UI);
		AddUnit(gameUIManager);
		gameUIManager.Initialize();
	}

	/// <summary>
	/// The world objects of the planets the player can travel to; the planets found later get
	/// theirs as they are revealed.
	/// </summary>
	private void _CreatePlanets()
	{
		NewPlanet[] planets = PlanetBuilder.GetTravellablePlanets();
		for (int i = 0; i < planets.Length; ++i)
		{
			NewMapBuilder.CreatePlanet(planets[i].ID);
		}
	}

	/// <summary>
	/// A new game starts the tutorial from its first step, whatever the tutorial was left at; a
	/// game past the tutorial (a loaded one, or sector one just begun) goes on without it.
	/// </summary>
	private void _StartTutorial(bool isNewGame)
	{
		if (TutorialManager.Instance == null)
		{
			return;
		}

		if (isNewGame)
		{
			TutorialManager.Instance.ResetTut();
			TutorialManager.Instance.SetCurrentTutSeq(TutorialManager.TutorialSequence.START);
		}
		else if (!DataManager.Instance.IsTutorialEnabled)
		{
			TutorialManager.Instance.SetCurrentTutSeq(TutorialManager.TutorialSequence.NONE);
		}
	}

	private SoundManager.GameSoundName _GetViewBGM()
	{
		if (DataManager.Instance != null && DataManager.Instance.IsTutorialEnabled)
		{
			return SoundManager.GameSoundName.BGTutorial;
		}

		GameManager gm = GameManager.Instance;
		if (gm == null || gm.CurrentGameView != GameManager.GameView.Planet)
		{
			return SoundManager.GameSoundName.BGSpaceView;
		}

		if (gm.SelectedPlanet != null && gm.SelectedPlanet.Planet != null && gm.SelectedPlanet.Planet.IsOnShip)
		{
			return SoundManager.GameSoundName.BGShipView;
		}

		return SoundManager.GameSoundName.BGPlanetView;
	}
}
