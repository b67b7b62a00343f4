/// <summary>
/// A research task that stores the TechID it targets. The tech's name becomes the task name, and ID
/// returns the stored id.
/// </summary>
public class NewResearch : NewTask {
	
	
	protected TechID m_id = TechID.Size;
	
	
	public NewResearch(TechID techID, int requiredEffort, StatModifiers multipliers, Rewards rewards, Requirements requirements, int taskID) 
		: base(
			requiredEffort, multipliers, techID.ToString(), SpriteID.icon_research, rewards, requirements, taskID
		) { // constructor
		m_id = techID;
	} // constructor
	
	
	public TechID ID { 
		
		get { return m_id; } 
		
	} // property
	
} // NewResearch
