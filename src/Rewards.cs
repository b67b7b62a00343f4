/*
 * Bundles what a player receives, namely flags, stats, items, boxes, and per-type counts or ID
 * lists, and lets two bundles be added together.
 */
using System.Collections.Generic;
using System.Linq;

public struct Rewards {
	public Rewards(FlagID[] flags, Stats stats, Item[] items, Box[] boxes) {
		this.flags = flags;
		this.stats = stats;
		this.items = items;
		this.boxes = boxes;
		this.weapons = null;
		this.armors = null;
		this.tools = null;
		this.resources = null;
		this.techs = null;
		this.heroes = null;
		this.buildings = null;
	}
	
	public FlagID[] flags;
	public Stats stats;
	public Item[] items;
	public Box[] boxes;


	public Dictionary<WeaponID,int> weapons; 
	public Dictionary<ArmorID,int> armors; 
	public Dictionary<ToolID,int> tools; 
	public Dictionary<ResourceID,int> resources; 
	public TechID[] techs;
	public HeroID[] heroes;
	public BuildingID[] buildings;


	public static Rewards none {
		get{
			return new Rewards{flags = null, stats = Stats.zero, items = null};
		}
	}

	/// <summary>
	/// Arrays are concatenated when both sides have one; if the left side is null, it takes the
	/// right side's array itself. Stats are summed, while the dictionaries and the tech, hero and
	/// building arrays keep the left operand's values.
	/// </summary>
	public static Rewards operator +(Rewards r1, Rewards r2) {
		if(r1.flags == null)
			r1.flags = r2.flags;
		else if (r1.flags != null && r2.flags != null)
			r1.flags = r1.flags.Concat(r2.flags).ToArray();
		r1.stats += r2.stats;
		if(r1.items == null)
			r1.items = r2.items;
		else if (r1.items != null && r2.items != null )
			r1.items = r1.items.Concat(r2.items).ToArray(); 
		if(r1.boxes == null)
			r1.boxes = r2.boxes;
		else if (r1.boxes != null && r2.boxes != null) {
			r1.boxes = r1.boxes.Concat(r2.boxes).ToArray();
		}

		return r1;
	}
}
