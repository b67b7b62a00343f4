using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class constructs the entire set-up for the Scene.<br/>
/// It can also be used to call common methods of the mechanics.
/// </summary>
public class GameManager : Manager 
{
	#region Delegate Definitions
	public delegate void GoToGalaxyViewDelegate(params object[] param);
	public delegate void GoToPlanetViewDelegate(params object[] param);
	public delegate void EndOfCurrentEventDelegate(params object[] param);
	#endregion

	/// <summary>
	/// Flag to determined what GameScreen state the game is currently at. 
	/// </summary>
	public enum GameView
	{
		Galaxy = 0,
		Planet,
		
		Size
	}

	#region Member Declarations

	private static GameManager s_instance;

	private bool m_hasInitialized;

	// Important Variables
	private bool m_isSwitchViewAllowed = true;
	private uint m_currentTurn = 1;
	private string m_galaxyName = string.Empty;

	Dictionary<HeroID, GameObject> m_idleAreaDict = new Dictionary<HeroID, GameObject>();

	#region Events update declarations

	public enum State
	{
		Idle = 0,
		Checking,
		Processing,
	}
	[SerializeField]
	private State m_currentState;
	private Queue<EventBase> m_eventsQueue;
	private EventBase m_currentEvent;

	private List<NewTask> m_newTaskProcessor;

	#endregion

	private GameView m_gameView;
	private PlanetTappable m_selectedPlanet;
	private GoToGalaxyViewDelegate m_goToGalaxyViewDelegate;
	private GoToPlanetViewDelegate m_goToPlanetViewDelegate;

	// Tutorial Variables
	bool m_isInfoTutActive;
	
	// Session Variables
	private int m_currentSaveSlot;
	private GPTable m_stableGpTracker;
	private Inventory m_playerInventory;

	private EndOfCurrentEventDelegate m_endOfCurrentEventDelegate;
	private List<uint> m_dialogsDone;

	// Structure Data
	/// <summary>
	/// Keeps track of all the game objects with structure properties.
	/// </summary>
	private Dictionary<NewPlanet, Properties> m_sgDictionary;

	//Should persist after combat until player enters combat info scene again
	private Dictionary<int, int> m_combatPendingToRepeat;

	#endregion

	#region Constructors

	public GameManager():base() { }

	#endregion

	#region Singleton Accessors

	/// <summary>
	/// Exposure to private static instance of this singleton.<br/>
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			return s_instance;
		}
	}

	#endregion

	#region Unity Awake
	static GameManager() { }

	private void Awake()
	{
		s_instance = this;
		m_hasInitialized = true;
	}

	#endregion

	#region Manager Methods

	public override void Initialize(params object[] param)
	{
		_Initialize(param);
	}

	public override void UpdateManager(float dt) 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (DataManager.Instance != null)
			{
				if (!DataManager.Instance.IsTutorialEnabled
					&& SceneManager.Instance != null && SceneManager.Instance.CurrentScene is GameScene
					&& DataManager.Instance != null)
				{
					if (!DataManager.Instance.IsTutorialEnabled
						&& SceneManager.Instance != null && SceneManager.Instance.CurrentScene is GameScene)
					{
						SceneManager.Instance.SetCurrentSceneChild<NotificationScene>(NotificationScene.NotificationType.SINGLE, "CONFIRM", "Are you sure you want to return to the title screen?\n\n(All unsaved changes will be lost)", new TapButton.TapDelegate(_ReturnToTitle));
					}
				}
			}
		}

		_UpdateGameView();
		_UpdateEvents(dt);
		_CheckEndTutorial();
	}

	public override void PauseManager() { }
	
	public override void UnpauseManager()
	{
		_UnpauseManager();
	}
	
	public override void DisposeManager()
	{
		_DisposeManager();
	}
	
	public override bool HasInitialized()
	{
		return _HasInitialized();
	}

	private void _Initialize(params object[] param)
	{
		m_hasInitialized = true;
	}

	private void _UnpauseManager() { }
	
	private void _DisposeManager() 
	{ 
		base.DisposeManager();
	}
	
	private bool _HasInitialized()
	{
		return m_hasInitialized;
	}

	#endregion

	#region Planet Selection Control Methods and Delegates

	/// <summary>
	/// The selected planet.
	/// </summary>
	public PlanetTappable SelectedPlanet
	{
		get { return m_selectedPlanet; }
	}

	/// <summary>
	/// Reference to Selected Planet Tapple's properties. This is a getter method only.
	/// </summary>
	public Properties SelectedPlanetProperties
	{
		get { return GetPlanetProperties(m_selectedPlanet.Planet); }
	}

	/// <summary>
	/// Selectes a planet. Sets the value of SelectedPlanet and updates any information
	/// within the GameUIManager while calling the SelectPlanet method.
	/// </summary>
	/// <param name="planet">The PlanetTappable planet that is selected.</param>
	public void SelectPlanet(PlanetTappable planet)
	{
		m_selectedPlanet = planet;

		if (GameUIManager.Instance != null)
		{
			GameUIManager.Instance.SelectPlanet(planet);
		}
	}

	/// <summary>
	/// Deselects the current planet. This means that the SelectedPlanet will be null;
	/// This method also calls the GameUiManager's DeselectPlanet.
	/// </summary>
	public void DeselectPlanet()
	{
		m_selectedPlanet = null;
		if (GameUIManager.Instance != null)
		{
			GameUIManager.Instance.DeselectPlanet();
		}
	}

	/// <summary>
	/// Getter method only. Gets the current game view state the player is currently at.
	/// </summary>
	public GameView CurrentGameView
	{
		get { return m_gameView; }
	}

	/// <summary>
	/// Resets the game view back to galaxy mode at which the player has no selected planets.
	/// </summary>
	public void ResetGameView()
	{
		m_isSwitchViewAllowed = true;
		GoToGalaxyView();
		m_selectedPlanet = null;
		ClearGoToGalaxyViewDelegate();
		ClearGoToPlanetViewDelegate();
	}

	/// <summary>
	/// Sets the game view to galaxy mode. This means that all planets tappables are shown,
	/// the planet list button is shown, but the planet's info button are not. We also reset 
	/// any selected planets. This also sets the cameras to galaxy zoom actions, and the unit list 
	/// button is shown while hiding the unit list - This method also updates other UI components such as 
	/// GameUIManager and HudManager; setting them to galaxy mode. If we were selecting a planet 
	/// before we deselect the planet and update what is shown at the unit's idle area to be null.<br/>
	/// <br/>
	/// The galaxy view also calls its delegate methods. <br/>
	/// <br/>
	/// This method is disabled when we set the value of m_isSwitchViewAllowed as false.
	/// </summary>
	public void GoToGalaxyView()
	{
		// If we are not allowed to switch views, abort this method;
		if (!m_isSwitchViewAllowed) { return; }
		// Set the game view to galaxy mode
		m_gameView = GameView.Galaxy;
		// After an ending the game scene is already gone when the title resets the view.
		if (GameScene.Instance != null)
		{
			GameScene.Instance.SetBGM();
		}

		// Update the HUD to galaxy mode.
		if (HUDManager.Instance != null)
		{
			HUDManager.Instance.HideList();
			HUDManager.Instance.TogglePlanetListButton(true);
			HUDManager.Instance.ToggleUnitListButton(true);
		}

		if (m_selectedPlanet != null)
		{
			m_selectedPlanet.ShowLabel(true);
		}

		// Update the cameras
		CameraManager.Instance.ChangeZoomLevel(CameraManager.CameraMode.GALAXY);

		// Update the GameUiManager to galaxy mode.
		if (GameUIManager.Instance != null)
		{
			GameUIManager.Instance.GoToGalaxyUI();
		}

		HUDManager.Instance.EnableFuelDisplay(true);

		// If there are no selected planets there is nothing else to do, return;
		if (m_selectedPlanet == null) { return; }

		// If the planet does not exist in the dictionary for planet properties, abort method
		if (!m_sgDictionary.ContainsKey(m_selectedPlanet.Planet)) { return; }

		// If the planet tappable we are zooming out from was clicked.
		if (m_sgDictionary[m_selectedPlanet.Planet] is PlanetProperties)
		{
			// Update the Planet properties to galaxy mode.
			var planetProperties = (PlanetProperties)m_sgDictionary[m_selectedPlanet.Planet];
            planetProperties.EnableStructs(false);

			_DisableAnimation(planetProperties);
		}
		// If a ship was clicked
		else if (m_sgDictionary[m_selectedPlanet.Planet] is ShipProperties)
		{
			// Update the Ship properties to galaxy mode.
			var shipProperties = (ShipProperties)m_sgDictionary[m_selectedPlanet.Planet];

			shipProperties.ShipExternal.SetActive(true);
            shipProperties.EnableStructs(false);

			_DisableAnimation(shipProperties);
		}

		// Deselect the clicked planet.
		m_selectedPlanet = null;

		// The delegate is called only when a selected planet with properties was zoomed out from.
		if (m_goToGalaxyViewDelegate != null)
			m_goToGalaxyViewDelegate();
	}

	private void _DisableAnimation(Properties p)
	{
		if (p is ShipProperties)
		{
			var prop = (ShipProperties)p;

			for (int i = 0; i < prop.IdlePositions.Length; ++i)
			{
				GameScene.Instance.AnimManager.RemoveAnimation(prop.IdlePositions[i].GetComponent<SpriteRenderer>());
			}
		}
		else if (p is PlanetProperties)
		{
			var prop = (PlanetProperties)p;

			for (int i = 0; i < prop.IdlePositions.Length; ++i)
			{
				GameScene.Instance.AnimManager.RemoveAnimation(prop.IdlePositions[i].GetComponent<SpriteRenderer>());
			}
		}
	}

	/// <summary>
	/// Adds a delegate function when the game is set to galaxy mode, this means any method
	/// values placed on the delegate will be call when the GoToGalaxyView is called.
	/// </summary>
	/// <param name="goToGalaxyViewDelegate"></param>
	public void AddGoToGalaxyViewDelegate(GoToGalaxyViewDelegate goToGalaxyViewDelegate)
	{
		m_goToGalaxyViewDelegate += goToGalaxyViewDelegate;
	}

	/// <summary>
	/// Adds a delegate function when the player changes to the planet mode. This means that
	/// any methods placed on the delegate will be called when ever the GoToPlanetView is called.
	/// </summary>
	/// <param name="goToPlanetViewDelegate"></param>
	public void AddGoToPlanetViewDelegate (GoToPlanetViewDelegate goToPlanetViewDelegate)
	{
		m_goToPlanetViewDelegate += goToPlanetViewDelegate;
	}

	/// <summary>
	/// Removes a method from the goToGalaxyViewDelegate.
	/// </summary>
	/// <param name="goToGalaxyViewDelegate">The function delegate definition we will remove from the galaxy view delegate.</param>
	public void RemoveGoToGalaxyViewDelegate(GoToGalaxyViewDelegate goToGalaxyViewDelegate)
	{
		m_goToGalaxyViewDelegate -= goToGalaxyViewDelegate;
	}

	/// <summary>
	/// Removes a method from the goToPlanetViewDelegate.
	/// </summary>
	/// <param name="goToPlanetViewDelegate">The function delegate definition we will remove from the planet view delegate.</param>
	public void RemoveGoToPlanetViewDelegate(GoToPlanetViewDelegate goToPlanetViewDelegate)
	{
		m_goToPlanetViewDelegate -= goToPlanetViewDelegate;
	}

	/// <summary>
	/// Removes all attached delegate methods in the goToGalaxyViewDelegate.
	/// </summary>
	public void ClearGoToGalaxyViewDelegate()
	{
		m_goToGalaxyViewDelegate = null;
	}

	/// <summary>
	/// Removes all attached delegate methods in the goToPlanetViewDelegate.
	/// </summary>
	public void ClearGoToPlanetViewDelegate()
	{
		m_goToPlanetViewDelegate = null;
	}

	/// <summary>
	/// Is switching from galaxy to planet view allowed;
	/// </summary>
	/// <returns></returns>
	public bool IsSwitchViewAllowed ()
	{
		return m_isSwitchViewAllowed;
	}

	/// <summary>
	/// Sets the value of m_isSwitchViewAllowed;
	/// </summary>
	/// <param name="isAllowed"></param>
	public void SetSwitchViewAllowed ( bool isAllowed )
	{
		m_isSwitchViewAllowed = isAllowed;
	}

	/// <summary>
	/// Sets the game view to planet mode. This means that the game will focus on a specific
	/// PlanetTappable. The planet's label will be hidden. The GameUiManager's GoToPlanetUI is called
	/// as well as updating the tasks of the selected planet. HudManager's planet list button will show
	/// its info button.<br/>
	/// <br/>
	/// This changes the unit icon area from showing all units in the galaxy to only showing the idle elements
	/// present in the selected planet. <br/>
	/// <br/>
	/// This method also calls its delegate methods.<br/>
	/// <br/>
	/// This method is disabled when we set the value of m_isSwitchViewAllowed as false.
	/// </summary>
	public void GoToPlanetView(PlanetTappable planet)
	{
		if (planet == null) { return; }

		// If the planet tappable does not exist on the dictionary for planet properties, abort the method.
		if (!m_sgDictionary.ContainsKey(planet.Planet)) { return; }

		// If the game is not in galaxy mode abort this method.
		if (m_gameView != GameView.Galaxy) { return; }

		if (!m_isSwitchViewAllowed) { return; }

		// Save the planet.
		m_selectedPlanet = planet;

		// Set the Game view to planet mode.
		m_gameView = GameView.Planet;
		GameScene.Instance.SetBGM();

		if (m_selectedPlanet != null)
		{
			m_selectedPlanet.ShowLabel(false);
		}

		// Center the camera on the selected planet.
		CameraManager.Instance.PanTo(planet.transform.position); // Pan method makes sure not all locations are clickable during transition

		// Update the GameUIManager to Planet mode.
		GameUIManager.Instance.GoToPlanetUI(m_selectedPlanet.Planet);
		HUDManager.Instance.EnableFuelDisplay(false);

		// Update the HUD to planet mode.
		if (HUDManager.Instance != null && m_selectedPlanet != null)
		{
			bool isShipSelected = false;
            NewHero[] heroList = UnitBuilder.GetUnlockedHeroList();

            for(int i=0; i<heroList.Length; ++i)
            {
                // The unit list opens if any unlocked hero is at this planet. Otherwise the unit
                // list button is hidden.
                if(GetPlanetTappable(heroList[i].CurrentLocation) == m_selectedPlanet)
                    isShipSelected = true;
            }
			
			// Show unit list if ship was selected
			if(isShipSelected)
				HUDManager.Instance.ToggleList(HUDManager.ListDisplayState.UNIT);
			else
			{
                HUDManager.Instance.ToggleUnitListButton(false);
                HUDManager.Instance.ToggleList(HUDManager.ListDisplayState.CLOSE);
			}

			HUDManager.Instance.TogglePlanetListButton(false);
		}

		// Structures are built after m_gameView is set to Planet, because _UpdateProperties
		// returns early in any other view.
		_UpdateProperties();

		// Zoom the camera depending on what kind of structure game object we clicked on.
		if (m_sgDictionary[m_selectedPlanet.Planet] is PlanetProperties)
		{
			CameraManager.Instance.ChangeZoomLevel(CameraManager.CameraMode.PLANET);
		}
		else if (m_sgDictionary[m_selectedPlanet.Planet] is ShipProperties)
		{
			// Ship view uses its own zoom level. Properties of any other type leave the zoom
			// unchanged.
			CameraManager.Instance.ChangeZoomLevel(CameraManager.CameraMode.SHIP);
		}

		if (m_goToPlanetViewDelegate != null)
			m_goToPlanetViewDelegate(m_selectedPlanet);
	}

	public void UpdateProperties()
	{
		_UpdateProperties();
	}

	private void _UpdateProperties()
	{
		if (m_selectedPlanet == null || m_selectedPlanet.Planet == null) { return; }
			
		// Makes sure that we have the planet coupled with its properties in the dictionary.
		// If the dictionary does not have the planet, abort this method.
		if (m_sgDictionary == null || !m_sgDictionary.ContainsKey(m_selectedPlanet.Planet)) { return; }

		if (m_gameView != GameView.Planet) { return; }

		// If the planet that is clicked is not a Ship
		if (m_sgDictionary[m_selectedPlanet.Planet] is PlanetProperties)
		{
			// Create the following structures.
			var planetProperties = (PlanetProperties)m_sgDictionary[m_selectedPlanet.Planet];
			planetProperties.SetActiveStruct(PlanetProperties.Structs.Idle, true);

			_CreateStructures(planetProperties, m_selectedPlanet.Planet);

			_PopulateIdleArea(planetProperties, m_selectedPlanet.Planet);
		}
		// If the planet that is clicked is a Ship
		else if (m_sgDictionary[m_selectedPlanet.Planet] is ShipProperties)
		{
			var shipProperties = (ShipProperties)m_sgDictionary[m_selectedPlanet.Planet];
			shipProperties.ShipExternal.SetActive(false);
            shipProperties.EnableStructs(true);
			// Pods beyond TotalHeroSlots keep their current background sprite.
			_CreateBarrackPods(shipProperties, m_selectedPlanet.Planet.TotalHeroSlots);

			_OccupyBarrackPods(shipProperties, m_selectedPlanet.Planet);

			NewBuilding factory = null;
			NewBuilding researchLab = null;

			// Create Building buttons for ship.
			for (int i = 0; i < m_selectedPlanet.Planet.Buildings.Length;++i )
			{

				if (m_selectedPlanet.Planet.Buildings [i].Name == "Factory")
				{
					factory = m_selectedPlanet.Planet.Buildings [i];
					
					// continue here skips the rest of this building, including the Research Lab
					// check. That is harmless because a building has only one name.
					if (factory == null) continue;

					if (shipProperties.ManufactureStruct == null) continue;

					NewManufacture[] temp = TaskBuilder.GetManufacturables();
					if (temp == null) continue;

					if (temp.Length <= 0) continue;

					BuildingTappable tappable = shipProperties.ManufactureStruct.GetComponent<BuildingTappable> ();

					// If the tappable does not have a reference to a building, assign its building
					if (tappable == null)
					{
						tappable = shipProperties.ManufactureStruct.AddComponent<BuildingTappable>();
						tappable.Initialize(factory);
					}
				}

				if (m_selectedPlanet.Planet.Buildings [i].Name == "Research Lab")
				{
					researchLab = m_selectedPlanet.Planet.Buildings [i];

					if (researchLab == null) continue;

					if (shipProperties.ResearchStruct == null) continue;

					if (researchLab.Tasks == null) continue;

					if (researchLab.Tasks.Length <= 0) continue;

					// The research struct gets a tappable only when the first task is research.
					if (!(researchLab.Tasks[0] is NewResearch)) continue;

					BuildingTappable tappable = shipProperties.ResearchStruct.GetComponent<BuildingTappable> ();

					// If the tappable does not have a reference to a building, assign its building
					if (tappable == null)
					{
						tappable = shipProperties.ResearchStruct.AddComponent<BuildingTappable>();
						tappable.Initialize(researchLab);
					}
				}
			}

			if (shipProperties.ArmoryStruct != null)
			{
				BuildingTappable armoryTappable = shipProperties.ArmoryStruct.GetComponent<BuildingTappable>();

				// If the tappable does not have a reference to a building, assign its building
				if (armoryTappable == null)
				{
					armoryTappable = shipProperties.ArmoryStruct.AddComponent<BuildingTappable>();
					armoryTappable.Initialize();
				}
			}

			if (shipProperties.IdleBgs != null)
			{
				for (int i = 0; i < shipProperties.IdleBgs.Length; ++i)
				{
					BuildingTappable bgTappable = shipProperties.IdleBgs[i].GetComponent<BuildingTappable>();

					if (bgTappable == null)
					{
						bgTappable = shipProperties.IdleBgs[i].gameObject.AddComponent<BuildingTappable>();
						bgTappable.Initialize();
					}
				}
			}
		}
	}

	/// <summary>
	/// Gets a list of BuildingTappables in a PlanetProperties or ShipProperties object.
	/// In the PlanetProperties, contains all the default buildings, including trading post and special station.
	/// In the ShipProperties, contains all the default buildings.
	/// </summary>
	/// <param name="p">Either is PlanetProperties or ShipProperties.</param>
	/// <returns>A list of BuildingTappables in a PlanetProperties or ShipProperties object.</returns>
	public List<BuildingTappable> GetBuildingTappables(Properties p)
	{
		var tappableList = new List<BuildingTappable>();

		BuildingTappable[] buildingList = null;
		if (p is ShipProperties)
		{
			var shipProps = (ShipProperties)p;

			// Missing structures give null entries, which are filtered out below.
			buildingList = new BuildingTappable[4]{shipProps.IdleStruct == null ? null : shipProps.IdleStruct.GetComponent<BuildingTappable>(), 
												shipProps.ResearchStruct == null ? null : shipProps.ResearchStruct.GetComponent<BuildingTappable>(), 
												shipProps.ManufactureStruct == null ? null : shipProps.ManufactureStruct.GetComponent<BuildingTappable>(),
												shipProps.ArmoryStruct == null ? null : shipProps.ArmoryStruct.GetComponent<BuildingTappable>()};
		}
		else if (p is PlanetProperties)
		{
			var planetProps = (PlanetProperties)p;

			buildingList = new BuildingTappable[6]{
													planetProps.IdleStruct == null ? null : planetProps.IdleStruct.GetComponent<BuildingTappable>(), //NOTE: IdleStruct REFERS TO THE HULL, NOT THE IDLE AREA
													planetProps.GatherStruct == null ? null : planetProps.GatherStruct.GetComponent<BuildingTappable>(),
													planetProps.CombatStruct == null ? null : planetProps.CombatStruct.GetComponent<BuildingTappable>(),
													planetProps.RecruitStruct == null ? null : planetProps.RecruitStruct.GetComponent<BuildingTappable>(),
													planetProps.SpecialStruct == null ? null : planetProps.SpecialStruct.GetComponent<BuildingTappable>(),
													planetProps.TradeStruct == null ? null : planetProps.TradeStruct.GetComponent<BuildingTappable>()
			};
		}

		foreach (var i in buildingList)
		{
			if (i == null) continue;

			tappableList.Add(i);
		}

		return tappableList;
	}

	/// <summary>
	/// Assigns to each Tappable on the PlanetProperties its corresponding Tappable Property
	/// of type NewStructure.
	/// </summary>
	/// <param name="pp">The PlanetProperties we are modifying.</param>
	/// <param name="p">The Planet we are referring to.</param>
	private void _CreateStructures(PlanetProperties pp, NewPlanet p)
	{
		if (pp == null) { return; }
		if (p == null) { return; }

		if (pp.IdleStruct != null)
		{
			var tappable = pp.IdleStruct.GetComponent<BuildingTappable>();

			// If the tappable does not have a reference to a building, assign its building
			if (tappable == null)
			{
				tappable = pp.IdleStruct.AddComponent<BuildingTappable>();
				tappable.Initialize();
			}
		}

		int combatIndex = 0;
		int gatherIndex = 0;
		int specialIndex = 0;

		// Loop through all the Building in the Planet
		for (int i = 0; i < p.Buildings.Length; ++i)
		{
			if (p.Buildings[i] == null) { continue; }
			if (p.Buildings[i].Tasks == null) { continue; }
			if (p.Buildings[i].Tasks.Length <= 0) { continue; }

			GameObject buildingSprite = null;

			// Assign the corresponding Tappable Properties.
			if (p.Buildings[i].Tasks[0] is NewGather)
			{
				// Extra gather, combat or special buildings beyond the struct pools get no sprite.
				if (gatherIndex < pp.GatherStructs.Length)
				{
					buildingSprite = pp.GatherStructs[gatherIndex];
					++gatherIndex;
				}

			}
			else if (p.Buildings[i].Tasks[0] is NewCombat)
			{
				if (combatIndex < pp.CombatStructs.Length)
				{
					buildingSprite = pp.CombatStructs[combatIndex];
					// This assumes each combat struct has a child named "unit". FindChild returns
					// null otherwise and the next call throws.
					SpriteRenderer combatTask = buildingSprite.transform.FindChild("unit").GetComponent<SpriteRenderer>();
					if (combatTask != null && ((NewCombat)p.Buildings[i].Tasks[0]).Enemies != null && ((NewCombat)p.Buildings[i].Tasks[0]).Enemies.Length > 0)
						combatTask.sprite = ResourceLoader.GetResource(ResourceLoader.GetBodySpriteID(((NewCombat)p.Buildings[i].Tasks[0]).Enemies[0].ID));
					++combatIndex;
				}
					
			}
			else if (p.Buildings[i].Tasks[0] is NewRecruit)
			{
				buildingSprite = pp.RecruitStruct;
				SpriteRenderer recruitTask = buildingSprite.transform.FindChild("unit").GetComponent<SpriteRenderer>();
				if (recruitTask != null)
					recruitTask.sprite = ResourceLoader.GetResource(ResourceLoader.GetBodySpriteID(((NewRecruit)p.Buildings[i].Tasks[0]).ID));
			}
			else if (p.Buildings[i].Tasks[0] is NewTrade)
			{
				buildingSprite = pp.TradeStruct;
			}
			else if (p.Buildings[i].Tasks[0] is NewSpecial)
			{
				if (specialIndex < pp.SpecialStructs.Length)
				{
					buildingSprite = pp.SpecialStructs[specialIndex];
					++specialIndex;
				}
			}

			if (buildingSprite == null) { continue; }

			// Create the correct structure using the specified information on the corresponding Tappable Properties.
			buildingSprite.SetActive(true);

			var tappable = buildingSprite.GetComponent<BuildingTappable>();

			// If the tappable does not have a reference to a building, assign its building
			if (tappable == null)
			{
				tappable = buildingSprite.AddComponent<BuildingTappable>();
			}

			// Unlike the ship branch, tappables here are re-initialized on every update so they
			// follow the planet's current buildings.
			tappable.Initialize(p.Buildings[i]);
		}
	}

	public Dictionary<HeroID, GameObject> GetIdleAreaDict
	{
		get { return m_idleAreaDict; }
	}

	/// <summary>
	/// Assigns the hero units present in a planet to display in its idle area.
	/// </summary>
	/// <param name="pp">The PlanetProperties we are modifying.</param>
	/// <param name="p">The Planet we will use as a reference.</param>
	private void _PopulateIdleArea(PlanetProperties pp, NewPlanet p)
	{
		if (pp == null) { return; }
		if (p == null) { return; }

		// The dictionary maps only the heroes shown in this view and is rebuilt on each call.
		m_idleAreaDict.Clear();

		for (int i = 0; i < pp.IdlePositions.Length; ++i)
		{
			SpriteRenderer idleHolder = pp.IdlePositions[i].GetComponent<SpriteRenderer>();

			if (idleHolder == null) { continue; }

			GameScene.Instance.AnimManager.RemoveAnimation(idleHolder);
			idleHolder.sprite = null;

			if (i < p.IdleHeroes.Length && p.IdleHeroes[i] != null)
			{
				idleHolder.sprite = ResourceLoader.GetResource(ResourceLoader.GetSpriteIDs(p.IdleHeroes[i].Race)[0]);
				AnimateClass anim = new AnimateClass(idleHolder, ResourceLoader.GetSpriteIDs(p.IdleHeroes[i].Race), AnimateClass.Behavior.CycleSprite, 0.2f);
				GameScene.Instance.AnimManager.AddAnimation(anim);

				// Add throws if the same hero id appears twice.
				m_idleAreaDict.Add(p.IdleHeroes[i].ID, idleHolder.gameObject);
			}
		}
	}

	/// <summary>
	/// Removes the heroes assigned to the spriteRenderers on the idle area of the PlanetProperties.
	/// </summary>
	/// <param name="pp">The PlanetProperties we are modifying.</param>
	/// <param name="p">The Planet we will use as a reference.</param>
	private void _CleanIdleArea(PlanetProperties pp, NewPlanet p)
	{
		if (pp == null) { return; }
		if (p == null) { return; }

		for (int i = 0; i < pp.IdlePositions.Length; ++i)
		{
			SpriteRenderer idleHolder = pp.IdlePositions[i].GetComponent<SpriteRenderer>();

			if (idleHolder == null) { continue; }

			idleHolder.sprite = null;
            GameScene.Instance.AnimManager.RemoveAnimation(idleHolder);
		}
	}

	private void _UpdateIdleArea(PlanetProperties pp, NewPlanet p)
	{
		_CleanIdleArea(pp, p);
		_PopulateIdleArea(pp, p);
	}

	public void UpdateIdleHeroes(Properties p)
	{
		if (p is PlanetProperties)
		{
			_UpdateIdleArea(p as PlanetProperties, m_selectedPlanet.Planet);
		}
		else if (p is ShipProperties)
		{
			_UpdateBarrackPods(p as ShipProperties, m_selectedPlanet.Planet);
		}
	}

	private void _CreateBarrackPods(ShipProperties sp, int num)
	{
		if (sp == null) { return; }

		for (int i = 0; i < sp.IdlePositions.Length; ++i)
		{
			if (i < num)
			{
				SpriteRenderer idleBg = sp.IdleBgs[i].GetComponent<SpriteRenderer>(); 
				idleBg.sprite = ResourceLoader.GetResource(SpriteID.Barracks_Unoccupied);
			}
		}
	}

	private void _CleanBarrackPods(ShipProperties sp, NewPlanet p)
	{
		if (sp == null) { return; }
		if (p == null) { return; }

		for (int i = 0; i < sp.IdlePositions.Length; ++i)
		{
			SpriteRenderer idleBg = sp.IdleBgs[i].GetComponent<SpriteRenderer>(); 

			if (idleBg == null) { continue; }

			SpriteRenderer idleHolder = sp.IdlePositions[i].GetComponent<SpriteRenderer>(); 

			if (idleHolder == null) { continue; }

			idleBg.sprite = ResourceLoader.GetResource(SpriteID.Barracks_Unoccupied);
			idleHolder.sprite = null;
			GameScene.Instance.AnimManager.RemoveAnimation(idleHolder);
		}
		m_idleAreaDict.Clear();
	}

	private void _OccupyBarrackPods(ShipProperties sp, NewPlanet p)
	{
		if (sp == null) { return; }
		if (p == null) { return; }

		m_idleAreaDict.Clear();

		for (int i = 0; i < sp.IdlePositions.Length; ++i)
		{
			SpriteRenderer idleBg = sp.IdleBgs[i].GetComponent<SpriteRenderer>(); 

			if (idleBg == null) { continue; }

			SpriteRenderer idleHolder = sp.IdlePositions[i].GetComponent<SpriteRenderer>(); 

			if (idleHolder == null) { continue; }
			
			// Slots past the idle hero count stop the loop, and later pods are left as they are.
			if (i >= p.IdleHeroes.Length)
			{
				idleHolder.sprite = null;
				break;
			}
			
			if (p.IdleHeroes[i] != null)
			{
				idleBg.sprite = ResourceLoader.GetResource(SpriteID.Barracks_Occupied_BG);
				// The sprite comes from Heroes[i] while the key comes from IdleHeroes[i]. These
				// differ if the two arrays are ordered differently.
				idleHolder.sprite = ResourceLoader.GetResource(ResourceLoader.GetSpriteIDs(p.Heroes[i].Race)[0]);

				m_idleAreaDict.Add(p.IdleHeroes[i].ID, idleHolder.gameObject);

				AnimateClass anim = new AnimateClass(idleHolder, ResourceLoader.GetSpriteIDs(p.Heroes[i].Race), AnimateClass.Behavior.CycleSprite, 0.2f);
				GameScene.Instance.AnimManager.AddAnimation(anim);
			}
			else
			{
				idleHolder.sprite = null;
			}
		}
	}

	private void _UpdateBarrackPods(ShipProperties sp, NewPlanet p)
	{
		_CleanBarrackPods(sp, p);
		_OccupyBarrackPods(sp, p);
	}

	public bool IsInfoTutActive()
	{
		return m_isInfoTutActive;
	}

	public void SetInfoTutActive(bool isInfoTutActive)
	{
		m_isInfoTutActive = isInfoTutActive;
	}

	private void _UpdateGameView()
	{
		if (InputManager.Instance == null) { return; }

		if (SceneManager.Instance == null || !(SceneManager.Instance.CurrentScene is GameScene)) { return; }

		switch (m_gameView)
		{
			case GameView.Galaxy:
				if (InputManager.Instance.OnDown())
				{
					// In galaxy view, a press is ignored if it hits UI, hits a tappable, or comes
					// while the info tutorial is active. Only a press on empty space clears the
					// selection.
					if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
					{
						return;
					}
					if (InputManager.Instance.WillCastRayHitTappable(InputManager.Instance.TouchDownPos))
					{
						return;
					}
					if (m_isInfoTutActive)
					{
						return;
					}
					
					if (HUDManager.Instance != null)
					{
						HUDManager.Instance.HideUnitInfoUI();
						HUDManager.Instance.HidePlanetInfoUI();
					}

					DeselectPlanet();

				}				
				break;

			case GameView.Planet:
				// Planet view returns to galaxy only on a double tap on empty space while
				// switching is allowed.
				if (InputManager.Instance.OnDoubleTapSuccess())
				{	
					if (!m_isSwitchViewAllowed) 
					{
						return;
					}

					if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
					{
						return;
					}
					if (InputManager.Instance.WillCastRayHitTappable(InputManager.Instance.TouchDownPos))
					{
						return;
					}
					
					// Double Tap into the Galaxy View State
					m_gameView = GameView.Galaxy;
					GoToGalaxyView();

					if (HUDManager.Instance != null)
					{
						HUDManager.Instance.HideUnitInfoUI();
						HUDManager.Instance.HidePlanetInfoUI();
					}

					DeselectPlanet();
				}
				break;
		}
	}

	#endregion

	#region Event Methods

	/// <summary>
	/// This method modifies CurrentTurn by how much the given value is.
	/// </summary>
	/// <param name="x">How many days to be added to the current turn.</param>
	public void AddTurns(int x)
	{
		// A negative x is cast to uint and wraps around instead of subtracting.
		m_currentTurn += (uint)x;
	}

	public bool IsIdle
	{
		get
		{
			return m_currentState == State.Idle;
		}
	}

	public uint CurrentTurn
	{
		get
		{
			return m_currentTurn;
		}
	}

	public int CurrentSaveSlot
	{
		set
		{
			m_currentSaveSlot = value;
		}
	}

	public Inventory Inventory
	{
		get
		{
			return m_playerInventory;
		}
	}

	public EventBase CurrentEvent
	{
		get
		{
			return m_currentEvent;
		}
		private set
		{
			if (SceneManager.Instance == null) { return; }

			// Setting a new event while none is running pushes an EventScene and puts the state
			// machine into Processing. The setter does nothing at all when SceneManager.Instance
			// is null, so the state is not changed in that case.
			if (m_currentEvent == null)
			{
				m_currentEvent = value;
				m_currentState = State.Processing;
				SceneManager.Instance.SetCurrentSceneChild<EventScene>(m_currentEvent);
			}
			else if (value == null)
			{
				SceneManager.Instance.ExitCurrentScene();

				if (m_endOfCurrentEventDelegate != null)
				{
					m_endOfCurrentEventDelegate(m_currentEvent);
				}

				m_currentEvent = null;
				m_currentState = State.Idle;

				// m_currentEvent was set to null on the line above, so this check always passes
				// and _OnChangeTurn always runs when an event ends.
				if (m_currentEvent == null)
				{
					_OnChangeTurn();
				}
			}
			else
			{
				// Swapping events goes through the null branch first, so the old event's scene is
				// exited, the end-of-event delegate fires with the old event and the turn UI
				// refreshes before the new event scene is opened. Removing this two-step would
				// leave the old scene on the stack.
				CurrentEvent = null;
				CurrentEvent = value;
			}
		}
	}

	public void SetEndOfCurrentEventDelegate(EndOfCurrentEventDelegate endOfCurrentEventDelegate)
	{
		m_endOfCurrentEventDelegate = endOfCurrentEventDelegate;
	}

	public void ClearEndOfCurrentEventDelegate()
	{
		m_endOfCurrentEventDelegate = null;
	}

	private void ResetEndOfCurrentEventDelegate()
	{
		m_endOfCurrentEventDelegate = null;
	}

	public void AdvanceTurn()
	{
		// The autosave runs before the turn counter is incremented, so slot 0 holds the state from
		// the start of the day being ended.
		_AutoSave();

		m_currentTurn += 1;

        if (HUDManager.Instance != null)
        {
			HUDManager.Instance.DisplayFloatyText("+1 Day", HUDManager.FloatyTextColor.BASIC, HUDManager.Instance.GetHUDRootProperties.DaysFloatyTransform.position, true, false);
        }

		// Repeat counters are decremented once per AdvanceTurn. For example, a combat stored with
		// 3 returns to its planet on the third day advanced after it was added.
		_CheckForCombatRepeat();
		_OnChangeTurn();
		// Checking is set after _OnChangeTurn, so the task progress for the new day runs on the
		// next UpdateManager frame and not inside this call.
		m_currentState = State.Checking;
		_CheckChangeSector();
	}

	public void TripFlag(NewTask taskDone, NewHero heroInTask)
	{
		if(taskDone == null || heroInTask == null) { return; }

        // Save finished tasks into Database Manager
        if (DatabaseManager.Instance != null)
        {
            DatabaseManager.Instance.UnlockTasks(new NewTask[] { taskDone }, heroInTask);
        }
        

		_UpdateProperties();
	}

	public int CurrentGP
	{
		get
		{
			return m_stableGpTracker.CurrentGP;
		}
	}
	public void AddTask(NewTask task)
	{
		// Null is rejected, but Contains is checked first.
		if(m_newTaskProcessor.Contains(task) || task == null) { return; }

		m_newTaskProcessor.Add(task);
	}

	public void RemoveTask(NewTask task)
	{
		// A null task also reaches Remove, which has no effect on the list.
		if(m_newTaskProcessor.Contains(task) || task == null) {m_newTaskProcessor.Remove(task); }
	}

	public bool DialogRepeatCheck(uint id)
	{
		if(m_dialogsDone == null) 
		{
			m_dialogsDone = new List<uint>();
		}

		if(!m_dialogsDone.Contains(id))
		{
			// This returns true the first time an id is seen and records it, so it acts as both a
			// check and a mark.
			m_dialogsDone.Add(id);
			return true;
		}

		return false;
	}

	public void AddEventToQueue(EventBase newEvent)
	{
		// Queue.Contains compares by reference equality unless EventBase overrides Equals, so only
		// the same event instance is rejected as a duplicate.
		if(m_eventsQueue.Contains(newEvent) || newEvent == null) { return; }

		if (newEvent is EventTDialogue && DatabaseManager.Instance != null)
		{
			EventTDialogue eTDialogue = (EventTDialogue)newEvent;

			if (eTDialogue.GetMessages != null && eTDialogue.GetMessages.Length > 0)
			{
				uint dialogTagID = (uint)eTDialogue.GetMessages[0].dialogID;
				// Dialogs with these four ids carry the hyperdrive plans and are queued in any
				// sector. All other dialogs are dropped unless their sector matches the current
				// DatabaseManager sector.
				if (eTDialogue.GetMessages[0].dialogID != 744 && eTDialogue.GetMessages[0].dialogID != 288 && eTDialogue.GetMessages[0].dialogID != 203 && eTDialogue.GetMessages[0].dialogID != 627
					&& DatabaseManager.Instance.SectorNumber != eTDialogue.GetMessages[0].sector)
				{
					return;
				}
				if (m_dialogsDone == null)
				{
					m_dialogsDone = new List<uint>();
				}
				// A dialog id of 0 is never recorded, so untagged dialogs can be queued any number
				// of times. A tagged dialog is queued only once per session or save, because the
				// id is recorded here before the dialog is shown.
				if (dialogTagID != 0)
				{
					if (!m_dialogsDone.Contains(dialogTagID))
					{
						m_dialogsDone.Add(dialogTagID);
					}
					else return;
				}
			}
		}

		m_eventsQueue.Enqueue(newEvent);
	}

	#endregion

	#region Event Private Methods

	private void _UpdateEvents(float dt)
	{
		switch(m_currentState)
		{
		case State.Idle:
			// Check for events in the queue to trigger
			if(m_eventsQueue == null || m_eventsQueue.Count == 0) 
			{
				break;
			}

			// Dequeuing through the CurrentEvent setter switches the state to Processing, so at
			// most one event is taken from the queue per frame and the next one waits until this
			// chain ends.
			CurrentEvent = m_eventsQueue.Dequeue();
			break;

		case State.Checking:
			// Go through all the tasks to check if the events triggers from here, add them to queue
			// Remove completed tasks afterwards
			
			List<NewTask> tasksToComplete = new List<NewTask>();
			// Events from every task are queued during a single Checking pass. A task leaves the
			// processor only when it produced events and its DaysRemaining is exactly 0, so a task
			// that reaches zero but returns no events stays in the list.
			foreach(NewTask task in m_newTaskProcessor)
			{
				if(task == null) { continue; }

				List<EventBase> newEvents = task.Progress();
				if(newEvents == null || newEvents.Count == 0) { continue; }

				foreach(EventBase _event in newEvents)
				{
					m_eventsQueue.Enqueue(_event);
				}

				if(task.DaysRemaining == 0)
				{
					tasksToComplete.Add(task);
				}
			}

			// Completed tasks are removed after the loop because removing from m_newTaskProcessor
			// while the foreach is enumerating it would throw.
			foreach(NewTask taskToComplete in tasksToComplete)
			{
				m_newTaskProcessor.Remove(taskToComplete);
			}

			m_currentState = State.Idle;
			break;

		case State.Processing:
			if(CurrentEvent.IsFinished)
			{
				if (CurrentEvent is EventTDialogue)
				{
					EventTDialogue eTDialogue = (EventTDialogue)CurrentEvent;

					if (eTDialogue.GetMessages.Length > 0)
					{
						// The first message's dialog id chooses the ending. Its task is passed to
						// _SaveEnding, which grants that task's rewards before saving.
						if (eTDialogue.GetMessages[0].dialogID == 672)
						{
							//Ending Pirates
							DatabaseManager.Instance.UnlockTasks(new int[] { 194 });
							_SaveEnding(0, eTDialogue.GetMessages[0].task);
							SceneManager.Instance.ExitCurrentScene();
							SceneManager.Instance.ReplaceCurrentScene<NotificationScene>(NotificationScene.NotificationType.SINGLE, "ENDING", "Congratulations! You have successfully eliminated the threat of Pirates from this Galaxy.", new TapButton.TapDelegate(_ReturnToTitle), 0);
						}
						else if (eTDialogue.GetMessages[0].dialogID == 704)
						{
							//Ending Technology
							_SaveEnding(1, eTDialogue.GetMessages[0].task);
							SceneManager.Instance.ExitCurrentScene();
							SceneManager.Instance.ReplaceCurrentScene<NotificationScene>(NotificationScene.NotificationType.SINGLE, "ENDING", "Congratulations! Your service to science will now and forever be a part of history. You have unlocked the Technological ending.", new TapButton.TapDelegate(_ReturnToTitle), 1);
						}
						else if (eTDialogue.GetMessages[0].dialogID == 744
                            || eTDialogue.GetMessages[0].dialogID == 288
                            || eTDialogue.GetMessages[0].dialogID == 203
                            || eTDialogue.GetMessages[0].dialogID == 627)
						{                          
                            if (Instance != null && Instance.Inventory != null)
							{
                                if (eTDialogue.GetMessages[0].dialogID == 744)
                                    Instance.Inventory.AddItem(ItemBuilder.CreateInstance(SpecialID.Hyperdrive__Plans_Alpha, 1));
                                else if (eTDialogue.GetMessages[0].dialogID == 288)
                                    Instance.Inventory.AddItem(ItemBuilder.CreateInstance(SpecialID.Hyperdrive__Plans_Gamma, 1));
                                else if (eTDialogue.GetMessages[0].dialogID == 203)
                                    Instance.Inventory.AddItem(ItemBuilder.CreateInstance(SpecialID.Hyperdrive__Plans_Omega, 1));
                                else if (eTDialogue.GetMessages[0].dialogID == 627)
                                    Instance.Inventory.AddItem(ItemBuilder.CreateInstance(SpecialID.Hyperdrive__Plans_Beta, 1));
								
								// Check that all four plans are collected
								bool allFourHyperdrivePlans = true;
								if (!Instance.Inventory.Contains(SpecialID.Hyperdrive__Plans_Alpha)) allFourHyperdrivePlans = false;
								if (!Instance.Inventory.Contains(SpecialID.Hyperdrive__Plans_Beta)) allFourHyperdrivePlans = false;
								if (!Instance.Inventory.Contains(SpecialID.Hyperdrive__Plans_Gamma)) allFourHyperdrivePlans = false;
								if (!Instance.Inventory.Contains(SpecialID.Hyperdrive__Plans_Omega)) allFourHyperdrivePlans = false;
								if (allFourHyperdrivePlans)
								{
									_SaveEnding(2, eTDialogue.GetMessages[0].task);
									SceneManager.Instance.ExitCurrentScene();
									SceneManager.Instance.ReplaceCurrentScene<NotificationScene>(NotificationScene.NotificationType.SINGLE, "ENDING", "Congratulations! A new galaxy looms over the horizon. Who knows what you'll discover?", new TapButton.TapDelegate(_ReturnToTitle), 2);
								}
							}
						}
					}
				}

				// Advance to the next event
				CurrentEvent = CurrentEvent.Next;
			}
			break;
		}
	}

	#endregion

	#region Save and Load Methods

	private void _AutoSave ()
	{
        if (DataManager.Instance == null || DataManager.Instance.IsTutorialEnabled) { return; }

		_SaveDatabase();

		if (CameraManager.Instance != null)
		{
			DataManager.Instance.CameraWorldPos = CameraManager.Instance.GameCamera.transform.position;
		}

		DataManager.Instance.CurrentTurn = m_currentTurn;

		// The autosave is never written while the tutorial is enabled.
		DataManager.Instance.Save(0); //autosave is always slot 0	
	}

	public void SaveSession()
	{
		if (DataManager.Instance == null) { return; }

		// Slot 0 is the autosave slot, so a manual save from slot 0 is redirected to
		// DataManager.SaveSlotFrom.
		if (m_currentSaveSlot == 0)
			m_currentSaveSlot = (int)DataManager.Instance.SaveSlotFrom;

		_SaveDatabase();

		if (CameraManager.Instance != null)
		{
			DataManager.Instance.CameraWorldPos = CameraManager.Instance.GameCamera.transform.position;
		}

		DataManager.Instance.CurrentTurn = m_currentTurn;

		DataManager.Instance.Save(m_currentSaveSlot);
	}

	public void LoadSession()
	{
		if (m_stableGpTracker == null)
		{
			m_stableGpTracker = new GPTable();
		}
		if (m_eventsQueue == null)
		{
			m_eventsQueue = new Queue<EventBase>();
		}
		if (m_newTaskProcessor == null)
		{
			m_newTaskProcessor = new List<NewTask>();
		}
		if (m_playerInventory == null)
		{
			m_playerInventory = new Inventory();
		}

		_LoadSaveSlot();
		bool isLoaded = true;

		// An existing save loads the saved world and restores input. A new game starts the
		// tutorial with turn 0 and tutorial fuel.
		if (DataManager.Instance != null && !DataManager.Instance.CheckIfNewGame()) //new game?
		{
			_LoadFromData();
            _OnChangeGalaxy("Andromedur");

			if (InputManager.Instance != null)
			{
				InputManager.Instance.SetInputUpdateEnabled(true);
			}
			if (UIManager.Instance != null)
			{
				UIManager.Instance.SetIsInputMasterEnabled(true);
				UIManager.Instance.ResetUIButtonExceptionList();
			}

			isLoaded = true;
		}
		else
		{
			_NewTutorialSession();
            _OnChangeGalaxy("Scamsung");
			isLoaded = false;
		}

		_OnChangeTurn(isLoaded);

		if (DataManager.Instance != null && SoundManager.Instance != null)
		{
			SoundManager.Instance.ToggleBGMOnOff(DataManager.Instance.IsBGMPlaying);
			SoundManager.Instance.ToggleSFXOnOff(DataManager.Instance.IsSFXPlaying);
		}
	}

	public void LoadSave()
	{
		_LoadSaveSlot();
	}

	public void LoadZoom()
	{
		_LoadZoom();
	}

	private void _LoadSaveSlot ()
	{
		if (DataManager.Instance == null) { return; }

		DataManager.Instance.Load(m_currentSaveSlot);
	}
	
	// Load using data obtained from either autosave or savefiles
	private void _LoadFromData()
	{
		// The saved day comes first, so the notices that loading makes carry it.
		m_currentTurn = DataManager.Instance.CurrentTurn;

        // These two planets are created before the database is loaded.
        NewMapBuilder.CreatePlanet(PlanetID.Prairie);
		NewMapBuilder.CreatePlanet(PlanetID.Vale);

		_LoadDatabase();

		if (CameraManager.Instance != null)
		{
			CameraManager.Instance.GameCamera.transform.position = DataManager.Instance.CameraWorldPos;
		}

		_OnChangeTurn();
	}

	private void _SaveDatabase()
	{
		if (DatabaseManager.Instance == null || DataManager.Instance == null) { return; }
		_SaveRepeatCombats();
		_SaveDialog();

		// Save all task exclusion IDs
		int[] excluTasks = DataManager.Instance.TasksToRemove;
		int[] tasksToExclude = DatabaseManager.Instance.TaskExclusionList;

		// The DataManager arrays are filled in place and keep their length. Missing or surplus
		// entries are padded with -1, and source entries beyond the array length are dropped.
		for(int i = 0; i < excluTasks.Length; ++i)
		{
			if(tasksToExclude != null && i < tasksToExclude.Length)
			{
				excluTasks[i] = tasksToExclude[i];
			}
			else
			{
				excluTasks[i] = -1;
			}
		}

		// Save all previously done tasks
		int[] doneTasks = DataManager.Instance.TasksDone;
		int[] tasksDone = DatabaseManager.Instance.TasksDone;

		for(int i = 0; i < doneTasks.Length; ++i)
		{
			if(tasksDone != null && i < tasksDone.Length)
			{
				doneTasks[i] = tasksDone[i];
			}
			else
			{
				doneTasks[i] = -1;
			}
		}

		// Save Item relevant information into data manager.
		_SaveInventory();

		// Save Hero relevant data into DataManager
		_SaveHeroes ();

        // Save all PlanetTappables shroud status into DataManager
        _SavePlanets();

		_SaveZoom();
	}

	private void _LoadDatabase ()
	{
		if (DatabaseManager.Instance == null || DataManager.Instance == null) { return; }
		_LoadRepeatCombats();
		_LoadDialog();
		DatabaseManager.Instance.SetTaskExclusionList(DataManager.Instance.TasksToRemove);
		DatabaseManager.Instance.UnlockTasks(DataManager.Instance.TasksDone);

		// Load Item data
		_LoadInventory();

		// Load Planet relevant stuff.
		_LoadPlanets();
		_LoadZoom();
	}
	
	private void _LoadInventory()
	{
		// Get items from strings
		var items = new List<Item>();

		string[] itemIDsList = DataManager.Instance.ItemIDsOwned;
		int[] itemAmounts = DataManager.Instance.ItemAmounts;

		for (int i = 0; i < itemIDsList.Length; ++i )
		{
			Item newItem = null;

			string s = itemIDsList [i];

			// Empty or null slots and unknown prefixes produce no item. An enum name that no
			// longer exists makes Enum.Parse throw.
			if (s != null && s != string.Empty)
			{
				if (s.Contains("WeaponID."))
				{
					// "WeaponID." is 9 characters, so the remainder is the enum member name.
					newItem = ItemBuilder.CreateInstance((WeaponID)Enum.Parse(typeof(WeaponID), s.Substring(9)), itemAmounts [i]);
				}
				else if (s.Contains("ArmorID."))
				{
					newItem = ItemBuilder.CreateInstance((ArmorID)Enum.Parse(typeof(ArmorID), s.Substring(8)), itemAmounts [i]);
				}
				else if (s.Contains("ResourceID."))
				{
					newItem = ItemBuilder.CreateInstance((ResourceID)Enum.Parse(typeof(ResourceID), s.Substring(11)), itemAmounts [i]);
				}
				else if (s.Contains("ToolID."))
				{
					newItem = ItemBuilder.CreateInstance((ToolID)Enum.Parse(typeof(ToolID), s.Substring(7)), itemAmounts [i]);
				}
				else if (s.Contains("SpecialID."))
				{
					newItem = ItemBuilder.CreateInstance((SpecialID)Enum.Parse(typeof(SpecialID), s.Substring(10)), itemAmounts [i]);
				}
			}

			
			if (newItem != null)
			{
				items.Add(newItem);
			}
		}

		// Give the final product
		if (items != null && Instance.Inventory != null)
		{
			foreach (Item item in items)
			{
				Instance.Inventory.AddItem(item);
			}
		}
	}

	private void _SaveDialog()
	{
		if(DataManager.Instance == null || m_dialogsDone == null) { return; }
		
		uint[] dialogsDone = DataManager.Instance.DialogsDone;
		
		// Only as many ids as the array can hold are copied, and slots past the list count are not
		// overwritten. _LoadDialog stops at the first 0, so leftover ids after a 0 are never read
		// back.
		for(int i = 0; i < dialogsDone.Length; ++i)
		{
			if(i < m_dialogsDone.Count)
			{
				dialogsDone[i] = m_dialogsDone[i];
			}
		}
		
		DataManager.Instance.DialogsDone = dialogsDone;
	}
	
	private void _LoadDialog()
	{
		if(DataManager.Instance == null) { return; }

		m_dialogsDone = new List<uint>();
		
		uint[] dialogsDone = DataManager.Instance.DialogsDone;
		
		for(int i = 0; i < dialogsDone.Length; ++i)
		{
			// 0 ends the stored list, which is why a dialog id of 0 is never recorded.
			if(dialogsDone[i] == 0) { break; }
			
			m_dialogsDone.Add(dialogsDone[i]);
		}
	}

	// Saves player inventory
	private void _SaveInventory()
	{
		if (Instance.Inventory == null) { return; }

		// The inventory save format is fixed at 100 entries. Items beyond 100 would index past the
		// end, and entries not written are left empty with an amount of 0.
		string[] itemIDs = new string[100];
		int[] itemAmounts = new int[100];

		List<Item> items = Instance.Inventory.AllItems;

		if (items != null)
		{
			for (int i = 0; i < items.Count; ++i)
			{
				if (items [i] is Resource)
				{
					Resource temp = (Resource)items [i];
					// The "TypeID." prefix tells _LoadInventory which enum to parse. The Substring
					// lengths in the loader equal these prefix lengths, so the two must change
					// together.
					itemIDs [i] = "ResourceID." + temp.ID.ToString();
				}
				else if (items [i] is Weapon)
				{
					Weapon temp = (Weapon)items [i];
					itemIDs [i] = "WeaponID." + temp.ID.ToString();
				}
				else if (items [i] is Armor)
				{
					Armor temp = (Armor)items [i];
					itemIDs [i] = "ArmorID." + temp.ID.ToString();
				}
				else if (items [i] is Tool)
				{
					Tool temp = (Tool)items [i];
					itemIDs [i] = "ToolID." + temp.ID.ToString();
				}
				else if (items [i] is Special)
				{
					Special temp = (Special)items [i];
					itemIDs [i] = "SpecialID." + temp.ID.ToString();
				}

				itemAmounts [i] = items [i].Amount;
			}
			// The empty-string padding only runs when AllItems is not null. Otherwise the arrays
			// keep their default null and 0 values, and the loader skips the null entries.
			for (int i = items.Count; i < 100; ++i)
			{
				itemIDs [i] = string.Empty;
				itemAmounts [i] = 0;
			}
		}
		DataManager.Instance.ItemIDsOwned = itemIDs;
		DataManager.Instance.ItemAmounts = itemAmounts;
	}

	private void _SaveHeroes()
	{
		if (DataManager.Instance == null) { return; }

        // Eight hero records are saved, indexed by casting the slot number to HeroID. Heroes not
        // found are saved as empty strings.
        string[] heroes = new string[8];

		for (int i = 0; i < heroes.Length; i++)
		{
			string hs = string.Empty;

			NewHero temp = UnitBuilder.GetHero((HeroID)i);
			if (temp != null)
			{
				//Location of hero
				if (temp.CurrentLocation != null)
				{
					hs += ((int)temp.CurrentLocation.ID).ToString() + ",";
				}
				else
				{
					hs += "-1,";
				}

				//CurrentTask info of hero
				if (temp.CurrentTask != null)
				{
					// Elapsed days are stored rather than remaining days. For example, a task with
					// DaysTotal 5 and DaysRemaining 2 is saved as 3.
					int daysElapsed = temp.CurrentTask.DaysTotal - temp.CurrentTask.DaysRemaining;
					hs += temp.CurrentTask.TaskID.ToString() + "," + daysElapsed.ToString() + ",";

					if (temp.CurrentTask is NewTravel)
					{
						NewTravel t = (NewTravel)temp.CurrentTask;
						hs += ((int)t.TravelPath.origin.ID).ToString() + ",";
						hs += ((int)t.TravelPath.destination.ID).ToString() + ",";
					}
					else
					{
						if (temp.CurrentTask is NewManufacture)
						{
							NewManufacture t = (NewManufacture)temp.CurrentTask;
							hs += t.Amount.ToString() + ",";
						}
						else if (temp.CurrentTask is NewTrade)
						{
							NewTrade t = (NewTrade)temp.CurrentTask;
							hs += t.Amount.ToString() + ",";
						}
						else
							hs += "-1,";

						hs += ((int)temp.CurrentTask.Building.Location.ID).ToString() + ",";
					}
				}
				else
				{
					// With no task, four placeholder fields are written. This matches the four
					// fields written for a task: id, elapsed days, and origin/destination or
					// amount/location.
					hs += "-1,0,-1,-1,";
				}

				//Weapon/Armor.ID
				if (temp.EquippedWeapon != null)
				{
					hs += ((int)temp.EquippedWeapon.ID).ToString() + ",";
				}
				else
				{
					hs += "-1,";
				}

				if (temp.EquippedArmor != null)
				{
					hs += ((int)temp.EquippedArmor.ID).ToString() + ",";
				}
				else
				{
					hs += "-1,";
				}

				// Hero Attributes
				hs += temp.BASESTAMINA.ToString() + "," + temp.BASEKNOWLEDGE.ToString() +
					"," + temp.BASEABILITY.ToString() + ",";

				if (temp.IsUnlocked) { hs += "1,"; }
				else { hs += "0,"; }
			}
			heroes [i] = hs;

		}
		DataManager.Instance.HeroData = heroes;
	}

	public void LoadHeroes()
	{
		_LoadHeroes();

		if(GameUIManager.Instance != null)
		{
			GameUIManager.Instance.UpdateDisplayInfo();
		}
	}

	private void _LoadHeroes()
	{
		if (DataManager.Instance == null) { return; }

		string[] heroes = DataManager.Instance.HeroData;

		for (int i = 0; i < heroes.Length; ++i)
		{
			// Null entries are skipped. Empty strings from missing heroes are still passed to
			// LoadData.
			if (heroes [i] == null) { continue; }

			NewHero temp = UnitBuilder.GetHero((HeroID)i);

			if (temp == null) { continue; }

			temp.LoadData(heroes [i]);

			if (GameUIManager.Instance != null && temp.CurrentTask != null)
			{
				UnitIcon icon = GameUIManager.Instance.GrabIcon(temp.ID);
				if (icon != null)
				{
					icon.TaskCheck = true;
				}
			}
		}
	}

	// Saves data into DataManager, later on saved into a savefile
	private void _SavePlanets()
	{
		if (DataManager.Instance == null) { return; }

		// Shroud state is saved for 51 planet ids, with 1 meaning shrouded and 0 meaning visible.
		// Ids with no planet are saved as shrouded.
		uint[] shroudStatuses = new uint[51];

		for (int i = 0; i < shroudStatuses.Length; ++i)
		{
			NewPlanet p = PlanetBuilder.GetPlanet ((PlanetID)i);
			if (p != null)
			{
				if (p.IsShrouded)
				{
					shroudStatuses [i] = 1u;
				}
				else
				{
					shroudStatuses [i] = 0u;
				}
			}
			else // If no planet, consider it shrouded
			{
				shroudStatuses [i] = 1u;
			}
		}

		DataManager.Instance.PlanetShrouds = shroudStatuses;
	}

	// Loads data from DataManager, and modifies the status of Planet and its Properties
	private void _LoadPlanets()
	{
		if (DataManager.Instance == null) { return; }

		uint[] shroudStatuses = DataManager.Instance.PlanetShrouds;

		// STATE						VALUE
		// STATE_VISIBLE				0x0
		// STATE_SHROUDED				0x1

		for (int i = 0; i < shroudStatuses.Length; ++i)
		{
			NewPlanet p = PlanetBuilder.GetPlanet((PlanetID)i);

			if (p != null)
			{
				// Any non-zero value counts as shrouded.
				if (shroudStatuses[i] != 0) // STATE_SHROUDED
				{
					p.IsShrouded = true;
				}
				else // STATE_VISIBLE
				{
					p.IsShrouded = false;
				}
			}
		}
	}

	// Saves data into DataManager, later on saved into a savefile
	private void _SaveZoom()
	{
		if (DataManager.Instance == null) { return; }
			
		int currPlanetId = -1;

		if (m_gameView == GameView.Planet)
		{
			// Planet view with no selected planet would throw here.
			currPlanetId = (int)m_selectedPlanet.Planet.ID;
		}

		DataManager.Instance.PlanetZoomed = currPlanetId;
	}
	// Loads data from DataManager
	private void _LoadZoom()
	{
		// Nothing is restored while view switching is locked, so the camera keeps its current
		// view.
		if(!m_isSwitchViewAllowed) { return; }

		if(DataManager.Instance == null) { return; }
		int id = DataManager.Instance.PlanetZoomed;

		// -1 means the save was in galaxy view.
		if (id != -1) // Previous planetID was not null
		{
			var planetTappable = GetPlanetTappable(PlanetBuilder.GetPlanet((PlanetID)id));

			GoToPlanetView(planetTappable);
		}
		else // No Planet
		{
			GoToGalaxyView();
		}
	}

	private void _NewTutorialSession()
	{
		m_currentTurn = 0;
		
		if(m_playerInventory != null)
		{
            m_playerInventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 30));
		}
		
		if(CameraManager.Instance != null)
		{
			CameraManager.Instance.GameCamera.transform.position = DataManager.Instance.CameraWorldPos;
		}
	}

	private void _EndingSuccess(NewTask m_newTask)
	{
		//Assign Rewards

		if (m_newTask != null)
		{
			// The hero is captured before UnassignHero so that TripFlag still gets the hero.
			NewHero heroToRemove = m_newTask.AssignedHero;

			if (m_newTask != null)
			{
				if (m_newTask.AssignedHero != null)
				{
					m_newTask.AssignedHero.ModifyStats(m_newTask.Rewards.stats);
				}
				if (m_newTask.Rewards.items != null)
				{
					foreach (Item item in m_newTask.Rewards.items)
					{
						if (item != null)
						{
							Instance.Inventory.AddItem(item);
						}
					}
				}

				// Combat and trade tasks keep their rewards, hero assignment and building, and
				// skip the exclusion and TripFlag steps.
				if (m_newTask is NewCombat || m_newTask is NewTrade) { return; }

				// Item and box rewards are dropped after they have been granted, while flags and
				// stats are kept. A repeat of the task therefore does not pay out the items again.
				var newTaskRewards = new Rewards(m_newTask.Rewards.flags, m_newTask.Rewards.stats, new Item[0], new Box[0]);
				m_newTask.SetRewards(new Rewards());
				m_newTask.AddRewards(newTaskRewards);

				m_newTask.UnassignHero();

				if (m_newTask.IsRepeatable)
				{
					m_newTask.Reset();
				}
				else 
				{
					if (m_newTask.Building != null)
					{
						// Manufacture and research tasks are removed from their building. Other
						// one-shot tasks remove the whole building from its location.
						if (m_newTask is NewManufacture || m_newTask is NewResearch)
						{
							m_newTask.Building.RemoveTask(m_newTask);
						}
						else
						{
							if (m_newTask.Building.Location != null)
							{
								m_newTask.Building.Location.RemoveBuilding(m_newTask.Building);
							}
						}

                        if (DatabaseManager.Instance != null)
                        {
							if (m_newTask is NewCombat)
							{
								var combatTask = (NewCombat)m_newTask;
								
								DatabaseManager.Instance.AddTaskToExclusion(m_newTask.TaskID);
								if (combatTask.TimesToRepeat > 0)
								{
									// Combats with TimesToRepeat above 0 are excluded now and
									// returned to the planet pool later by _CheckForCombatRepeat.
									Instance.AddCombatTaskToRepeat(combatTask);
								}
							}
							else if (m_newTask is NewTravel || m_newTask is NewManufacture)
							{
								//do not add to exclusion list
							}
							else
								DatabaseManager.Instance.AddTaskToExclusion(m_newTask.TaskID);
                        }
					}
				}

				if (Instance != null)
				{
					// Trip the flags and pass the planet for rewards
					Instance.TripFlag(m_newTask, heroToRemove);
				}

			}
		}
	}

	private void _SaveEnding(int ending, NewTask task)
	{
		if(DataManager.Instance == null) { return; }

		_EndingSuccess(task);

		//This is basically saving twice
		SaveSession();

		// Slot 3 holds the endings record. Before the new flags are merged in, it is loaded so
		// earlier endings are kept, and slot 0 is then reloaded so the session data is back in
		// DataManager when slot 3 is written.
		DataManager.Instance.Load(3);

		// Five ending flags are stored. The flag for the ending being saved is forced to 1 and the
		// others are copied from the record, so ending 0, for example, never clears a previous
		// ending 2.
		uint[] endings = new uint[5];

		for(int i = 0; i < endings.Length; ++i)
		{
			if(i == ending)
			{
				endings[i] = 1;
			}
			else
			{
				endings[i] = DataManager.Instance.EndingsDone[i];
			}
		}

		DataManager.Instance.Load(0);
		DataManager.Instance.EndingsDone = endings;
		DataManager.Instance.Save(3);
	}
	
	#endregion

	#region Sector Methods


	private void _CheckEndTutorial()
	{
		// This only runs while Idle, so the sector start does not cut into an event that is being
		// shown.
		if(DatabaseManager.Instance == null || DataManager.Instance == null || m_currentState != State.Idle) { return; }	// Don't run this when events/news are happening (state: processing) 
		
		if(DatabaseManager.Instance.IsTutorialDone && DataManager.Instance.IsTutorialEnabled)
		{
			DatabaseManager.Instance.UnlockTasks(new int[] { 12 });
			_StartSectorOne();
		}
	}

	private void _CheckChangeSector()
	{
		NewPlanet[] travellablePlanet = PlanetBuilder.GetTravellablePlanets();

		if(travellablePlanet == null) { return; }

		if (DataManager.Instance != null && DataManager.Instance.IsTutorialEnabled) { return; }

		bool isRevealAll = true;

		for(int i = 0; i < travellablePlanet.Length; ++i)
		{
			if(travellablePlanet[i] != null && travellablePlanet[i].IsShrouded)
			{
				isRevealAll = false;
				break;
			}
		}

		if(!isRevealAll) { return; } // Don't start new sector if the galaxy is not discovered

		// The sector advances only when every travellable planet is revealed. For example, with
		// sector 1 and 17 or more travellable planets all unshrouded, sector two starts.
		if (travellablePlanet.Length >= 17 && DatabaseManager.Instance.SectorNumber == 1)
		{
			_StartSectorTwo();
		}
		else if (travellablePlanet.Length >= 35 && DatabaseManager.Instance.SectorNumber == 2)
		{
			_StartSectorThree();
		}
	}
	
	private void _StartSectorOne()
	{
		if(TutorialManager.Instance != null)
		{
			TutorialManager.Instance.ResetTut();
			TutorialManager.Instance.SetCurrentTutSeq(TutorialManager.TutorialSequence.START);
		}
		
		if(DataManager.Instance == null) { return; }
		
		NewPlanet shipPlanet = PlanetBuilder.GetPlanet(PlanetID.Ship);
		NewHero tempHero = UnitBuilder.GetHero(HeroID.H000);
		if(tempHero != null)
		{
			tempHero.UnassignTask();
			NewMediator.SetLocation(tempHero, shipPlanet.IdleArea);
		}
		tempHero = UnitBuilder.GetHero(HeroID.H001);
		if(tempHero != null)
		{
			tempHero.UnassignTask();
			NewMediator.SetLocation(tempHero, shipPlanet.IdleArea);
		}
		
		// Keep backup tasks in planet
		if (DatabaseManager.Instance != null)
		{
			DatabaseManager.Instance.UnlockTasks(new int[] { 14 });
		}
		Vector3 pos = new Vector3(4500.0f, 700.0f, -40.0f);
		
		Camera cam = CameraManager.Instance != null ? CameraManager.Instance.GameCamera : null;
		if (cam != null)
		{
			cam.transform.position = pos;
		}
		else
		{
			DataManager.Instance.CameraWorldPos = pos;
		}

		if (UIManager.Instance != null)
		{
			UIManager.Instance.ResetUIButtonExceptionList();
		}
		// This is cleared before SaveSession, so the first save of sector one is not treated as
		// tutorial data.
		DataManager.Instance.IsTutorialEnabled = false;

		// Starting sector one rebuilds all session state, saves it, and reloads GameScene. The
		// structure dictionary is emptied so that it can be filled again.
		m_sgDictionary = new Dictionary<NewPlanet, Properties>();
		m_playerInventory = new Inventory();

		m_gameView = GameView.Galaxy;
		GameScene.Instance.SetBGM();
		m_selectedPlanet = null;
		
		m_stableGpTracker = new GPTable();
		m_eventsQueue = new Queue<EventBase>();
		m_newTaskProcessor = new List<NewTask>();
		
		m_currentState = State.Idle;
		m_currentEvent = null;
		
		m_currentTurn = 1;

        // Sector one starts with 120 fuel in a fresh inventory, in place of the 30 given for the
        // tutorial.
        m_playerInventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 120));
		SaveSession();
		// The reloaded scene's session fills a new inventory from this save.
		m_playerInventory = null;
		
		if(GameUIManager.Instance != null)
		{
			GameUIManager.Instance.UninitializeUnitIcons();
		}

		SceneManager.Instance.ReplaceCurrentScene<GameScene>(true);
	}
	
	private void _StartSectorTwo()
	{		
		if(DatabaseManager.Instance != null)
		{
			DatabaseManager.Instance.UnlockTasks(new int[] { 275 });
			EventTDialogue eTDialogue = new EventTDialogue(new Message(null, "You have been granted access to the second sector. Your star chart has been updated accordingly. Congratulations!"));
			eTDialogue.GetMessages[0].sector = 2;
			AddEventToQueue(eTDialogue);
		}
	}
	
	private void _StartSectorThree()
	{
		
		if (DatabaseManager.Instance != null)
		{
			DatabaseManager.Instance.UnlockTasks(new int[] { 276 });
			EventTDialogue eTDialogue = new EventTDialogue(new Message(null, "You have been granted access to the third sector. Your star chart has been updated accordingly. Congratulations!"));
			eTDialogue.GetMessages[0].sector = 3;
			AddEventToQueue(eTDialogue);
		}
	}
	#endregion

	#region Miscellaneous Methods

	public void ResetAllVariables()
	{
		_ResetAllVariables();
	}

	private void _ResetAllVariables ()
    {
		// The view is reset while m_sgDictionary is still set, because GoToGalaxyView reads it for
		// the selected planet.
		ResetGameView();
		m_sgDictionary = null;
		m_combatPendingToRepeat = null;

		m_dialogsDone = null;
		m_stableGpTracker = null;
		m_eventsQueue = null;
		m_newTaskProcessor = null;
		m_playerInventory = null;

        // The info managers are destroyed and then initialized again so that the next session
        // starts with empty ones.
        PlanetInfoManager.Destroy();
        UnitInfoManager.Destroy();

        PlanetInfoManager.Initialize();
        UnitInfoManager.Initialize();

        if (TutorialManager.Instance != null)
            TutorialManager.Instance.ToggleTutorial(true);

		DatabaseManager.Instance.ResetVariables();
		RouteMaker.ResetClassList();
		UnitBuilder.ResetHeroes();
		TaskBuilder.ResetTasks();
		PlanetBuilder.ResetPlanets();
		ResetEndOfCurrentEventDelegate();

		m_idleAreaDict.Clear();

		m_isInfoTutActive = false;
		m_currentState = State.Idle;
		m_currentSaveSlot = 0;
    }

	private bool _ReturnToTitle()
	{
		if (SceneManager.Instance == null || DatabaseManager.Instance == null || DataManager.Instance == null) { return false; }
		
		_ResetAllVariables();

		SceneManager.Instance.ExitCurrentScene();
		SceneManager.Instance.ReplaceCurrentScene<TitleScene>();

		return true;
	}

    private void _OnChangeGalaxy(string newName)
	{
		m_galaxyName = newName;
    }

    public string GalaxyName
    {
        get
        {
            return m_galaxyName;
        }
    }

	private void _OnChangeTurn()
    {
		_OnChangeTurn(false);       
    }

	private void _OnChangeTurn (bool isLoaded)
	{
        if (HUDManager.Instance != null)
        {
			if (isLoaded)
			{
				HUDManager.Instance.ShowHUD();
			}
			
            HUDManager.Instance.UpdateHUD();
        } 

        if (GameUIManager.Instance != null)
        {
            // In planet view this assumes the selected planet is set. A null selection would throw
            // here.
            if (Instance.CurrentGameView == GameManager.GameView.Planet)
			{
                GameUIManager.Instance.UpdatePlanetTaskIcons(m_selectedPlanet.Planet);
                UpdateIdleHeroes(Instance.SelectedPlanetProperties);
            }

			GameUIManager.Instance.UpdateDisplayInfo();
		}

		_UpdateProperties();
	}

	#endregion

    /// <summary>
    /// For saving the properties of a tappable planet/ship. This is used for loading
    /// the according properties of the tappable it refers to when transitioning
    /// from one planet view to another.
    /// </summary>
    /// <param name="s">Is the NewPlanet structure that will be used as key.</param>
    /// <param name="p">Is the Properties of the gameobject that will be in the NewPlanet s.</param>
	public void AddStructure(NewPlanet s, Properties p)
	{
		if (p == null || s == null) { return; }

		if (m_sgDictionary == null) { m_sgDictionary = new Dictionary<NewPlanet, Properties>(); }

		if (!m_sgDictionary.ContainsKey(s))
		{
			m_sgDictionary.Add(s, p);
		}
	}

    /// <summary>
    /// Getter method only. This gets the corresponding PlanetTappable to the Newplanet
    /// in the saved sgDictionary, by referring to its corresponding Properties.
    /// </summary>
    /// <param name="s">Is the NewPlanet key in the sgDictionary.</param>
    /// <returns>The corresponding PlanetTappable relative to the NewPlanet given.</returns>
	public PlanetTappable GetPlanetTappable(NewPlanet s)
	{
		if (m_sgDictionary == null || s == null || !m_sgDictionary.ContainsKey(s)) { return null; }

		return m_sgDictionary[s].GetComponent<PlanetTappable>();
	}
	
	/// <summary>
	/// Returns a list of PlanetTappables for all planets
	/// </summary>
	/// <returns></returns>
	public List<PlanetTappable> GetPlanetTappables()
	{
		if (m_sgDictionary == null) { return null; }
		
		var returnValue = new List<PlanetTappable>();
		
		foreach (var pair in m_sgDictionary)
		{
            returnValue.Add(pair.Value.GetComponent<PlanetTappable>());
		}
		
		return returnValue;
	}

	/// <summary>
	/// Resets planet tappable Properties' saved input drag box to null
	/// </summary>
	public void ResetPlanetTappableInputs()
	{
		if (m_sgDictionary == null) { return; }

		foreach (var pair in m_sgDictionary)
		{
			PlanetTappable tappable = pair.Value.GetComponent<PlanetTappable>();
			if (tappable != null)
			{
				tappable.ResetInput();
			}
		}
	}

	/// <summary>
	/// Gets the Properties corresponding to the NewPlanet given.
	/// </summary>
	/// <param name="s">Is the NewPlanet we want to get its Properties.</param>
	/// <returns>The Properties corresponding to the NewPlanet given.</returns>
	public Properties GetPlanetProperties(NewPlanet s)
	{
		if (m_sgDictionary == null || s == null || !m_sgDictionary.ContainsKey(s)) { return null; }

		return m_sgDictionary[s];
	}

	/// <summary>
	/// Gets the gameobject of the GameObject linked to the Planet given.
	/// </summary>
	/// <param name="s">The Planet we want to get its corresponding GameObject.</param>
	/// <returns>The GameObject corresponding to the Planet given.</returns>
	public GameObject GetPlanetObj(NewPlanet s)
	{
		if (m_sgDictionary == null || s == null || !m_sgDictionary.ContainsKey(s)) { return null; }

		return m_sgDictionary[s].gameObject;
	}

	private void _SaveRepeatCombats()
	{
		if(DataManager.Instance == null) { return; }

		// The save format holds 44 repeat-combat slots, and unused slots are filled with -1. More
		// than 44 pending combats would index past the end of these arrays.
		int[] combatTaskIds = new int[44];
		int[] combatCounters = new int[44];

		for (int i = 0; i < combatTaskIds.Length; ++i)
		{
			combatTaskIds[i] = -1;
			combatCounters[i] = -1;
		}

		if (m_combatPendingToRepeat != null)
		{
			int i = 0;

			foreach (int cId in m_combatPendingToRepeat.Keys)
			{
				combatTaskIds[i] = cId;
				combatCounters[i] = m_combatPendingToRepeat[cId];
				i += 1;
			}
		}

		DataManager.Instance.CombatTaskIDs = combatTaskIds;
		DataManager.Instance.CombatCounters = combatCounters;
	}

	private void _LoadRepeatCombats()
	{
		if(DataManager.Instance == null) { return; }
		
		m_combatPendingToRepeat = new Dictionary<int, int>();

		for (int i = 0; i < DataManager.Instance.CombatTaskIDs.Length; ++i)
		{
			int cId = DataManager.Instance.CombatTaskIDs[i];

			// -1 marks an empty slot. A duplicate id keeps only its first counter.
			if (cId != -1 && !m_combatPendingToRepeat.ContainsKey(cId))
			{
				m_combatPendingToRepeat.Add(cId, DataManager.Instance.CombatCounters[i]);
			}
		}
	}

	public void AddCombatTaskToRepeat(NewCombat task)
	{
		if (task == null) { return; }

		if (m_combatPendingToRepeat == null)
			m_combatPendingToRepeat = new Dictionary<int, int>();

		int n = task.TimesToRepeat;

		if (n > 0 && !m_combatPendingToRepeat.ContainsKey(task.TaskID))
		{
			m_combatPendingToRepeat.Add(task.TaskID, n);
		}
	}
					
	private void _CheckForCombatRepeat()
	{
		if (m_combatPendingToRepeat == null || DatabaseManager.Instance == null) { return; }

		var removeTasks = new List<int>();
		//Decrement their counters
		var temp = new Dictionary<int, int>();
		// The decremented counters go into a new dictionary because writing values into
		// m_combatPendingToRepeat while enumerating its Keys would invalidate the enumerator.
		foreach (int key in m_combatPendingToRepeat.Keys)
		{
			temp.Add(key, m_combatPendingToRepeat[key] - 1);
		}
		m_combatPendingToRepeat = temp;
		
		//Put up for deletion those with zero after the decrements
		foreach (KeyValuePair<int, int> pairTaskIdTimes in m_combatPendingToRepeat)
		{
			// Only entries that reach exactly 0 are released. Counters loaded from the save as -1
			// are skipped on load, and AddCombatTaskToRepeat only accepts counts above 0.
			if (pairTaskIdTimes.Value == 0)
			{
				removeTasks.Add(pairTaskIdTimes.Key);
			}
		}
                
		//Remove them from the dictionary and return them to the planet pool
		for (int i = 0; i < removeTasks.Count; ++i)
        {
			if (m_combatPendingToRepeat.ContainsKey(removeTasks[i]))
			{
				DatabaseManager.Instance.RemoveTaskFromExclusion(removeTasks[i]);
				DatabaseManager.Instance.AddTaskToPlanet(removeTasks[i]);
				m_combatPendingToRepeat.Remove(removeTasks[i]);
			}
		}
	}
}
