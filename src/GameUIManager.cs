/*
 * A singleton Unity manager that draws the strategy-map overlays: route lines between travellable
 * planets, a selection highlight, hero icons fanned around planets, ghost icons, and task icons
 * over a planet's buildings. Initialize must run first; it builds the line root, the lines, the
 * highlight, planet tappables and unit icons, then shows the galaxy view. The view switches
 * (_GoToPlanetUI, _GoToGalaxyUI, _HideAllUI) toggle lines and hero icons and destroy or rebuild
 * task icons. UpdateDisplayInfo repositions icons according to GameManager's current view. Task
 * icons are tracked in a list for destruction and in a building-keyed dictionary so hero icons can
 * be placed over the building their task uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUIManager : Manager
{
	// private consts
	private const float HERO_VERT_OFFSET	= 500.0f;
	/// <summary>
	/// In _UpdateHeroIcons a pivot is placed HERO_VERT_OFFSET above the planet centre, each icon
	/// hangs HERO_RADIUS (times the aspect y scale) below it, and HERO_ARC_SIZE degrees are split
	/// evenly among the heroes on that planet.
	/// </summary>
	private const float HERO_RADIUS			= 1800.0f;
	private const float HERO_ARC_SIZE		= 100.0f;
	private const float HERO_ICON_ON_PLANET_SCALE = 0.5f;
	
	/// <summary>
	/// Ghosts mirror the hero layout: the pivot sits GHOST_VERT_OFFSET below the planet centre and
	/// each ghost sits GHOST_RADIUS above the pivot, spreading upward instead of downward.
	/// </summary>
	private const float GHOST_VERT_OFFSET 	= 600.0f;
	private const float GHOST_RADIUS		= 1700.0f;
	private const float GHOST_ARC_SIZE 		= 100.0f;
	
	// structure icon names
	private const string IDLE_NAME			= "idle";
	private const string GATHER_NAME		= "gather";
	private const string COMBAT_NAME		= "combat";
	private const string RECRUIT_NAME		= "recruit";
	private const string SPECIAL_NAME		= "special";
	private const string TRADE_NAME			= "trade";
	private const string ARMORY_NAME		= "armory";
	private const string MANUFACTURE_NAME	= "manufacture";
	private const string RESEARCH_NAME		= "research";
	/// <summary>
	/// Compared case-sensitively with a building's Name to send it down the manufacture-task branch
	/// in _CreatePlanetTaskIcons.
	/// </summary>
	private const string FACTORY_NAME		= "Factory";

	/// <summary>
	/// World-space height added above a building's transform, scaled by the aspect y scale, when a
	/// task icon is placed.
	/// </summary>
	private const float TASK_ICON_HEIGHT	= 200.0f;
	
	// private statics
	private static GameUIManager	s_gameUIManager;
	
	// private members
	private Transform				m_lineRoot;
	/// <summary>
	/// Created from the PlanetSelected prefab and moved onto whichever planet is selected; it is
	/// deactivated rather than destroyed on deselect.
	/// </summary>
	private GameObject				m_highlightObj;
	private Transform				m_unitIconRoot;
	/// <summary>
	/// Stays null until _InitializeUnitIcons runs, and CreateNewUnitIcon returns false while it is
	/// null.
	/// </summary>
	private List<UnitIcon>			m_unitIcons;
	
	/// <summary>
	/// Holds every task icon currently built for the planet view, so _DestroyPlanetTaskIcons can
	/// destroy them all.
	/// </summary>
	private List<TaskIcon> 				m_tiList = new List<TaskIcon>();
	/// <summary>
	/// Lets hero placement find the task icon for the building a hero is working in; it is cleared
	/// together with m_tiList.
	/// </summary>
	private Dictionary<NewBuilding, TaskIcon>	m_tiDictionary = new Dictionary<NewBuilding, TaskIcon>();
	
	/// <summary>
	/// Refreshed on every UpdateDisplayInfo call and walked by _UpdateGhostIcons.
	/// </summary>
	private List<PlanetTappable>	m_pTappableList;
	
	// public statics
	public static GameUIManager Instance {
		// Set in Awake, so it is null before any instance has awoken, and if several instances
		// exist the last one to awake is kept.
		get { return s_gameUIManager; }
	}

	private void Awake()
	{
		s_gameUIManager	= this;
	}
	
	// press function
	public void GoToPlanetUI(NewPlanet planet)
	{
		_GoToPlanetUI(planet);
	}
	
	public void GoToGalaxyUI()
	{
		_GoToGalaxyUI();
	}
	
	public void HideUI()
	{
		_HideAllUI();
	}
	
	// select function
	public void SelectPlanet(PlanetTappable planet)
	{
		// The highlight goes to the tappable's own GameObject position.
		_SelectThis(planet.gameObject);
	}
	
	public void DeselectPlanet()
	{
		_Deselect();
	}
	
	/// <summary>
	/// Returns null when no icon exists for the hero ID.
	/// </summary>
	public UnitIcon GrabIcon(HeroID id)
	{
		return _GetUnitIcon(id);
	}
	
	public override void Initialize(params object[] param)
	{
		_Initialize();
	}
	
	public override void PauseManager()
	{
		_OnPause();
	}
	
	public override void UnpauseManager()
	{
		_OnUnpause();	
	}
	
	/// <summary>
	/// True once the line root exists, which _Initialize guarantees.
	/// </summary>
	public override bool HasInitialized()
	{
		return _HasInitialized();
	}
	
	public override void DisposeManager()
	{
		_DisposeManager();
	}
	

	//-- packaged functions ------------------------------//
	/////////////////// private functions ///////////////////
	//-- packaged functions ------------------------------//
	private void _Initialize()
	{
		// An existing root is reused, so a second Initialize does not create another "Lines"
		// object.
		if(m_lineRoot == null)
		{
			GameObject line	= new GameObject("Lines");
			line.transform.parent	= this.transform;
			m_lineRoot		= line.transform;
		}
		
		// Lines need m_lineRoot, and unit icons must exist before _ShowGalaxyUI positions them.
		_InitializeLines();
		_InitializeHighlight();
		_LinkTappablesToPlanetClasses();
		_InitializeUnitIcons();
		_ShowGalaxyUI();
	}
	
	private void _OnPause()
	{
		
	}
	
	private void _OnUnpause()
	{
		
	}
	
	private void _DisposeManager()
	{
		if(m_lineRoot != null)
			ResourceLib.SafeDestroy(m_lineRoot.gameObject);
	}
	
	/// <summary>
	/// m_lineRoot is the only initialization marker; _DisposeManager destroys its GameObject.
	/// </summary>
	private bool _HasInitialized()
	{
		if(m_lineRoot == null)
			return false;
		
		return true;
	}
	
	/////////////////// public functions ////////////////////
	//-- based on gameview -------------------------------//
	public void UpdateDisplayInfo()
	{
		// Tappables are refreshed even when no GameManager exists; icon layout needs GameManager
		// and is skipped otherwise.
		if(m_pTappableList != null)
			for(int i = 0; i < m_pTappableList.Count; ++i)
				m_pTappableList[i].UpdateDisplayInfo();
		
		if(GameManager.Instance == null)
			return;
		
		// Any view other than Planet or Galaxy leaves icons untouched.
		switch(GameManager.Instance.CurrentGameView)
		{
		case GameManager.GameView.Planet:
			_UpdateHeroIconsPlanet(GameManager.Instance.SelectedPlanet.Planet);
			break;
			
		case GameManager.GameView.Galaxy:
			_UpdateHeroIcons();
			_UpdateGhostIcons();
			break;
		}

	}
	
	//-- tappables ---------------------------------------//
	public void AddTappableToPlanet( PlanetID pID )
	{
		_AddTappableToPlanet(pID);
	}
	
	private void _InitializeHighlight()
	{
		m_highlightObj	= 
		ResourceLoader.GetResource(PrefabID.PlanetSelected);
		m_highlightObj.transform.position	= Vector3.zero;
		m_highlightObj.transform.parent	= this.transform;
		m_highlightObj.SetActive(false);
	}
	
	private void _LinkTappablesToPlanetClasses()
	{
		m_pTappableList	= new List<PlanetTappable>();
		
		// Planet IDs 0 through 50 are cast directly; IDs with no scene object are skipped inside
		// _AddTappableToPlanet.
		for(int i = 0; i < 51; ++i)
		{
			_AddTappableToPlanet((PlanetID)i);
		}
	}
	
	/// <summary>
	/// Also reachable later through AddTappableToPlanet; an object that already has a
	/// PlanetTappable is left alone, so repeated calls add nothing.
	/// </summary>
	private void _AddTappableToPlanet(PlanetID pID)
	{
		NewPlanet 	planetA	= PlanetBuilder.GetPlanet(pID);
		GameObject 	objA 	= 
									GameManager.Instance.GetPlanetObj(planetA);
		
		if(objA == null) return;
		
		// if planet tappable already exists
		if(objA.GetComponent<PlanetTappable>() != null)
			return;
		
		// The new component is initialized with its planet before it is listed.
		PlanetTappable 	tappableA	= objA.AddComponent<PlanetTappable>();
		tappableA.Initialize(planetA);
		
		// if List has been instantiated, add components to list
		if(m_pTappableList != null)
			if(!m_pTappableList.Contains(tappableA))
				m_pTappableList.Add(tappableA);
	}
	
	//-- select ------------------------------------------//
	
	private void _SelectThis( GameObject obj )
	{
		m_highlightObj.transform.position	= obj.transform.position;
		m_highlightObj.SetActive(true);
	}
	
	private void _Deselect()
	{
		m_highlightObj.SetActive(false);
	}

	//-- lines -------------------------------------------//
	public void CreateLine( NewPlanet first, NewPlanet second )
	{
		_CreateLine(first, second);
	}
	
	/// <summary>
	/// With the tutorial on, a route is drawn only when both ends have IDs 0 to 3; with it off, a
	/// route is dropped when either end is 1 to 3. Route 0–2 is kept in the tutorial and dropped
	/// afterwards, while route 0–5 is the reverse; without a DataManager every route passes the
	/// filter.
	/// </summary>
	private void _InitializeLines()
	{
		DatabaseManager.RouteDB[] dbs	= DatabaseManager.Instance.GetPossibleRoutes();
		
		for(int i = 0; i < dbs.Length; ++i)
		{
			NewPlanet planetA	= PlanetBuilder.GetPlanet(dbs[i].first);
			NewPlanet planetB	= PlanetBuilder.GetPlanet(dbs[i].second);

			if(planetA != null && planetB != null)
			{
				
				// if in tutorial, only render tutorial lines; otherwise skip them
				if(DataManager.Instance != null)
				{
				// pID != 0 && pID > 3 reduces to pID > 3, and pID != 0 && pID <= 3 keeps ID 0
				// usable in both modes.
				int pID	    = (int)planetA.ID;
				int qID		= (int)planetB.ID;
				if(DataManager.Instance.IsTutorialEnabled)
				{

					if(pID != 0 && pID > 3) continue;
					if(qID != 0 && qID > 3) continue;
				}
				else
				{
					if(pID != 0 && pID <= 3) continue;
					if(qID != 0 && qID <= 3) continue;							
				}
				}
				
				// Both ends must be travellable as well, or no line is drawn.
				if(planetA.IsTravellable && planetB.IsTravellable)
					_CreateLine( planetA, planetB );
			}
		}
	}
	
	/// <summary>
	/// RouteMaker receives the root, and each returned object is reparented to it again; null
	/// entries and a null result are skipped.
	/// </summary>
	private void _CreateLine( NewPlanet first, NewPlanet second)
	{
		List<GameObject> 		line	= 
			RouteMaker.CreateLines(
				NewPathFinder.BuildPath(first, second), Color.white, m_lineRoot);

		if(line != null)
			for(int j = 0; j < line.Count; ++j)
			{
				if(line[j] != null)
					line[j].transform.parent	= m_lineRoot;
			}
	}
	
	/// <summary>
	/// Toggling the root shows or hides every line at once.
	/// </summary>
	private void _ShowLines(bool isActive)
	{
		if(m_lineRoot == null) return;
		
		m_lineRoot.gameObject.SetActive(isActive);
	}
	
	//-- unit icons --------------------------------------//
	public bool CreateNewUnitIcon(NewHero hero)
	{
		// Fails before icons are initialized, when the hero already has an icon (compared by
		// reference), or when the prefab cannot be loaded.
		if(m_unitIcons == null || m_unitIconRoot == null) return false;
		
		foreach(UnitIcon icon in m_unitIcons)
		{
			if(icon.Unit == hero) return false;
		}
		
		GameObject obj = ResourceLoader.GetResource(PrefabID.UnitNew);
		
		if(obj == null)
			return false;
		
		obj.transform.parent = m_unitIconRoot;
		
		UnitIcon icon2 = obj.AddComponent<UnitIcon>();
		icon2.Initialize(hero);
		
		m_unitIcons.Add(icon2);
		
		return true;
	}
	
	public void UninitializeUnitIcons() {
		_UninitializeUnitIcons();
	}
	
	/// <summary>
	/// Icon objects are destroyed and the list is emptied but kept, so CreateNewUnitIcon keeps
	/// working afterwards.
	/// </summary>
	private void _UninitializeUnitIcons()
	{
		if(m_unitIcons == null) return;
		
		for(int i = 0; i < m_unitIcons.Count; ++i)
		{
			ResourceLib.SafeDestroy(m_unitIcons[i].gameObject);
		}
		
		m_unitIcons.Clear();
	}
	
	private void _InitializeUnitIcons()
	{
		if(m_unitIconRoot == null)
		{
			GameObject icons = new GameObject("UnitIcons");
			icons.transform.parent = this.transform;
		
			m_unitIconRoot = icons.transform;
		}

		// Icons are made only for heroes GetUnlockedHeroList returns; a null list leaves an empty
		// icon list.
		m_unitIcons = new List<UnitIcon>();
		
		NewHero[] heroList = UnitBuilder.GetUnlockedHeroList();
		
		if(heroList == null) return;
		
		for(int i = 0; i < heroList.Length; ++i)
		{
			GameObject obj = ResourceLoader.GetResource(PrefabID.UnitNew);
			
			if(obj == null) continue;
			
			obj.transform.parent = m_unitIconRoot;
			
			UnitIcon icon = obj.AddComponent<UnitIcon>();
			icon.Initialize(heroList[i]);
			
			m_unitIcons.Add(icon);
		}
	}
	
	/// <summary>
	/// Linear search by hero ID; the first match wins.
	/// </summary>
	private UnitIcon _GetUnitIcon(HeroID id)
	{
		for(int i = 0; i < m_unitIcons.Count; ++i)
		{
			if(m_unitIcons[i].Unit.ID == id)
				return m_unitIcons[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// The first pass counts heroes per planet and the second pass numbers them. A single temporary
	/// "Rotator" is parented to each planet in turn, tilted to -50 degrees, used to swing the icon
	/// into place, and then the icon is reparented to the planet.
	/// </summary>
	private void _UpdateHeroIcons()
	{
		Dictionary<NewPlanet, int> counter 	= new Dictionary<NewPlanet, int>();
		Dictionary<NewPlanet, int> counter2 = new Dictionary<NewPlanet, int>();
		
		// group them up into cities
		GameObject rotate = new GameObject("Rotator");
		
		foreach(UnitIcon icon in m_unitIcons)
		{
			NewHero hero = icon.Unit;
			
			NewPlanet thisPlanet = hero.CurrentLocation;
			
			if(thisPlanet == null) continue;
			
			if(counter.ContainsKey(thisPlanet))
			{
				counter[thisPlanet]++;
			}
			else
			{
				counter.Add(thisPlanet, 1);
			}
		}
		
		// Icons whose hero has no current location are neither shown nor moved.
		foreach(UnitIcon icon in m_unitIcons)
		{
			if(icon == null) continue;
			
			NewHero hero = icon.Unit;
			
			NewPlanet thisPlanet = hero.CurrentLocation;
			
			if(thisPlanet == null) continue;
			
			if(!(icon.gameObject.activeSelf))
				icon.gameObject.SetActive(true);
			
			
			GameObject planetObj =
				GameManager.Instance.GetPlanetObj(thisPlanet);
			
			if(planetObj == null) continue;
			
			if(counter2.ContainsKey(thisPlanet))
			{
				counter2[thisPlanet]++;
			}
			else
			{
				counter2.Add(thisPlanet, 1);
			}
			
			// Because Unity keeps world placement when a parent is assigned, the icon's final
			// position is taken from the rotated pivot.
			rotate.transform.parent = planetObj.transform;
			rotate.transform.localPosition = 
				new Vector3(0.0f, HERO_VERT_OFFSET, 0.0f);
			rotate.transform.localEulerAngles = 
				new Vector3(0.0f, 0.0f, -50);
			
			
			icon.transform.parent = rotate.transform;
			icon.transform.localPosition = 
				new Vector3(0.0f, -(HERO_RADIUS 
				* Main.Instance.AspectScale.y),
				0.0f);
			
			Vector3 rotation = Vector3.zero;
			// Step is HERO_ARC_SIZE/(n+1) and the k-th hero adds k steps to the -50 tilt. With 3
			// heroes the step is 25, giving -25, 0 and 25 degrees; a lone hero gets 50, so 0
			// degrees, straight below the pivot.
			rotation.z = 
				-HERO_ARC_SIZE / (counter[thisPlanet] + 1) * -counter2[thisPlanet];
			
			rotate.transform.Rotate(rotation);
			
			// After reparenting, rotation is zeroed and scale reset so the icon stays upright at
			// normal size.
			icon.transform.parent = planetObj.transform;
			icon.transform.localEulerAngles = Vector3.zero;
			icon.transform.localScale = Vector3.one;
			icon.UpdateIcon();
		}
		
		// The rotator is only a positioning aid and is destroyed once every icon is placed.
		ResourceLib.SafeDestroy(rotate);
	}
	
	/// <summary>
	/// Idle or travelling heroes are hidden, and so are heroes whose building has no task icon; the
	/// rest are moved onto their building's task icon.
	/// </summary>
	private void _UpdateHeroIconsPlanet( NewPlanet planet )
	{
		if(planet == null) return;
		
		GameObject planetObj = 
			GameManager.Instance.GetPlanetObj(planet);
		
		if(planetObj == null) return;

		NewHero[] heroList = planet.Heroes;
		
		if(heroList == null || heroList.Length == 0) return;
		
		foreach(NewHero hero in heroList)
		{
			UnitIcon icon = GrabIcon(hero.ID);
	
			if(icon == null) continue;
			
			if(hero.CurrentTask == null || hero.CurrentTask is NewTravel)
			{
			if(icon.gameObject.activeSelf)
				icon.gameObject.SetActive(false);
			}
			else
			{
			// This relies on the task icons having been built already, which _ShowPlanetUI does
			// just before calling this.
			if(!m_tiDictionary.ContainsKey(hero.CurrentTask.Building))
			{
				if(icon.gameObject.activeSelf) icon.gameObject.SetActive(false);
				continue;
			}
			
			if(!icon.gameObject.activeSelf)
				icon.gameObject.SetActive(true);
			
			TaskIcon taskIcon = m_tiDictionary[hero.CurrentTask.Building];
			
			Transform origParent = null;
			origParent = icon.transform.parent;
			
			// The icon is parented to the task icon only while the 0.5 scale is set, so that scale
			// is relative to the task icon; restoring the parent keeps the resulting world
			// placement.
			icon.transform.parent = taskIcon.transform;
			icon.transform.position = taskIcon.UnitIconTransform.position;
			icon.transform.localScale = 
				new Vector3(HERO_ICON_ON_PLANET_SCALE, HERO_ICON_ON_PLANET_SCALE,1);
			
			icon.transform.parent = origParent;
			
			icon.UpdateIcon();
			}
		}
	}
	
	/// <summary>
	/// Only deactivates the icons; they are not destroyed.
	/// </summary>
	private void _HideHeroIcons()
	{
		foreach(UnitIcon uIcon in m_unitIcons)
		{
			uIcon.gameObject.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	/// Works like _UpdateHeroIcons but per planet's ghost list. Two ghosts give a step of 100/3,
	/// about 33.3, so they sit near -16.7 and +16.7 degrees.
	/// </summary>
	private void _UpdateGhostIcons()
	{
		GameObject rotate = new GameObject("Rotator");
		
		// foreach planet, 
		foreach(PlanetTappable pTap in m_pTappableList)
		{
			NewPlanet planet	= pTap.Planet;
			
			if(pTap == null) continue;
			
			Ghost[] ghosts = planet.GhostArea.All;
			
			if(ghosts == null || 
				ghosts.Length == 0) continue;
			
			GameObject planetObj = 
				GameManager.Instance.GetPlanetObj(planet);
			
			if(planetObj == null) continue;

			int length = ghosts.Length;
			int counter = 0;
			
			foreach(Ghost ghost in ghosts)
			{
				// The counter advances before the null check, so a ghost without an icon still
				// takes a slot in the arc.
				counter++;
				
				GameObject ghostObj = ghost.Icon;
				
				if(ghostObj == null) continue;
				
				if(!ghostObj.gameObject.activeSelf)
					ghostObj.gameObject.SetActive(true);
				
				rotate.transform.parent = planetObj.transform;
				rotate.transform.localPosition =
				new Vector3(0.0f, -GHOST_VERT_OFFSET, 0.0f);
				rotate.transform.localEulerAngles =
				new Vector3(0.0f, 0.0f, -50.0f);
				
				ghostObj.transform.parent = rotate.transform;
				ghostObj.transform.localPosition =
				new Vector3(0.0f, GHOST_RADIUS 
				* Main.Instance.AspectScale.y,
				0.0f);
				
				Vector3 rotation = Vector3.zero;
				rotation.z = -GHOST_ARC_SIZE / (length + 1) * -counter;
				
				rotate.transform.Rotate(rotation);
				
				ghostObj.transform.parent = planetObj.transform;
				ghostObj.transform.localEulerAngles = Vector3.zero;
				ghostObj.transform.localScale = Vector3.one;
			}
		}
		
		ResourceLib.SafeDestroy(rotate);
	}
	
	//planet functions
	
	//-- task icons --------------------------------------//
	
	private void _CreatePlanetTaskIcons(NewPlanet planet)
	{
		// Combat, recruit, special and trade structures are hidden first;
		// _PositionTaskIconInPlanet reactivates only those that receive an icon.
		if(planet == null) return;
		
		if(planet.Buildings == null)
		{
			return;
		}
		
		Properties props =
			GameManager.Instance.GetPlanetProperties(planet);
		
		PlanetProperties pProps = null;
		if(props != null && props is PlanetProperties)
			pProps = (PlanetProperties)props;
		
		if(pProps != null)
		{
			pProps.SetActiveStruct(PlanetProperties.Structs.Combat,   false);
			pProps.SetActiveStruct(PlanetProperties.Structs.Recruit,  false);
			pProps.SetActiveStruct(PlanetProperties.Structs.Special,  false);
			pProps.SetActiveStruct(PlanetProperties.Structs.Trade,    false);
		}
		
		// Per-type counts pick which numbered structure a task uses. The second combat building,
		// for example, goes on CombatStructs[1].
		int combatCount = 0;
		int specialCount = 0;
		int gatherCount = 0;

		for(int i = 0; i < planet.Buildings.Length; ++i)
		{
			if(planet.Buildings[i] == null) {
				continue;
			}
			
			
 			NewTask task	= null;

#region Factory hack
			// Factory buildings are represented by the first manufacturable task rather than by
			// their own task list.
			if(planet.Buildings[i].Name == FACTORY_NAME)
			{
				NewManufacture[] manufacture = TaskBuilder.GetManufacturables();
				if(manufacture == null)
					continue;
				
				if(manufacture.Length <= 0)
					continue;

				task	= manufacture[0];
			}
			else
			{
			if(planet.Buildings[i].Tasks == null) {
				continue;
			}
			
			if(planet.Buildings[i].Tasks.Length <= 0) {
				continue;
			}

				// Other buildings are represented by their first task; buildings with no tasks get
				// no icon.
				task	= planet.Buildings[i].Tasks[0];
			}
#endregion
			
			if(task == null) {
				continue;
			}
			
			// Count stays 0 for recruit, trade and other types, which use single structures.
			int count = 0;
			
			if(task is NewCombat) {
				combatCount++;
				count	= combatCount;
			} 
			else if(task is NewGather) {
				gatherCount++;
				count	= gatherCount;
			}
			else if(task is NewSpecial)	{
				specialCount++;
				count	= specialCount;
			}
			
			TaskIcon ti	= ResourceLoader.GetResource(PrefabID.TaskIcon).GetComponent<TaskIcon>();
			
			if(ti == null) {
				continue;
			}
			
			if(DatabaseManager.Instance != null)
			{
				// The "New" badge shows when any non-travel task of the building, or for a Factory
				// any manufacturable task, has not been done yet.
				Transform t = ti.transform.FindChild("New");
				if(t != null) 
				{
					bool con = false;
					for(int j = 0; j < planet.Buildings[i].Tasks.Length; j++)
					{
						if(planet.Buildings[i].Tasks[j] is NewTravel)
							continue;
						
						if(!DatabaseManager.Instance.HasDoneTask(
							planet.Buildings[i].Tasks[j].TaskID))
						{
							con = true;
							break;
						}
					}	

					if(!con && 
						planet.Buildings[i].Name == FACTORY_NAME)
					{
						NewManufacture[] manufacture = 
							TaskBuilder.GetManufacturables();
						if(manufacture != null)
						{
							for(int k = 0; k < manufacture.Length; ++k)
							{
								if(!DatabaseManager.Instance.HasDoneTask(
									manufacture[k].TaskID))
								{
									con = true;
									break;
								}
							}
						}
					}

					t.gameObject.SetActive(con);
				}
			}
			
			// Sprites come from the representative task only.
			ti.ChangeActionIconSprites(ResourceLoader.GetActionIconIDs(task));
			
			_PositionTaskIconInPlanet(ref ti, planet, task, count);
			
			// Dictionary.Add rejects a building already present, so both collections must be
			// cleared before rebuilding; _UpdatePlanetTaskIcons does that.
			m_tiList.Add(ti);
			m_tiDictionary.Add(planet.Buildings[i], ti);
		}
		
		// if ship and armory
		if(GameManager.Instance.GetPlanetProperties(planet) is ShipProperties)
		{
			// Ships whose armory structure is named "armory" get an extra equip icon.
			ShipProperties sProps = (ShipProperties)
				GameManager.Instance.GetPlanetProperties(planet);
			
			if(sProps.ArmoryStruct.name == ARMORY_NAME)
			{
				TaskIcon ti	= ResourceLoader.GetResource(PrefabID.TaskIcon).GetComponent<TaskIcon>();
			
				if(ti != null)
				{
					ti.ChangeActionIconSprites(ResourceLoader.GetEquipActionIconIDs());
					_PositionTaskIconInPlanet(ref ti, planet, null, -1);
					m_tiList.Add(ti);
					
					// The armory has no building of its own, so a new NewBuilding instance serves
					// as its key.
					m_tiDictionary.Add(new NewBuilding(), ti);
				}
			}			
		}
	}
	
	/// <summary>
	/// Returns null for a null building or a building without an icon.
	/// </summary>
	public TaskIcon GetTaskIconOfBuilding(NewBuilding b)
	{
		if(b == null) return null;
		
		if(m_tiList == null) return null;
		if(m_tiDictionary == null) return null;
		
		if(!m_tiDictionary.ContainsKey(b)) return null;
		
		return m_tiDictionary[b];
	}
	
	/// <summary>
	/// A null task with count -1 marks the armory icon on ships. Otherwise the task type picks the
	/// parent structure, and the icon is placed TASK_ICON_HEIGHT (times the aspect y scale) above
	/// it.
	/// </summary>
	private void _PositionTaskIconInPlanet(ref TaskIcon ti, NewPlanet planet, 
			NewTask task, int count)
	{
		if(ti == null) return;
		if(planet == null) return;

		Properties props = 
			GameManager.Instance.GetPlanetProperties(planet);

		Transform parent = null;
		
		if(props is ShipProperties)
		{
			ShipProperties sProps	= (ShipProperties)props;
			if(task == null && count == -1)
			{
				parent = sProps.ArmoryStruct.transform;
				
				Vector3 armoryPos = parent.position;
				armoryPos.y += TASK_ICON_HEIGHT * Main.Instance.AspectScale.y;
				
				ti.transform.parent = parent;		
				ti.transform.position = armoryPos;
				return;
			}
		}
		
		// Non-armory calls without a task, and travel tasks, leave the icon where it is.
		if(task == null) return;
		
		if(task is NewTravel)
			return;
		
		if(props is PlanetProperties)
		{
		PlanetProperties pProps	= (PlanetProperties)props;
		
		if(task is NewGather) 
		{
			// Count is 1-based, so count 2 selects index 1. When count exceeds the array, no
			// parent is found and the icon stays unplaced; gather structures are not re-activated
			// here.
			if(count-1 < pProps.GatherStructs.Length)
				parent	= pProps.GatherStructs[count-1].transform;
		}
		else if(task is NewCombat) 
		{
			if(count-1 < pProps.CombatStructs.Length)
			{
				parent	= pProps.CombatStructs[count-1].transform;
				pProps.CombatStructs[count-1].SetActive(true);
			}
		}
		else if(task is NewRecruit) 
		{
			parent	= pProps.RecruitStruct.transform;
			pProps.RecruitStruct.SetActive(true);
		}
		else if(task is NewTrade)
		{
			parent	= pProps.TradeStruct.transform;
			pProps.TradeStruct.SetActive(true);
		}
		else if(task is NewSpecial) 
		{
			if(count-1 < pProps.SpecialStructs.Length)
			{
				parent	= pProps.SpecialStructs[count-1].transform;
				pProps.SpecialStructs[count-1].SetActive(true);
			}
		}
		else 
		{
			Debug.LogError("Invalid task in planet " + planet.Name + "! " + task.Name);
		}
		
		}
		else if(props is ShipProperties)
		{
			ShipProperties sProps = (ShipProperties)props;
			
			if(task is NewResearch)
			{
				parent = sProps.ResearchStruct.transform;
			}
			else if(task is NewManufacture)
			{
				parent = sProps.ManufactureStruct.transform;
			}
			else
			{
				Debug.LogError("Invalid task in ship!" + planet.Name + "! " + task.Name);
			}
		}
		
		// Unmatched or out-of-range cases leave the icon unparented at its spawn position.
		if(parent == null) return;
		
		Vector3 pos = parent.position;
		pos.y += TASK_ICON_HEIGHT * Main.Instance.AspectScale.y;
		
		ti.transform.parent = parent;		
		ti.transform.position = pos;

	}
	
	private void _DestroyPlanetTaskIcons()
	{
		// GameObject.Destroy takes effect at the end of the frame, but the collections are emptied
		// at once.
		for(int z = 0; z < m_tiList.Count; z++)
			GameObject.Destroy(m_tiList[z].gameObject);
		
		m_tiList.Clear();
		m_tiDictionary.Clear();
	}
	
	public void UpdatePlanetTaskIcons(NewPlanet planet)
	{
		_UpdatePlanetTaskIcons(planet);
	}
	
	/// <summary>
	/// Destroying first keeps m_tiDictionary free of keys that would make Add fail.
	/// </summary>
	private void _UpdatePlanetTaskIcons(NewPlanet planet)
	{
		// destroy all
		_DestroyPlanetTaskIcons();
		// create all
		_CreatePlanetTaskIcons(planet);
	}
	
	//-- packaged functions ------------------------------//
	//////////////////// private Gets    ////////////////////
	//-- based on gameview -------------------------------//
	private void _GoToPlanetUI(NewPlanet planet)
	{
		// A null planet leaves the current view unchanged.
		if(planet == null) return;
		
		// The highlight is cleared after the switch, so no planet stays selected in the planet
		// view.
		_HideGalaxyUI();
		_ShowPlanetUI(planet);
		
		_Deselect();
	}
	
	/// <summary>
	/// Lines and hero icons are restored, and the planet's task icons are destroyed.
	/// </summary>
	private void _GoToGalaxyUI()
	{
		_ShowGalaxyUI();
		_HidePlanetUI();
	}
	
	private void _HideAllUI()
	{
		_HideGalaxyUI();
		_HidePlanetUI();
	}

	// galaxy
	private void _ShowGalaxyUI()
	{
		// call show
		_ShowLines(true);
		_UpdateHeroIcons();
	}
	
	private void _HideGalaxyUI()
	{
		// call hide
		_ShowLines(false);
		_HideHeroIcons();
	}
	
	private void _ShowPlanetUI(NewPlanet planet)
	{
		// Task icons are built first because hero placement looks them up in m_tiDictionary.
		_CreatePlanetTaskIcons(planet);
		_UpdateHeroIconsPlanet(planet);
	}
	
	private void _HidePlanetUI()
	{
		_DestroyPlanetTaskIcons();
	}
}
