/// <summary>
/// A non-repeatable task that produces one weapon, armor or tool. Each constructor packs the enum
/// value into a single int, m_id, by adding a base for its kind, and Product unpacks it by testing
/// the bases from highest to lowest. The task name is built from the enum's name.
/// </summary>
public class NewManufacture : NewTask {
	
	private const int RESOURCE_ID_BASE = 0;
	private const int TOOL_ID_BASE = 29;
	private const int WEAPON_ID_BASE = 42;
	private const int ARMOR_ID_BASE = 51;
	
	private const int ID_SIZE = 60;
	
	protected int m_amount;
	protected int m_id = -1;
	
	public NewManufacture(WeaponID id, int amount, int requiredEffort, StatModifiers modifiers, Rewards rewards, Requirements requirements, int taskID) 
		: base(
			requiredEffort, modifiers, "Manufacture - " + id, SpriteID.icon_manufacture, rewards, requirements, taskID
		) { // constructor
		m_id = _LocalID(id);
		m_amount = amount;
	} // constructor
	
	
	public NewManufacture(ArmorID id, int amount, int requiredEffort, StatModifiers modifiers, Rewards rewards, Requirements requirements, int taskID) 
		: base (
			requiredEffort, modifiers, "Manufacture - " + id, SpriteID.icon_manufacture, rewards, requirements, taskID
		) { // constructor
		m_id = _LocalID(id);
		m_amount = amount;
	} // constructor
	
	
	public NewManufacture(ToolID id, int amount, int requiredEffort, StatModifiers modifiers, Rewards rewards, Requirements requirements, int taskID) 
		: base(
			requiredEffort, modifiers, "Manufacture - " + id, SpriteID.icon_manufacture, rewards, requirements, taskID
		) { // constructor
		m_id = _LocalID(id);
		m_amount = amount;
	} // constructor
	
	
	
	
	
	
	
	
	
	private int _LocalID(ResourceID id) { return (int) id; }
	/// <summary>
	/// The bases keep the kinds apart: ToolID 2 becomes 31, WeaponID 3 becomes 45, and ArmorID 1
	/// becomes 52. Decoding is correct only while tool values stay below 13 and weapon values below
	/// 9.
	/// </summary>
	private int _LocalID(ToolID id) { return (int) id + TOOL_ID_BASE; }
	private int _LocalID(WeaponID id) { return (int) id + WEAPON_ID_BASE; }
	private int _LocalID(ArmorID id) { return (int) id + ARMOR_ID_BASE; }
	
	
	
	public int Amount { get { return m_amount; } }
	
	
	
	protected override bool _IsRepeatable() {
		return false;
	}
	
	public Item Product {
		get { 
			// The product always has quantity 1, separate from Amount, and an m_id below 29
			// returns null.
			if(m_id >= ARMOR_ID_BASE) {
				return ItemBuilder.CreateInstance((ArmorID)(m_id - ARMOR_ID_BASE), 1);
			} else if(m_id >= WEAPON_ID_BASE) {
				return ItemBuilder.CreateInstance((WeaponID)(m_id - WEAPON_ID_BASE), 1);
			} else if(m_id >= TOOL_ID_BASE) {
				return ItemBuilder.CreateInstance((ToolID)(m_id - TOOL_ID_BASE), 1);
			}
			return null; 
		} // get
	} // property
	
	
} // NewManufacture
