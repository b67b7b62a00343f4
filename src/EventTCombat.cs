/*
 * Runs a tap-timing combat minigame for one task. A needle swings across a gauge that is built
 * from the task's section layout, and each tap counts as a miss, a hit or a critical depending on
 * which segment the needle is in. _Commence works out damage values from the hero's and enemy's
 * parameters and equipment, creates the combat prefab and lays out the gauge. After that, _Update
 * drives shaking, the slider, enemy counterattacks and input every frame. When the enemy's HP
 * reaches zero the task decides whether another enemy follows, which rebuilds stats and gauge;
 * otherwise, or when the hero falls, _EndBattle queues a success or failure event.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// Combat event manager. Manages the combat at each stage of the task.
/// </summary>
public class EventTCombat : EventTap
{
	// To avoid having a race condition when Eliminate combat has been won and they get damaged this frame, delay checking HP
	private const float STAGGER_TIME						= 0.0f;
	// To avoid multiple taps in a hit check, block inputs for a certain time
	private const float INPUT_HOLD							= 0.0f;
	/// <summary>
	/// Seconds a shake lasts after a hit; _ShakeObject counts it down by dt, so at 60 fps 0.5 gives
	/// roughly 30 frames of alternating offset.
	/// </summary>
	private const float SHAKE_DURATION						= 0.5f;

	
	/// <summary>
	/// Constructor arguments kept until _Commence; only entries that are NewCombat instances are
	/// read from it.
	/// </summary>
	private object[] m_params								= null;
	/// <summary>
	/// Set when a follow-up enemy starts; a later tap clears it, but only once the task's
	/// EnemyIndex is not 0.
	/// </summary>
	private bool m_newChallenge								= false;
	/// <summary>
	/// Once true, _UpdateManager returns right after the back-button check every frame, and
	/// _EndBattle will not run again.
	/// </summary>
	private bool m_results									= false;
	/// <summary>
	/// Reported by both _Skip and _Finish; it becomes true only inside _FinishEvent.
	/// </summary>
	private bool m_eventFinished							= false;
	
	// Combat handler
	private NewCombat m_task								= null;
	
	// Preloaded and cached objects
	private GameObject m_combatRoot							= null;
	/// <summary>
	/// The slider object from the prefab and the UISlider component added to it at runtime; its
	/// PositionPercentage, kept in 0..1 by _MoveSlider, is the value scored on each tap.
	/// </summary>
	private GameObject m_slider								= null;
	private UISlider m_slide								= null;
	private GameObject m_heroBody							= null;
	private GameObject m_heroHPObj							= null;
	private GameObject m_enemyBody							= null;
	private GameObject m_enemyHPObj							= null;
	private Transform m_heroNameTransform					= null;
	private Transform m_heroAblTransform					= null;
	private Transform m_heroStaTransform					= null;
	private Transform m_heroKnwTransform					= null;
	private Transform m_enemyNameTransform					= null;
	private Transform m_enemyAblTransform					= null;
	private Transform m_enemyStaTransform					= null;
	private Transform m_enemyKnwTransform					= null;
	private GameObject m_hitPopGameObject					= null;
	private SpriteRenderer m_hitPopSRenderer				= null;
	private GameObject m_unitDamageObject					= null;
	private TextMesh m_unitDamageText						= null;
	private GameObject m_enemyDamageObject					= null;
	private TextMesh m_enemyDamageText						= null;
	private SpriteRenderer m_heroSprite						= null;
	private SpriteRenderer m_enemySprite					= null;
	
	// Shows positions of all achievable sections
	private List<GameObject> m_critBars						= new List<GameObject>();
	/// <summary>
	/// Each entry is a [start, end] pair in gauge fractions, 0.05 wide, added in the same order as
	/// the matching bar objects; the hit lists below follow the same layout.
	/// </summary>
	private List<float[]> m_critValues						= new List<float[]>();
	private List<GameObject> m_hitBars						= new List<GameObject>();
	private List<float[]> m_hitValues						= new List<float[]>();
	
	/// <summary>
	/// Per-tap multipliers on m_heroDMG: a tap inside a crit segment uses 1.4, inside a hit segment
	/// 0.9, and anywhere else 0, so a miss deals no damage.
	/// </summary>
	private float m_critMultiplier							= 1.4f;
	private float m_normMultiplier							= 0.9f;
	
	/// <summary>
	/// Seconds the slider has actually moved; it is the phase fed to the sine in _MoveSlider, so it
	/// stops advancing during stagger.
	/// </summary>
	private float m_moveTime								= 0;
	
	// Shake constants
	private float m_directionHero							= 1;
	/// <summary>
	/// Sign of the next shake offset; it flips every shaking frame and carries over between shakes.
	/// </summary>
	private float m_directionEnemy							= 1;
	/// <summary>
	/// Captured once in _InitializePrefab: the HP bars' original scales and the bodies' starting
	/// positions, which the bodies snap back to when a shake ends.
	/// </summary>
	private Vector3 m_heroScale								= Vector3.zero;
	private Vector3 m_heroInitPos							= Vector3.zero;
	private Vector3 m_enemyScale							= Vector3.zero;
	private Vector3 m_enemyInitPos							= Vector3.zero;
	
	// Bar ends
	private Transform m_barStart							= null;
	/// <summary>
	/// Gauge end markers; _CreateSection builds no segments unless both exist, and their x distance
	/// sets the spacing between segments.
	/// </summary>
	private Transform m_barEnd								= null;
	
	// To reduce the warping of times
	private float m_staggerTime								= 0;
	/// <summary>
	/// Countdown after a tap during which further taps are ignored; reloaded from INPUT_HOLD.
	/// </summary>
	private float m_inputHoldTime							= 0;
	
	// Shake durations
	private float m_shakeTimeHero							= 0;
	/// <summary>
	/// Remaining shake seconds for each side; a value above zero also keeps that side's damage text
	/// visible.
	/// </summary>
	private float m_shakeTimeEnemy							= 0;
	
	// Current hero
	private NewHero m_hero									= null;
	
	// Heroes and enemies HP
	private float m_heroHP									= 0;
	/// <summary>
	/// Hero damage per unit of tap multiplier after weapon weakness or resistance, and enemy damage
	/// per counterattack after armor, floored at 0.
	/// </summary>
	private float m_heroDMG									= 0;
	private float m_enemyHP									= 0;
	private float m_enemyDMG									= 0;
	
	// How fast they move
	private float m_speed									= 2.5f;
	
	// Bar types
	private bool m_enemyAttacked							= false;
	/// <summary>
	/// Turn flags: a tap sets m_playerAttacked and clears m_enemyAttacked, so the enemy strikes
	/// back exactly once after stagger; _HitPlayer then sets m_enemyAttacked to block repeats until
	/// the next tap.
	/// </summary>
	private bool m_playerAttacked							= false;
	
	// Messages
	private Message[] m_messages							= null;
	/// <summary>
	/// Position in m_messages for the dialog sequence; it can run one past the last message, which
	/// ends the sequence.
	/// </summary>
	private int m_messageIndex								= 0;
	
	// Dialog tap state
	private TapState m_currentState							= TapState.NONE;

	/// 
	/// Constructor
	/// 
	public EventTCombat(params object[] param)
	{
		// Stores the arguments untouched; parsing waits for _Commence.
		m_params						= param;
	}
	
	/// <summary>
	/// Static, so the flag is shared by every instance of this class and by any caller of
	/// SetIsInputAllowed.
	/// </summary>
	private static bool s_isInputAllowed = true;
	
    /// 
	/// Unity Start method. Initialize and create data.
	/// 
	protected override void _Commence()
	{
		// All setup happens here rather than in the constructor, so prefab creation waits until
		// the event actually starts.
		_Initialize(m_params);
	}

	/// 
	/// Unity Update method. Continously checks for input.
	/// 
	protected override bool _Update(float dt)
	{
		// Per-frame work happens in _UpdateManager; completion is reported through
		// m_eventFinished.
		_UpdateManager(dt);
		
		// Always returns false; the end of the event is reported by _Skip and _Finish reading
		// m_eventFinished.
		return false;
	}
	
	protected override void _Dispose()
	{	
		// Destroys the combat prefab if it still exists; _FinishEvent may already have destroyed
		// it.
		_DisposeEvent();
	}
    
   	protected override bool _Skip()
    {
        return m_eventFinished;
    }
    
    protected override bool _Finish()
    {
		return m_eventFinished;
    }

	/// 
	/// Initializes all objects.
	/// 
	private void _Initialize(params object[] param)
	{
		// The HUD is hidden for the whole combat; nothing in this class shows it again.
		if (HUDManager.Instance != null)
		{
			HUDManager.Instance.HideHUD();
		}
		
		// Scans every argument; only NewCombat entries are processed, and a later one overwrites
		// what an earlier one set.
		for (int i = 0; i < param.Length; ++i)
		{
			if (param[i] is NewCombat)
			{
				m_task							= (NewCombat)param[i];
				
				// Return to previous browsing scene
				if (m_task.AssignedHero == null)
				{
					// With no assigned hero the scene is exited and m_results is set so
					// _UpdateManager stays idle; the return skips prefab and gauge creation.
					SceneManager.Instance.ExitCurrentScene();
					m_results					= true;
					return;
				}
				
				// The task is reset before any of its parameters are read.
				m_task.Reset();
				// Both HP values start at the parameters' maximum; the same maximums later clamp
				// damage and scale the HP bars.
				m_hero							= m_task.AssignedHero;
				
				// Set assigned hero's hp and dmg and enemy's hp and dmg
				m_heroHP						= m_task.HeroParameters.HP;
				m_heroDMG						= m_task.HeroParameters.damage;
				
				m_enemyHP						= m_task.EnemyParameters.HP;				
				m_enemyDMG						= m_task.EnemyParameters.damage;
				
				// Set speed of slider
				m_speed							= m_task.EnemyParameters.speed;
				
				if (m_hero != null)
				{
					if (m_hero.EquippedWeapon != null)
					{
						if (m_hero.EquippedWeapon.ID == WeaponID.Tooth_Pike)
						{
							m_speed = m_speed * 0.5f;
						}
						else if (m_hero.EquippedWeapon.ID == WeaponID.The__Caramelizer)
						{
							m_speed = m_speed * 1.2f;
						}
					}
				}
				
				// Calculate unit's DMG and enemy DMG based on elemental weaknesses and resistances
				m_heroDMG							= m_task.HeroParameters.damage;
				m_enemyDMG							= m_task.EnemyParameters.damage;
				
				if (m_hero.EquippedWeapon != null)
				{
					// The enemy counts as weak if any of these holds: the weapon's element, other
					// than None, is in its weak list; a Jelly, Kebab or Myth weapon meets an enemy
					// of the same race; or one of those three elements meets an enemy weak to
					// Normal. The race tests sit inside the loop, so they only apply when the weak
					// list has at least one entry.
					bool weak						= false;
					if (m_task.EnemyParameters.weak != null)
					{
						for (int w = 0; w < m_task.EnemyParameters.weak.Length; ++w)
						{
							if (m_hero.EquippedWeapon.Element == m_task.EnemyParameters.weak[w] &&
							    m_hero.EquippedWeapon.Element != Affinity.None)
							{
								weak					= true;
								break;
							}
							
							if (m_hero.EquippedWeapon.Element == Affinity.Jelly &&
							    m_task.EnemyParameters.race == RaceID.Jelly)
							{
								weak					= true;
								break;
							}
							
							if (m_hero.EquippedWeapon.Element == Affinity.Kebab &&
							    m_task.EnemyParameters.race == RaceID.Kebab)
							{
								weak					= true;
								break;
							}
							
							if (m_hero.EquippedWeapon.Element == Affinity.Myth &&
							    m_task.EnemyParameters.race == RaceID.Myth)
							{
								weak					= true;
								break;
							}
							 
							if ((m_hero.EquippedWeapon.Element == Affinity.Jelly ||
							     m_hero.EquippedWeapon.Element == Affinity.Kebab ||
							     m_hero.EquippedWeapon.Element == Affinity.Myth) &&
							    m_task.EnemyParameters.weak[w] == Affinity.Normal)
							{
								weak					= true;
								break;
							}
						}
					}

					if (weak)
					{
						// Weakness multiplies damage by 1.8, so 10 becomes 18; resistance is only
						// checked when not weak and multiplies by 0.6, so 10 becomes 6. The two
						// never stack.
						m_heroDMG				*= 1.8f;
					}
					else
					{
						bool resist						= false;
						if (m_task.EnemyParameters.resist != null)
						{
							for (int r = 0; r < m_task.EnemyParameters.resist.Length; ++r)
							{
								if (m_hero.EquippedWeapon.Element == m_task.EnemyParameters.resist[r])
								{
									resist					= true;
									break;
								}
							}
						}
						
						if (resist)
						{
							m_heroDMG				*= 0.6f;
						}
					}
				}
				
				if (m_hero.EquippedArmor != null)
				{
					// Guarding applies when the armor's element, other than None, appears in the
					// enemy's attack list, or when Normal armor faces an attack entry of None.
					bool guard						= false;
					if (m_task.EnemyParameters.attack != null &&
					    m_hero.EquippedArmor.Element != Affinity.None)
					{
						for (int a = 0; a < m_task.EnemyParameters.attack.Length; ++a)
						{
							if (m_hero.EquippedArmor.Element == m_task.EnemyParameters.attack[a])
							{
								guard					= true;
								break;
							}
							
							if (m_hero.EquippedArmor.Element == Affinity.Normal)
							{
								if (m_task.EnemyParameters.attack[a] == Affinity.None)
								{
									guard					= true;
									break;
								}
							}
						}
					}

					// A guard subtracts 1.6 times Defense, otherwise Defense once: damage 12 with
					// Defense 5 gives 4 guarded or 7 unguarded. Damage 6 guarded gives -2, which
					// the clamp below raises to 0.
					if (guard)
					{
						m_enemyDMG				-= 1.6f * m_hero.EquippedArmor.Defense;
					}
					else
					{
						m_enemyDMG				-= m_hero.EquippedArmor.Defense;
					}
					
					if (m_enemyDMG < 0)
					{
						m_enemyDMG				= 0;
					}
				}
			}
		}
		
		// Builds the prefab and caches its parts; _CreateSection below needs m_combatRoot and the
		// bar ends it sets.
		_InitializePrefab();
		
		// Create a new combat section, only after initialization!
		_CreateSection(m_task.EnemyParameters.gauge);
	}
	
	/// 
	/// Initializes new things when a combat ends
	/// 
	private void _NewChallengerInitialize()
	{
		// Prepares the next enemy after the previous one's HP reached zero and the task reported
		// more fighting; the hero's HP carries over unchanged.
		m_staggerTime						= STAGGER_TIME;
		m_inputHoldTime						= INPUT_HOLD;
		
		if (m_task != null)
		{
			// Enemy HP is refilled from the task's current enemy parameters, and speed and damage
			// are reworked with the same weapon and armor rules as _Initialize.
			m_enemyHP							= m_task.EnemyParameters.HP;
			m_enemyDMG							= m_task.EnemyParameters.damage;
			m_speed								= m_task.EnemyParameters.speed;
			
			if (m_hero != null)
			{
				if (m_hero.EquippedWeapon != null)
				{
					if (m_hero.EquippedWeapon.ID == WeaponID.Tooth_Pike)
					{
						m_speed = m_speed * 0.5f;
					}
					else if (m_hero.EquippedWeapon.ID == WeaponID.The__Caramelizer)
					{
						m_speed = m_speed * 1.2f;
					}
				}
			}

			// Calculate unit's DMG and enemy DMG based on elemental weaknesses and resistances
			m_heroDMG							= m_task.HeroParameters.damage;
			m_enemyDMG							= m_task.EnemyParameters.damage;
			
			if (m_hero.EquippedWeapon != null)
			{
				bool weak						= false;
				if (m_task.EnemyParameters.weak != null)
				{
					for (int w = 0; w < m_task.EnemyParameters.weak.Length; ++w)
					{
						if (m_hero.EquippedWeapon.Element == m_task.EnemyParameters.weak[w] &&
						    m_hero.EquippedWeapon.Element != Affinity.None)
						{
							weak					= true;
							break;
						}
						
						if (m_hero.EquippedWeapon.Element == Affinity.Jelly &&
						    m_task.EnemyParameters.race == RaceID.Jelly)
						{
							weak					= true;
							break;
						}
						
						if (m_hero.EquippedWeapon.Element == Affinity.Kebab &&
						    m_task.EnemyParameters.race == RaceID.Kebab)
						{
							weak					= true;
							break;
						}
						
						if (m_hero.EquippedWeapon.Element == Affinity.Myth &&
						    m_task.EnemyParameters.race == RaceID.Myth)
						{
							weak					= true;
							break;
						}
							 
						if ((m_hero.EquippedWeapon.Element == Affinity.Jelly ||
						     m_hero.EquippedWeapon.Element == Affinity.Kebab ||
						     m_hero.EquippedWeapon.Element == Affinity.Myth) &&
						    m_task.EnemyParameters.weak[w] == Affinity.Normal)
						{
							weak					= true;
							break;
						}
					}
				}
				
				if (weak)
				{
					m_heroDMG				*= 1.8f;
				}
				else
				{
					bool resist						= false;
					if (m_task.EnemyParameters.resist != null)
					{
						for (int r = 0; r < m_task.EnemyParameters.resist.Length; ++r)
						{
							if (m_hero.EquippedWeapon.Element == m_task.EnemyParameters.resist[r])
							{
								resist					= true;
								break;
							}
						}
					}
					
					if (resist)
					{
						m_heroDMG				*= 0.6f;
					}
				}
			}
			
			if (m_hero.EquippedArmor != null)
			{
				bool guard						= false;
				if (m_task.EnemyParameters.attack != null &&
				    m_hero.EquippedArmor.Element != Affinity.None)
				{
					for (int a = 0; a < m_task.EnemyParameters.attack.Length; ++a)
					{
						if (m_hero.EquippedArmor.Element == m_task.EnemyParameters.attack[a])
						{
							guard					= true;
							break;
						}
						
						if (m_hero.EquippedArmor.Element == Affinity.Normal)
						{
							if (m_task.EnemyParameters.attack[a] == Affinity.None)
							{
								guard					= true;
								break;
							}
						}
					}
				}

				if (guard)
				{
					m_enemyDMG				-= 1.6f * m_hero.EquippedArmor.Defense;
				}
				else
				{
					m_enemyDMG				-= m_hero.EquippedArmor.Defense;
				}
				
				if (m_enemyDMG < 0)
				{
					m_enemyDMG				= 0;
				}
			}
			
			// Objects
			m_enemySprite.sprite				= ResourceLoader.GetResource(ResourceLoader.GetBodySpriteID(m_task.EnemyParameters.id));
			m_enemyBody.transform.position		= m_enemyInitPos;
			Vector3 enemyScale					= m_enemyScale;
			// The bar's x scale is replaced by the HP fraction rather than multiplied into the
			// original, so x runs from 0 to 1 whatever its prefab width was.
			enemyScale.x						= Mathf.Clamp(m_enemyHP / m_task.EnemyParameters.HP, 0.0f, 1.0f);
			m_enemyHPObj.transform.localScale	= enemyScale;
			if (m_enemyNameTransform != null)
			{
				TextMesh enemyName				= m_enemyNameTransform.GetComponent<TextMesh>();
				if (enemyName != null)
				{
					enemyName.text = m_task.Enemies[m_task.EnemyIndex].Name;
				}
			}
			
			// Calculate unit's DMG and enemy DMG based on elemental weaknesses and resistances
			m_heroDMG							= m_task.HeroParameters.damage;
			
			if (m_hero.EquippedWeapon != null)
			{
				bool weak						= false;
				if (m_task.EnemyParameters.weak != null)
				{
					for (int w = 0; w < m_task.EnemyParameters.weak.Length; ++w)
					{
						if ((m_hero.EquippedWeapon.Element == m_task.EnemyParameters.weak[w] &&
						     m_hero.EquippedWeapon.Element != Affinity.None) ||
						    ((m_hero.EquippedWeapon.Element == Affinity.Jelly ||
						      m_hero.EquippedWeapon.Element == Affinity.Kebab ||
						      m_hero.EquippedWeapon.Element == Affinity.Myth) &&
						     m_task.EnemyParameters.weak[w] == Affinity.Normal))
						{
							weak					= true;
							break;
						}
						
						if (m_hero.EquippedWeapon.Element == Affinity.Jelly &&
						    m_task.EnemyParameters.race == RaceID.Jelly)
						{
							weak					= true;
							break;
						}
						
						if (m_hero.EquippedWeapon.Element == Affinity.Kebab &&
						    m_task.EnemyParameters.race == RaceID.Kebab)
						{
							weak					= true;
							break;
						}
						
						if (m_hero.EquippedWeapon.Element == Affinity.Myth &&
						    m_task.EnemyParameters.race == RaceID.Myth)
						{
							weak					= true;
							break;
						}
					}
				}
				
				if (weak)
				{
					m_heroDMG				*= 1.8f;
				}
				else
				{
					bool resist						= false;
					if (m_task.EnemyParameters.resist != null)
					{
						for (int r = 0; r < m_task.EnemyParameters.resist.Length; ++r)
						{
							if (m_hero.EquippedWeapon.Element == m_task.EnemyParameters.resist[r])
							{
								resist					= true;
								break;
							}
						}
					}
					
					if (resist)
					{
						m_heroDMG				*= 0.6f;
					}
				}
			}
			
			// Create a new combat section, only after initialization!
			_CreateSection(m_task.EnemyParameters.gauge);
		}
	}
	
	/// 
	/// Ends the task and proceeds to the next event
	/// 
	private void _FinishEvent()
	{
		// Marks the event done before queuing a follow-up event: success if the hero has HP left,
		// failure otherwise. It runs directly on a loss and as the unlocked-pane callback on a
		// win.
		m_eventFinished					= true;
		
		if (m_heroHP > 0)
		{
			Insert(new EventITaskSuccess(m_task));
		}
		else
		{
			Insert(new EventITaskFailed(m_task));
		}
		
		if (m_combatRoot != null)
		{
			// Removes the combat scene here; _DisposeEvent repeats the null check, so its later
			// cleanup does nothing further.
			ResourceLib.SafeDestroy(m_combatRoot);
		}
	}
	
	/// 
	/// Gets whether or not input is allowed.
	/// 
	public static bool IsInputAllowed()
	{
		// Reads the shared static gate that _UpdateManager checks each frame.
		return s_isInputAllowed;
	}
	
	/// 
	/// Sets whether or not input is allowed.
	/// 
	public static void SetIsInputAllowed( bool isInputAllowed )
	{
		// Changes the gate for every instance; while false, combat logic, shaking and the slider
		// all freeze.
		s_isInputAllowed 				= isInputAllowed;
	}

	/// 
	/// Check all needed input here!
	/// 
	private void _UpdateManager(float dt)
	{
		// Check for back button
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Checked before the input gate, so Escape still exits the scene while input is
			// blocked or after results are shown.
			_OnBackButtonTap();
		}
		
		// Input not ready
		if (!s_isInputAllowed || m_results)
		{
			// Nothing below runs until input is allowed and no result has been reached.
			return;
		}
		
		// Shake objects
		_ShakeObject(dt);
		
		// Win combat
		if (m_enemyHP <= 0)
		{
			// Keep going until no more tasks for this enemy
			if (!m_task.FinishFight())
			{
				// FinishFight returning false means another enemy follows; the stats and gauge are
				// rebuilt and the win check passes next frame because HP is refilled.
				m_newChallenge	= true;
				_NewChallengerInitialize();
			}
			else
			{				
				// No enemies left: the victory path runs once, and m_results then stops further
				// updates.
				_EndBattle(true);
				return;
			}
		}
		else
		{
			// Lose combat
			if (m_heroHP <= 0)
			{
				// The enemy check runs first, so if both sides reach zero the win takes priority.
				_EndBattle(false);
				return;
			}
			
			// Adding a timer to avoid warping
			if (m_staggerTime > 0)
			{
				// While stagger time remains, the slider stays still and the enemy's counterattack
				// is held back.
				m_staggerTime				-= dt;
			}
			else
			{
				// Show a hit that someone attacked you
				if (!m_enemyAttacked && m_playerAttacked)
				{
					// Runs only in the frame after a player hit once stagger has passed;
					// _HitPlayer sets m_enemyAttacked so it does not repeat.
					_HitPlayer();
					m_shakeTimeHero			= SHAKE_DURATION;
				}
				
				// Start sliding
				_MoveSlider(dt);
			}
			
			// To avoid multiple inputs?
			if (m_inputHoldTime > 0)
			{
				// Taps are ignored until the hold time runs out; each accepted tap reloads it.
				m_inputHoldTime				-= dt;
			}
			else
			{
				// Tap/press anywhere to hit the enemy
				if (InputManager.Instance != null &&
					InputManager.Instance.OnDown())
				{
					// Clear the initial hit of enemy
					if (m_newChallenge)
					{
						// The flag is cleared only when the current enemy is not the first one;
						// for index 0 it stays set.
						if (m_task.EnemyIndex != 0)
						{
							m_newChallenge	= false;
						}
					}

					// Hit the enemy!
					_HitEnemy(m_slide.PositionPercentage);
					// Reloads the hold before the next tap can be accepted, and starts the enemy's
					// shake, which also shows its damage text and hit pop.
					m_inputHoldTime			= INPUT_HOLD;
					
					// Enemy is attacked
					m_shakeTimeEnemy		= SHAKE_DURATION;
				}
			}
		}
	}
	
	/// 
	/// Destroy unused objects
	/// 
	private void _DisposeEvent()
	{
		// Safe to call more than once; it only acts while the root reference is non-null.
		if (m_combatRoot != null)
		{
			ResourceLib.SafeDestroy(m_combatRoot);
		}
	}

	/// 
	/// Instantiate bars
	/// 
	private void _CreateSection(NewCombat.Section section)
	{
		// Iterates over copies so the originals are not changed during the loop; all four lists
		// are then replaced with new empty ones.
		foreach (var bar in m_hitBars.ToList())
		{
			ResourceLib.SafeDestroy(bar);
		}
		foreach (var bar in m_critBars.ToList())
		{
			ResourceLib.SafeDestroy(bar);
		}
		m_hitBars					= new List<GameObject>();
		m_critBars					= new List<GameObject>();
		
		m_hitValues					= new List<float[]>();
		m_critValues				= new List<float[]>();
		
		if (m_barStart == null ||
		    m_barEnd == null)
		{
			// Without both bar ends the lists stay empty, so every tap scores as a miss.
			return;
		}
		
		// Entry i covers the fraction [i*0.05, i*0.05+0.05]; for i = 3 that is 0.15 to 0.20, and
		// 20 entries span the full 0..1. Neighboring ranges share their endpoints, and _HitEnemy
		// checks crit ranges first.
		for (int i = 0; i < section.gauge.Length; ++i)
		{
			GameObject sectionObj			= null;
			float[] bar						= new float[2];
			float dist						= m_barEnd.position.x - m_barStart.position.x;
			// Segments start 18 units right of BarStart and step by 0.05 of the bar's length: with
			// a distance of 400, entry 3 sits at BarStart + 18 + 60.
			float realPos					= m_barStart.position.x + 18;
			float pos						= i * 0.05f;
			bar[0]							= pos;
			bar[1]							= pos + 0.05f;
			
			// Null entries create no object but still use up their slot, leaving a gap where taps
			// miss.
			switch (section.gauge[i])
			{
			case NewCombat.Section.Type.Null:
				break;
			case NewCombat.Section.Type.Hit:
				m_hitValues.Add(bar);
				sectionObj					= ResourceLoader.GetResource(PrefabID.HitBar);
				m_hitBars.Add(sectionObj);
				break;
			case NewCombat.Section.Type.Crit:
				m_critValues.Add(bar);
				sectionObj					= ResourceLoader.GetResource(PrefabID.CritBar);
				m_critBars.Add(sectionObj);
				break;
			}
			
			if (sectionObj != null)
			{
				// Segments are parented under CombatGauge, made 0.05 wide, and placed on BarEnd's
				// y and z.
				sectionObj.transform.parent	= m_combatRoot.transform.Find("CombatGauge");
				Vector3 sectionScale		= Vector3.one;
				sectionScale.x				= 0.05f;
				sectionObj.transform.localScale	= sectionScale;
				Vector3 sectionPos			= sectionObj.transform.position;
				sectionPos.y				= m_barEnd.position.y;
				sectionPos.z				= m_barEnd.position.z;
				sectionPos.x				= realPos + i * 0.05f * dist;
				sectionObj.transform.position	= sectionPos;
			}
		}
	}
	
	/// 
	/// Slides the needle up and down
	/// 
	private void _MoveSlider(float dt)
	{
		if (m_slide != null)
		{
			// Time builds up only here, so the sine phase pauses along with the slider.
			m_moveTime					+= dt;
			
			// Position *SPEED -> Speed of the slider
			m_slide.UpdateSlider(dt);
			// sin(t*speed)*0.5+0.5 keeps the position within 0..1; with speed 2.5 a full swing
			// cycle takes 2π/2.5, about 2.5 seconds.
			m_slide.PositionPercentage	= Mathf.Sin(m_moveTime * m_speed) * 0.5f + 0.5f;
		}
	}
	
	/// 
	/// Hits the enemy and lowers its HP
	/// 
	private void _HitEnemy(float eff)
	{
		// A tap starts as a miss with the miss sprite. Crit ranges are checked before hit ranges,
		// and the first match wins.
		float multiplier				= 0;
		
		if (m_hitPopSRenderer != null)
		{
			m_hitPopSRenderer.sprite	= ResourceLoader.GetResource(SpriteID.MissText);
		}
		
		foreach (float[] bar in m_critValues)
		{
			if (eff >= bar[0] && eff <= bar[1])
			{
				multiplier				= m_critMultiplier;
				
				if (m_hitPopSRenderer != null)
				{
					m_hitPopSRenderer.sprite	= ResourceLoader.GetResource(SpriteID.CriticalText);
				}
				
				break;
			}
		}
		
		if (multiplier == 0)
		{
			foreach (float[] bar in m_hitValues)
			{
				if (eff >= bar[0] && eff <= bar[1])
				{
					multiplier			= m_normMultiplier;
					
					if (m_hitPopSRenderer != null)
					{
						m_hitPopSRenderer.sprite	= ResourceLoader.GetResource(SpriteID.HitText);
					}
					
					break;
				}
			}
		}
		
		// With m_heroDMG 18, a crit deals 25.2 and shows "25", a hit deals 16.2 and shows "16",
		// and a miss deals 0.
		float totalMultiplier			= m_heroDMG * multiplier;
		if (m_enemyDamageText != null)
		{
			m_enemyDamageText.text		= Mathf.RoundToInt(totalMultiplier).ToString();
		}
		
		// HP is kept between 0 and the enemy's maximum, so a hit larger than the remaining HP
		// stops at 0.
		m_enemyHP						= Mathf.Clamp(m_enemyHP - totalMultiplier, 0, m_task.EnemyParameters.HP);

		Vector3 enemyScale				= m_enemyScale;
		enemyScale.x					= Mathf.Clamp(m_enemyHP / m_task.EnemyParameters.HP, 0.0f, 1.0f);
		m_enemyHPObj.transform.localScale	= enemyScale;
		
		// Starts stagger and hands the turn to the enemy, whose single counterattack follows in
		// _UpdateManager.
		m_staggerTime					= STAGGER_TIME;
		m_enemyAttacked					= false;
		m_playerAttacked				= true;
	}
	
	/// 
	/// Hits the player
	/// 
	private void _HitPlayer()
	{
		// The enemy always hits at multiplier 1, so each counterattack deals exactly the
		// armor-reduced m_enemyDMG.
		float multiplier				= 1;
		
		float totalMultiplier			= m_enemyDMG * multiplier;
		if (m_unitDamageText != null)
		{
			m_unitDamageText.text		= Mathf.RoundToInt(totalMultiplier).ToString();
		}
		
		// Clamped to 0..maximum HP; reaching 0 ends the battle as a loss on the next update.
		m_heroHP						= Mathf.Clamp(m_heroHP - totalMultiplier, 0, m_task.HeroParameters.HP);
		
		Vector3 heroScale				= m_heroScale;
		heroScale.x						= Mathf.Clamp(m_heroHP / m_task.HeroParameters.HP, 0.0f, 1.0f);
		m_heroHPObj.transform.localScale= heroScale;

		// Blocks another counterattack until the player taps again.
		m_enemyAttacked					= true;
	}
	
	/// 
	/// Spawns something for battle results, finish event. This is called once after the conclusion of the lesson.
	/// 
	private void _EndBattle(bool victory)
	{
		// Make sure you call this only once!
		if (!m_eventFinished && !m_results)
		{
			// With no task nothing is spawned and no event follows, but m_results is still set
			// below, freezing updates.
			if (m_task != null)
			{
				if (victory)
				{
				
					// On a win the task gains its new rewards and is shown in an unlocked pane;
					// _FinishEvent runs only once that pane calls back.
					List<NewTask> toBeUnlocked		= new List<NewTask>();
					toBeUnlocked.Add(m_task);
					
					m_task.AddNewRewards();
					
					DialogBuilder.Instance.CreateUnlockedPane(toBeUnlocked, _FinishEvent);
				}
				else
				{
					_FinishEvent();	
				}
			}
			
			// Set whether or not a task existed, so this block can only run once.
			m_results						= true;
		}
	}
	
	/// <summary>
	/// Shakes/bounces the hero and the enemy when they take damage.
	/// </summary>
	/// <param name="dt">Delta time.</param>
	private void _ShakeObject(float dt)
	{
		// While shaking, the body moves by ±8 times the aspect x scale, flipping direction each
		// frame, so it jumps between its start position and one offset position. When the timer
		// runs out it snaps back to its start.
		if (m_shakeTimeHero > 0)
		{
			m_shakeTimeHero				-= dt;
			m_directionHero				= -m_directionHero;
			
			if (m_heroBody != null)
			{
				Vector3 heroPos				= m_heroBody.transform.position;
				heroPos.x					+= (8 * Main.Instance.AspectScale.x) * m_directionHero;
				m_heroBody.transform.position	= heroPos;
			}
			
			// The hero's damage text stays visible exactly as long as the hero's shake timer is
			// positive.
			if (m_unitDamageObject != null &&
				!m_unitDamageObject.activeSelf)
			{
				m_unitDamageObject.SetActive(true);
			}
		}
		else
		{
			if (m_heroBody != null)
			{
				m_heroBody.transform.position	= m_heroInitPos;
			}
			
			if (m_unitDamageObject != null &&
				m_unitDamageObject.activeSelf)
			{
				m_unitDamageObject.SetActive(false);
			}
		}
		
		// The enemy shake also controls the enemy's damage text and the hit-pop sprite that
		// _HitEnemy set.
		if (m_shakeTimeEnemy > 0)
		{
			m_shakeTimeEnemy			-= dt;
			m_directionEnemy			= -m_directionEnemy;
			
			if (m_enemyBody != null)
			{
				Vector3 enemyPos			= m_enemyBody.transform.position;
				enemyPos.x					+= (8 * Main.Instance.AspectScale.x) * m_directionEnemy;
				m_enemyBody.transform.position	= enemyPos;
			}
			
			if (m_enemyDamageObject != null &&
				!m_enemyDamageObject.activeSelf)
			{
				m_enemyDamageObject.SetActive(true);
			}
			
			if (m_hitPopGameObject != null &&
				!m_hitPopGameObject.activeSelf)
			{
				m_hitPopGameObject.SetActive(true);
			}
		}
		else
		{
			if (m_enemyBody != null)
			{
				m_enemyBody.transform.position	= m_enemyInitPos;
			}
			
			if (m_enemyDamageObject != null &&
				m_enemyDamageObject.activeSelf)
			{
				m_enemyDamageObject.SetActive(false);
			}
			
			if (m_hitPopGameObject != null &&
				m_hitPopGameObject.activeSelf)
			{
				m_hitPopGameObject.SetActive(false);
			}
		}
	}
	
	/// 
	/// Generic tap on top of lesson.
	/// 
	private bool _OnGenericButtonTap()
    {
        // Always reports the tap as handled.
        return true;
    }
    
    /// 
	/// End of tap.
	/// 
	private bool _OnGenericButtonTapEnd()
    {		
        // Always reports the tap end as handled.
        return true;
    }
    
    /// 
	/// When back button is pressed.
	/// 
	private void _OnBackButtonTap()
	{
		// Return to previous browsing scene
		if (SceneManager.Instance != null)
		{
			// Leaves the current scene without finishing the event or queuing a result event.
			SceneManager.Instance.ExitCurrentScene();
		}
	}
	
	
	/// 
	/// Detection of tap input.
	/// 
	private void _DetectInput()
	{
		// Dialog state machine on each press. Tapping during an animation skips it to the end, or
		// closes and advances if it has already finished. In ready-to-close or close state, a tap
		// closes and advances. NONE ignores taps.
		if( InputManager.Instance.OnDown() )
		{
			switch (m_currentState)
			{
				// while still animating, stop the text animation from animating and set it to TEXT state
				case TapState.ANIMATING:
				{
					if (DialogBuilder.Instance.IsAnimationFinished)
					{
						DialogBuilder.Instance.ClosePane();
						m_currentState 	= TapState.NONE;
						_NextMessage();
					}
					else
					{
						DialogBuilder.Instance.FinishAnimation();
						m_currentState 	= TapState.READY_TO_CLOSE;
					}
					break;
				}
				
				// while at text state, tap again to close dialog
				case TapState.READY_TO_CLOSE:
				case TapState.CLOSE:
				{
					DialogBuilder.Instance.ClosePane();
					m_currentState 	= TapState.NONE;
					_NextMessage();
					break;
				}
			}
		}
	}
	
	/// 
	/// Creates a dialog for player to read enemy messages.
	/// 
	private void _ReadMessages()
	{
		// Past the last message nothing is shown and the state is left as the caller set it.
		if( m_messageIndex < m_messages.Length )
		{
			DialogBuilder.Instance.CreateDialogPane(m_messages[m_messageIndex].speaker,
														m_messages[m_messageIndex].text);
						
			m_currentState = TapState.ANIMATING;
		}
	}
	
	/// 
	/// Increments the message index by one. Called when player tapped the dialog to move to the next one.
	/// 
	private void _NextMessage()
	{
		// Increments before reading, so with two messages index 0 moves to 1 and shows the second,
		// then 1 moves to 2 and shows nothing. A null message array ignores the call.
		if( m_messages != null )
		{
			if( m_messageIndex < m_messages.Length )
			{
				++m_messageIndex;
				_ReadMessages();
			}
			else
			{
				m_currentState = TapState.NONE;
			}
		}
	}
	
	/// <summary>
	/// ANIMATING is set when a pane opens, READY_TO_CLOSE after an animation is skipped, and NONE
	/// after a pane closes.
	/// </summary>
	private enum TapState { ANIMATING, READY_TO_CLOSE, CLOSE, NONE }
	
	/// <summary>
	/// Initializes the prefabs.
	/// </summary>
	private void _InitializePrefab()
	{
		// Check if object is free (no other combat events spawned.)
		if (m_combatRoot == null)
		{
			// Built only when no root exists, so a second call reuses the cached objects. The root
			// is parented under the current scene.
			m_combatRoot						= ResourceLoader.GetResource(PrefabID.CombatScene);
			m_combatRoot.transform.parent		= SceneManager.Instance.CurrentScene.gameObject.transform;

			// Combat Gauge
			m_barStart							= m_combatRoot.transform.Find("CombatGauge/BarStart");
			m_barEnd							= m_combatRoot.transform.Find("CombatGauge/BarEnd");
			
			// Slider
			m_slider							= m_combatRoot.transform.Find("CombatGauge/Slider").gameObject;
			// The slider component is added at runtime and starts at position 1, one end of the
			// gauge.
			m_slide								= m_slider.AddComponent<UISlider>();
			m_slide.Initialize();
			m_slide.PositionPercentage			= 1;
			
			// HP bars
			m_heroHPObj							= m_combatRoot.transform.Find("CombatInfo/Unit/Unit_HP").gameObject;
			// Scales are captured before any damage, so HP bars rebuild from these each hit.
			m_heroScale							= m_heroHPObj.transform.localScale;
			m_enemyHPObj						= m_combatRoot.transform.Find("CombatInfo/Enemy/Enemy_HP").gameObject;
			m_enemyScale						= m_enemyHPObj.transform.localScale;
			
			// Hero
			m_heroBody							= m_combatRoot.transform.Find("Unit/sprite").gameObject;
			m_heroInitPos						= m_heroBody.transform.position;
			m_heroSprite						= m_combatRoot.transform.Find("Unit/sprite").gameObject.GetComponent<SpriteRenderer>();
			// The hero sprite is the first sprite ID listed for the hero's race.
			m_heroSprite.sprite					= ResourceLoader.GetResource(ResourceLoader.GetSpriteIDs(m_hero.Race)[0]);
			
			// Enemy
			m_enemyBody							= m_combatRoot.transform.Find("Enemy/sprite").gameObject;
			m_enemyInitPos						= m_enemyBody.transform.position;
			m_enemySprite						= m_combatRoot.transform.Find("Enemy/sprite").gameObject.GetComponent<SpriteRenderer>();
			m_enemySprite.sprite				= ResourceLoader.GetResource(ResourceLoader.GetBodySpriteID(m_task.EnemyParameters.id));
			
			// Hit Pop
			Transform hitPopTransform			= m_combatRoot.transform.FindChild("combat_vs/hitPop");
			// The hit pop is optional; its renderer is reused by _HitEnemy to swap between miss,
			// hit and critical sprites.
			if (hitPopTransform != null)
			{
				m_hitPopGameObject				= hitPopTransform.gameObject;
				m_hitPopSRenderer				= hitPopTransform.GetComponent<SpriteRenderer>();
			}
			
			// Damage
			m_unitDamageObject						= m_combatRoot.transform.FindChild("Unit/damage").gameObject;
			if (m_unitDamageObject != null)
			{
				// The cached TextMesh components receive the rounded damage numbers in _HitEnemy
				// and _HitPlayer.
				m_unitDamageText					= m_unitDamageObject.GetComponent<TextMesh>();
			}
			
			m_enemyDamageObject						= m_combatRoot.transform.FindChild("Enemy/damage").gameObject;
			if (m_enemyDamageObject != null)
			{
				m_enemyDamageText				= m_enemyDamageObject.GetComponent<TextMesh>();
			}
			
			// Name
			m_heroNameTransform							= m_combatRoot.transform.FindChild("CombatInfo/Unit/name");
			if (m_heroNameTransform != null)
			{
				TextMesh heroName						= m_heroNameTransform.GetComponent<TextMesh>();
				if (heroName != null)
				{
					// Name and ability, stamina and knowledge labels are filled once here; only
					// the enemy name is refreshed for later enemies.
					heroName.text						= m_hero.Name;
				}
			}
			
			m_heroAblTransform							= m_combatRoot.transform.FindChild("CombatInfo/Unit/abl/text");
			if (m_heroAblTransform != null)
			{
				TextMesh heroAbl						= m_heroAblTransform.GetComponent<TextMesh>();
				if (heroAbl != null)
				{
					heroAbl.text						= m_hero.ABILITY.ToString();
				}
			}
			
			m_heroStaTransform							= m_combatRoot.transform.FindChild("CombatInfo/Unit/sta/text");
			if (m_heroStaTransform != null)
			{
				TextMesh heroSta						= m_heroStaTransform.GetComponent<TextMesh>();
				if (heroSta != null)
				{
					heroSta.text						= m_hero.STAMINA.ToString();
				}
			}
			
			m_heroKnwTransform							= m_combatRoot.transform.FindChild("CombatInfo/Unit/knw/text");
			if (m_heroKnwTransform != null)
			{
				TextMesh heroKnw						= m_heroKnwTransform.GetComponent<TextMesh>();
				if (heroKnw != null)
				{
					heroKnw.text						= m_hero.KNOWLEDGE.ToString();
				}
			}
			
			m_enemyNameTransform						= m_combatRoot.transform.FindChild("CombatInfo/Enemy/name");
			if (m_enemyNameTransform != null)
			{
				TextMesh enemyName						= m_enemyNameTransform.GetComponent<TextMesh>();
				if (enemyName != null)
				{
					// The enemy shown is the one at the task's current EnemyIndex.
					enemyName.text						= m_task.Enemies[m_task.EnemyIndex].Name;
				}
			}
			
			m_enemyAblTransform							= m_combatRoot.transform.FindChild("CombatInfo/Enemy/abl/text");
			if (m_enemyAblTransform != null)
			{
				TextMesh enemyAbl						= m_enemyAblTransform.GetComponent<TextMesh>();
				if (enemyAbl != null)
				{
					enemyAbl.text						= m_task.Enemies[m_task.EnemyIndex].ABILITY.ToString();
				}
			}

			m_enemyStaTransform							= m_combatRoot.transform.FindChild("CombatInfo/Enemy/sta/text");
			if (m_enemyStaTransform != null)
			{
				TextMesh enemySta						= m_enemyStaTransform.GetComponent<TextMesh>();
				if (enemySta != null)
				{
					enemySta.text						= m_task.Enemies[m_task.EnemyIndex].STAMINA.ToString();
				}
			}
			
			m_enemyKnwTransform							= m_combatRoot.transform.FindChild("CombatInfo/Enemy/knw/text");
			if (m_enemyKnwTransform != null)
			{
				TextMesh enemyKnw						= m_enemyKnwTransform.GetComponent<TextMesh>();
				if (enemyKnw != null)
				{
					enemyKnw.text						= m_task.Enemies[m_task.EnemyIndex].KNOWLEDGE.ToString();
				}
			}
		}
		
		// Runs on every call, including when the root already existed.
		_PositionObjects();
		_InitializeUI();
	}
	
	/// <summary>
	/// Positions the objects on screen.
	/// </summary>
	private void _PositionObjects()
	{
		if (m_combatRoot == null)
		{
			return;
		}
		
		
		// Anchors the four corner borders to the screen corners.
		Transform background					= m_combatRoot.transform.FindChild("BG");

		if (background != null)
		{
			UIManager.PositionOnScreen(background.FindChild("border_LOL"), UIManager.ScreenPosition.LOWER_LEFT);
			UIManager.PositionOnScreen(background.FindChild("border_LOR"), UIManager.ScreenPosition.LOWER_RIGHT);
			UIManager.PositionOnScreen(background.FindChild("border_UPL"), UIManager.ScreenPosition.UPPER_LEFT);
			UIManager.PositionOnScreen(background.FindChild("border_UPR"), UIManager.ScreenPosition.UPPER_RIGHT);
		}
	}
	
	/// <summary>
	/// Initializes the user interface.
	/// </summary>
	private void _InitializeUI()
	{
		if (m_combatRoot != null)
		{
			// Detaching before setting localScale means the scale applies in world terms;
			// reattaching keeps it. A 2048×1536 screen gives a scale of 2 by 2 against the
			// 1024×768 base.
			Transform background					= m_combatRoot.transform.FindChild("BG");
			Transform bg							= background.FindChild("BG");
			bg.parent								= null;
			
			Vector3 bgSize							= bg.localScale;
			bgSize.x								= Screen.width / 1024.0f;
			bgSize.y 								= Screen.height / 768.0f;
			bg.localScale							= bgSize;
			
			bg.parent								= background;

			if (background != null)
			{
				UIManager.PositionOnScreen(background, UIManager.ScreenPosition.MIDDLE_CENTER);
				UIManager.PositionOnScreen(background.FindChild("border_LOL"), UIManager.ScreenPosition.LOWER_LEFT);
				UIManager.PositionOnScreen(background.FindChild("border_LOR"), UIManager.ScreenPosition.LOWER_RIGHT);
				UIManager.PositionOnScreen(background.FindChild("border_UPL"), UIManager.ScreenPosition.UPPER_LEFT);
				UIManager.PositionOnScreen(background.FindChild("border_UPR"), UIManager.ScreenPosition.UPPER_RIGHT);
				
				// Resize borders
				Transform LOLBorderFiller			= background.FindChild("border_LOL/Lfiller");
				Transform UPRBorderFiller			= background.FindChild("border_UPR/Rfiller");
				Transform LRBorderParent			= LOLBorderFiller.parent;

				if (LOLBorderFiller != null)
				{					
					// Filler height is the screen height not covered by 768 units at the parent's
					// scale, divided by 3: a 900-pixel screen at scale 1 gives 132/3 = 44. Zero or
					// less hides the filler.
					float LRBorderYSize				= Screen.height - 768 * LOLBorderFiller.parent.lossyScale.y;
					LRBorderYSize					/= 3;
					
					if (LRBorderYSize <= 0)
					{
						LOLBorderFiller.gameObject.SetActive(false);
					}
					else
					{
						Vector3 LOLBorderPhysSize		= LOLBorderFiller.localScale;
						LOLBorderPhysSize.y				= LRBorderYSize;
						
						// Both fillers are detached to receive the same world height and then
						// reattached; after that their local x is set to 1.
						LOLBorderFiller.parent			= null;
						UPRBorderFiller.parent			= null;
						
						LOLBorderFiller.localScale		= LOLBorderPhysSize;
						UPRBorderFiller.localScale		= LOLBorderPhysSize;
						
						LOLBorderFiller.parent			= LRBorderParent;
						UPRBorderFiller.parent			= LRBorderParent;
						
						LOLBorderPhysSize				= LOLBorderFiller.localScale;
						LOLBorderPhysSize.x				= 1;
						LOLBorderFiller.localScale		= LOLBorderPhysSize;
						UPRBorderFiller.localScale		= LOLBorderPhysSize;
					}
				}
				
				Transform UPLBorderFiller			= background.FindChild("border_UPL/Ufiller");
				Transform BRBorderFiller			= background.FindChild("border_LOR/Bfiller");
				
				if (UPLBorderFiller != null)
				{
					// Same method horizontally against a width of 1024: a 1200-wide screen at
					// scale 1 gives 176/3, about 58.7. Zero or less hides the top filler.
					float UDBorderXSize				= Screen.width - 1024 * UPLBorderFiller.parent.lossyScale.x;
					UDBorderXSize					/= 3;
					
					if (UDBorderXSize <= 0)
					{
						UPLBorderFiller.gameObject.SetActive(false);
					}
					else
					{
						Vector3 UPLBorderPhysSize		= UPLBorderFiller.localScale;
						UPLBorderPhysSize.x				= UDBorderXSize;
						
						UPLBorderFiller.parent			= null;
						BRBorderFiller.parent			= null;
						
						UPLBorderFiller.localScale		= UPLBorderPhysSize;
						BRBorderFiller.localScale		= UPLBorderPhysSize;
						
						UPLBorderFiller.parent			= LRBorderParent;
						BRBorderFiller.parent			= LRBorderParent;
						
						UPLBorderPhysSize				= UPLBorderFiller.localScale;
						UPLBorderPhysSize.y				= 1;
						UPLBorderFiller.localScale		= UPLBorderPhysSize;
						BRBorderFiller.localScale		= UPLBorderPhysSize;
					}
				}
			}
		}
	}
}
