/*
 * Central sound registry. InitializePrefabs turns each SoundFile into a prefab name and loads it
 * from Resources into an array. The Create methods later instantiate entries by their position in
 * that array, set a starting volume from SoundManager's toggles and attach an InGameSoundObject.
 * Instances are tracked in two lists, effects and environment sounds, plus one separately held BGM
 * object, and the bulk pause, resume, toggle and stop methods walk these. InGameSoundObject calls
 * DestroySoundObject when it finishes, which drops the object from both lists before destroying
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// This class is for Boot Class, initialize all prefabs from here.
public class SoundBase : MonoBehaviour 
{
	private const	string	AUDIO_PREFAB_PATH		= "Audio/Prefab/";
	private const	float BGM_INITIAL_VOLUME	 = 0.4f;
	private const	float SFX_INITIAL_VOLUME	 = 0.9f;

	/// <summary>
	/// Public ceiling that InGameSoundObject also uses as its fade-in target and in TurnOnVolume.
	/// </summary>
	public const 	float 	BGM_MAX_VOLUME 			= 0.4f;

	private static	SoundBase		s_soundSystem;

	private 		GameObject		m_bgm;
	private			bool			m_bIsInitialized;
	private			GameObject[]	m_audioPrefabs;
	/// <summary>
	/// Indexed by SoundFile.SoundType in SoundType order; each pattern pads the index to three
	/// digits, e.g. type 0 with index 7 formats to "bg007".
	/// </summary>
	private			string[]		m_categoryConvention = 
	{
		"bg{0:d3}",		//BGM				bg001
    	"ch{0:d3}",		//PLAYER			ch001
    	"en{0:d3}",		//ENVIRONMENT		en001
    	"se{0:d3}",		//SFX				se001
	};

	/// <summary>
	/// Effects reached by PauseAllSounds, ResumeAllSounds, ToggleSoundEffects and ClearAllSounds;
	/// the environment list is reached by StopBGM and ToggleBGM instead.
	/// </summary>
	private List<GameObject>	m_soundObjectList		= new List<GameObject>();
	private List<GameObject>	m_envSoundObjectList	= new List<GameObject>();


	public enum SoundType
	{
		BGM,
		PLAYER,
		ENVIRONMENT,
		SFX,
	}

	public enum SoundPlayMode
	{
		BGM,
		ONESHOT,
		LOOP,
	}

	public static SoundBase				Instance 
	{ 
			get 
			{
				return s_soundSystem;
			}
	}

	private void Awake()
	{
		s_soundSystem = this;
	}

	/// <summary>
	/// Raises the application quit event.
	/// When we exit the app, all sound objects and prefabs will be destroyed.
	/// </summary>
	void OnApplicationQuit()
	{
		// Destroys the tracked instances, then drops the lists and prefab references; the lists
		// are null afterwards.
		for ( int soundObjectIndex = 0; soundObjectIndex < m_soundObjectList.Count; soundObjectIndex++ ) 
		{
			Destroy( m_soundObjectList[soundObjectIndex] );
			m_soundObjectList[soundObjectIndex] = null;
		}

		for ( int soundObjectIndex = 0; soundObjectIndex < m_envSoundObjectList.Count; soundObjectIndex++ ) 
		{
			Destroy( m_envSoundObjectList[soundObjectIndex] );
			m_envSoundObjectList[soundObjectIndex] = null;
		}
		
		for ( int prefabIndex = 0; prefabIndex < m_audioPrefabs.Length; prefabIndex++ ) 
		{
			m_audioPrefabs[prefabIndex] = null;
		}
		
		m_soundObjectList.Clear();
		m_soundObjectList = null;

		m_envSoundObjectList.Clear();
		m_envSoundObjectList = null;

		m_audioPrefabs = null;

		if ( m_bgm != null ) 
		{
			Destroy( m_bgm );
			m_bgm = null;
		}
	}

	private string _SoundIdToPrefabName( SoundFile soundID )
	{
		int soundType = soundID.SoundType;
		int soundIndex = soundID.SoundIndex;

		// A SoundType outside 0 to 3 throws an IndexOutOfRangeException on the convention array.
		return string.Format(m_categoryConvention[soundType], soundIndex);
	}

	private GameObject _LoadPrefab( string prefabName )
	{
		// A missing resource returns null, which is stored in the prefab array; the Create methods
		// then log a warning for that index.
		if (( Resources.Load( AUDIO_PREFAB_PATH + prefabName ) as GameObject ) != null) 
		{
			GameObject audioPrefab = Resources.Load( AUDIO_PREFAB_PATH + prefabName ) as GameObject;

			return audioPrefab;
		}
		else 
		{
			Debug.LogError ( "Audio prefab with the name of " + prefabName + " doesn't exists.");
			return null;
		}
	}

	/// <summary>
	/// Initializes the audio prefabs.
	/// </summary>
	/// <param name="soundArray">Sound array.</param>
	public void InitializePrefabs( SoundFile[] soundArray )
	{
		// Replaces any earlier array, so indices refer to positions in the most recent soundArray.
		m_audioPrefabs = new GameObject[soundArray.Length];

		for ( int index = 0; index < soundArray.Length; index++ )
		{
			string prefabName = _SoundIdToPrefabName( soundArray[index] );
			m_audioPrefabs[index] = _LoadPrefab( prefabName );
		}

		m_bIsInitialized = true;

	}

	/*
	 * creates the sound object. sends the index of the prefab inside the array
	 * to play the correct sound file.
	 */

	public InGameSoundObject CreateSoundObject( 	int 				audioPrefabIndex,
	                                           		SoundPlayMode 		playType,
	                                           		float 				timeToStart )
	{
		// Before InitializePrefabs runs, nothing is created; an index beyond the array throws.
		if ( m_audioPrefabs == null )
			return null;

		GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];
		
		if ( audioPrefab != null )
		{
			GameObject newSoundObject = Instantiate(audioPrefab) as GameObject;

			if ( newSoundObject.GetComponent<AudioSource>() != null ) 
			{
				// Volume is set before InitSoundObject, which records it as the object's fade
				// starting volume.
				if ( SoundManager.Instance.ToggleSFX )
				{
					newSoundObject.GetComponent<AudioSource>().volume = SFX_INITIAL_VOLUME;
				}
				else
				{
					newSoundObject.GetComponent<AudioSource>().volume = 0;
				}
			}

			InGameSoundObject inGameSoundObject = newSoundObject.AddComponent( typeof (InGameSoundObject) ) as InGameSoundObject;
			inGameSoundObject.InitSoundObject( audioPrefab, playType, timeToStart );

			m_soundObjectList.Add( newSoundObject );

			return newSoundObject.GetComponent<InGameSoundObject>();
		}
		else 
		{
			Debug.LogWarning("Audio prefab does not exist, you may have inputted the wrong index in GameSoundManager script");
			return null;
		}
	}

	public InGameSoundObject CreateEnvSoundObject( int audioPrefabIndex, SoundPlayMode playType, float timeToStart )
	{
		if ( m_audioPrefabs == null )
			return null;
		
		GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];
		
		if ( audioPrefab != null )
		{
			GameObject newSoundObject = Instantiate(audioPrefab) as GameObject;
			
			if ( newSoundObject.GetComponent<AudioSource>() != null ) 
			{
				// Environment sounds start from the SFX toggle, but ToggleBGM later sets them to
				// BGM_INITIAL_VOLUME or 0.
				if ( SoundManager.Instance.ToggleSFX )
				{
					newSoundObject.GetComponent<AudioSource>().volume = SFX_INITIAL_VOLUME;
				}
				else
				{
					newSoundObject.GetComponent<AudioSource>().volume = 0;
				}
			}
			
			InGameSoundObject inGameSoundObject = newSoundObject.AddComponent( typeof (InGameSoundObject) ) as InGameSoundObject;
			inGameSoundObject.InitSoundObject( audioPrefab, playType, timeToStart );
			
			m_envSoundObjectList.Add( newSoundObject );
			
			return newSoundObject.GetComponent<InGameSoundObject>();
		}
		else 
		{
			Debug.LogWarning("Audio prefab does not exist, you may have inputted the wrong index in GameSoundManager script");
			return null;
		}
	}

	/// <summary>
	/// Creates a bgm object to be played in the sound manager.
	/// </summary>
	/// <returns>The bgm object.</returns>
	/// <param name="audioPrefabIndex">Audio prefab index.</param>
	/// <param name="playType">Play type.</param>
	/// <param name="timeToStart">Time to start.</param>

	public GameObject CreateBgmObject( 	int 				audioPrefabIndex,
	                                 	SoundPlayMode 		playType,
	                                 	float 				timeToStart, 
	                                 	bool 				isLooping ) 
	{
        if ( m_audioPrefabs == null )
            return null;

		GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];
		
		if ( audioPrefab != null )
		{
			// If a bgm already exists destroy the old bgm.
			if ( m_bgm != null ) 
			{
				// Unity defers Destroy to the end of the frame, so the old and new BGM briefly
				// coexist.
				Destroy(m_bgm);
				m_bgm = null;
			}
			
			m_bgm = Instantiate(audioPrefab) as GameObject;

			if ( m_bgm.GetComponent<AudioSource>() != null ) 
			{
				if ( SoundManager.Instance.ToggleBGM )
				{
                    m_bgm.GetComponent<AudioSource>().volume = BGM_INITIAL_VOLUME;
				}
				else
				{
					m_bgm.GetComponent<AudioSource>().volume = 0;
				}
			}
			m_bgm.AddComponent( typeof (InGameSoundObject) );
			// The loop flag is read by _ProcessBGM only when it first starts playback.
			m_bgm.GetComponent<InGameSoundObject>().BGMIsLoop = isLooping;
			m_bgm.GetComponent<InGameSoundObject>().InitSoundObject( audioPrefab, playType, timeToStart );
		}
		else 
		{
			Debug.LogWarning("Audio prefab does not exist");
					
		}

		// If the prefab is missing, the previous BGM object, or null, is returned unchanged.
		return m_bgm;
	}

	/*
	 * Stops the BGM sound, if it's there.
	 */
	public void StopBGM( )
	{
		if ( m_bgm != null ) 
		{
			m_bgm.GetComponent<InGameSoundObject>().StopSound();
		}

		// Works on a copy of the list. A null entry returns from the method, so entries after it
		// are not stopped.
		foreach ( GameObject soundObject in m_envSoundObjectList.ToList() )
		{
			if ( soundObject == null ) return;

			if ( soundObject.GetComponent<InGameSoundObject>() != null ) 
			{
                soundObject.GetComponent<InGameSoundObject>().StopSound();
			}
		}
	}

	/*
	 * Pause the BGM sound, if it's there.
	 */
	public void PauseBGM( )
	{
		if ( m_bgm != null ) 
		{
			m_bgm.GetComponent<InGameSoundObject>().PauseSound();
		}
	}

	/*
	 * Resumes the BGM sound, if it's there.
	 */
	public void ResumeBGM( )
	{
		if ( m_bgm != null )
		{
			m_bgm.GetComponent<InGameSoundObject>().ResumeSound();
		}
	}

	/*
	 * Pauses all sounds and bgms.
	 */
	public void PauseAllSounds()
	{
		foreach ( GameObject soundObject in m_soundObjectList )
		{
			// For controlling spawn_stop (m_soundObjectList)
			if( soundObject.name != "se001(Clone)" ){
				// Copies of prefab se001, which Unity names "se001(Clone)", keep playing.
				// ResumeAllSounds has no such exclusion, but resuming an unpaused sound changes
				// nothing.
				soundObject.GetComponent<InGameSoundObject>().PauseSound();
			}
		}
		PauseBGM();

	}

	/*
	 * Resumes all sounds and bgm.
	 */
	public void ResumeAllSounds()
	{
		foreach ( GameObject soundObject in m_soundObjectList )
		{
			soundObject.GetComponent<InGameSoundObject>().ResumeSound();
		}
		ResumeBGM();
	}

	/*
	 * Toggles BGM on / off
	 */
	public void ToggleBGM( bool state ) 
	{
		if ( m_bgm != null ) 
		{
			if ( state ) 
			{
                m_bgm.GetComponent<AudioSource>().volume = BGM_INITIAL_VOLUME;
			}
			else 
			{
				m_bgm.GetComponent<AudioSource>().volume = 0;
			}
		}

		SoundManager.Instance.PauseBGM();
		SoundManager.Instance.ResumeBGM();

		foreach ( GameObject soundObject in m_envSoundObjectList )
		{
			// As in StopBGM, a null entry returns early and leaves later entries untouched.
			if ( soundObject == null ) return;

			if ( state ) 
			{
                soundObject.GetComponent<AudioSource>().volume = BGM_INITIAL_VOLUME;
			}
			else 
			{
				soundObject.GetComponent<AudioSource>().volume = 0;
			}
		}
	}

	/*
	 * Toggles all sound effects
	 */
	public void ToggleSoundEffects( bool state )
	{
		// Only the effects list is touched; the BGM and environment objects keep their volume.
		foreach ( GameObject soundObject in m_soundObjectList )
		{
			if ( state ) 
			{
				soundObject.GetComponent<AudioSource>().volume = SFX_INITIAL_VOLUME;
			}
			else 
			{
				soundObject.GetComponent<AudioSource>().volume = 0;
			}
		}
	}

	/*
	 * Clears all sounds from the game
	 */
	public void ClearAllSounds() 
	{
		foreach ( GameObject soundObject in m_soundObjectList )
		{
			if( soundObject.name != "se001(Clone)" ){
				Destroy(soundObject);
			}
		}

		// The list is cleared even of the se001 copies left alive, so they stay in the scene but
		// are no longer reached by the bulk methods.
		m_soundObjectList.Clear();
	}

	// This will destroy a sound object after it's done playing.
	public void DestroySoundObject( GameObject soundObjectToDestroy )
	{
		// Objects in neither list, such as the BGM, are still destroyed; Unity then makes m_bgm
		// compare equal to null.
		if ( m_soundObjectList.Contains( soundObjectToDestroy ) )
		{
			m_soundObjectList.Remove( soundObjectToDestroy );
		}
		
		if ( m_envSoundObjectList.Contains( soundObjectToDestroy ) )
		{
			m_envSoundObjectList.Remove( soundObjectToDestroy );
		}
		Destroy ( soundObjectToDestroy );
		soundObjectToDestroy = null;
	}

    /// <summary>
    /// Gets a value indicating whether this <see cref="SoundBase"/> is initialized.
    /// </summary>
    /// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
	public bool IsInitialized { get { return m_bIsInitialized; } }

    /// <summary>
    /// Gets the bgm game object.
    /// </summary>
    /// <value>The bgm game object.</value>
    public GameObject BGMGameObject { get { return m_bgm; } }
}


/// <summary>
/// A plain pair of ints naming a sound: SoundType selects the name pattern and SoundIndex fills its
/// number.
/// </summary>
public class SoundFile
{
	private int m_soundIndex;
	private int m_soundTypeID;

	public SoundFile( int soundType, int soundIndex )
	{
		m_soundTypeID = soundType;
		m_soundIndex  = soundIndex;
	}

	public int SoundType
	{
		get { return m_soundTypeID; }
	}

	public int SoundIndex
	{
		get { return m_soundIndex; }
	}
}
