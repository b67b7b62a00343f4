using System.Collections.Generic;

/// <summary>
/// A fixed number of slots, each holding one item or nothing. Add takes the first free slot and
/// Remove frees the item's slot without moving the others, so an index given to Get keeps naming
/// the same slot while items come and go.
/// </summary>
public class SlotPool<T> where T : class
{
	protected T[] m_slots;

	public SlotPool(int capacity)
	{
		m_slots = new T[capacity > 0 ? capacity : 0];
	}

	/// <summary>
	/// The items held, in slot order, without the free slots.
	/// </summary>
	public T[] All
	{
		get
		{
			List<T> items = new List<T>();
			foreach (T item in m_slots)
			{
				if (item != null)
				{
					items.Add(item);
				}
			}
			return items.ToArray();
		}
	}

	public int Capacity { get { return m_slots.Length; } }

	public int OccupiedSlots
	{
		get
		{
			int count = 0;
			foreach (T item in m_slots)
			{
				if (item != null)
				{
					++count;
				}
			}
			return count;
		}
	}

	public int RemainingSlots { get { return Capacity - OccupiedSlots; } }

	/// <summary>
	/// False for null, for an item already held, and when every slot is taken.
	/// </summary>
	public bool Add(T item)
	{
		if (item == null || System.Array.IndexOf(m_slots, item) >= 0)
		{
			return false;
		}

		int free = System.Array.IndexOf(m_slots, null);
		if (free < 0)
		{
			return false;
		}

		m_slots[free] = item;
		return true;
	}

	public bool Remove(T item)
	{
		int index = (item == null) ? -1 : System.Array.IndexOf(m_slots, item);
		if (index < 0)
		{
			return false;
		}

		m_slots[index] = null;
		return true;
	}

	/// <summary>
	/// The item in slot index, or null for a free slot or an index outside the pool.
	/// </summary>
	public T Get(int index)
	{
		if (index < 0 || index >= m_slots.Length)
		{
			return null;
		}

		return m_slots[index];
	}
}
