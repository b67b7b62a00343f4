/*
 * Runs a single event as a scene. Initialize takes the EventBase from the first parameter, creates
 * an animation manager and an event input manager, and then starts the event. Each frame the event
 * updates and proceeds before every manager in m_listManagers updates. On disposal the base class
 * is disposed before the event.
 */
using UnityEngine;

public class EventScene : Scene 
{
	// constants
	private const string MANAGER_NAME_EVENT_INPUT 	= "Event Input Manager";
	private const string MANAGER_NAME_ANIM 			= "Animation Manager";

	// fields
	private EventBase 		m_event;					// event

	private GameObject      m_eventInputManagerObj;		// event input manager game object

	// constructors
	public EventScene()
	{
	}

	/// <summary>
	/// param[0] must be an EventBase. base.Initialize is not called here.
	/// </summary>
	public override void Initialize(params object [] param)
	{
		EventBase ev = param[0] as EventBase;
		_Initialize(ev);
	}

	public override void UpdateManager(float dt)
	{
		_UpdateManager(dt);
	}

	public override void DisposeManager()
	{
		base.DisposeManager();
		_DisposeManager();
	}

	public override bool HasInitialized()
	{
		return _HasInitialized();
	}

	//===========================================
	// 				Private Methods
	//===========================================
	private void _Initialize(EventBase ev)
	{
		// Both managers exist before Begin runs on the event.
		_CreateAnimationManager();
		_CreateEventInputManager();

		m_event = ev;
		m_event.Begin();
	}

	private void _UpdateManager(float dt)
	{
		if(m_event != null)
			m_event.Update(dt);

		if(m_event != null)
		{
			m_event.Proceed();
			_ProcessInput();
		}

		int length = m_listManagers.Count;
		for(int i = 0; i < length; ++i)
			m_listManagers[i].UpdateManager(dt);
	}
	
	private void _PauseManager()
	{
	}
	
	private void _UnpauseManager()
	{
	}

	private void _DisposeManager()
	{
		if(m_event != null)
			m_event.Dispose();
	}

	/// <summary>
	/// Ready only once the input manager object and the event are both set.
	/// </summary>
	private bool _HasInitialized()
	{
		if(m_eventInputManagerObj == null)
			return false;

		if(m_event == null)
			return false;

		return true;
	}

	private void _ProcessInput()
	{
	}

	private void _CreateEventInputManager()
	{	
		EventInputManager eim = (EventInputManager)ResourceLib.CreateManager<EventInputManager>(ref m_eventInputManagerObj, MANAGER_NAME_EVENT_INPUT);
		AddUnit(eim);
		eim.Initialize();
	}
	
	private void _CreateAnimationManager()
	{	
		m_animManager = (AnimationManager)ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		m_animManager.Initialize();
	}
}
