/*
 * Completes when each of its parts has been hit by its own trigger flag. Parts are marked
 * independently and in any order.
 */
using UnityEngine;

public class MultiPartQuest : Quest {
	public struct Part {
		public FlagID trigger;
		public string description;
		public bool isCompleted;

		public Part(FlagID trigger, string description) {
			this.trigger = trigger;
			this.description = description;
			isCompleted = false;
		}
	};

	protected Part[] m_parts;	

	public MultiPartQuest(Part[] parts, int points, QuestID id, string name, string details, Sprite icon) :
		base(id, points, name, details, icon)
	{
		m_parts = parts;
	}
	
	public override bool IsCompleted {
		get {
			// An empty parts array counts as completed.
			foreach(Part part in m_parts) {
				if(!part.isCompleted) {
					return false;
				}
			}
			
			return true;
		}
	}
	
	public override bool TryComplete(FlagID id) {
		for(int i = 0; i < m_parts.Length; ++i) {
			// Every part with this trigger is marked, not just the first one. Parts already done
			// stay done.
			if(m_parts[i].trigger == id) {
				// Indexing writes into the array itself; assigning to a foreach copy of the struct
				// would leave the array unchanged.
				m_parts[i].isCompleted = true;
			}
		}
		
		return IsCompleted;
	}
}
