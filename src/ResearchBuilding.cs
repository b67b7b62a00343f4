/// <summary>
/// Research for a building, with no reward. The BuildingID's numeric value is cast straight to
/// TechID.
/// </summary>
public class ResearchBuilding : NewResearch {
	
	public ResearchBuilding(BuildingID id, int requiredEffort, StatModifiers modifiers, Requirements requirements, int taskID) 
		: base(
			_Convert(id), requiredEffort, modifiers, Rewards.none, requirements, taskID
		) { // constructor
		
	} // constructor
	
	
	private static TechID _Convert(BuildingID id) {
		int val = (int )id;
		return (TechID) val; 
	} // _Convert
	
} // ResearchBuilding
