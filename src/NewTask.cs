/*
 * Tracks one task's effort. A required amount counts down each turn by an effort rate computed
 * from the assigned hero's stats, and Progress turns that countdown into begin, next-turn,
 * milestone and completion events for the caller to handle. Assignment goes through NewMediator,
 * while the private _SetHero and _SetBuilding store the results. _SetHero is the only shown place
 * that sets the effort rate, so until it runs with a hero, the day counts read 999999 and Progress
 * makes no headway. CheckStatus reports whether a given hero could take the task, and the dialogue
 * methods attach message sets per event and release each first-message dialog ID at most once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewTask
{
	#region PUBLIC_CONSTANTS

	#endregion

	#region PROTECTED_CONSTANTS

	/// <summary>
	/// Starting effort per turn before the stat bonuses in _ComputeEffort are added.
	/// </summary>
	protected const int BASE_EFFORT_VALUE = 100;

	#endregion

	#region PROTECTED_VARIABLES

	/// <summary>
	/// Effort removed per Progress call; it is 0 until _SetHero receives a hero, which makes both
	/// day counts return 999999.
	/// </summary>
	protected int m_modifiedEffortValue;
	protected int m_baseEffortAmount;
	protected int m_remainingEffortAmount;

	protected StatModifiers m_effortModifier = StatModifiers.zero;

	/// <summary>
	/// Milestone events keyed to the completion fraction at which they fire; Progress removes each
	/// one once it is returned, so each fires only once.
	/// </summary>
	protected Dictionary<EventBase, float> m_eventsProgress;

	protected string m_name = string.Empty;
	protected SpriteID m_icon = SpriteID.Size;

	protected NewHero m_hero;
	protected NewBuilding m_building;

	protected Rewards m_rewards = new Rewards();
	protected Requirements m_requirements = new Requirements();

	protected bool m_unlocked;

	#region TUTORIAL_VARS

	protected int m_taskID = -1;

	protected Dictionary<EventsEnum, Message[]> m_dialogue;
	protected bool m_isDialogueRepeatable;
	/// <summary>
	/// First-message dialog IDs already released by either trigger method; the list is created on
	/// first use.
	/// </summary>
	protected List<int> m_dialogDone;

	#endregion TUTORIAL_VARS

	#endregion

	#region PROTECTED_METHODS

	/// <summary>
	/// Remaining effort starts equal to the base, so HasStarted is false and the first Progress
	/// call emits the begin event.
	/// </summary>
	protected NewTask( int requiredEffort, StatModifiers modifiers, string name, SpriteID icon, Rewards rewards, Requirements requirements, int taskID )
	{
		m_modifiedEffortValue = 0;
		m_baseEffortAmount = requiredEffort;
		m_remainingEffortAmount = requiredEffort;
		m_effortModifier = modifiers;

		m_eventsProgress = new Dictionary<EventBase, float>();

		m_name = name;
		m_icon = icon;

		m_hero = null;
		m_building = null;
		
		m_rewards = rewards;
		m_requirements = requirements;

		m_unlocked = false;

		m_taskID = taskID;

		m_dialogue = new Dictionary<EventsEnum, Message[]>();
	}

	protected virtual bool _IsSuccessful()
	{
		return true;
	}

	/// <summary>
	/// A task counts as repeatable only when its rewards carry a non-empty boxes array; a null or
	/// empty array gives false.
	/// </summary>
	protected virtual bool _IsRepeatable()
	{
		if ( m_rewards.boxes == null )
		{
			return false;
		}
		else
		{
			return m_rewards.boxes.Length != 0;
		}
	}

	#endregion

	#region PUBLIC_METHODS

	public int TaskID
	{
		get
		{
			return m_taskID;
		}
	}

	public string Name
	{
		get
		{
			return m_name;
		}
	}

	public SpriteID Icon
	{
		get
		{
			return m_icon;
		}
	}

	/// <summary>
	/// Ceiling division of remaining effort by the per-turn rate. For example, 250 remaining at 100
	/// per turn gives (250 + 99) / 100 = 3 days.
	/// </summary>
	public int DaysRemaining
	{
		get
		{
			if ( m_modifiedEffortValue == 0 )
			{
				return 999999;
			}

			return (m_remainingEffortAmount + m_modifiedEffortValue - 1 ) / m_modifiedEffortValue;
		}
	}

	/// <summary>
	/// Same ceiling division over the full base effort, so it does not change as the task
	/// progresses.
	/// </summary>
	public int DaysTotal
	{
		get
		{
			if ( m_modifiedEffortValue == 0 )
			{
				return 999999;
			}

			return (m_baseEffortAmount + m_modifiedEffortValue - 1 ) / m_modifiedEffortValue;
		}
	}

	public bool HasStarted
	{
		get
		{
			// Becomes true after the first Progress call with a nonzero rate; Reset makes it false
			// again.
			return m_remainingEffortAmount < m_baseEffortAmount;
		}
	}

	public bool IsRepeatable
	{
		get
		{
			return _IsRepeatable();
		}
	}

	public NewHero AssignedHero
	{
		get
		{
			return m_hero;
		}
	}

	public NewBuilding Building
	{
		get
		{
			return m_building;
		}
	}

	public Rewards Rewards
	{
		get
		{
			return m_rewards;
		}
	}

	public Requirements Requirements
	{
		get
		{
			return m_requirements;
		}
	}

	public bool IsUnlocked
	{
		get
		{
			return m_unlocked;
		}
		set
		{
			m_unlocked = value;
		}
	}

	public StatusData CheckStatus( NewHero hero )
	{
		return _QueryRequirements( m_requirements, hero );
	}

	/// <summary>
	/// A task with no building counts as being on the ship.
	/// </summary>
	public bool IsOnShip()
	{
		if ( m_building == null )
		{
			return true;
		}

		return m_building.IsOnShip;
	}

	/// <summary>
	/// Each call can return, in order, a begin event if no effort has been spent yet, a next-turn
	/// event, every milestone whose threshold has been reached, and a completion event. For
	/// example, with a base of 300 at 120 per turn, remaining effort goes 180, 60, 0 and progress
	/// goes 0.4, 0.8, 1.0. A milestone at 0.5 fires on the second call, and completion fires on the
	/// third.
	/// </summary>
	public List<EventBase> Progress()
	{
		List<EventBase> completions = new List<EventBase>();

		if ( m_remainingEffortAmount == m_baseEffortAmount )
		{
			completions.Add( new EventITaskBegin( this ) );
		}

		completions.Add( new EventITaskNextTurn( this ) );

		m_remainingEffortAmount -= m_modifiedEffortValue;
		// The clamp keeps remaining effort at 0 or above, so progress tops out at exactly 1.0 on
		// the final turn.
		m_remainingEffortAmount = Mathf.Max( m_remainingEffortAmount, 0 );

		float progress = 1.0f - ((float)m_remainingEffortAmount / m_baseEffortAmount);

		foreach ( KeyValuePair<EventBase, float> kvp in m_eventsProgress )
		{
			if ( kvp.Value <= progress )
			{
				completions.Add( kvp.Key );
			}
		}

		if ( progress >= 1.0f )
		{
			completions.Add( new EventITaskComplete( this ) );
		}

		// Only milestone events are keys here; removing them makes each fire once, while the newly
		// created events are not in the dictionary, so removing them changes nothing.
		foreach ( EventBase key in completions )
		{
			m_eventsProgress.Remove( key );
		}

		return completions;
	}

	/// <summary>
	/// Only the remaining effort is restored; milestones that already fired were removed and will
	/// not fire again unless they are added back.
	/// </summary>
	public virtual void Reset()
	{
		m_remainingEffortAmount = m_baseEffortAmount;
	}

	public void AddRewards( Rewards rewards )
	{
		m_rewards += rewards;
	}

	public void SetRewards( Rewards rewards )
	{
		m_rewards = rewards;
	}

	/// <summary>
	/// Thresholds above 1 are clamped to 1 and fire on the completing turn, while thresholds of 0
	/// or below fire on the first Progress call. Adding the same event twice throws, because
	/// Dictionary.Add rejects duplicate keys.
	/// </summary>
	public void AddEvent( float percentComplete, EventBase eventBase )
	{
		if ( eventBase == null )
		{
			return;
		}

		if ( percentComplete > 1.0f )
		{
			percentComplete = 1.0f;
		}

		m_eventsProgress.Add( eventBase, percentComplete );
	}

	public void UnlockTask()
	{
		m_unlocked = true;
	}

	public bool AssignHero( NewHero hero )
	{
		// Short-circuit order: the current hero must be unassigned successfully before NewMediator
		// is asked to assign the new one.
		return UnassignHero() && NewMediator.AssignTask( hero, this );
	}

	public bool UnassignHero()
	{
		return NewMediator.UnassignHero( this );
	}

	#region DIALOGUE

	/// <summary>
	/// Only the first message set given for an event is kept; later calls for the same event are
	/// ignored.
	/// </summary>
	public void AddDialogue( EventsEnum eventEnum, bool isDialogueRepeatable, Message[] messages )
	{
		if ( m_dialogue == null ) return;

		if ( !m_dialogue.ContainsKey( eventEnum ) )
		{
			m_dialogue.Add( eventEnum, messages );
		}
	}

	/// <summary>
	/// Speakers are resolved in the stored array itself, so the changes persist for later triggers.
	/// A null speaker becomes the assigned hero, and an E001 enemy becomes null. A Taiyaki hero,
	/// while the tutorial is enabled, becomes H001 when the assigned hero is Tofu and H000
	/// otherwise.
	/// </summary>
	public void TriggerDialogue( EventsEnum eventEnum )
	{
		if ( m_dialogue == null ) return;
		if ( !m_dialogue.ContainsKey( eventEnum ) ) return;

		if ( GameManager.Instance != null &&
			 DatabaseManager.Instance != null &&
			 m_dialogue != null &&
			 m_dialogue.Count > 0 )
		{
			Message[] dialogue = m_dialogue[eventEnum];

			#region TUTORIAL

			for ( int idx = 0; idx < dialogue.Length; idx++ )
			{
				if ( dialogue[idx].speaker == null )
				{
					dialogue[idx].speaker = this.AssignedHero;
				}
				else if ( dialogue[idx].speaker is NewEnemy )
				{
					NewEnemy mon = (NewEnemy)dialogue[idx].speaker;

					if ( mon.ID == EnemyID.E001 )
					{
						dialogue[idx].speaker = null;
					}
				}
				else if ( dialogue[idx].speaker is NewHero &&
						  dialogue[idx].speaker.Race == RaceID.Taiyaki )
				{
					if ( DataManager.Instance != null &&
						 DataManager.Instance.IsTutorialEnabled )
					{
						if ( AssignedHero.Race == RaceID.Tofu )
						{
							dialogue[idx].speaker = UnitBuilder.GetHero( HeroID.H001 );
						}
						else
						{
							dialogue[idx].speaker = UnitBuilder.GetHero( HeroID.H000 );
						}
					}
				}
			}

			if ( m_dialogDone == null )
			{
				m_dialogDone = new List<int>();
			}

			// The first message's dialogID decides repetition: once it is in m_dialogDone, this
			// task never queues that dialogue again, and the first message is tagged with this
			// task before the event is queued.
			if ( dialogue != null &&
				 dialogue.Length > 0 &&
				 !m_dialogDone.Contains( dialogue[0].dialogID ) )
			{
				dialogue[0].task = this;
				m_dialogDone.Add( dialogue[0].dialogID );
				GameManager.Instance.AddEventToQueue( new EventTDialogue( dialogue ) );
			}

			#endregion TUTORIAL
		}
	}

	/// <summary>
	/// Resolves speakers and deduplicates exactly like TriggerDialogue, but returns the dialogue
	/// event for the caller to queue. It returns null when the event has no messages, a manager
	/// instance is missing, or the dialogue was already released.
	/// </summary>
	public EventBase TriggerDialogueN( EventsEnum eventEnum )
	{
		if ( m_dialogue == null ) return null;
		if ( !m_dialogue.ContainsKey( eventEnum ) ) return null;

		if ( GameManager.Instance != null &&
			 DatabaseManager.Instance != null )
		{
			if ( m_dialogue != null &&
				 m_dialogue.Count > 0 )
			{
				Message[] dialogue = m_dialogue[eventEnum];

				#region TUTORIAL

				for ( int idx = 0; idx < dialogue.Length; idx++ )
				{
					if ( dialogue[idx].speaker == null )
					{
						dialogue[idx].speaker = this.AssignedHero;
					}
					else if ( dialogue[idx].speaker is NewEnemy )
					{
						NewEnemy mon = (NewEnemy)dialogue[idx].speaker;

						if ( mon.ID == EnemyID.E001 )
						{
							dialogue[idx].speaker = null;
						}
					}
					else if ( dialogue[idx].speaker is NewHero &&
							  dialogue[idx].speaker.Race == RaceID.Taiyaki )
					{
						if ( DataManager.Instance != null &&
							 DataManager.Instance.IsTutorialEnabled )
						{
							if ( AssignedHero.Race == RaceID.Tofu )
							{
								dialogue[idx].speaker = UnitBuilder.GetHero( HeroID.H001 );
							}
							else
							{
								dialogue[idx].speaker = UnitBuilder.GetHero( HeroID.H000 );
							}
						}
					}
				}

				if ( m_dialogDone == null )
				{
					m_dialogDone = new List<int>();
				}

				if ( dialogue != null &&
					 dialogue.Length > 0 &&
					 !m_dialogDone.Contains( dialogue[0].dialogID ) )
				{
					dialogue[0].task = this;
					m_dialogDone.Add( dialogue[0].dialogID );
					return new EventTDialogue( dialogue );
				}

				#endregion TUTORIAL
			}

			return null;
		}

		return null;
	}

	#endregion DIALOGUE

	#endregion

	#region PRIVATE_METHODS

	void _SetHero( NewHero hero )
	{
		m_hero = hero;

		m_modifiedEffortValue = _ComputeEffort( hero );
	}

	void _SetBuilding( NewBuilding building )
	{
		m_building = building;
	}

	/// <summary>
	/// Each stat term is truncated toward zero separately. For example, stamina 10 at modifier 2.0
	/// adds 20, knowledge 5 at 0.5 adds 2 (from 2.5), and ability 0 adds 0, giving 100 + 20 + 2 + 0
	/// = 122 per turn.
	/// </summary>
	int _ComputeEffort( NewHero hero )
	{
		if ( hero == null )
		{
			return 0;
		}

		int effort = BASE_EFFORT_VALUE;

		effort += (int)(hero.STAMINA * m_effortModifier.stamina);
		effort += (int)(hero.KNOWLEDGE * m_effortModifier.knowledge);
		effort += (int)(hero.ABILITY * m_effortModifier.ability);

		return effort;
	}

	/// <summary>
	/// Uses the candidate hero's effort rate rather than the assigned one, so it can preview a hero
	/// before assignment; daysToFinish is 0 when that rate is 0.
	/// </summary>
	StatusData _QueryRequirements( Requirements req, NewHero hero )
	{
		StatusData status = new StatusData();

		int modifiedEffort = _ComputeEffort( hero );
		if ( modifiedEffort == 0 )
		{
			status.daysToFinish = 0;
		}
		else
		{
			status.daysToFinish = (m_remainingEffortAmount + modifiedEffort - 1) / modifiedEffort;
		}

		status.isUnlocked = IsUnlocked;

		if ( GameManager.Instance != null && GameManager.Instance.Inventory != null && req.items != null )
		{
			status.itemDeficit = new int[req.items.Length];
			for ( int i = 0; i < req.items.Length; ++i )
			{
				Item itemRequirement = req.items[i];

				// Shortfall before credit: for example, 10 required with 4 in the inventory gives
				// 6, and 3 of the same name held by the hero's current task lowers it to 3.
				int invAmount = itemRequirement.Amount - GameManager.Instance.Inventory.Amount( itemRequirement );

				// Items already claimed by the hero's current task come back when it leaves that
				// task, so they lower the shortfall.
				if ( hero.CurrentTask != null )
				{
					Item[] itemArr = hero.CurrentTask.Requirements.items;

					if ( itemArr != null )
					{
						for ( int idx = 0; idx < itemArr.Length; idx++ )
						{
							if ( itemArr[idx] != null &&
								 itemArr[idx].Name == itemRequirement.Name )
							{
								invAmount -= itemArr[idx].Amount;
							}
						}
					}
				}

				// errCode is only ever raised, never lowered, so across all checks the
				// highest-ranked failure in StatusErrorCode is the one reported.
				status.itemDeficit[i] = Mathf.Max( 0, invAmount );
				if ( status.itemDeficit[i] > 0 )
				{
					if ( itemRequirement is Resource )
					{
						Resource res = (Resource)itemRequirement;
						if ( res.ID == ResourceID.Fuel && status.errCode < StatusErrorCode.INSUFFICIENT_FUEL )
						{
							status.errCode = StatusErrorCode.INSUFFICIENT_FUEL;
						}
					}

					if ( status.errCode < StatusErrorCode.INSUFFICIENT_RESOURCES )
					{
						status.errCode = StatusErrorCode.INSUFFICIENT_RESOURCES;
					}
				}
			}
		}

		// Compatibility is false only when a race filter exists and rejects the hero's race; a
		// null filter accepts any race.
		if ( req.races != null && !req.races.Check( hero.Race ) )
		{
			status.raceCompatible = req.races.Check( hero.Race );
		}
		else
		{
			status.raceCompatible = true;
		}

		// The deficit and the comparison with Stats.zero both use the operators defined by Stats.
		status.statDeficit = req.stats - hero.STATS;
		if ( status.statDeficit > Stats.zero && status.errCode < StatusErrorCode.INSUFFICIENT_STATS )
		{
			status.errCode = StatusErrorCode.INSUFFICIENT_STATS;
		}

		return status;
	}

	#endregion
}
