/*
 * Completes on a single matching flag, using FlagID.Size to mark the trigger as consumed.
 */
using UnityEngine;

public class OneShotQuest : Quest {
	protected FlagID m_trigger = FlagID.Size;

	public OneShotQuest(FlagID trigger, QuestID id, int points, string name, string details, Sprite icon) :
		base(id, points, name, details, icon)
	{
		m_trigger = trigger;
	}
	
	public override bool IsCompleted {
		get {
			return m_trigger == FlagID.Size;
		}
	}	
	
	public override bool TryComplete(FlagID id) {
		if(m_trigger != id) {
			return false;
		}
		
		// Clearing the trigger makes IsCompleted true, and later calls with any other flag return
		// false.
		m_trigger = FlagID.Size;
		return IsCompleted;
	}
}
