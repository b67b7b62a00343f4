/// <summary>
/// Lists what is needed to open something: stats, races, items and techs. The default value, with
/// zero stats and null references, counts as none, and the fuel helpers add a fuel item.
/// </summary>
public struct Requirements {
	public Requirements(Stats stats, RaceTable races, Item[] items, TechID[] techs) {
		this.stats = stats;
		this.races = races;
		this.items = items;
		this.techs = techs;
	}
	public Stats stats;
	public RaceTable races;
	public Item[] items;
	public TechID[] techs;

	public static Requirements none {
		get {
			return new Requirements();
		}
	}
	public static Requirements fuel(int amount) {
		Requirements result = none;
		result.items = new Item[1];
		result.items[0] = ItemBuilder.CreateInstance(ResourceID.Fuel,amount);
		return result;
	}
	public static Requirements fuel(int amount, Item[] reqs) {
		Requirements result = none;
		// Copies the given items and appends fuel last; for example, two requirements give a
		// three-item array with fuel at index 2.
		result.items = new Item[reqs.Length + 1];
		for(int i=0;i<reqs.Length;i++) {
			result.items[i] = reqs[i];
		}
		result.items[reqs.Length] = ItemBuilder.CreateInstance(ResourceID.Fuel,amount);
		return result;
	}

	public bool IsNone {
		get {
			if(stats == Stats.zero && races == null && items == null && techs == null)
				return true;
			return false;
		}
	}
}
