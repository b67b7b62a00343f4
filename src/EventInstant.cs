using UnityEngine;

/// <summary>
/// An event that does all its work in _Commence. It is finished at its first update, and the
/// events it inserted follow it.
/// </summary>
public class EventInstant : EventBase
{
	public EventInstant() : base()
	{
	}

	protected override bool _Update(float dt)
	{
		return true;
	}
}
