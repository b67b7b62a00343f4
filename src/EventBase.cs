using UnityEngine;

/// <summary>
/// One event of a chain. GameManager queues events; each runs in its own EventScene, which calls
/// Begin once, then Update and Proceed every frame, and Dispose when the scene closes. Once
/// IsFinished, GameManager moves on to Next: the events this one inserted, in the order they were
/// inserted.
/// Subclasses fill the hooks: _Commence does the event's start, _Update its per-frame work (true
/// when done), _Skip says whether the event may be left now and _Finish whether it is over.
/// </summary>
public class EventBase
{
	private EventBase	m_next;
	private bool		m_isFinished;

	public EventBase()
	{
	}

	public void Begin()
	{
		_Commence();
	}

	public void Update(float dt)
	{
		if (m_isFinished)
		{
			return;
		}

		if (_Update(dt))
		{
			m_isFinished = true;
		}
	}

	/// <summary>
	/// Runs after Update in the same frame: once the event may be skipped, _Finish decides whether
	/// it is over.
	/// </summary>
	public virtual void Proceed()
	{
		if (m_isFinished)
		{
			return;
		}

		if (_Skip() && _Finish())
		{
			m_isFinished = true;
		}
	}

	public void Dispose()
	{
		_Dispose();
	}

	public bool IsFinished { get { return m_isFinished; } }

	public EventBase Next { get { return m_next; } }

	/// <summary>
	/// Appends the event at the end of the chain that follows this one, so inserted events run in
	/// the order they were inserted, after this event. Null, and an event already in the chain,
	/// are ignored.
	/// </summary>
	protected void Insert(EventBase ev)
	{
		if (ev == null)
		{
			return;
		}

		EventBase last = this;
		while (last != ev && last.m_next != null)
		{
			last = last.m_next;
		}

		if (last == ev)
		{
			return;
		}

		last.m_next = ev;
	}

	//===========================================
	// 				Hooks
	//===========================================
	protected virtual void _Commence()
	{
	}

	/// <summary>
	/// Returns true when the event has done its work.
	/// </summary>
	protected virtual bool _Update(float dt)
	{
		return false;
	}

	protected virtual void _Dispose()
	{
	}

	protected virtual bool _Skip()
	{
		return false;
	}

	protected virtual bool _Finish()
	{
		return false;
	}
}
