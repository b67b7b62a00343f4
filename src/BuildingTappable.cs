/*
 * Turns a tap on a planet-view building into the matching child scene, dialogue or UI action.
 * Initialize binds the NewBuilding that this tappable stands for. _OnTapUp then runs a chain of
 * early-return guards covering the static switch, the managers, the view and scene, any running
 * event, the raycast, shrouding, unit icons and UI hits. After the guards it branches on the
 * GameObject's name. Named buildings open a scene fed by the building's tasks or related lists;
 * any other name queues a tap dialogue and shows the planet info UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Tappable component for buildings (structs) on the PlanetScene.
/// </summary>
public class BuildingTappable : Tappable {
	/// <summary>
	/// The building represented by this BuildingTappable.
	/// </summary>
	protected NewBuilding m_bldg;
    /// <summary>
    /// Only stored and returned through SetTaskIcon and GetTaskIcon; nothing in this class reads
    /// it.
    /// </summary>
    private TaskIcon m_taskIcon;

	/// <summary>
	/// Get the DisplayName from the represented building.
	/// </summary>
	/// <value>The DisplayName</value>
	public string DisplayName
	{
		get
		{
			return m_bldg.Name;
		}
	}

	/// <summary>
	/// Get the NewBuilding represented by this tappable.
	/// </summary>
	/// <value>The NewBuilding.</value>
	public NewBuilding Building
	{
		get
		{
			return m_bldg;
		}
	}

    // Tap Up Enable/Disable Control Switch
    private static bool s_isTapUpEnabled = true;

    /// <summary>
    /// Gets the represented task icon.
    /// </summary>
    /// <returns>The represented task icon.</returns>
    public TaskIcon GetTaskIcon()
    {
        return m_taskIcon;
    }

    /// <summary>
    /// Sets the represented task icon.
    /// </summary>
    /// <param name="taskIcon">New represented task icon.</param>
    public void SetTaskIcon(TaskIcon taskIcon)
    {
        m_taskIcon = taskIcon;
    }

	/// <summary>
	/// Initialize the tappable with the NewBuilding to represent.
	/// </summary>
	/// <param name="bldg">NewBuilding.</param>
	public void Initialize(NewBuilding bldg = null)
	{
		// The building defaults to null, but the combat, gather, special, recruit, research and
		// trade branches read m_bldg without checking, so those objects need a building, and all
		// but research and trade need at least one task.
		m_bldg = bldg;
	}
	
	/// <summary>
	/// Returns whether or not to Tap Up.
	/// </summary>
	/// <returns>If true Tap Up is enabled.</returns>
	public static bool IsTapUpEnabled() 
	{
		return s_isTapUpEnabled;
	}

    /// <summary>
    /// Sets whether or not to Tap Up.
    /// </summary>
    /// <param name="isTapUpEnabled">A new value to set indicating if Tap Up is enabled.</param>
	public static void SetTapUpEnabled(bool isTapUpEnabled)
	{
		// Static, so turning it off blocks taps on every BuildingTappable at once until it is set
		// back to true.
		s_isTapUpEnabled = isTapUpEnabled;
	}

	/// <summary>
	/// Behavior for Tap Up.
	/// </summary>
	/// <param name="dt">Delta Time.</param>
    protected override void _OnTapUp(float dt)
    {
        // Any guard that fails ends the tap with no effect at all.
        if (!s_isTapUpEnabled) 
		{
			return;
		}
		
		if (GameManager.Instance == null) 
		{
			return;
		}
				
		if (GameUIManager.Instance == null) 
		{
			return;
		}
		
		if (GameManager.Instance.CurrentGameView != GameManager.GameView.Planet)
		{
			return;
		}
		
		if (!(SceneManager.Instance.CurrentScene is GameScene))
		{
			return;
		}

        if (GameManager.Instance.CurrentEvent != null) {
            return;
        }
		
		// The tap counts only if a ray from the last cursor position reaches this GameObject.
		if (InputManager.Instance != null && 
		    !InputManager.Instance.WillCastRayHitTappable(InputManager.Instance.CursorLastPos, this.gameObject))
		{
			return;
		}

        PlanetTappable pTappable = GameManager.Instance.SelectedPlanet;
        // A shrouded selected planet blocks all building taps; a missing selection or planet lets
        // the tap go on.
        if (pTappable != null && pTappable.Planet != null && pTappable.Planet.IsShrouded) {
            return;
        }

        if (this.gameObject == null)
		{
			return;
		}

        List<Tappable> tappables = new List<Tappable>();
        // A unit icon anywhere along the same ray wins, so tapping a unit standing over a building
        // never opens the building.
        if (InputManager.Instance.WillCastRayHitTappable(InputManager.Instance.CursorLastPos, out tappables)) {
            foreach (Tappable tappable in tappables) {
                if (tappable is UnitIcon) {
                    return;
                }
            }
        }
				
		// Taps that land on a UI element are left to the UI.
		if (UIManager.Instance.WillHitUIElement())
		{
			return;
		}
		
		// Routing goes by GameObject name, so renaming an object in the scene changes which branch
		// runs; names not listed fall through to the dialogue branch.
		if (gameObject.name == "armory")
		{
			SceneManager.Instance.SetCurrentSceneChild<ArmoryScene>(UnitBuilder.GetUnlockedHeroList(),
			                                                   GameManager.Instance.Inventory.WeaponsTab,
			                                                   GameManager.Instance.Inventory.ArmorsTab);
		} 
		else if (gameObject.name == "combat" ||
		         gameObject.name == "combat2" ||
		         gameObject.name == "combat3")
		{
			// The combat, gather, special and recruit scenes receive only this building's first
			// task.
			SceneManager.Instance.SetCurrentSceneChild<CombatListScene>(m_bldg.Tasks[0]);
		}
        else if (gameObject.name == "gather" ||
                 gameObject.name == "gather2")
		{
            SceneManager.Instance.SetCurrentSceneChild<GatherScene>(m_bldg.Tasks[0]);
		}
		else if (gameObject.name == "special" ||
		         gameObject.name == "special2" ||
		         gameObject.name == "special3" ||
                 gameObject.name == "special4" ||
                 gameObject.name == "special5")
		{
            SceneManager.Instance.SetCurrentSceneChild<SpecialScene>(m_bldg.Tasks[0]);
		}
		else if (gameObject.name == "recruit")
		{
			SceneManager.Instance.SetCurrentSceneChild<RecruitScene>(m_bldg.Tasks[0]);
		}
		else if (gameObject.name == "trade")
		{
			List<NewTrade> trades = new List<NewTrade>();
			// Takes the first task of each building at the same location when it is a NewTrade;
			// for example, first tasks of trade, gather and trade give two trades.
			foreach (NewBuilding nBuilding in m_bldg.Location.Buildings) {
				if (nBuilding != null && nBuilding.Tasks.Length > 0 && 
				    nBuilding.Tasks[0] != null && nBuilding.Tasks[0] is NewTrade) {
					trades.Add((NewTrade)nBuilding.Tasks[0]);
				}
			}
			SceneManager.Instance.SetCurrentSceneChild<TradeListScene>(trades);
		}
		else if (gameObject.name == "manufacture")
		{
			// This branch ignores the building's own tasks and lists every manufacturable instead.
			SceneManager.Instance.SetCurrentSceneChild<ManufactureScene>(TaskBuilder.GetManufacturables().ToList());
		}
		else if (gameObject.name == "research")
		{
			// Research passes all of the building's tasks, not just the first.
			SceneManager.Instance.SetCurrentSceneChild<ResearchScene>(m_bldg.Tasks.ToList());
		}
		else if (gameObject.name == "idle" || gameObject.name == "bg")
		{
			if (GameManager.Instance.SelectedPlanet != null) {
				// Launch the UnitListScene if any hero is at this planet.
				bool heroesHere = false;
				NewHero[] heroes = UnitBuilder.GetUnlockedHeroList();
				// The loop does not stop at the first match; any hero whose location maps to the
				// selected planet's tappable sets the flag.
				for (int i = 0; i < heroes.Length; i++) {
					if (GameManager.Instance.GetPlanetTappable(heroes[i].CurrentLocation) ==
					    GameManager.Instance.SelectedPlanet) {
						heroesHere = true;
					}
				}

				// The open check makes sure the toggle only ever opens the unit list here and
				// never closes it.
				if (heroesHere && !HUDManager.Instance.IsUnitListOpen()) {
					HUDManager.Instance.ToggleList(HUDManager.ListDisplayState.UNIT);
				}
			}
		}
		else
		{
            // A missing building or a building with no tasks also skips the planet info UI.
            if (m_bldg == null)
            {
                return;
            }
			if (m_bldg.Tasks.Length <= 0)
            {
                return;
            }
			if (DatabaseManager.Instance != null &&
                GameManager.Instance != null &&
                SceneManager.Instance != null &&
				SceneManager.Instance.CurrentScene is GameScene)
			{
				// Dialogue is looked up by the first task's ID; a null result skips the dialogue
				// but still shows the info UI.
				Message[] dialogs = DatabaseManager.Instance.GetTapDialog(m_bldg.Tasks[0].TaskID);
				
				if (dialogs != null)
				{
					// Speaker fallback order: the task's assigned hero, then the first idle hero
					// at the location, then the assigned hero of the first building there whose
					// first task has one.
					NewHero speaker = m_bldg.Tasks[0].AssignedHero;
					if (speaker == null && m_bldg.Location.IdleHeroes.Length > 0) {
						speaker = m_bldg.Location.IdleHeroes[0];
					}
                    if (speaker == null) {
                        NewBuilding[] buildings = m_bldg.Location.Buildings;
                        if (buildings != null) {
                            for (int i = 0; i < buildings.Length; i++) {
                                if (buildings[i].Tasks != null && buildings[i].Tasks.Length > 0 &&
                                    buildings[i].Tasks[0] != null && buildings[i].Tasks[0].AssignedHero != null) {
                                    speaker = buildings[i].Tasks[0].AssignedHero;
                                    break;
                                }
                            }
                        }
                    }
                    if (speaker != null) {
                        // Only lines with no speaker receive the chosen one; lines that already
                        // have a speaker, enemies included, keep theirs.
                        for (int i = 0; i < dialogs.Length; i++) {
                            if (dialogs[i].speaker == null) {
                                dialogs[i].speaker = speaker;
                            } else if (dialogs[i].speaker is NewEnemy) {
                            }
                        }
                        
                        // Queued only when some speaker was found; otherwise the dialogue is
                        // dropped.
                        GameManager.Instance.AddEventToQueue(new EventTDialogue(dialogs));
                    }
				}
			}
			
			if (HUDManager.Instance != null)
			{
				// Runs whether or not a dialogue was queued.
				HUDManager.Instance.ShowPlanetInfoUI(this);
			}
		}
    }
}
