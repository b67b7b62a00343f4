/*
 * Keeps item counts in one flat integer table, with one row per item ID across five enum families
 * (resources, tools, weapons, armor, specials) laid out back to back. Every typed overload turns
 * its enum into a row through a _LocalID overload that adds that family's base offset, so Amount,
 * AddItem, RemoveItem and the tab properties all share the inherited m_contents array. Item
 * objects only carry data in and out: adding one folds its Amount into a row, removing one returns
 * a new object from ItemBuilder, and the tabs rebuild lists from rows with nonzero counts.
 * Resource, Special and Tool look up their icon and description by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : Table<int> {

	// Table rows
	private const int	RESOURCE_ID_BASE = 0;
	/// <summary>
	/// Each base is the previous base plus the previous enum's Size, so the ranges never overlap.
	/// For example, if ResourceID.Size is 4 and ToolID.Size is 3, tools use rows 4 to 6 and weapons
	/// start at row 7.
	/// </summary>
	private const int 	TOOL_ID_BASE = (int)ResourceID.Size;
	private const int 	WEAPON_ID_BASE = (int)ToolID.Size + TOOL_ID_BASE;
	private const int 	ARMOR_ID_BASE = (int)WeaponID.Size + WEAPON_ID_BASE;
	private const int 	SPECIAL_ID_BASE = (int)ArmorID.Size + ARMOR_ID_BASE;
	/// <summary>
	/// Total row count, using each enum's Size member as the count of its real IDs.
	/// </summary>
	private const int	ID_SIZE = (int)SpecialID.Size + SPECIAL_ID_BASE;

	/// <summary>
	/// m_contents is not declared in this class, so it comes from Table, which receives the row
	/// count and the first base here.
	/// </summary>
	public Inventory() : base(ID_SIZE, RESOURCE_ID_BASE) {}

	//*************************
	// Read-only functions
	//*************************
	public int Amount(Item item) {
		// Picks the typed overload by runtime type. Null, or an item of no listed family, falls
		// through and returns 0.
		if (item is Weapon) {
			return Amount((item as Weapon).ID);
		}
		if (item is Armor) {
			return Amount((item as Armor).ID);
		}
		if (item is Resource) {
			return Amount((item as Resource).ID);
		}
		if (item is Tool) {
			return Amount((item as Tool).ID);
		}
		if (item is Special) {
			return Amount((item as Special).ID);
		}
		return 0;
	}

	public int Amount(ResourceID id) {
		// Size is a sentinel, not a real ID. Without this check its row would be the first row of
		// the next family.
		if (id == ResourceID.Size) return 0;
		return m_contents[_LocalID(id)];
	}

	public int Amount(ToolID id) {
		if (id == ToolID.Size) return 0;
		return m_contents[_LocalID(id)];
	}

	public int Amount(WeaponID id) {
		if (id == WeaponID.Size) return 0;
		return m_contents[_LocalID(id)];
	}

	public int Amount(ArmorID id) {
		if (id == ArmorID.Size) return 0;
		return m_contents[_LocalID(id)];
	}

	public int Amount(SpecialID id) {
		if (id == SpecialID.Size) return 0;
		return m_contents[_LocalID(id)];
	}

	/// <summary>
	/// An item counts as present when its stored count is nonzero, checked through the matching
	/// Amount overload.
	/// </summary>
	public bool Contains(Item item) {
		return Amount(item) != 0;
	}

	public bool Contains(ResourceID id) {
		return Amount(id) != 0;
	}

	public bool Contains(ToolID id) {
		return Amount(id) != 0;
	}

	public bool Contains(WeaponID id) {
		return Amount(id) != 0;
	}

	public bool Contains(ArmorID id) {
		return Amount(id) != 0;
	}

	public bool Contains(SpecialID id) {
		return Amount(id) != 0;
	}

	//*************************
	// Write functions
	//*************************
	public virtual bool	AddItem(Item item) {
		// Tests the families in a fixed order. Null and unmatched types change nothing, and the
		// method still returns true.
		if (item is Resource) {
			_AddItem(item as Resource);
		}
		else if (item is Tool) {
			_AddItem(item as Tool);
		}
		else if (item is Weapon) {
			_AddItem(item as Weapon);
		}
		else if (item is Armor) {
			_AddItem(item as Armor);
		}
		else if (item is Special) {
			_AddItem(item as Special);
		}
		return true;
	}

	private void _AddItem(Resource item) {
		// Adds the item's Amount to the row for its ID, so items with the same ID merge into one
		// count.
		if (item == null) return;
		m_contents[_LocalID(item.ID)] += item.Amount;
	}

	private void _AddItem(Tool item) {
		if (item == null) return;
		m_contents[_LocalID(item.ID)] += item.Amount;
	}
	
	private void _AddItem(Weapon item) {
		if (item == null) return;
		m_contents[_LocalID(item.ID)] += item.Amount;
	}

	private void _AddItem(Armor item) {
		if (item == null) return;
		m_contents[_LocalID(item.ID)] += item.Amount;
	}

	private void _AddItem(Special item) {
		if (item == null) return;
		m_contents[_LocalID(item.ID)] += item.Amount;
	}

	public virtual Resource	RemoveItem(ResourceID id, int amount) {
		// Takes at most what is stored. Asking for 10 when 3 are stored removes 3, leaves 0, and
		// returns an item built with amount 3.
		int	amountRemoved = Mathf.Min(m_contents[_LocalID(id)], amount);
		m_contents[_LocalID(id)] -= amountRemoved;
		return ItemBuilder.CreateInstance(id, amountRemoved);
	}

	public virtual Tool RemoveItem(ToolID id, int amount) {
		int	amountRemoved = Mathf.Min(m_contents[_LocalID(id)], amount);
		m_contents[_LocalID(id)] -= amountRemoved;
		return ItemBuilder.CreateInstance(id, amountRemoved);
	}

	public virtual Weapon RemoveItem(WeaponID id, int amount) {
		int	amountRemoved = Mathf.Min(m_contents[_LocalID(id)], amount);
		m_contents[_LocalID(id)] -= amountRemoved;
		return ItemBuilder.CreateInstance(id, amountRemoved);
	}

	public virtual Armor RemoveItem(ArmorID id, int amount) {
		int	amountRemoved = Mathf.Min(m_contents[_LocalID(id)], amount);
		m_contents[_LocalID(id)] -= amountRemoved;
		return ItemBuilder.CreateInstance(id, amountRemoved);
	}

	public virtual Special RemoveItem(SpecialID id, int amount) {
		int	amountRemoved = Mathf.Min(m_contents[_LocalID(id)], amount);
		m_contents[_LocalID(id)] -= amountRemoved;
		return ItemBuilder.CreateInstance(id, amountRemoved);
	}

	public List<Resource> ResourcesTab {
		get {
			List<Resource>	resources = new List<Resource>();
			// Walks the IDs in enum order and builds one item per row with a nonzero count, so the
			// list reflects the counts at the moment of the call.
			for (int resourceId = 0; resourceId < (int)ResourceID.Size; ++resourceId) {
				ResourceID	id = (ResourceID)resourceId;
				if (Contains(id)) {
					resources.Add(ItemBuilder.CreateInstance(id, m_contents[_LocalID(id)]));
				}
			}
			return resources;
		}
	}

	public List<Tool> ToolsTab {
		get {
			List<Tool>	tools = new List<Tool>();
			for (int toolId = 0; toolId < (int)ToolID.Size; ++toolId) {
				ToolID	id = (ToolID)toolId;
				if (Contains(id)) {
					tools.Add(ItemBuilder.CreateInstance(id, m_contents[_LocalID(id)]));
				}
			}
			return tools;
		}
	}

	public List<Weapon> WeaponsTab {
		get {
			List<Weapon>	weapons = new List<Weapon>();
			for (int weaponId = 0; weaponId < (int)WeaponID.Size; ++weaponId) {
				WeaponID	id = (WeaponID)weaponId;
				if (Contains(id)) {
					weapons.Add(ItemBuilder.CreateInstance(id, m_contents[_LocalID(id)]));
				}
			}
			return weapons;
		}
	}

	public List<Armor> ArmorsTab {
		get {
			List<Armor>	armors = new List<Armor>();
			for (int armorId = 0; armorId < (int)ArmorID.Size; ++armorId) {
				ArmorID	id = (ArmorID)armorId;
				if (Contains(id)) {
					armors.Add(ItemBuilder.CreateInstance(id, m_contents[_LocalID(id)]));
				}
			}
			return armors;
		}
	}

	public List<Special> SpecialsTab {
		get {
			List<Special>	specials = new List<Special>();
			for (int specialId = 0; specialId < (int)SpecialID.Size; ++specialId) {
				SpecialID	id = (SpecialID)specialId;
				if (Contains(id)) {
					specials.Add(ItemBuilder.CreateInstance(id, m_contents[_LocalID(id)]));
				}
			}
			return specials;
		}
	}

	public List<Item> AllItems {
		get {
			List<Item> allItems = new List<Item>();
			// Joins the tabs in the order tools, specials, resources, armor, weapons, which is not
			// the row order. Each tab is rebuilt on every call.
			foreach (Tool item in ToolsTab) {
				allItems.Add(item);
			}
			foreach (Special item in SpecialsTab) {
				allItems.Add(item);
			}
			foreach (Resource item in ResourcesTab) {
				allItems.Add(item);
			}
			foreach (Armor item in ArmorsTab) {
				allItems.Add(item);
			}
			foreach (Weapon item in WeaponsTab) {
				allItems.Add(item);
			}
			return allItems;
		}
	}

	//*************************
	// Read-only functions
	//*************************
	private int _LocalID(ResourceID id) {
		// Resources start at row 0, so the enum value is already the row.
		return (int)id;
	}

	private int _LocalID(ToolID id) {
		// Tool rows follow the resource rows. The weapon, armor and special overloads shift by
		// their own base in the same way.
		return (int)id + TOOL_ID_BASE;
	}

	private int _LocalID(WeaponID id) {
		return (int)id + WEAPON_ID_BASE;
	}

	private int _LocalID(ArmorID id) {
		return (int)id + ARMOR_ID_BASE;
	}

	private int _LocalID(SpecialID id) {
		return (int)id + SPECIAL_ID_BASE;
	}
}



/// <summary>
/// Shared data for one stack of items. The constructor sets name, amount and icon, while
/// m_description keeps its empty default until a subclass or the Description setter changes it.
/// </summary>
public class Item {
	protected	Sprite	m_icon;
	protected	int		m_amount;
	protected	string	m_name = string.Empty; // Item name
	protected	string	m_description = string.Empty; // Item description

	protected Item(string name, Sprite icon, int amount, string description) {
		m_name = name;
		m_amount = amount;
		m_icon = icon;
	}

	public	virtual string 	Name 	 { get { return m_name; } }
	public	virtual Sprite 	Icon 	 { get { return m_icon; } }

	public	virtual int 	Amount 	 { 
		get { 
			return m_amount; 
		} 
		set {
			m_amount = value;
		} 
	}
	public	virtual string 	Description 	 { get { return m_description; } set { m_description = value; } }
};

public class Resource : Item {
	/// <summary>
	/// Holds the Size sentinel until the constructor stores the real ID.
	/// </summary>
	protected	ResourceID	m_id = ResourceID.Size;

	/// <summary>
	/// The name is the enum member's text, and _SetIcon then fills the icon and description from
	/// m_id.
	/// </summary>
	public Resource(ResourceID	id) : base(id.ToString(), null, 1, string.Empty) {
		m_id = id;
		_SetIcon();
	}

	public Resource(ResourceID	id, int amount) : base(id.ToString(), null, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}
	
	/// <summary>
	/// Keeps the given icon and does not call _SetIcon, so the description stays empty unless it is
	/// set later.
	/// </summary>
	public Resource(ResourceID	id, int amount, Sprite icon) : base(id.ToString(), icon, amount, string.Empty) {
		m_id = id;
	}

	/// <summary>
	/// Uses the given name and icon and skips _SetIcon. spaceUsed is not stored.
	/// </summary>
	public Resource(ResourceID	id, string name, int spaceUsed, int amount, Sprite icon) : base(name, icon, amount, string.Empty) {
		m_id = id;
	}
	
	//////////////////////////////
	// Get variables
	//////////////////////////////
	public	ResourceID			ID		 { get { return m_id; } }

	private void _SetIcon() {
		m_icon = ResourceLoader.GetResource(ResourceLoader.GetResourceIcon(m_id));
		m_description = DescriptionSource.GetDescription(m_id);
	}
};

public class Special : Item {
	private	SpecialID	m_id = SpecialID.Size;

	public Special(SpecialID	id) : base(id.ToString(), null, 1, string.Empty) {
		m_id = id;
		_SetIcon();
	}

	public Special(SpecialID	id, int amount) : base(id.ToString(), null, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}

	/// <summary>
	/// Unlike Resource, this constructor still calls _SetIcon, which replaces the passed icon with
	/// the one looked up by ID.
	/// </summary>
	public Special(SpecialID	id, int amount, Sprite icon) : base(id.ToString(), icon, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}

	public Special(SpecialID	id, string name, int amount, Sprite icon) : base(name, icon, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}
	
	//////////////////////////////
	// Get variables
	//////////////////////////////
	public	SpecialID	ID		 { get { return m_id; } }

	private void _SetIcon() {
		m_icon = ResourceLoader.GetResource(ResourceLoader.GetSpecialIcon(m_id));
		m_description = DescriptionSource.GetDescription(m_id);
	}
};

public class Tool : Item {
	protected	ToolID	m_id = ToolID.Size;

	public Tool(ToolID	id) : base(id.ToString(), null, 1, string.Empty) {
		m_id = id;
		_SetIcon();
	}

	public Tool(ToolID	id, int amount) : base(id.ToString(), null, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}
	
	/// <summary>
	/// As in Special, _SetIcon overwrites the icon passed in here.
	/// </summary>
	public Tool(ToolID	id, int amount, Sprite icon) : base(id.ToString(), icon, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}

	public Tool(ToolID	id, string name, int amount, Sprite icon) : base(name, icon, amount, string.Empty) {
		m_id = id;
		_SetIcon();
	}
	
	//////////////////////////////
	// Get variables
	//////////////////////////////
	public	ToolID	ID		 { get { return m_id; } }

	/// <summary>
	/// Both lookups use m_id, so it has to be set before this call, as every constructor does.
	/// </summary>
	private void _SetIcon() {
		m_icon = ResourceLoader.GetResource(ResourceLoader.GetToolIcon(m_id));
		m_description = DescriptionSource.GetDescription(m_id);
	}
};



[System.Serializable]
public class GalaxyMap : ScriptableObject {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
