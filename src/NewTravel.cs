/// <summary>
/// A non-repeatable task for moving along a path. Effort and fuel both scale with the path's
/// distance, and the name joins the origin and destination names.
/// </summary>
public class NewTravel : NewTask {
	
	protected NewPathFinder.Path m_travelPath = new NewPathFinder.Path();
	
	private const int EFFORT_PER_UNIT_DIST = 10;
	private const int FUEL_PER_UNIT_DIST = 10;
	/// <summary>
	/// Effort and fuel are each distance × 10, so distance 4 needs 40 effort and 40 fuel. The
	/// second constructor also adds item requirements.
	/// </summary>
	public NewTravel(NewPathFinder.Path travelPath, int taskID) 
		: base(
			travelPath.distance * EFFORT_PER_UNIT_DIST, StatModifiers.zero, 
			travelPath.origin.Name + "-" + travelPath.destination.Name, 
			SpriteID.icon_travel, Rewards.none, 
			Requirements.fuel(travelPath.distance * FUEL_PER_UNIT_DIST), taskID
		) { // constructor
		m_travelPath = travelPath;
	} // constructor
	
	
	public NewTravel(NewPathFinder.Path travelPath, int taskID, Item[] itemRequirements) 
		: base(
			travelPath.distance * EFFORT_PER_UNIT_DIST, StatModifiers.zero, 
			travelPath.origin.Name + "-" + travelPath.destination.Name, 
			SpriteID.icon_travel, Rewards.none, 
			Requirements.fuel(travelPath.distance * FUEL_PER_UNIT_DIST, itemRequirements), taskID
		) { // constructor
		m_travelPath = travelPath;
	} // constructor
	
	
	public NewPathFinder.Path TravelPath {
		get {
			return m_travelPath;
		} // get
	} // property
	
	protected override bool _IsRepeatable() {
		return false;
	}
	
} // NewTravel
