/*
 * Holds a quest's id, points, name, details and icon, set once through the protected constructor.
 * Subclasses override IsCompleted and TryComplete.
 */
using UnityEngine;

public class Quest {
	protected QuestID m_id;
	
	protected int m_points;
	
	protected Sprite m_icon;

	protected string m_name = string.Empty;
	
	protected string m_details = string.Empty;

	protected Quest(QuestID id, int points, string name, string details, Sprite icon) {
		m_id = id;
		m_points = points;
		m_name = name;
		m_details = details;
		m_icon = icon;
	}
	
	public string Name {
		get { return m_name; }
	}
	
	public string Details {
		get { return m_details; }
	}

	public int Points {
		get {
			return m_points;
		}
	}
	
	public Sprite Icon {
		get { return m_icon; }
	}
	
	/// <summary>
	/// The base version reports completion at once.
	/// </summary>
	public virtual bool IsCompleted {
		get { return true; }
	}
	
	/// <summary>
	/// Returns true for any flag, so a plain Quest completes on its first flag.
	/// </summary>
	public virtual bool TryComplete(FlagID id) {
		return true;
	}

}
