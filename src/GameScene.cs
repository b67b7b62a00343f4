using UnityEngine;

/// <summary>
/// The main game scene: the star chart (galaxy view) and the view of one planet. Its object,
/// named "GameScene", holds the game's world objects under "World"; it keeps its own animation
/// manager for the idle heroes and icons, and picks the music of the current view.
/// </summary>
public class GameScene : Scene
{
	private const string MANAGER_NAME_ANIM	= "Animation Manager";
	private const string WORLD_NAME			= "World";

	/// <summary>
	/// Set in Awake, so a new GameScene is the instance as soon as it is made; disposing clears it
	/// only if no newer GameScene has taken over.
	/// </summary>
	private static GameScene	s_instance;

	private bool				m_hasInitialized = false;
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
		_Initialize();
	}

	public override void UpdateManager(float dt)
	{
		_UpdateManager(dt);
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
				m_world = transform.Find(WORLD_NAME);
			}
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
	/// on undisturbed.
	/// </summary>
	public void SetBGM()
	{
		if (SoundManager.Instance == null)
		{
			return;
		}

		SoundManager.GameSoundName bgm = _GetViewBGM();
		if (SoundManager.Instance.CurBGM != bgm)
		{
			SoundManager.Instance.PlayBGM(bgm, 0.0f, true);
		}
	}

	//===========================================
	// 				Private Methods
	//===========================================
	private void _Initialize()
	{
		_CreateAnimationManager();
		m_hasInitialized = true;
		SetBGM();
	}

	private void _UpdateManager(float dt)
	{
		if (m_listManagers == null)
		{
			return;
		}

		for (int i = 0; i < m_listManagers.Count; ++i)
		{
			m_listManagers[i].UpdateManager(dt);
		}
	}

	private void _DisposeManager()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	private void _CreateAnimationManager()
	{
		m_animManager = ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		m_animManager.Initialize();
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
