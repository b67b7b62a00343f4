/*
 * Plays a movie by creating one object that carries a MoviePlayer during Initialize, and switches
 * to the title scene on the first update that sees any touch. The scene reports initialized once
 * that object exists, so touches are read only after Initialize has run, and dispose stops its
 * audio before destroying it.
 */
using UnityEngine;

public class MovieScene : Scene {

	GameObject			m_moviePrefab;

	#region Public Methods
	public MovieScene() : base() { }
	public override void Initialize ( params object [] param )
	{
		_Initialize();
	}

	public override void UpdateManager ( float dt ) 
	{
		_Update();
	}

	public override bool HasInitialized() 
	{
		return _HasInitialized();
	}

	public override void DisposeManager()
	{
		_DisposeManager();		
	}
	#endregion

	#region Private Methods
	void _Initialize() 
	{
		// It's only 1 prefab, and does nothing in Start(), so no point in having it with a PrefabManager.
		m_moviePrefab = new GameObject( "test" );
		
		m_moviePrefab.AddComponent<MoviePlayer>();
	}

	void _Update() 
	{
		if ( _HasInitialized() == false ) {
			return;
		}
		_DetectInput();
	}

	bool _HasInitialized() {

		if ( m_moviePrefab == null ) {
			return false;
		}
		return true;
	}

	void _DetectInput() {

		if ( TapHandler.TouchCount > 0 ) {
			_ExitCurrentScene();
		}
	}

	void _ExitCurrentScene() {
		
		// The type check keeps a late touch from replacing a scene that has already taken over
		// from this one.
		if ( SceneManager.Instance == null || !( SceneManager.Instance.CurrentScene is MovieScene ) ) {
			return;
		}
		
		SceneManager.Instance.ReplaceCurrentScene<TitleScene>();
	}

	void _DisposeManager() 
	{
		if ( gameObject != null ) 
		{
			Object.Destroy( gameObject );
		}
		if ( m_moviePrefab != null ) 
		{
			if ( m_moviePrefab.audio != null ) 
			{ 
				m_moviePrefab.audio.Stop();
			}
			Object.Destroy( m_moviePrefab );
		}
	}
	#endregion
}
