/*
 * Splash screen scene updated by SceneManager. Initialize loads the cubey sprite frames and an
 * orientation-specific background prefab, then UpdateManager steps a small state machine.
 * Initializing moves to Ready once both loads are non-null. Ready instantiates the prefab and
 * finds its renderer before moving to Running. Running cycles the frames until the load time
 * passes, then replaces the scene with MovieScene. DisposeManager tears the splash down and
 * removes the black screen.
 */
using System.Linq;
using UnityEngine;

public class SplashScene : Scene
{
	protected enum State // internal state
	{
		Initializing,	// Loading sprites
		Ready,			// Displaying atlas
		Running,		// Animating cubey


		NONE,
	};

	private const string	SPLASH_CUBEY_PATH		= "Splash/Source/splash_cubey";
	private string			SPLASH_BG_PATH {
		get
		{
			// A square screen counts as landscape.
			if( Screen.height > Screen.width )
				return "Splash/Prefabs/SplashScreenPortrait";
			else
				return "Splash/Prefabs/SplashScreenLandscape";
		}
	}

	private const float		LOAD_TIME 		= 2f;
	private const float 	FRAMES_PER_SEC	= 10f;
	private const int		NUM_FRAMES		= 4;

	private int				m_frameIndex	= 0;
	private float			m_frameTime		= 0f;
	private float			m_totalTime		= 0f;

	// References
	private Sprite[]		m_splashSprites	= null; // Loaded from atlas
	private GameObject		m_splashPrefab	= null;
	private GameObject		m_splashBg		= null;
	private SpriteRenderer	m_splashRdr		= null;


	// State
	protected State			m_state			= State.NONE; // Internal varaible


	///////////////////////////////////////
	// PUBLIC
	public override bool HasInitialized()
	{
		// False while the state is NONE or Initializing, so ReplaceCurrentScene calls Initialize
		// on a newly created splash.
		return m_state != State.NONE && m_state != State.Initializing;
	}

	public override void Initialize( params object[] param )
	{	
		// Sprites
		m_splashSprites = Resources.LoadAll<Sprite>( SPLASH_CUBEY_PATH );

		// Prefab
		m_splashPrefab = Resources.Load( SPLASH_BG_PATH ) as GameObject;

		m_state = State.Initializing;
	}

	public override void UpdateManager(float dt)
	{
        	switch( m_state )
        	{
	        case State.Initializing:
			if( _HasInitialized() == false )
				break;

			m_state = State.Ready;
			break;

		case State.Ready:
			if( _HasCreatedSplashScreen() == false )
				break;

			m_state = State.Running;
			break;

		case State.Running:
			_AnimateSplashScreen(dt);
			break;

        	}
	}

	public override void DisposeManager()
	{
		_DestroySplashScreen();
		if( Main.Instance != null )
		{
			Main.Instance.RemoveBlackScreen();
		}
		base.DisposeManager();
	}

	///////////////////////////////////////
	// PRIVATE

	private bool _HasInitialized()
	{
		if( m_splashPrefab == null )
			return false;

		if( m_splashSprites == null )
			return false;

		return true;
	}

	private bool _HasCreatedSplashScreen()
	{
		if( m_splashPrefab == null )
			return false;
		
		if( m_splashSprites == null )
			return false;
		
		m_splashBg 		= Instantiate( m_splashPrefab ) as GameObject;
		m_splashBg.transform.parent = this.transform;

		if( m_splashBg == null )
			return false;

		m_splashRdr = m_splashBg.transform.FindChild( "Root/Cubey" ).GetComponent<SpriteRenderer>();

		if( m_splashRdr == null )
			return false;

		Transform	bgTrans		= m_splashBg.transform.FindChild( "BG" );
		Transform	rootTrans	= m_splashBg.transform.FindChild( "Root" );

		// The background is scaled to the screen size in pixels, with its depth scale left at 1.
		bgTrans.localScale	  = new Vector3( Screen.width, Screen.height, 1f );
		bgTrans.position	  = Vector3.zero;

		rootTrans.localScale  = Main.Instance.AspectScale;
		rootTrans.position	  = Vector3.zero;

		return true;
	}

	private void _AnimateSplashScreen(float dt)
	{
        	m_totalTime += dt;
        	// Time counts only while Running. Past 2 s, the saved BGM setting is applied and
        	// ReplaceCurrentScene hands over to MovieScene.
        	if ( m_totalTime >= LOAD_TIME )
        	{
			if( SoundManager.Instance != null && DataManager.Instance != null )
			{
				SoundManager.Instance.ToggleBGMOnOff( DataManager.Instance.IsBGMPlaying );
			}

        	    	SceneManager.Instance.ReplaceCurrentScene<MovieScene>();
        	}
        	else
        	{
        	    	m_frameTime += dt;
        	    	// At 10 frames per second a frame lasts 0.1 s; any time beyond that is
        	    	// discarded by the reset to zero.
        	    	if( m_frameTime > (1f/FRAMES_PER_SEC) )
        	    	{
        	    	    	m_frameTime = 0f;
        	    	    	// Cycles 1, 2, 3, 0 and repeats, so the sprite array needs at least
        	    	    	// NUM_FRAMES entries.
        	    	    	m_frameIndex = (m_frameIndex + 1) % NUM_FRAMES;

				m_splashRdr.sprite = m_splashSprites[ m_frameIndex ];
        	    	}
        	}

	}

	private void _DestroySplashScreen()
	{
		ResourceLib.SafeDestroy( m_splashBg );
		m_splashBg		= null;
		m_splashRdr 	= null;
		m_splashPrefab	= null;
		m_splashSprites = null;
	}
}
