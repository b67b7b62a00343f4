/*
 * Instant event that stores the task it receives; commencing does nothing, and disposal defers to
 * the base class.
 */
using UnityEngine;

public class EventITaskNextTurn : EventInstant
{
    protected NewTask m_task;

    public EventITaskNextTurn (NewTask task) : base()
    {
        m_task = task;
    }

    protected override void _Commence ()
    {
    }

    protected override void _Dispose ()
    {
        base._Dispose ();
    }

}
