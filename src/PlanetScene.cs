/*
 * Holds no content of its own: it stores itself as a static instance when awakened and leaves
 * through SceneManager on a double tap or while Escape is held. It always reports initialized and
 * destroys its whole game object on dispose.
 */
using UnityEngine;

public class PlanetScene : Scene {
	#region State Enums

	enum DoubleTapState {
		NONE,
		READY,
		WAIT
	};

	#endregion

	const float							TAP_TIME = 0.5f;
	const float							DOUBLE_TAP_TIME = 0.2f;
	
	private static PlanetScene			s_planetScene;
	public static PlanetScene Instance {
		get {
			return s_planetScene;
		}
	}

	/// <summary>
	/// Each Awake overwrites the static field, so Instance refers to the last PlanetScene to
	/// awaken.
	/// </summary>
	void Awake() {
		s_planetScene = this;
	}

	#region Public Methods

	public PlanetScene() : base() { }
	public override void Initialize ( params object [] param )
	{
		_Initialize( param );
	}
	public override bool HasInitialized ()
	{
		return _HasInitialized();
	}
	public override void UnpauseManager ()
	{
	}

	public override void UpdateManager ( float dt ) 
	{
		_UpdateManager( dt );
	}
	public override void DisposeManager ()
	{
		_DisposeManager();
	}

	#endregion

	#region Update State Methods
	void _UpdateInput() {
		if ( InputManager.Instance.OnDoubleTapSuccess() ) 
		{
			_OnBackButtonTapEnd();
		}	
	}
	#endregion

	#region Helper Methods
	void _Initialize( params object[] param ) {
	}

	bool _HasInitialized()
	{
		return true;
	}
	
	void _DisposeManager() 
	{
		Destroy ( this.gameObject );
	}

	void _UpdateManager( float deltaTime ) {

		#region Logic Functionality
		_UpdateInput();
		#endregion
	
		#region TEMPORARY
		// THIS IS MORE OR LESS TEMPORARY
		if ( Input.GetKey( KeyCode.Escape ) ) {
			_OnBackButtonTapEnd();
			return;
		}
		#endregion
	}
	#endregion

	#region Event Functions

	void _OnBackButtonTapEnd() {

		if ( SceneManager.Instance == null ) {
			return;
		}
		SceneManager.Instance.ExitCurrentScene();
	}
	#endregion
}
