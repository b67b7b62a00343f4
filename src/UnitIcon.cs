/*
 * Drives a draggable hero icon: dropping it on a planet in the galaxy view starts travel, and
 * dropping it on a building in the planet view assigns a task or opens a selection scene. While
 * dragging, it raycasts under the icon each frame to show info panels, rebuilding one only when
 * the hovered target changes. Assignment arms m_taskCheck; a later tap-up on a finished task
 * queues its event unless m_hitUI says the tap hit UI. Initialize needs a non-null hero first,
 * since the drop and tap-up paths read m_hero unchecked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitIcon : Draggable
{
    /// <summary>
    /// Name of the direct child looked up in _Initialize; if no such child exists, m_progressBar
    /// stays null and every progress bar call is skipped.
    /// </summary>
    private const string PROGRESS_BAR_CHILD_PATH = "ProgressBar";

    /// <summary>
    /// _TryContinueTask invokes this with no arguments.
    /// </summary>
    public delegate void ActivateIconDelegate(params object[] param);
    /// <summary>
    /// Fired by _GetTask with the building under consideration, before any of that method's checks
    /// can reject the drop.
    /// </summary>
    public delegate void OnAssignToBuildingDelegate(NewBuilding b);

    // Private variables
    protected NewHero m_hero;
    protected Ghost m_ghost;
    protected SpriteRenderer m_borderRenderer;
    protected SpriteRenderer m_heroIconRenderer;
    /// <summary>
    /// Gates both the icon's movement in _OnDrag and any assignment in _OnDragEnd.
    /// </summary>
    private bool m_isDragEnabled;
    /// <summary>
    /// True when the pointer was over a UI element at tap down, drag start or the last touch-drag
    /// frame; while true, _TryContinueTask queues no event.
    /// </summary>
    private bool m_hitUI;
    /// <summary>
    /// Called as (icon, travel assigned, combat assigned) from _OnDragEnd and _TryAssignTask.
    /// </summary>
    private TutorialManager.TutorialDelegate m_tutorialDelegate;
    /// <summary>
    /// Checked only while true; LiftTravelRestrictions clears this flag and leaves
    /// m_travelRestrictedTo as it was, where it is then ignored.
    /// </summary>
    private bool m_isTravelRestricted;
    private PlanetID m_travelRestrictedTo;
    private ProgressBarUI m_progressBar;
    /// <summary>
    /// Armed when a drop opens a task scene or assigns a task, and cleared once _TryContinueTask
    /// has handled a finished task.
    /// </summary>
    private bool m_taskCheck;
    private ActivateIconDelegate m_activateIconDelegate;
    /// <summary>
    /// The last planet and building whose info panel was opened, so dragging over the same target
    /// does not rebuild the panel each frame.
    /// </summary>
    private NewPlanet m_hoveredPlanet;
    private NewBuilding m_hoveredBuilding;
    /// <summary>
    /// Static, so a single callback serves every UnitIcon and the last one set replaces any earlier
    /// one.
    /// </summary>
    private static OnAssignToBuildingDelegate s_onAssignToBuildingDelegate;
    protected NewHero.HeroState m_localHeroState = NewHero.HeroState.IDLE;

    //--------------------------------------------------------
    // Public Accessor Functions
    //--------------------------------------------------------

    public NewHero Unit
    {
        get
        {
            return m_hero;
        }
    }

    //--------------------------------------------------------
    // Public Functions
    //--------------------------------------------------------

    public void Initialize(NewHero hero)
    {
        _Initialize(hero);
    }

    public void UpdateIcon()
    {
        // The border is refreshed in every view; only the progress bar depends on the view.
        _UpdateIconBorder();

        if (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet)
        {
            if (m_progressBar != null)
            {
                m_progressBar.SetActive(false);
            }
        }
		else if (m_hero != null)
        {
            NewTask tempT = m_hero.CurrentTask;
            if (tempT != null)
            {
                float total = tempT.DaysTotal;
                // Elapsed days: for example, DaysTotal 5 and DaysRemaining 2 give SetValue(3, 5).
                float progress = (total - (tempT.DaysRemaining));
                if (m_progressBar != null)
                {
                    m_progressBar.SetValue(progress, total);
                }
            }
            else
            {
                if (m_progressBar != null)
                {
                    m_progressBar.SetActive(false);
                }
            }
        }
        return;
    }

    public bool IsDragEnabled
    {
        get
        {
            return m_isDragEnabled;
        }
    }

    public void SetDragEnabled(bool isDragEnabled)
    {
        m_isDragEnabled = isDragEnabled;
        // The same value is written to the inherited m_isDragged and m_isTapped, so enabling drag
        // also sets both, and disabling clears both.
        m_isDragged = isDragEnabled;
        m_isTapped = isDragEnabled;
    }

    protected override void _OnTapDown(float dt)
    {
        // The UI check runs before the scene check, so m_hitUI is updated even when the base tap
        // handling is skipped.
        m_hitUI = false;

        if (UIManager.Instance.WillHitUIElement())
        {
            m_hitUI = true;
        }

        if (!(SceneManager.Instance.CurrentScene is GameScene))
        {
            return;
        }

        base._OnTapDown(dt);
    }

    protected override void _OnTapUp(float dt)
    {
        if (!(SceneManager.Instance.CurrentScene is GameScene))
        {
            return;
        }

        base._OnTapUp(dt);

        // Runs after the base tap-up, so a tap on the icon can hand off a finished task.
        _TryContinueTask();
    }

    protected override void _OnDragStart(float dt)
    {
        m_hitUI = false;

        if (UIManager.Instance.WillHitUIElement())
        {
            m_hitUI = true;
        }

        base._OnDragStart(dt);
    }

    protected override void _OnDrag(float dt)
    {
        // With no touches, as with a mouse, m_hitUI keeps the value set at tap down or drag start.
        if (TapHandler.TouchCount > 0)
        {
            if (UIManager.Instance.WillHitUIElement(TapHandler.GetTouch(0).position))
            {
                m_hitUI = true;
            }
            else
            {
                m_hitUI = false;
            }
        }

        if (m_isDragEnabled)
        {
            base._OnDrag(dt);

            List<Tappable> cTappable = new List<Tappable>();
            // The ray is cast from the icon's own screen position through the game camera, not
            // from the raw pointer, so hits are whatever sits under the dragged icon.
            Vector3 cTappableScreenPos = CameraManager.Instance.GameCamera
                .WorldToScreenPoint(transform.position);
            Vector2 position = new Vector2(cTappableScreenPos.x, cTappableScreenPos.y);

            // Cast ray from the origin of drag to the current 
            // position of drag
            if (!InputManager.Instance.WillCastRayHitTappable(position,
                out cTappable))
            {
                // With nothing under the icon, neither the unit info nor the hover panel is
                // refreshed this frame.
                return;
            }
            foreach (Tappable tBase in cTappable)
            {
                if (tBase is BuildingTappable)
                {
                }
            }

            _ShowUnitInfo();
            // This casts its own ray and compares the result with the stored hovered targets.
            _CheckTappableCollision();
        }
    }

    public void SetOnAssignDelegate(TutorialManager.TutorialDelegate tutorialDelegate)
    {
        // Stores the tutorial callback later invoked from _OnDragEnd and _TryAssignTask.
        m_tutorialDelegate = tutorialDelegate;
    }
    
    public void ClearOnAssignDelegate()
    {
        m_tutorialDelegate = null;
    }

    public void RestrictTravel(PlanetID pId)
    {
        // While set, galaxy drops on any planet whose ID differs from pId are silently skipped.
        m_isTravelRestricted = true;
        m_travelRestrictedTo = pId;
    }

    public void LiftTravelRestrictions()
    {
        m_isTravelRestricted = false;
    }

    protected override void _OnDragEnd(float dt)
    {
        // A hero in any other state returns at once, without disabling drag or clearing the
        // hovered targets.
        if (m_hero.CurrentState != NewHero.HeroState.IDLE &&
            m_hero.CurrentState != NewHero.HeroState.PENDING)
        {
            return;
        }

        if (!m_isDragEnabled)
        {
            return;
        }

        List<Tappable> cTappable = new List<Tappable>();
        Vector3 cTappableScreenPos = CameraManager.Instance.GameCamera
            .WorldToScreenPoint(transform.position);
        Vector2 position = new Vector2(cTappableScreenPos.x, cTappableScreenPos.y);

        // While the info tutorial is active, the open panels are left alone; otherwise the galaxy
        // view closes both, and the planet view reopens the selected planet's info or hides it.
        if (!GameManager.Instance.IsInfoTutActive())
        {
            // Kill panels
            if (GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy)
            {
                PlanetInfoManager.Hide();
                UnitInfoManager.Hide();
            }
            else if (GameManager.Instance.CurrentGameView ==
                GameManager.GameView.Planet)
            {
				PlanetTappable currentPlanet = GameManager.Instance.SelectedPlanet;
				if (currentPlanet != null)
				{
					NewPlanet p = currentPlanet.Planet;
					if (p == null)
					{
						PlanetInfoManager.Hide();
					}
					else
					{
						PlanetInfoManager.CreateInstance(p);
					}
				}
                else
                {
                    PlanetInfoManager.Hide();
                }

                UnitInfoManager.Hide();
            }
        }

        // Cast ray from origin to current position
        if (InputManager.Instance.WillCastRayHitTappable(position,
            out cTappable))
        {
            // Passed to the tutorial callback once the hit list has been walked.
            bool didAssignTravelTask = false;
            bool isAssigningCombat = false;
            foreach (Tappable tBase in cTappable)
            {
                // Check if we need to open a window (Trade, Combat)
                if (GameManager.Instance.CurrentGameView ==
                    GameManager.GameView.Galaxy)
                {
                    // Assign travel task
                    PlanetTappable pTappable = tBase as PlanetTappable;

                    if (pTappable == null)
                    {
                        continue;
                    }

                    if (m_isTravelRestricted &&
                        pTappable.Planet.ID != m_travelRestrictedTo)
                    {
                        continue;
                    }

                    // A full planet shows an error and the loop moves on to the next hit; for
                    // example, 3 of 3 occupied slots is rejected.
                    if (pTappable.OccupiedHeroSlots >=
                        pTappable.TotalHeroSlots)
                    {
                        if (HUDManager.Instance != null)
                        {
                            HUDManager.Instance.DisplayErrorMessage(
                                HUDManager.ErrorMessageType.INSUFFICIENT_CAPACITY);
                        }

                        continue;
                    }

                    // Dropping back on the hero's own planet cancels travel instead of starting it
                    // and stops the search.
                    if (m_hero.CurrentLocation.ID == pTappable.Planet.ID)
                    {
                        didAssignTravelTask = false;
                        _UnassignTravel();
                        break;
                    }

                    // Success here means the travel scene was opened, not that the hero is already
                    // travelling.
                    if (_TryAssignTravel(m_hero, pTappable.Planet))
                    {
                        GameManager.Instance.SelectPlanet(pTappable);
                        didAssignTravelTask = true;
                        break;
                    }
                }
                else if (GameManager.Instance.CurrentGameView ==
                    GameManager.GameView.Planet)
                {
                    // Assign a task for planet
                    BuildingTappable bTappable = tBase as BuildingTappable;

                    if (bTappable == null)
                    {
                        continue;
                    }

                    // Buildings are matched by GameObject name. The armory opens its scene with
                    // the hero and both inventory tabs, then moves on to the next hit.
                    if (bTappable.gameObject.name == "armory")
                    {
                        SceneManager.Instance.
                            SetCurrentSceneChild<ArmoryScene>(
                            new object[] {m_hero, GameManager.Instance.Inventory.WeaponsTab,
								GameManager.Instance.Inventory.ArmorsTab });

                        continue;
                    }
                    else if (bTappable.gameObject.name == "idle" ||
                        bTappable.gameObject.name == "bg")
                    {
                        // There is no continue after unassigning, so the same hit still goes
                        // through the building checks below.
                        _UnassignTask();
                    }

                    if (bTappable.Building == null)
                    {
                        continue;
                    }

                    // The length guard keeps Substring(0, 5) in range: "Trade" (length 5) is
                    // checked, while "Trad" (length 4) is skipped without an exception.
                    if (bTappable.Building.Name.Length > 4 &&
                        bTappable.Building.Name.Substring(0, 5) == "Trade")
                    {
                        // The trade window opens for the hero's current planet, and the same hit
                        // then still goes on to the combat check and _TryAssignTask.
                        _OpenTradeWindow(m_hero, m_hero.CurrentLocation);
                    }

                    if (bTappable.Building.Name == "Combat")
                    {
                        isAssigningCombat = true;
                    }

                    if (_TryAssignTask(m_hero, bTappable.Building))
                    {
                        GameManager.Instance
                            .UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);

                        if (!HUDManager.Instance.IsUnitListOpen())
                        {
                            HUDManager.Instance.ToggleList(
                                HUDManager.ListDisplayState.UNIT);
                        }

                        GameUIManager.Instance.UpdateDisplayInfo();
                        SetDragEnabled(false);

                        m_hoveredPlanet = null;
                        m_hoveredBuilding = null;

                        HUDManager.Instance.UpdateHUD();
                        // This early return skips the tutorial callback below; _TryAssignTask has
                        // already made its own callback for the task types that need one.
                        return;
                    }
                }
            }

            // Reached after a travel assignment, an own-planet drop, or hits where no building
            // task was assigned.
            if (!HUDManager.Instance.IsUnitListOpen())
            {
                HUDManager.Instance.ToggleList(
                    HUDManager.ListDisplayState.UNIT);
            }

            if (m_tutorialDelegate != null)
            {
                // Call back to manager that unit icon was dragged into
                // the planet icon or building icon.
                m_tutorialDelegate(this, didAssignTravelTask, isAssigningCombat);
            }
        }

        // Runs whether or not the ray hit anything, ending the drag the same way as the success
        // path.
        GameUIManager.Instance.UpdateDisplayInfo();
        SetDragEnabled(false);

        m_hoveredPlanet = null;
        m_hoveredBuilding = null;

        HUDManager.Instance.UpdateHUD();
    }

    private void _UnassignTask()
    {
        if (m_hero == null)
        {
            return;
        }

        // GameManager properties are refreshed afterwards so they reflect the freed hero.
        m_hero.UnassignTask(true);

        if (GameManager.Instance != null)
        {
            GameManager.Instance.UpdateProperties();
        }
    }

    private void _UnassignTravel()
    {
        if (HUDManager.Instance == null)
        {
            return;
        }

        if (m_hero.CurrentTask == null)
        {
            return;
        }

        // With no current task or no requirement items, the method returns before unassigning, so
        // the hero keeps the travel task.
        if (m_hero.CurrentTask.Requirements.items == null ||
            m_hero.CurrentTask.Requirements.items.Length <= 0)
        {
            return;
        }

        // Shows the first requirement item's amount, for example "+ 20" for an amount of 20, in
        // green at the HUD fuel position before the task is unassigned.
        string s = "+ " + m_hero.CurrentTask.Requirements.items[0].Amount.ToString();
        Vector3 v = HUDManager.Instance.GetHUDRootProperties.FuelFloatyTransform.position;

        HUDManager.Instance.DisplayFloatyText(s,
            HUDManager.FloatyTextColor.GREEN, v, true, false);

        m_hero.UnassignTask(true);
    }

    private void _Initialize(NewHero hero)
    {
        // A null hero leaves every field unset, including m_borderRenderer, so UpdateIcon later
        // returns early at the border step.
        if (hero == null)
        {
            return;
        }

        // Initialize variables
        m_hero = hero;

        // Initialize image
        m_borderRenderer = transform
            .Find("Icon/Border").GetComponent<SpriteRenderer>();
        m_heroIconRenderer = transform
            .Find("Icon/UnitIcon").GetComponent<SpriteRenderer>();

        if (m_heroIconRenderer != null)
        {
            m_heroIconRenderer.sprite = ResourceLoader.GetResource(m_hero.Icon);
        }
        
        Transform progressBarChild = transform.FindChild(PROGRESS_BAR_CHILD_PATH);
        if (progressBarChild != null)
        {
            // The progress bar wrapper exists only when the child was found; every later use
            // checks it for null.
            m_progressBar = new ProgressBarUI(progressBarChild.gameObject);
        }
    }

    private void _UpdateIconBorder()
    {
        // The border renderer is set only after m_hero has been assigned in _Initialize, so
        // passing this check means m_hero is set.
        if (m_borderRenderer == null)
        {
            return;
        }

        // A state not listed here leaves the previous border sprite in place.
        switch (m_hero.CurrentState)
        {
            case NewHero.HeroState.IDLE:
                m_borderRenderer.sprite = ResourceLoader
                    .GetResource(SpriteID.icon_idle);
                break;

            case NewHero.HeroState.BUSY:
                m_borderRenderer.sprite = ResourceLoader
                    .GetResource(SpriteID.icon_busy);
                break;

            case NewHero.HeroState.TRAVELLING:
                m_borderRenderer.sprite = ResourceLoader
                    .GetResource(SpriteID.icon_travel);
                break;

            case NewHero.HeroState.READY:
                m_borderRenderer.sprite = ResourceLoader
                    .GetResource(SpriteID.icon_ready);
                break;

            case NewHero.HeroState.PENDING:
                m_borderRenderer.sprite = ResourceLoader
                    .GetResource(SpriteID.icon_pending);
                break;
        }
    }

    private NewTravel _TryTravel(NewPlanet destination)
    {
        if (m_hero.CurrentLocation == destination)
        {
            // Returning null for the hero's own location makes _TryAssignTravel report failure
            // instead of opening a travel scene.
            return null;
        }

        return TaskBuilder.BuildTravelTask(m_hero.CurrentLocation, destination);
    }

    private bool _TryAssignTravel(NewHero hero, NewPlanet destination)
    {
        if (hero == null)
        {
            return false;
        }

        if (destination == null)
        {
            return false;
        }

        NewTravel travelTask = _TryTravel(destination);
        if (travelTask == null)
        {
            return false;
        }

        // The scene receives its arguments in this order: the travel task, then the hero.
        SceneManager.Instance.
            SetCurrentSceneChild<TravelScene>(
            new object[] { travelTask, hero });

        return true;
    }

    public bool TaskCheck { get { return m_taskCheck; } set { m_taskCheck = value; } }

    private void _TryContinueTask()
    {
        NewTask t = m_hero.CurrentTask;
        // Only a task with no days remaining is handled; a null or unfinished task does nothing,
        // not even the activate-icon callback.
        if (t == null || t.DaysRemaining > 0)
        {
            return;
        }

        if (!m_hitUI && m_taskCheck)
        {
            if (t is NewCombat)
            {
                GameManager.Instance.AddEventToQueue(
                    new EventTCombat((t as NewCombat)));
            }
			else if (t is NewGather)
			{
				GameManager.Instance.AddEventToQueue(
					new EventTTapTile(t as NewGather));
			}
            // Cleared for any finished task type, not just combat and gather, so a second tap
            // queues nothing. For example, a finished gather task with m_hitUI false queues one
            // EventTTapTile.
            m_taskCheck = false;
        }

        // Runs for every finished task, whatever m_hitUI and m_taskCheck say.
        if (m_activateIconDelegate != null)
        {
            m_activateIconDelegate();
        }
    }

    public void SetActivateIconDelegate(ActivateIconDelegate activateIconDelegate)
    {
        m_activateIconDelegate = activateIconDelegate;
    }

    public void ClearActivateIconDelegate()
    {
        m_activateIconDelegate = null;
    }

    private void _CheckTappableCollision()
    {
        if (GameManager.Instance == null)
        {
            return;
        }

        NewPlanet hPlanet = null;
        NewBuilding hBuilding = null;

        List<Tappable> cTappable = null;
        Vector3 cTappableScreenPos = CameraManager.Instance.GameCamera
            .WorldToScreenPoint(transform.position);
        Vector2 position = new Vector2(cTappableScreenPos.x, cTappableScreenPos.y);

        if (InputManager.Instance.WillCastRayHitTappable(position,
            out cTappable))
        {
            if (cTappable != null)
            {
                for (int i = 0; i < cTappable.Count; ++i)
                {
                    // The first planet (galaxy view) or the first building (planet view) in the
                    // hit list becomes the hover target.
                    if (GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy)
                    {
                        PlanetTappable pTappable = cTappable[i] as PlanetTappable;
                        if (pTappable != null)
                        {
                            hPlanet = pTappable.Planet;
                            break;
                        }
                    }
                    else if (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet)
                    {
                        BuildingTappable bTappable = cTappable[i] as BuildingTappable;
                        if (bTappable != null)
                        {
                            hBuilding = bTappable.Building;
                            break;
                        }
                    }
                }
            }
        }

        if (GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy)
        {
            if (hPlanet == null)
            {
                // Not hovering over planet
                m_hoveredPlanet = null;
                PlanetInfoManager.Hide();
            }
            else if (m_hoveredPlanet != hPlanet)
            {
                m_hoveredPlanet = hPlanet;
                if (m_hero != null)
                {
                    NewPlanet cPlanet = m_hero.CurrentLocation;
                    if (cPlanet != hPlanet)
                    {
                        NewTravel t = TaskBuilder.BuildTravelTask(cPlanet, hPlanet);
                        if (t != null)
                        {
                            PlanetInfoManager.CreateInstance(t, m_hero);
                        }
                        else
                        {
                            PlanetInfoManager.CreateInstance(hPlanet);
                        }
                    }
                    else
                    {
                        PlanetInfoManager.CreateInstance(hPlanet);
                    }
                }
                else
                {
                    PlanetInfoManager.CreateInstance(hPlanet);
                }
            }
        }
        else if (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet)
        {
            if (hBuilding == null)
            {
                // Not hovering over building
                m_hoveredBuilding = null;
                PlanetTappable planet = GameManager.Instance.SelectedPlanet;
				if (planet != null)
                {
					hPlanet = planet.Planet;
					if (hPlanet == null)
					{
						PlanetInfoManager.Hide();
					}
					else if (m_hoveredPlanet != hPlanet)
					{
						m_hoveredPlanet = hPlanet;
						PlanetInfoManager.CreateInstance(m_hoveredPlanet);
					}
                }
                else
                {
                    PlanetInfoManager.Hide();
                }
            }
            else if (m_hoveredBuilding != hBuilding)
            {
                // m_hoveredPlanet is cleared so that leaving the building rebuilds the planet
                // panel.
                m_hoveredPlanet = null;
                m_hoveredBuilding = hBuilding;
                PlanetInfoManager.CreateInstance(m_hoveredBuilding, m_hero);
            }
        }
    }

    private void _ShowUnitInfo()
    {
        // Checking first makes this cheap to call on every drag frame.
        if (!UnitInfoManager.IsActive())
        {
            UnitInfoManager.CreateInstance(m_hero);
        }
    }

    /// <summary>
    /// Turns a dropped-on building into a task the caller can assign directly, or returns null,
    /// sometimes after opening a selection scene or showing an error.
    /// </summary>
    private NewTask _GetTask(NewBuilding b)
    {
        if (b == null)
        {
            return null;
        }

        if (SceneManager.Instance == null)
        {
            return null;
        }

        if (s_onAssignToBuildingDelegate != null)
        {
            s_onAssignToBuildingDelegate(b);
        }

        // Only one manufacture may run at a time across all unlocked heroes. Otherwise the
        // manufacture scene opens with the list of manufacturables, and null is still returned,
        // because the scene does the assigning.
        if (b.Name == "Factory")
        {
            // If there is another manufacture task already assigned,
            // then return null
            foreach (NewHero h in UnitBuilder.GetUnlockedHeroList())
            {
                if (h == null)
                {
                    continue;
                }

                if (h.CurrentTask == null)
                {
                    continue;
                }

                if (h.CurrentTask is NewManufacture)
                {
                    HUDManager.Instance.DisplayErrorMessage(
                        HUDManager.ErrorMessageType.TASK_ASSIGNED);
                    return null;
                }
            }

            SceneManager.Instance
                .SetCurrentSceneChild<ManufactureScene>(
                new object[] { TaskBuilder.GetManufacturables().ToList<NewManufacture>(),
                    m_hero });
            return null;
        }

        // If building has no task, return null
        if (b.Tasks.Length <= 0)
        {
            return null;
        }

        // If the task has already been assigned
        if (b.Tasks[0].AssignedHero != null)
        {
            HUDManager.Instance.DisplayErrorMessage(
                HUDManager.ErrorMessageType.TASK_ASSIGNED);
            return null;
        }

        foreach (NewTask newTask in b.Tasks)
        {
            // A research task anywhere in the building's list sends the drop to the research scene
            // with all of the building's tasks, unless another hero is already researching.
            if (newTask != null && newTask is NewResearch)
            {
                // If there is another research task already assigned,
                // then return null
                foreach (NewHero h in UnitBuilder.GetUnlockedHeroList())
                {
                    if (h == null)
                    {
                        continue;
                    }

                    if (h.CurrentTask == null)
                    {
                        continue;
                    }

                    if (h.CurrentTask is NewResearch)
                    {
                        HUDManager.Instance.DisplayErrorMessage(
                            HUDManager.ErrorMessageType.TASK_ASSIGNED);
                        return null;
                    }
                }

                SceneManager.Instance
                    .SetCurrentSceneChild<ResearchScene>(
                    new object[] { b.Tasks.ToList<NewTask>(),
                        m_hero });
                return null;
            }
        }

        // Otherwise, if there are more than 1 tasks, return null
        if (b.Tasks.Length > 1)
        {
            return null;
        }

        // If the former results are false and the task is
        // not travel, then return it
        if (!(b.Tasks[0] is NewTask))
        {
            return null;
        }

        if (b.Tasks[0] is NewTravel)
        {
            return null;
        }

        // For example, a building holding one unassigned combat task returns that task.
        return b.Tasks[0];
    }

    public static void SetOnAssignToBuildingDelegate(
        OnAssignToBuildingDelegate onAssignToBuildingDelegate)
    {
        s_onAssignToBuildingDelegate = onAssignToBuildingDelegate;
    }

    public static void ClearOnAssignToBuildingDelegate()
    {
        s_onAssignToBuildingDelegate = null;
    }

    private bool _TryAssignTask(NewHero h, NewBuilding b)
    {
        if (GameUIManager.Instance == null)
        {
            return false;
        }

        if (h == null)
        {
            return false;
        }

        if (b == null)
        {
            return false;
        }

        NewTask t = _GetTask(b);
        if (t == null)
        {
            return false;
        }

        // A task is accepted only when its building has a task icon in GameUIManager.
        TaskIcon tIcon = GameUIManager.Instance.GetTaskIconOfBuilding(t.Building);
        if (tIcon == null)
        {
            return false;
        }

        // Type checks run in this order. Combat, gather, special and recruit tasks open their own
        // scenes with (task, hero), and trade, manufacture and research only arm m_taskCheck. Any
        // other type is assigned to the hero directly, and that result is returned.
        if (t is NewCombat)
        {
            SceneManager.Instance.
                SetCurrentSceneChild<CombatListScene>(
                new object[] { t, h });
            m_taskCheck = true;
            if (m_tutorialDelegate != null)
            {
                // The combat callback passes true for both flags; the gather, special and recruit
                // callbacks pass true, false.
                m_tutorialDelegate(this, true, true);
            }

            return true;
        }
        else if (t is NewTrade)
        {
            // Do nothing, this should be handled in another
            // method
            m_taskCheck = true;
            return true;
        }
        else if (t is NewManufacture)
        {
            m_taskCheck = true;
            return true;
        }
        else if (t is NewResearch)
        {
            m_taskCheck = true;
            return true;
        }
		else if (t is NewGather)
		{
            SceneManager.Instance.
                SetCurrentSceneChild<GatherScene>(
                new object[] { t, h });
			m_taskCheck = true;
            if (m_tutorialDelegate != null)
            {
                m_tutorialDelegate(this, true, false);
            }

			return true;
		}
        else if (t is NewSpecial)
        {
			SceneManager.Instance.
				SetCurrentSceneChild<SpecialScene>(
				new object[] { t, h });
			m_taskCheck = true;
            if (m_tutorialDelegate != null)
            {
                m_tutorialDelegate(this, true, false);
            }

			return true;
        }
        else if (t is NewRecruit)
        {
            SceneManager.Instance.
                SetCurrentSceneChild<RecruitScene>(
                new object[] { t, h });
            m_taskCheck = true;
            if (m_tutorialDelegate != null)
            {
                m_tutorialDelegate(this, true, false);
            }

            return true;
        }
        else if (h.AssignTask(t, true))
        {
            return true;
        }

        return false;
    }

    private void _OpenTradeWindow(NewHero h, NewPlanet p)
    {
        if (h == null)
        {
            return;
        }

        if (p == null)
        {
            return;
        }

        // Collects the first-slot trade task of each building on the planet; buildings without one
        // are skipped.
        List<NewTrade> tradesOnPlanet = new List<NewTrade>();
        foreach (NewBuilding b in p.Buildings)
        {
            if (b == null)
            {
                continue;
            }

            if (b.Tasks.Length <= 0)
            {
                continue;
            }

            if (b.Tasks[0] == null)
            {
                continue;
            }

            if (!(b.Tasks[0] is NewTrade))
            {
                continue;
            }

            if (b.Tasks[0].AssignedHero != null)
            {
                // A single already-assigned trade task aborts the whole window, so no scene opens
                // and m_taskCheck stays as it was.
                HUDManager.Instance.DisplayErrorMessage(
                    HUDManager.ErrorMessageType.TASK_ASSIGNED);
                return;
            }

            tradesOnPlanet.Add((NewTrade)b.Tasks[0]);
        }

        // The scene opens even when the list is empty, as on a planet with no trade buildings.
        SceneManager.Instance
            .SetCurrentSceneChild<TradeListScene>(
            new object[] { tradesOnPlanet, h });
        m_taskCheck = true;
        return;
    }
}
