/// <summary>
/// Research that unlocks a tool, weapon or armor item. The TechID comes from casting the item
/// enum's number directly, while m_localID packs the item into one range using the same bases as
/// NewManufacture.
/// </summary>
public class ResearchItem : NewResearch {

	private const int RESOURCE_ID_BASE = 0;
	private const int TOOL_ID_BASE = 29;
	private const int WEAPON_ID_BASE = 42;
	private const int ARMOR_ID_BASE = 51;
	
	private const int ID_SIZE = 60;
	
	protected int m_localID = -1;

	public ResearchItem(ToolID id, int requiredEffort, StatModifiers modifiers, Requirements requirements, int taskID) 
		: base(
			_Convert(id), requiredEffort, modifiers, Rewards.none, requirements, taskID
		) { // constructor
		m_localID = _LocalID(id);
	} // constructor
	
	
	public ResearchItem(WeaponID id, int requiredEffort, StatModifiers modifiers, Requirements requirements, int taskID) 
		: base(
			_Convert(id), requiredEffort, modifiers, Rewards.none, requirements, taskID
		) { // constructor
		m_localID = _LocalID(id);
	} // constructor
	
	
	public ResearchItem(ArmorID id, int requiredEffort, StatModifiers modifiers, Requirements requirements, int taskID) 
		: base(
			_Convert(id), requiredEffort, modifiers, Rewards.none, requirements, taskID
		) { // constructor
		m_localID = _LocalID(id);
	} // constructor
	
	
	
	
	/// <summary>
	/// No offset is applied, so ToolID 2, WeaponID 2 and ArmorID 2 all give TechID 2.
	/// </summary>
	private static TechID _Convert(WeaponID id) {
		int val = (int )id;
		return (TechID) val; 
	} // _Convert
	
	private static TechID _Convert(ArmorID id) {
		int val = (int )id;
		return (TechID) val; 
	} // _Convert
	
	private static TechID _Convert(ToolID id) {
		int val = (int )id;
		return (TechID) val; 
	} // _Convert
	
	
	
	/// <summary>
	/// Adds the base for the item's kind, e.g. ToolID 2 becomes 31 and ArmorID 1 becomes 52.
	/// </summary>
	private int _LocalID(ToolID id) { return (int) id + TOOL_ID_BASE; }
	private int _LocalID(WeaponID id) { return (int) id + WEAPON_ID_BASE; }
	private int _LocalID(ArmorID id) { return (int) id + ARMOR_ID_BASE; }
	
} // ResearchItem
