using UnityEngine;

/// <summary>
/// A tile's resource pool that drops amountPerTile times a random modifier on each hit, until the
/// pool runs dry.
/// </summary>
public class ResourceNode {
	protected Resource m_resource;

	// this value represents the amount that are dropped per node hit
	protected int m_amountPerTile;
	
	// this value represents the chance of getting a semi-safe path when leaving planet
	protected float m_chancePerTile;

	protected int m_minTileModifier;
	
	protected int m_maxTileModifier;

    public ResourceNode(Resource resource, int amountPerTile, float chancePerTile, int minTileModifier, int maxTileModifier)
	{
		m_resource = resource;
		m_amountPerTile = amountPerTile;
		m_chancePerTile = chancePerTile;
		m_minTileModifier = minTileModifier;
		m_maxTileModifier = maxTileModifier;
	}

	// resourceNode that simply represents nothing
	public ResourceNode(float chanceOfNone) {
		m_resource = new Resource(ResourceID.None);
		m_amountPerTile = 0;
		m_chancePerTile = chanceOfNone;
		m_minTileModifier = 0;
		m_maxTileModifier = 0;
	}

	public Resource Resource {
		get {
			return m_resource;
		}
	}

	public float Chance {
		get {
			return m_chancePerTile;
		}
	}

	// called by each tile when it ends its life cycle. this function returns the resource that associated
	public Resource HitNode() {
		// calculate how much resource should be dropped according to difficulty
		int amountPerHit = m_amountPerTile;
		
		// The int Range excludes its max, so +1 includes maxTileModifier. For example, amount 5
		// and modifiers 1 to 3 drop 5, 10 or 15.
		int randomMod = Random.Range(m_minTileModifier, m_maxTileModifier + 1); // exclusive of max value
		amountPerHit *= randomMod;
		
		// calculate whether this tile has resource available
		if(m_resource.Amount >= amountPerHit) {
			m_resource.Amount -= amountPerHit;
			return ItemBuilder.CreateInstance(m_resource.ID, amountPerHit);
		} else if(m_resource.Amount == 0) {
			return new Resource(ResourceID.None, 0);
		} else {
			int leftover = m_resource.Amount;
			m_resource.Amount = 0;
			return ItemBuilder.CreateInstance(m_resource.ID, leftover);
		}
	}
}
