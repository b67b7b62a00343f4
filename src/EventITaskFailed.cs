/*
 * Handles a task that did not succeed. It posts a loss notification for combat or recruit tasks,
 * inserts the task's failure dialogue, unassigns the hero and refreshes its icon and the idle-hero
 * display, then resets the task. The capture-recruit task is also removed from its building, and a
 * flag is tripped with the hero that was assigned.
 */
using UnityEngine;

public class EventITaskFailed : EventInstant
{
    protected NewTask m_newTask;
    
    public EventITaskFailed(NewTask task)
    {
        m_newTask = task;
    }
    
    protected override void _Commence()
    {
        if(m_newTask != null)
        {
            // The hero is captured before UnassignHero so it can still be used for the icon and
            // for the flag trip at the end.
            NewHero assignedHero = m_newTask.AssignedHero;
            if(m_newTask is NewCombat)
            {
                NewCombat combat = (NewCombat)m_newTask;
                // Reads the last enemy in the array, so Enemies must hold at least one entry.
                if (combat.Enemies[combat.Enemies.Length-1] != null && assignedHero != null && combat.Building != null && combat.Building.Location != null)
                {
                    NewEnemy enemy = combat.Enemies[combat.Enemies.Length-1];
                    if(enemy != null)
                    {
                        _AddNotification(assignedHero.Name + " has lost against " + enemy.Name + " on Planet " + combat.Building.Location.Name);
                    }
                }
            }
            else if(m_newTask is NewRecruit)
            {
                NewHero hero = UnitBuilder.GetHero(((NewRecruit)m_newTask).ID);
                if (hero != null)
                {
                    _AddNotification("failed to recruit " + hero.Name + "...");
                }
            }

            EventBase failEvent = m_newTask.TriggerDialogueN(EventsEnum.Failed);
            if (failEvent != null)
                Insert(failEvent);

            UnitIcon heroIcon = null;
            if(GameUIManager.Instance != null && assignedHero != null)
            {
                // The icon is fetched while the hero is still assigned and refreshed only after
                // unassigning, so it shows the new state.
                heroIcon = GameUIManager.Instance.GrabIcon(assignedHero.ID);
            }
            m_newTask.UnassignHero();
            if (heroIcon != null)
            {
                heroIcon.UpdateIcon();
            }

            if (GameManager.Instance.SelectedPlanet != null)
            {
                GameManager.Instance.UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);
                GameUIManager.Instance.UpdateDisplayInfo();
            }

            m_newTask.Reset();

            // Only the capture-recruit task is taken off its building after failing; other failed
            // tasks stay on their building after the reset.
            if ( m_newTask.TaskID == (int)TASKID.RECRUIT_CAPTURE_TIDUS )
            {
                if ( m_newTask.Building != null)
                {
                    m_newTask.Building.RemoveTask(m_newTask);
                }
                GameManager.Instance.TripFlag(m_newTask, assignedHero);
            }
        }
    }

    protected override void _Dispose ()
    {

    }

    private void _AddNotification(string toAdd)
    {
        if (HUDManager.Instance == null)
            return;
        HUDManager.Instance.AddNotification(toAdd);
    }

}
