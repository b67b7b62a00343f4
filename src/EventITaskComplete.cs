/*
 * Resolves a finished task when the event commences. It first adds any special gatherable item for
 * the task's ID as an extra reward, then picks a handler by the task's concrete type. Research,
 * manufacture, special and trade handlers post a HUD notification, may insert a results dialogue
 * built from a one-task list plus the task's own completion dialogue, and queue an
 * EventITaskSuccess on the game manager. Recruit and travel insert the success event into this
 * event instead, and travel then fires any registered travel delegates. The type checks run in a
 * fixed order, so the first matching type wins.
 */
using UnityEngine;

public class EventITaskComplete : EventInstant
{
    /// <summary>
    /// Task resolved on commence; when it is null, _Commence does nothing.
    /// </summary>
    protected NewTask m_newTask;

    public delegate void TravelDelegate(params object[] param);
    /// <summary>
    /// Multicast callback run with no arguments after a travel task completes; it is built up and
    /// torn down through AddTravelDelegate and RemoveTravelDelegate.
    /// </summary>
    private TravelDelegate m_travelDelegate;

    public EventITaskComplete(NewTask task)
    {
        m_newTask = task;
    }

    protected override void _Commence()
    {
        if (m_newTask != null)
        {
            // Check for special items
            if (DatabaseManager.Instance != null)
            {
                // Looked up by the task's numeric TaskID. A non-null item is wrapped in a Rewards
                // that holds just that item and passed to AddRewards, so it is in place before any
                // handler below reads the task's rewards.
                Item item = DatabaseManager.Instance.IsSpecialItemGatherable(m_newTask.TaskID);
                if (item != null)
                {
                    Rewards rewards = new Rewards();
                    rewards.items = new Item[] { item };
                    m_newTask.AddRewards(rewards);
                }
            }

            // Research and manufacture skip the plain TriggerDialogue call made for the other
            // types; their handlers call TriggerDialogueN and insert the returned event instead.
            if (m_newTask is NewResearch)
            {
                _ResearchComplete(m_newTask as NewResearch);
            }
            else if (m_newTask is NewManufacture)
            {
                _ManufactureComplete(m_newTask as NewManufacture);
            }
            else if (m_newTask is NewCombat)
            {
                m_newTask.TriggerDialogue(EventsEnum.Complete);
                _CombatComplete(m_newTask as NewCombat);
            }
            else if (m_newTask is NewGather)
            {
                m_newTask.TriggerDialogue(EventsEnum.Complete);
                _GatherComplete(m_newTask as NewGather);
            }
            else if (m_newTask is NewSpecial)
            {
                m_newTask.TriggerDialogue(EventsEnum.Complete);
                _SpecialTaskComplete(m_newTask as NewSpecial);
            }
            else if (m_newTask is NewTrade)
            {
                m_newTask.TriggerDialogue(EventsEnum.Complete);
                _TradeComplete(m_newTask as NewTrade);
            }
            else if (m_newTask is NewRecruit)
            {
                m_newTask.TriggerDialogue(EventsEnum.Complete);
                _RecruitComplete(m_newTask as NewRecruit);
            }
            else if (m_newTask is NewTravel)
            {
                m_newTask.TriggerDialogue(EventsEnum.Complete);
                _TravelComplete(m_newTask as NewTravel);
            }
        }
    }

    protected void _MarkSuccessful(NewTask task)
    {
        // Success is queued on the game manager rather than inserted into this event.
        GameManager.Instance.AddEventToQueue(new EventITaskSuccess(task));
    }

    private void _AddNotification(string toAdd)
    {
        // Notifications are dropped silently when no HUD manager exists.
        if (HUDManager.Instance == null)
            return;
        HUDManager.Instance.AddNotification(toAdd);
    }

    private void _MarkSuccessfulTask()
    {
        m_newTask.TriggerDialogue(EventsEnum.Complete);
        if (m_newTask != null)
        {
            _MarkSuccessful(m_newTask);
        }
    }

    protected void _ResearchComplete(NewResearch task)
    {
        // The results dialogue takes a list, so the single task is wrapped in a one-element list.
        System.Collections.Generic.List<NewTask> tasks = new System.Collections.Generic.List<NewTask>();
        tasks.Add(task);

        if (task.AssignedHero != null)
        {
            // Double underscores are replaced before single ones. An ID such as A__B_C becomes "A
            // B_C" and then "A B C"; replacing single underscores first would leave two spaces
            // between A and B.
            _AddNotification(task.AssignedHero.Name + " has finished researching " + task.ID.ToString().Replace("__", " ").Replace("_", " "));
        }
        // The results dialogue is inserted first, then the optional completion dialogue returned
        // by TriggerDialogueN, and only after both is success queued.
        Insert(new EventTDialogue(tasks));

        EventBase dialogue = m_newTask.TriggerDialogueN(EventsEnum.Complete);
        if (dialogue != null)
        {
            Insert(dialogue);
        }

        _MarkSuccessful(task);
    }

    protected void _ManufactureComplete(NewManufacture task)
    {
        System.Collections.Generic.List<NewTask> tasks = new System.Collections.Generic.List<NewTask>();
        tasks.Add(task);

        if (task.AssignedHero != null)
        {
            // Uses the product's name rather than the task ID, with the same underscore-to-space
            // cleanup.
            _AddNotification(task.AssignedHero.Name + " has finished creating " + task.Product.Name.Replace("__", " ").Replace("_", " "));
        }

        Insert(new EventTDialogue(tasks));

        EventBase dialogue = m_newTask.TriggerDialogueN(EventsEnum.Complete);
        if (dialogue != null)
        {
            Insert(dialogue);
        }

        _MarkSuccessful(task);
    }

    protected void _RecruitComplete(NewRecruit task)
    {
        // Looks up the hero by the recruit's ID. A found hero matters only for the capture-recruit
        // task, which is then handed to the failed event instead of succeeding.
        NewHero hero = UnitBuilder.GetHero(task.ID);

        if (hero != null)
        {
            if (task.TaskID == (int)TASKID.RECRUIT_CAPTURE_TIDUS)
            {
                // This hero has already been acquired.
                Insert(new EventITaskFailed(task));
                return;
            }
        }

        System.Collections.Generic.List<NewTask> tasks = new System.Collections.Generic.List<NewTask>();
        tasks.Add(task);
        // Unlike the other handlers, the results dialogue here is queued on the game manager, and
        // the hero is added before success is inserted into this event.
        GameManager.Instance.AddEventToQueue(new EventTDialogue(tasks));

        task.AddHero();

        Insert(new EventITaskSuccess(m_newTask));
    }

    protected void _SpecialTaskComplete(NewSpecial task)
    {
        System.Collections.Generic.List<NewTask> tasks = new System.Collections.Generic.List<NewTask>();
        tasks.Add(task);

        // The notification needs the hero, the building and its planet all present; otherwise it
        // is skipped but the rest of the method still runs.
        if (task.AssignedHero != null && task.Building != null && task.Building.Location != null)
        {
            _AddNotification(task.AssignedHero.Name + " has finished the task " + task.Name + " on Planet " + task.Building.Location.Name);
        }


        // A results dialogue is shown only when the rewards include at least one item or tech;
        // flags or stats alone do not bring it up.
        if ((task.Rewards.items != null && task.Rewards.items.Length > 0)
            || (task.Rewards.techs != null && task.Rewards.techs.Length > 0))
        {
            Insert(new EventTDialogue(tasks));
        }

        EventBase dialogue = m_newTask.TriggerDialogueN(EventsEnum.Complete);
        if (dialogue != null)
        {
            Insert(dialogue);
        }

        _MarkSuccessful(task);
    }

    protected void _CombatComplete(NewCombat task)
    {

    }

    protected void _GatherComplete(NewGather task)
    {
        // Gather completion only posts a notification; its completion dialogue was already
        // triggered in _Commence.
        if (task.AssignedHero != null && task.Building != null && task.Building.Location != null)
        {
            _AddNotification(task.AssignedHero.Name + " has finished gathering resources on Planet " + task.Building.Location.Name);
        }
    }

    protected void _TradeComplete(NewTrade task)
    {
        if (task.AssignedHero != null && task.Building != null && task.Building.Location != null)
        {
            // An empty name means no enemy speaker was found and selects the generic message
            // below.
            string enemyName = string.Empty;
            if (DatabaseManager.Instance != null)
            {
                Message[] npcs = DatabaseManager.Instance.GetTapDialog(task.TaskID);
                if (npcs != null)
                {
                    // Scans the task's tap dialogue in order and takes the first speaker that is a
                    // NewEnemy. For example, a hero line followed by an enemy line yields the
                    // enemy's name.
                    for (int i = 0; i < npcs.Length; ++i)
                    {
                        Unit speaker = npcs[i].speaker;
                        if (speaker != null && speaker is NewEnemy)
                        {
                            enemyName = speaker.Name;
                            break;
                        }
                    }
                }
            }
            if (enemyName != string.Empty)
            {
                _AddNotification(task.AssignedHero.Name + " has finished trading with " + enemyName + " on Planet " + task.Building.Location.Name);
            }
            else
            {
                _AddNotification(task.AssignedHero.Name + " has finished trading on Planet " + task.Building.Location.Name);
            }
        }

        System.Collections.Generic.List<NewTask> tasks = new System.Collections.Generic.List<NewTask>();
        tasks.Add(task);

        // Same rule as for special tasks: the results dialogue needs at least one item or tech.
        if ((task.Rewards.items != null && task.Rewards.items.Length > 0)
            || (task.Rewards.techs != null && task.Rewards.techs.Length > 0))
        {
            Insert(new EventTDialogue(tasks));
        }

        _MarkSuccessful(task);
    }

    protected void _TravelComplete(NewTravel task)
    {
        // Stops when there is no game manager, no task, or the task's building has no planet.
        if (GameManager.Instance == null || task == null || task.Building.Location == null)
            return;

        NewPlanet planet = task.TravelPath.destination;

        if (task.AssignedHero != null && task.Building != null && task.Building.Location != null)
        {
            NewPathFinder.Path path = task.TravelPath;
            // Arriving at PLANET_HOME is reported as returning to the Ship rather than by the
            // planet's name.
            if (path.destination.ID != PLANETID.PLANET_HOME)
            {
                _AddNotification(task.AssignedHero.Name + " arrived on Planet " + task.TravelPath.destination.Name);
            }
            else
            {
                _AddNotification(task.AssignedHero.Name + " has returned to the Ship");
            }
        }

        // The destination is unshrouded and the traveler's ghost-area entry replaced before
        // success is inserted and the delegates fire.
        planet.IsShrouded = false;
        NewHero traveler = task.AssignedHero;
        planet.GhostArea.Get(traveler).Replace();

        Insert(new EventITaskSuccess(m_newTask));

        // Delegates run with an empty argument array. The null check is needed because the
        // multicast field is null when none are registered.
        if (m_travelDelegate != null)
        {
            m_travelDelegate();
        }
    }

    public void AddTravelDelegate(TravelDelegate travelDelegate)
    {
        // Combines into the multicast delegate; adding the same delegate twice makes it run twice.
        m_travelDelegate += travelDelegate;
    }

    public void RemoveTravelDelegate(TravelDelegate travelDelegate)
    {
        // Removing a delegate that was never added leaves the field unchanged.
        m_travelDelegate -= travelDelegate;
    }
}
