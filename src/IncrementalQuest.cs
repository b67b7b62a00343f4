/*
 * Counts flag events for a single trigger and completes once the count reaches a fixed total.
 * TryComplete ignores any other flag and reports completion after each counted event.
 */
using UnityEngine;

public class IncrementalQuest : Quest {
	protected readonly int TOTAL_REPEAT_COUNT;
	
	protected int m_currentRepeatCount;
	
	protected FlagID m_trigger = FlagID.Size;
	
	public IncrementalQuest(FlagID trigger, int numRepeat, int points, QuestID id, string name, string details, Sprite icon) :
		base(id, points, name, details, icon)
	{
		TOTAL_REPEAT_COUNT = numRepeat;
		m_trigger = trigger;
		m_currentRepeatCount = 0;
	}
	
	public override bool IsCompleted {
		get {
			return m_currentRepeatCount >= TOTAL_REPEAT_COUNT;
		}
	}	
	
	public override bool TryComplete(FlagID id) {
		if(id != m_trigger) {
			return false;
		}
		
		// The count keeps rising past the total, so every later matching call still returns true.
		++m_currentRepeatCount;
		return IsCompleted;
	}
}
