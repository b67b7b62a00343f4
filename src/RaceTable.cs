using System.Collections.Generic;

/// <summary>
/// Which races something admits, one row per RaceID. A table made with no list admits every race
/// (equipment anyone may wear); a table made from a list admits only the races listed, and a null
/// list admits none.
/// </summary>
public class RaceTable : Table<bool>
{
	public RaceTable() : base((int)RaceID.Size, 0)
	{
		// None is not a race, so its row stays false.
		for (int i = 0; i < (int)RaceID.None; ++i)
		{
			m_contents[i] = true;
		}
	}

	public RaceTable(RaceID[] races) : base((int)RaceID.Size, 0)
	{
		if (races == null)
		{
			return;
		}

		foreach (RaceID race in races)
		{
			if (race >= 0 && race < RaceID.Size)
			{
				m_contents[(int)race] = true;
			}
		}
	}

	public bool Check(RaceID race)
	{
		// A unit whose race was never set (Size) is admitted by no table.
		if (race < 0 || race >= RaceID.Size)
		{
			return false;
		}

		return m_contents[(int)race];
	}

	/// <summary>
	/// True when every race is admitted, as for a table made with no list.
	/// </summary>
	public bool IsAllTrue()
	{
		for (int i = 0; i < (int)RaceID.None; ++i)
		{
			if (!m_contents[i])
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// The admitted races in RaceID order.
	/// </summary>
	public RaceID[] GetCompatibleRaces()
	{
		List<RaceID> races = new List<RaceID>();
		for (int i = 0; i < m_contents.Length; ++i)
		{
			if (m_contents[i])
			{
				races.Add((RaceID)i);
			}
		}

		return races.ToArray();
	}
}
