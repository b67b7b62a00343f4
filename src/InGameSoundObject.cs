/*
 * Drives one sound on a GameObject whose AudioSource comes from an instantiated prefab. SoundBase
 * adds this component and calls InitSoundObject, which caches the source, its clip length and its
 * starting volume, then sets the state to READY. After that, Update runs one of three per-frame
 * handlers, chosen by the play mode. Pause, resume and stop only set flags that those handlers
 * read on the next frame. Paths that end the sound pass the GameObject to
 * SoundBase.DestroySoundObject rather than destroying it directly.
 */
using UnityEngine;

public class InGameSoundObject : MonoBehaviour 
{
	private const float		SOUND_FADE_IN_TIME			= 0.5f;
	private const float 	SOUND_FADE_OUT_TIME			= 1.0f;
	private const float		LOOP_SOUND_FADE_OUT_TIME	= 0.5f; // 1/2

	public enum STATE
	{
		INSTANTIATING,
		READY
	}

	private SoundBase.SoundPlayMode	m_playType;
	private AudioSource				m_audioSource	= null;

	/// <summary>
	/// Stays INSTANTIATING, so Update does nothing, until InitSoundObject finds an AudioSource.
	/// </summary>
	private STATE					m_state			= STATE.INSTANTIATING;

	/// <summary>
	/// Reset on pause and on resume, so the next unpaused frame issues Play again.
	/// </summary>
	private bool					m_hasPlayed		= false;
	private bool					m_hasStopped	= false;
	private bool 					m_isPaused		= false;

	private bool					m_bgmIsLooping	= false;

	/// <summary>
	/// Seconds left before a one-shot is destroyed; it counts down only on unpaused frames after
	/// the first Play.
	/// </summary>
	private float					m_clipLength	= 0;
	private float					m_fadeOutTime	= 0;
	private float					m_fadeInTime 	= 0;
	/// <summary>
	/// Volume that fades scale from; taken at init and taken again when StopSound starts a
	/// fade-out.
	/// </summary>
	private float					m_initialVolume	= 0;

	
	void Update ()
	{
		if ( m_state == STATE.READY )
		{
			switch ( m_playType )
			{
			case SoundBase.SoundPlayMode.ONESHOT:
				_ProcessOneShotSound();
				break;
			case SoundBase.SoundPlayMode.BGM:
				_ProcessBGM();
				break;
			case SoundBase.SoundPlayMode.LOOP:
				_ProcessLoopSound();
				break;
			}
		}
	}


	/*
	 * Once updaters call destroydobject, which destroys the object,
	 * we need to clear the reference to itself as this and SoundBase
	 * is the only place that has a reference. This assists the garbage
	 * collector as it takes out the reference to the gameobject and
	 * frees up memory by removing unused references.
	 */
	void OnDestroy()
	{
		m_audioSource = null;
	}





	// Grabbing the audio source and play it.
	private void _ProcessOneShotSound()
	{
		if (m_audioSource != null)
		{
			if ( !m_isPaused )
			{
				if ( !m_hasPlayed )
				{
					if ( SoundManager.Instance.ToggleSFX )
					{
						m_audioSource.Play();
					}
					m_hasPlayed = true;
				}
				else 
				{
					// A 2 s clip is destroyed after roughly 2 s of unpaused frames. With SFX
					// toggled off it is never played, but it is still destroyed on the same timer.
					if ( m_clipLength > 0 )
					{
						m_clipLength -= Time.deltaTime;
					}
					else 
					{
						SoundBase.Instance.DestroySoundObject( gameObject );
					}
				}
			}
			else
			{
				m_audioSource.Pause();
				m_hasPlayed = false;
			}
		}
	}

	private void _ProcessLoopSound()
	{
		if (m_audioSource != null)
		{
			if ( !m_isPaused )
			{
				// Play is only issued while the source is silent and no stop was requested; after
				// StopSound, later frames go to the fade-out branch.
				if ( !m_audioSource.isPlaying && !m_hasStopped )
				{
					if ( !m_hasPlayed )
					{
						if ( SoundManager.Instance.ToggleSFX )
						{
							m_audioSource.Play ();
						}
						m_audioSource.loop = true;
						m_hasPlayed = true;
					}
				}
				else if ( m_hasStopped )
				{
					_DecreaseVolume ();
				}
			}
			else
			{
				m_audioSource.Pause();
				m_hasPlayed = false;
			}
		}
	}

	private void _ProcessBGM()
	{
		if (m_audioSource != null)
		{
			if ( !m_isPaused )
			{
				if ( !m_audioSource.isPlaying && !m_hasStopped )
				{
					if ( !m_hasPlayed )
					{
						if ( SoundManager.Instance.ToggleBGM )
						{
							m_audioSource.Play ();
						}
						if ( m_bgmIsLooping )
						{
							m_audioSource.loop = true;
						}
						m_hasPlayed = true;
					}
				}
				else if ( SoundManager.Instance.ToggleBGM ) 
				{
					if ( m_hasStopped ) 
					{
						_DecreaseVolume ();
					}
					else 
					{
						_IncreaseVolume ();
					}
				}
			}
			else
			{
				m_audioSource.Pause();
				m_hasPlayed = false;
			}
		}   
	}

	private void _DecreaseVolume()
	{
		if( m_fadeOutTime > 0 ) 
		{
			m_fadeOutTime -= Time.deltaTime;
			// With the 0.5 s set by StopSound and the 1 s divisor, the first frame drops volume to
			// about half of m_initialVolume, and it reaches zero 0.5 s later.
			m_audioSource.volume = m_initialVolume * (m_fadeOutTime/SOUND_FADE_OUT_TIME);
		} 
		else 
		{
			m_fadeOutTime = 0;
			SoundBase.Instance.DestroySoundObject (gameObject);
		}
	}

	private void _IncreaseVolume()
	{
		if ( m_fadeInTime > 0 )
		{
			m_fadeInTime -= Time.deltaTime;
			// Example with m_initialVolume 0.4 and 0.25 s left: 0.4 + 0.4 * (0.4 - 0.5) = 0.36.
			// Once the timer runs out, the volume is pinned to BGM_MAX_VOLUME.
			m_audioSource.volume = m_initialVolume + (m_initialVolume * (SoundBase.BGM_MAX_VOLUME - m_fadeInTime / SOUND_FADE_IN_TIME));
		}
		else 
		{
			m_fadeInTime = 0;
			m_audioSource.volume = SoundBase.BGM_MAX_VOLUME;
		}
	}






	/*
	 * Called by the static manager to initialize the sound object.
	 */
	public void InitSoundObject( 	GameObject 				audioPrefab, 
	                            	SoundBase.SoundPlayMode playType,
	                             	float 					timeToStart)
	{
		m_playType = playType;
		
		// An AudioSource must be present and its clip assigned, because clip.length is read below.
		if ( gameObject.GetComponent<AudioSource>() != null ) 
		{
			m_audioSource = gameObject.GetComponent<AudioSource>();
			if (m_audioSource != null) 
			{
				// m_clipLength is the duration of the clip
				m_clipLength = m_audioSource.clip.length;
				
				m_audioSource.time 		= timeToStart;		// for BGM to not start from beginning in cut scene
				
				m_initialVolume			= m_audioSource.volume;
				m_fadeInTime 			= SOUND_FADE_IN_TIME;
				
				m_audioSource.playOnAwake = false;
				// Stopping here leaves the first Play to the per-mode handler on the next READY
				// frame.
				m_audioSource.Stop();
			}
			
			transform.parent = SoundBase.Instance.transform;
			
			m_state	= STATE.READY;
		}
		else 
		{
			Debug.LogError("No audio source found in prefab");
		}
	}

	public void PauseSound ()
	{
		if ( !m_isPaused  )
		{
			m_isPaused = true;
		}
	}

	public void ResumeSound()
	{
		if ( m_isPaused )
		{
			m_isPaused = false;
			m_hasPlayed = false;
		}
	}

	public void StopSound()
	{
		if ( !m_hasStopped )
		{
			m_hasStopped = true;
			
			if ( m_playType == SoundBase.SoundPlayMode.LOOP ) 
			{
				m_fadeOutTime = LOOP_SOUND_FADE_OUT_TIME;
			}
			else 
			{
				m_fadeOutTime = LOOP_SOUND_FADE_OUT_TIME;
			}
			
			// Captures the current volume, so _DecreaseVolume fades from it rather than from the
			// value taken at init.
			m_initialVolume = m_audioSource.volume;
		}
	}

	public void ForceStopSound()
	{
		// Skips any fade and removes the object through SoundBase at once.
		SoundBase.Instance.DestroySoundObject( gameObject );
	}

	public bool BGMIsLoop {set{ m_bgmIsLooping = value; }}

	public void TurnOffVolume()
	{
		if ( GetComponent<AudioSource>() != null )
		{
			GetComponent<AudioSource>().volume = 0;
		}
	}

	public void TurnOnVolume()
	{
		if ( GetComponent<AudioSource>() != null )
		{
			// Follows the saved BGM preference: BGM_MAX_VOLUME when BGM is on, 0 otherwise.
			if (!DataManager.Instance.IsBGMPlaying)
			{
				GetComponent<AudioSource>().volume = 0;
			}
			else
			{
				GetComponent<AudioSource>().volume = SoundBase.BGM_MAX_VOLUME;
			}
		}
	}
}
