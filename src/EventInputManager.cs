using UnityEngine;

/// <summary>
/// The input manager of an EventScene. The events read the taps from InputManager themselves, so
/// this manager only marks the scene's input as set up.
/// </summary>
public class EventInputManager : Manager
{
	private bool m_hasInitialized = false;

	public override void Initialize(params object[] param)
	{
		m_hasInitialized = true;
	}

	public override bool HasInitialized()
	{
		return m_hasInitialized;
	}
}
