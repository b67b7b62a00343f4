using System;
using UnityEngine;

// Only one instance of the Scene Manager is allowed at any given point in the Unity runtime
// therefore, once initialize has been called, it becomes static

public class SceneManager : Manager
{
	/// <summary>
	/// Set in Awake, so Instance is null until this component has woken; DisposeManager clears it
	/// again.
	/// </summary>
	static private SceneManager	s_instance = null;

	private bool				m_hasInitialized;
	[SerializeField]
	private Scene 				m_currScene;	// reference to the current scene
	/// <summary>
	/// Depth of the scene stack: 0 for the root scene, plus one for each child pushed with
	/// SetCurrentSceneChild.
	/// </summary>
	private int					m_stackIndex;

	/// <summary>
        /// Init SceneManager script.
        /// </summary>
        private void Awake()
   	{
		s_instance = this;
		m_hasInitialized = true;

	}

	/// <summary>
        /// Gets the only instance of the SceneManager.
        /// </summary>
        /// <value>The instance.</value>
	static public SceneManager	Instance { get { return s_instance; } }

	/// <summary>
        /// Checks if Scene Manager has been instantiated.
        /// </summary>
	public override bool	HasInitialized()
	{
		return m_hasInitialized;
	}

	/// <summary>
        /// The unity update method.
        /// </summary>
	public override void	UpdateManager( float dt )
	{
        	_UpdateCurrentScene( dt );
	}
	/// <summary>
        /// The method called when the scene is being disposed.
        /// </summary>
	public override void	DisposeManager()
	{
		// Walks from the top scene down through each Boss, reading Boss before disposing so the
		// chain is still reachable.
		Manager currTop = m_currScene;
		while( currTop != null )
		{
			Manager boss = currTop.Boss;
			currTop.DisposeManager();
			currTop = boss;
		}
		s_instance = null;
	}


	/*
	 * Accessors
	 */
	public Scene CurrentScene { get { return m_currScene; } }
	public int StackIndex { get { return m_stackIndex; } }


	/*
	 * General Methods
	 */
	private void	_UpdateCurrentScene( float deltaTime )
	{
		if( m_currScene == null )
			return;
		
		m_currScene.UpdateManager( deltaTime );
	}



	public void	ReplaceCurrentScene<T>( params object[] param ) where T : Scene
	{
		GameObject	temp = null;
		Scene		newScene = ResourceLib.CreateScene<T>( ref temp );

        
		// cannot replace a scene with itself
		if( m_currScene != newScene )
		{
			// self destruct the current scene if there is one
			if ( m_currScene != null )
			{
				// The new scene takes over the old scene's parent, so the stack depth and
				// m_stackIndex stay the same.
				newScene.SetBoss( m_currScene.Boss );
				m_currScene.DisposeManager();
			}

			// replacing the current scene
			m_currScene = newScene;

			if ( !m_currScene.HasInitialized() )
			{
				m_currScene.Initialize( param );

				if ( UIManager.Instance != null )
				{
					UIManager.Instance.UIActiveGameObject = m_currScene.gameObject;
				}
			}
		}
	}

	public void	SetCurrentSceneChild<T>( params object[] param ) where T : Scene
	{
		GameObject	temp = null;
		Scene		newScene = ResourceLib.CreateScene<T>( ref temp );
        
		// cannot replace a scene with itself
		if( m_currScene != newScene )
		{
			// pause the current scene if there is one
			if ( m_currScene != null )
			{
				m_currScene.PauseManager();
			}

			// creating child to a current scene
			newScene.SetBoss( m_currScene );
			m_currScene = newScene;

			if ( !m_currScene.HasInitialized() )
			{
				m_currScene.Initialize( param );

				if ( UIManager.Instance != null )
				{
					UIManager.Instance.UIActiveGameObject = m_currScene.gameObject;
				}
			}

			m_stackIndex++;
		}
	}

	public void	ExitCurrentScene()
	{
		if( m_currScene == null )
			return;

		// A root scene has no Boss, so exiting it does nothing; the last scene on the stack is
		// never removed here.
		Scene	parentScene = (Scene)m_currScene.Boss;

		if ( parentScene == null )
			return;


		try
		{
			
			// Dispose the child before unpausing the parent, so the two scenes never run side by
			// side.
			m_currScene.DisposeManager();
			parentScene.UnpauseManager();
			parentScene.RemoveUnit( m_currScene );
			m_currScene = parentScene;

			if ( UIManager.Instance != null )
			{
				UIManager.Instance.UIActiveGameObject = m_currScene.gameObject;
			}

			m_stackIndex--;
		}
		catch ( System.InvalidCastException ex )
		{
			Debug.Log ( ex.Message );
		}
	}

	public void ExitToScene ( int sceneIndex )
	{
		// Only targets below the current depth are valid; for example, at depth 3, ExitToScene(1)
		// disposes two scenes.
		if ( sceneIndex >= m_stackIndex )
			return;

		if ( sceneIndex < 0 )
			return;

		while ( m_stackIndex != sceneIndex )
		{
			// Each pass disposes the top scene without unpausing it; only the scene left at the
			// end is unpaused.
			Scene	parentScene = (Scene)m_currScene.Boss;
			
			// A broken Boss chain stops the walk part way; the scene left on top then stays paused
			// and the UI is not updated.
			if ( parentScene == null )
				return;
			
			
			try
			{
				
				m_currScene.DisposeManager();
				m_currScene = parentScene;
				m_stackIndex--;
			}
			catch ( System.InvalidCastException ex )
			{
				Debug.Log ( ex.Message );
				return;
			}
		}

		m_currScene.UnpauseManager();
		
		if ( UIManager.Instance != null )
		{
			UIManager.Instance.UIActiveGameObject = m_currScene.gameObject;
		}
	}

}
