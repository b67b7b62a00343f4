/*
 * Applies a successful task's outcome when commenced: a win or join notification, the success
 * dialogue, then the rewards. Reward stats go to the assigned hero and items to the inventory. If
 * the hero is on screen, the stat gain is remembered and shown as floating text only after the
 * hero is unassigned and the idle heroes are refreshed. Repeatable tasks are reset; others are
 * removed from their building or planet, and most are added to the database exclusion list, with
 * repeating combats handed to the game manager. Finally a flag is tripped for the task and hero.
 */
using UnityEngine;

public class EventITaskSuccess : EventInstant
{
    protected NewTask m_newTask;

    public delegate void CommenceDelegate(params object[] param);
    private CommenceDelegate m_commenceDelegate;

    /// <summary>
    /// m_heroTemp, m_willDispStatInc and m_rewardsTemp carry the stat display from _TakeRewards to
    /// the later step in _Commence; after display the flag is cleared and the rewards replaced.
    /// </summary>
    private NewHero m_heroTemp;
    private bool m_willDispStatInc;
    private Rewards m_rewardsTemp = new Rewards();

    public EventITaskSuccess(NewTask task)
    {
        m_newTask = task;
    }

    protected override void _Commence()
    {
        if(m_newTask != null)
        {
            NewHero assignedHero = m_newTask.AssignedHero;
            if(m_newTask is NewCombat)
            {
                NewCombat combat = (NewCombat)m_newTask;
                // Names the last enemy with an "s" appended; the array must be non-empty.
                if (combat.Enemies[combat.Enemies.Length-1] != null && assignedHero != null && combat.Building != null && combat.Building.Location != null)
                {
                    NewEnemy enemy = combat.Enemies[combat.Enemies.Length-1];
                    _AddNotification(assignedHero.Name + " has won against " + enemy.Name + "s on Planet " + combat.Building.Location.Name);
                }
            }
            else if(m_newTask is NewRecruit)
            {
                NewHero hero = UnitBuilder.GetHero(((NewRecruit)m_newTask).ID);
                if (hero != null)
                {
                    _AddNotification(hero.Name + " has joined the party!!! You can find " + hero.Name + " at the Ship");
                }
            }

			EventBase dialogue = m_newTask.TriggerDialogueN(EventsEnum.Success);
			if (dialogue != null)
				Insert(dialogue);

            // Rewards are taken before UnassignHero because _TakeRewards applies stats through the
            // task's AssignedHero.
            _TakeRewards(m_newTask.Rewards);

            UnitIcon heroIcon = null;
            if (GameUIManager.Instance != null && assignedHero != null)
            {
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

            // Stat text is shown here, after the idle heroes were refreshed, because
            // _DisplayStatIncrease anchors it to the hero's idle area.
            if (m_willDispStatInc)
            {
                _DisplayStatIncrease(m_rewardsTemp);
                m_rewardsTemp = new Rewards();
                m_willDispStatInc = false;
            }

            // A non-repeatable research or manufacture task is removed from its building; any
            // other task removes the whole building from its planet.
            if (m_newTask.IsRepeatable)
            {
                m_newTask.Reset();
            }
            else
            {
                if (m_newTask.Building != null)
                {
                    if (!(m_newTask is NewManufacture) && !(m_newTask is NewResearch))
                    {
                        if (m_newTask.Building.Location != null)
                        {
                            m_newTask.Building.Location.RemoveBuilding(m_newTask.Building);
                        }
                    }
                    else
                    {
                        m_newTask.Building.RemoveTask(m_newTask);
                    }

                    // Travel and manufacture tasks are never added to the exclusion list. Combats
                    // are excluded and, when TimesToRepeat is above zero, also queued to repeat.
                    if (DatabaseManager.Instance != null && !(m_newTask is NewTravel) && !(m_newTask is NewManufacture))
                    {
                        if (m_newTask is NewCombat)
                        {
                            NewCombat combat = (NewCombat)m_newTask;

                            DatabaseManager.Instance.AddTaskToExclusion(m_newTask.TaskID);

                            if (combat.TimesToRepeat > 0)
                                GameManager.Instance.AddCombatTaskToRepeat(combat);
                        }
                        else
                            DatabaseManager.Instance.AddTaskToExclusion(m_newTask.TaskID);
                    }
                }
            }

            // Runs for repeatable and one-off tasks alike.
            if (GameManager.Instance != null)
                GameManager.Instance.TripFlag(m_newTask, assignedHero);
        }
    }

    public void AddCommenceDelegate(CommenceDelegate commenceDelegate)
    {
        m_commenceDelegate += commenceDelegate;
    }

    public void RemoveCommenceDelegate(CommenceDelegate commenceDelegate)
    {
        m_commenceDelegate -= commenceDelegate;
    }

    private void _DisplayStatIncrease(Rewards rewards)
    {
        string statString = string.Empty;
        // Each stat's text is built up front, but only the positive ones are joined. For example,
        // stamina 2, knowledge 0 and ability 1 give "+ 2 STA, + 1 ABL".
        string statGain = "+ " + rewards.stats.stamina + " STA";
        string statKnow = "+ " + rewards.stats.knowledge + " KNW";
        string statAble = "+ " + rewards.stats.ability + " ABL";
        
        Transform pivot = null;

        // On the galaxy view the text anchors to the hero's icon; on a planet view, to the hero's
        // idle area; otherwise at the origin.
        if (GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy)
        {
            pivot = GameUIManager.Instance.GrabIcon(m_heroTemp.ID).transform;
        }

        // On the planet view, idle heroes are refreshed for the hero's planet first so the
        // idle-area dictionary holds the hero's entry; if the entry is missing, the pivot stays
        // null.
        if (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet
            && m_heroTemp.CurrentLocation == GameManager.Instance.SelectedPlanet.Planet)
        {
            Properties props = GameManager.Instance.GetPlanetProperties(m_heroTemp.CurrentLocation);
            GameManager.Instance.UpdateIdleHeroes(props);

            if (GameManager.Instance.GetIdleAreaDict.ContainsKey(m_heroTemp.ID))
                pivot = GameManager.Instance.GetIdleAreaDict[m_heroTemp.ID].transform;
        }

        if (rewards.stats.stamina > 0)
        {
            if (statString != string.Empty)
            {
                statString += ", ";
            }
            statString += statGain;
        }

        if (rewards.stats.knowledge > 0)
        {
            if (statString != string.Empty)
            {
                statString += ", ";
            }
            statString += statKnow;
        }

        if (rewards.stats.ability > 0)
        {
            if (statString != string.Empty)
            {
                statString += ", ";
            }
            statString += statAble;
        }

        // When no stat is positive, nothing is shown.
        if (!string.IsNullOrEmpty(statString))
        {
            if (pivot != null)
                HUDManager.Instance.DisplayFloatyText(statString, HUDManager.FloatyTextColor.GREEN, pivot, false, false);
            else
                HUDManager.Instance.DisplayFloatyText(statString, HUDManager.FloatyTextColor.GREEN, Vector3.zero, false, false);
        }
    }
    
    private void _TakeRewards(Rewards rewards)
    {
        if (m_newTask != null)
        {
            if (m_newTask.AssignedHero != null)
            {
                // Stats are applied even when no HUD exists; only the display depends on it.
                m_newTask.AssignedHero.ModifyStats(rewards.stats);
                if (HUDManager.Instance != null)
                {
                    // Stat text is queued only when the hero is visible: on the galaxy view, or on
                    // the planet currently selected.
                    if (GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy
                        || (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet
                        && m_newTask.AssignedHero.CurrentLocation == GameManager.Instance.SelectedPlanet.Planet))
                    {
                        m_heroTemp = m_newTask.AssignedHero;
                        m_rewardsTemp = rewards;
                        m_willDispStatInc = true;
                        
                    }
                }
            }
            // Null entries in the item array are skipped.
            if (rewards.items != null)
            {
                foreach (Item item in rewards.items)
                {
                    if (item != null)
                        GameManager.Instance.Inventory.AddItem(item);
                }
            }

			// Don't do this for combat or trade tasks, because it removes the flags you get your rewards
			if (m_newTask is NewCombat || m_newTask is NewTrade)
				return;

			// For other task types, the flags and stats are carried into a fresh Rewards built
			// with empty item and box arrays, and the task's rewards are cleared and replaced with
			// it.
			FlagID[] flagsHolder = m_newTask.Rewards.flags;
			Rewards rewardHolder = new Rewards(flagsHolder, m_newTask.Rewards.stats, new Item[0] { }, new Box[0] { });
			m_newTask.SetRewards(new Rewards());
			m_newTask.AddRewards(rewardHolder);
        }
    }

    private void _TakeBoxes(Rewards rewards)
    {
        if (m_newTask != null)
        {
        }
    }
    
    private void _TakeRequirements(Requirements reqs)
    {
    }

    private void _AddNotification(string toAdd)
    {
        if (HUDManager.Instance == null)
            return;
        HUDManager.Instance.AddNotification(toAdd);
    }
}
