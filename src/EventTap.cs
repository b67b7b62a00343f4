using UnityEngine;

/// <summary>
/// An event the player goes through by tapping (dialogue, combat, tap-tile gathering). Its
/// _Update reads the taps; it ends when _Skip and _Finish both agree.
/// </summary>
public class EventTap : EventBase
{
	public EventTap() : base()
	{
	}

	/// <summary>
	/// Waits for a frame without a new tap, so a tap that _Update has just handled (finishing a
	/// dialogue pane's animation, say) is not read a second time by _Finish in the same frame.
	/// </summary>
	public override void Proceed()
	{
		if (InputManager.Instance != null && (InputManager.Instance.OnDown() || InputManager.Instance.OnUp()))
		{
			return;
		}

		base.Proceed();
	}
}
