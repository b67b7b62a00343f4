using UnityEngine;

/// <summary>
/// Instant event run on the first day of a task: the task's Begin dialogue, if it has one not yet
/// shown, follows it.
/// </summary>
public class EventITaskBegin : EventInstant
{
    protected NewTask m_task;

    public EventITaskBegin (NewTask task) : base()
    {
        m_task = task;
    }

    protected override void _Commence ()
    {
        if (m_task != null)
        {
            Insert(m_task.TriggerDialogueN(EventsEnum.Begin));
        }
    }
}
