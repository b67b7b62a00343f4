/*
 * Plays game audio by name through a SoundBase component that it creates under itself. Each
 * GameSoundName ordinal indexes m_soundArray and is also the id handed to SoundBase, so enum order
 * and array order must match. Initialize must run before any playback, since every other call goes
 * through SoundBase.Instance. One-shot and looping calls refuse entries typed as BGM, and PlayBGM
 * refuses anything else while also recording the previous and current track names. The on and off
 * flags are kept here and forwarded to SoundBase.
 */
using UnityEngine;
using System;

public class SoundManager : Manager
{
  //========================================================================
  // ID values to look up particular Sound Component from the array.
  //========================================================================
  public enum GameSoundName
  {
    // BGM
    BGTitle = 0,
    BGTutorial,
    BGShipView,
    BGPlanetView,
    BGSpaceView,
    // Button Sounds
    ButtonSelect,
    ButtonDeny,
    // Alert Sound
    Alert,
    // Action Sounds
    Research,
    Manufacture,
    Equip,
    Trade,
    Gather,
    Combat,
    /// <summary>
    /// Equals the number of real entries and has no row in the table. The BGM history fields start
    /// with this value to mean no track yet.
    /// </summary>
    Size
  }
  //========================================================================
  // Array of sound component class which is used to create 
  // sound game objects.
  //========================================================================
  private SoundFile[] m_soundArray = new SoundFile[]
  {
    new SoundFile(0, 0),		// BGTitle
    new SoundFile(2, 4),		// BGTutorial
    new SoundFile(2, 1),		// BGShipView
    new SoundFile(2, 2),		// BGPlanetView
    new SoundFile(2, 3),		// BGSpaceView
    new SoundFile(3, 1),		// ButtonSelect
    new SoundFile(3, 2),		// ButtonDeny
    new SoundFile(3, 3),		// Alert
    new SoundFile(3, 4),		// Research
    new SoundFile(3, 5),    // Manufacture
    new SoundFile(3, 6),		// Equip
    new SoundFile(3, 7),    // Trade
    new SoundFile(3, 8),    // Gather
    new SoundFile(3, 9),    // Combat
  };
  //========================================================================
  //========================================================================
  private bool m_firstBGMPlay = false;
  //========================================================================
  //========================================================================
  private bool m_toggleBGM = true;
  //========================================================================
  private bool m_toggleSoundEffects = true;
  //========================================================================
  // previous BGM sound name.
  //========================================================================
  private SoundManager.GameSoundName m_prevBGM = SoundManager.GameSoundName.Size;
  //========================================================================
  // current BGM sound name.
  //========================================================================
  private SoundManager.GameSoundName m_curBGM = SoundManager.GameSoundName.Size;
  //========================================================================
  //========================================================================
  private static SoundManager s_soundManager = null;

  //========================================================================
  // Unity functions
  //========================================================================
  private void Awake()
  {
    // The most recently woken component becomes the instance.
    s_soundManager = this;
  }

  //========================================================================
  // Public get function for singleton
  //========================================================================
  static public SoundManager Instance
  {
    get { return s_soundManager; }
  }

  //========================================================================
  //========================================================================
  public override void Initialize(params object[] param)
  {
    // Create sound Base GameObject
    GameObject soundBaseObj = new GameObject("SoundBase");
    // Set the sound base by default as a child of a SoundManager transform
    soundBaseObj.transform.parent = this.transform;
    // SoundBase.Instance is read right after the component is added. If it is still null, the
    // sound table is not passed on.
    soundBaseObj.AddComponent<SoundBase>();

    // Initialize sound base member variables.
    if (SoundBase.Instance != null)
    {
      SoundBase.Instance.InitializePrefabs(m_soundArray);
    }
  }

  //========================================================================
  //========================================================================
  public override bool HasInitialized()
  {
    // Reads SoundBase.Instance directly, so it depends on Initialize having created it.
    return SoundBase.Instance.IsInitialized;
  }

  //========================================================================
  //========================================================================
  public InGameSoundObject PlayLoopSound(GameSoundName soundName, float timeToStart)
  {
    SoundFile sc = SoundNameToSoundID(soundName);
    // The entry's SoundType is compared as an int against the BGM member of SoundBase.SoundType. A
    // BGM entry logs a warning and the method returns null.
    if (sc.SoundType != (int)SoundBase.SoundType.BGM)
    {
      // The enum ordinal, not the table entry, is passed as the id, so SoundBase looks up the same
      // row itself.
      return SoundBase.Instance.CreateEnvSoundObject((int)soundName, SoundBase.SoundPlayMode.LOOP, timeToStart);
    }
    else
    {
      Debug.LogWarning("Playing a BGM using PlaySound function is not allowed");
    }
    return null;
  }

  //========================================================================
  //========================================================================
  public InGameSoundObject PlaySoundOnce(GameSoundName soundName, float timeToStart)
  {
    SoundFile sc = SoundNameToSoundID(soundName);
    if (sc.SoundType != (int)SoundBase.SoundType.BGM)
    {
      // Uses the same type check as PlayLoopSound, with a different creation call and ONESHOT
      // mode.
      return SoundBase.Instance.CreateSoundObject((int)soundName, SoundBase.SoundPlayMode.ONESHOT, timeToStart);
    }
    else
    {
      Debug.LogWarning("Playing a BGM using PlaySound function is not allowed");
    }
    return null;
  }

  //========================================================================
  //========================================================================
  public GameObject PlayBGM(GameSoundName soundName, float timeToStart, bool isLooping)
  {
    if (m_firstBGMPlay)
    {
      m_prevBGM = soundName;
      m_curBGM = soundName;
      m_firstBGMPlay = false;
    }
    else
    {
      // Shifts the history by one. After PlayBGM(BGTitle) and then PlayBGM(BGShipView), PrevBGM is
      // BGTitle and CurBGM is BGShipView. After only the first call, PrevBGM is still Size.
      m_prevBGM = m_curBGM;
      m_curBGM = soundName;
    }

    SoundFile sc = SoundNameToSoundID(soundName);
    GameObject bgObj = null;
    if (sc.SoundType == (int)SoundBase.SoundType.BGM)
    {
      // The created object is returned to the caller. For a name that is not a BGM entry the
      // caller gets null.
      bgObj = SoundBase.Instance.CreateBgmObject((int)soundName, SoundBase.SoundPlayMode.BGM, timeToStart, isLooping);
    }
    else
    {
      Debug.LogWarning("You can only play BGM using PlayBGM function");
    }

    return bgObj;
  }


  //========================================================================
  //========================================================================
  public void PauseBGM()
  {
    // This and the other pause, resume, stop and clear calls forward straight to SoundBase and
    // keep no state here.
    SoundBase.Instance.PauseBGM();
  }

  //========================================================================
  //========================================================================
  public void ResumeBGM()
  {
    SoundBase.Instance.ResumeBGM();
  }

  //========================================================================
  //========================================================================
  public void StopBGM()
  {
    SoundBase.Instance.StopBGM();
  }


  //========================================================================
  //========================================================================
  public void PauseAllSounds()
  {
    SoundBase.Instance.PauseAllSounds();
  }

  //========================================================================
  //========================================================================
  public void ResumeAllSounds()
  {
    SoundBase.Instance.ResumeAllSounds();
  }

  //========================================================================
  //========================================================================
  public void ClearAllSounds()
  {
    SoundBase.Instance.ClearAllSounds();
  }


  //========================================================================
  //========================================================================
  public void ToggleBGMOnOff(bool toggle)
  {
    m_toggleBGM = toggle;
    // The flag is stored here so the ToggleBGM getter can report it, and SoundBase applies it to
    // playback.
    SoundBase.Instance.ToggleBGM(m_toggleBGM);
  }

  //========================================================================
  //========================================================================
  public void ToggleSFXOnOff(bool toggle)
  {
    m_toggleSoundEffects = toggle;
    SoundBase.Instance.ToggleSoundEffects(m_toggleSoundEffects);
  }

  //========================================================================
  //========================================================================
  //========================================================================
  public SoundFile SoundNameToSoundID(GameSoundName soundName)
  {
    // Looks up the array directly by ordinal. The returned SoundFile carries the SoundType that
    // the play methods check.
    return m_soundArray[(int)soundName];
  }


  //========================================================================
  //========================================================================

  // Public accessors
  public SoundManager.GameSoundName PrevBGM
  {
    // Public setters let callers rewrite the history without playing anything, which changes what
    // PlayBGM shifts into PrevBGM next time.
    get { return m_prevBGM; }
    set { m_prevBGM = value; }
  }

  public SoundManager.GameSoundName CurBGM
  {
    get { return m_curBGM; }
    set { m_curBGM = value; }
  }

  public bool ToggleBGM
  {
    get { return m_toggleBGM; }
  }

  public bool ToggleSFX
  {
    get { return m_toggleSoundEffects; }
  }

  public bool IsInitialized
  {
    // Gives the same value as HasInitialized; both need SoundBase to exist first.
    get { return SoundBase.Instance.IsInitialized; }
  }

  public GameObject BGMGameObject
  {
    get { return SoundBase.Instance.BGMGameObject; }
  }

  /// <summary>
  /// These helpers play with no delay, discard the returned sound object and always return true,
  /// even when nothing was created.
  /// </summary>
  public bool PlayYesButton()
  {
    PlaySoundOnce(SoundManager.GameSoundName.ButtonSelect, 0.0f);
    return true;
  }

  public bool PlayNoButton()
  {
    PlaySoundOnce(SoundManager.GameSoundName.ButtonDeny, 0.0f);
    return true;
  }

  public bool PlayResearchSound()
  {
    PlaySoundOnce(SoundManager.GameSoundName.Research, 0.0f);
    return true;
  }

  public bool PlayManufactureSound()
  {
    PlaySoundOnce(SoundManager.GameSoundName.Manufacture, 0.0f);
    return true;
  }

  public bool PlayEquipSound()
  {
    PlaySoundOnce(SoundManager.GameSoundName.Equip, 0.0f);
    return true;
  }

  public bool PlayGatherSound()
  {
    PlaySoundOnce(SoundManager.GameSoundName.Gather, 0.0f);
    return true;
  }

  public bool PlayCombatSound()
  {
    PlaySoundOnce(SoundManager.GameSoundName.Combat, 0.0f);
    return true;
  }

  public bool PlayTradeSound()
  {
    PlaySoundOnce(SoundManager.GameSoundName.Trade, 0.0f);
    return true;
  }
}
