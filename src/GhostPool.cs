/// <summary>
/// The ghosts a planet holds: one slot reserved for each hero travelling there. A ghost is found
/// and removed by its hero.
/// </summary>
public class GhostPool : SlotPool<Ghost>
{
	public GhostPool(int capacity) : base(capacity) { }

	/// <summary>
	/// The ghost of the given hero, or null when the hero has none here. A ghost is looked up only as
	/// its reservation ends, its hero arriving (Replace) or its trip called off (Remove): it leaves
	/// the pool, and its icon the map.
	/// </summary>
	public Ghost Get(NewHero hero)
	{
		if (hero == null)
		{
			return null;
		}

		foreach (Ghost ghost in m_slots)
		{
			if (ghost != null && ghost.ID == hero.ID)
			{
				Remove(ghost);
				ResourceLib.SafeDestroy(ghost.Icon);
				return ghost;
			}
		}
		return null;
	}

	public bool Remove(NewHero hero)
	{
		return Get(hero) != null;
	}
}
