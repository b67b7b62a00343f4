/*
 * Loads game content from a SQLite file into the builder classes and tracks per-save task, route
 * and sector progress. Initialize resets the verification state, and HasInitialized is then
 * polled: once DbAccess.VerifyDatabases reports true, _InitializeBuilders reads weapons, armors,
 * resource nodes, enemies, planets, heroes, routes, route-unlock pairs and dialogues and hands the
 * rows to ItemBuilder, UnitBuilder and PlanetBuilder. Completing tasks goes through _UnlockTasks,
 * which records the finished ids and queries the unlockonetomany table for follow-up tasks. It
 * places those on planets with their dialogues, then unlocks routes whose paired tasks are done.
 * Route unlocks are queued while GameUIManager is absent and replayed by UnlockRoutes. Every query
 * goes through _SqlSelectCommand, which opens a fresh connection to the first entry of
 * m_perDataPaths.
 */
using UnityEngine;
using      Mono.Data.Sqlite;
using System.Collections.Generic;
using System.IO;          //provides storage capability
using System.Text;        //string manipulation
using System.Data;
using System;

/// <summary>
/// Scene singleton holding two kinds of state: static content loaded from the database, and
/// progress fields that ResetVariables clears.
/// </summary>
public class DatabaseManager : Manager {
	// constants
	private const int POSITION_MULTIPLIER = 100;

	// singleton
	private static DatabaseManager s_instance;

	// database copy paths
	private string[] m_dataPaths = new string[]{ "test.db"};
	/// <summary>
	/// _Initialize replaces this initializer with a same-length array of null entries, and the
	/// array is then passed by ref to DbAccess.VerifyDatabases. Every SQL helper connects to entry
	/// 0 and returns without querying while that entry is null or empty.
	/// </summary>
	private string[] m_perDataPaths = new string[]{ Application.streamingAssetsPath + "/test.db"};
	/// <summary>
	/// Reset to 0 in _Initialize and passed by ref on every HasInitialized poll, so verification
	/// progress carries over between polls.
	/// </summary>
	private int m_verificationIndex;
	/// <summary>
	/// Passed by ref to VerifyDatabases on every poll, so the same request object persists across
	/// frames.
	/// </summary>
	private WWW m_dbWWW;

	// storage sets
	private Dictionary<PlanetID, PlanetDB> m_planetDict;
	/// <summary>
	/// Keyed by row position in hero_id order, not by the stored hero_id value.
	/// </summary>
	private Dictionary<HeroID, HeroDB> m_heroDict;
	/// <summary>
	/// Keyed by row position in weapon_id order; ItemBuilder receives the same keys.
	/// </summary>
	private Dictionary<WeaponID, EquipDB> m_weaponDict;
	/// <summary>
	/// Keyed by row position in armor_id order; ItemBuilder receives the same keys.
	/// </summary>
	private Dictionary<ArmorID, EquipDB> m_armorDict;
	/// <summary>
	/// Every resource-node row; GetResourceNodes filters it linearly by task id.
	/// </summary>
	private List<ResourceNodeDB> m_rNodes;
	/// <summary>
	/// Holds only routes whose two planets PlanetBuilder could return at load time, keyed by
	/// route_id.
	/// </summary>
	private Dictionary<int, RouteDB> m_routeDict;
	/// <summary>
	/// Every dialogue row. _AddTaskToPlanet picks the rows whose unlockedTaskID matches the task
	/// being added.
	/// </summary>
	private List<DialogueDB> m_taskDialogues;
	/// <summary>
	/// Routes unlocked while GameUIManager.Instance was null; UnlockRoutes replays them and then
	/// sets this to null.
	/// </summary>
	private List<RouteDB> m_routesToUnlock;
	/// <summary>
	/// One row per unlockroutes entry: column 0 is a task id and column 1 is the route id that task
	/// helps unlock.
	/// </summary>
	private int[,] m_routeUnlocks;

	// other variables
	private Dictionary<int, Message[]> m_tapDialogs;
	/// <summary>
	/// Null until the first non-negative id reaches _UnlockTasks; route and follow-up requirement
	/// checks read it.
	/// </summary>
	private List<int> m_taskIDsDone;
	/// <summary>
	/// Follow-up task ids already placed on planets; _UnlockTasks and UnlockAllTasks skip any id
	/// found here.
	/// </summary>
	private List<int> m_taskIDsUnlocked;
	/// <summary>
	/// Set only when task 14 is completed through _UnlockTasks.
	/// </summary>
	private bool m_isTutorialDone = false;
	/// <summary>
	/// Route ids already drawn, so a route reached through several tasks is added only once.
	/// </summary>
	private List<int> m_routesUnlocked;
	/// <summary>
	/// Task ids that _AddTaskToPlanet refuses to place. TaskExclusionList and SetTaskExclusionList
	/// round-trip it with -1 standing for an empty list.
	/// </summary>
	private List<int> m_taskAddExclusion;

	// persistent special items
	private bool m_isCottonSpecial = false;
	/// <summary>
	/// These special flags are raised by _AddTaskToPlanet when certain task ids are unlocked, and
	/// each is lowered by IsSpecialItemGatherable when its matching task is checked.
	/// </summary>
	private bool m_isNightSpecial = false;
	private bool m_isAbandonedSpecial = false;
	private bool m_isMountainSpecial = false;
	private bool m_isMachineSpecial = false;

	// persistent sector progress
	private int m_sectorNumber = 0;

    /// <summary>
    /// Returns null before Awake and after OnDestroy, so callers null-check it.
    /// </summary>
    public static DatabaseManager Instance {
		get {
			return s_instance;
		}
	}


	/// <summary>
	/// The most recently awoken instance overwrites the reference.
	/// </summary>
	private void Awake() {
		s_instance = this;
	}


	private void OnDestroy() {
		s_instance = null;
	}


	#region EXECUTABLES
	/// <summary>
	/// The params are ignored; only the path array and verification index are reset.
	/// </summary>
	public override void Initialize(params object[] param) {
		_Initialize();
	}


	public override void UpdateManager(float dt) {
		_UpdateManager();
	}


	public override void PauseManager() {
	}


	public override void UnpauseManager() {
		_UnpauseManager();
	}


	public override void DisposeManager() {
		_DisposeManager();
	}


	/// <summary>
	/// Meant to be polled. Every call that returns true also runs _InitializeBuilders, which
	/// rebuilds the content dictionaries.
	/// </summary>
	public override bool HasInitialized() {
		return _HasInitialized();
	}
	#endregion


	#region PRIVATEMETHODS
	/// <summary>
	/// Sizes the working path array to match m_dataPaths and restarts verification at the first
	/// database.
	/// </summary>
	private void _Initialize() {
		this.m_perDataPaths = new string[this.m_dataPaths.Length];
		this.m_verificationIndex = 0;
	}


	private void _UpdateManager() { 
	}


	private void _UnpauseManager() {
	}


	/// <summary>
	/// Delegates to the base Manager disposal; none of this class's own fields are cleared here.
	/// </summary>
	private void _DisposeManager() {
		base.DisposeManager ();
	}


	/// <summary>
	/// Builders are loaded only after verification succeeds, because every loader reads through
	/// m_perDataPaths[0].
	/// </summary>
	private bool _HasInitialized() {
		if(DbAccess.VerifyDatabases(ref this.m_dbWWW, ref this.m_verificationIndex
			, this.m_dataPaths, ref this.m_perDataPaths)) {
            _InitializeBuilders();

			return true;
		}
        
		return false;
	}
	#endregion


	#region ACCESSORS
	/// <summary>
	/// Maps fixed task ids to a one-time special item while that task's flag is raised, and lowers
	/// the flag so the item is offered once. With no match, specialID stays SpecialID.Size and is
	/// passed on unchanged.
	/// </summary>
	public Item IsSpecialItemGatherable(int taskID) {
		SpecialID specialID = SpecialID.Size;

		if(taskID == 84 && m_isCottonSpecial) {
			specialID = SpecialID.Rare_Golden__Thread;
			m_isCottonSpecial = false;
		}
		else if(taskID == 170 && m_isNightSpecial) {
			// This case yields no item of its own. It completes task 173 through the normal unlock
			// path, and specialID stays SpecialID.Size.
			UnlockTasks(new int[]{173});
			m_isNightSpecial = false;
		}
		else if(taskID == 105 && m_isAbandonedSpecial) {
			specialID = SpecialID.Engraved__Stone_Handle;
			m_isAbandonedSpecial = false;
		}
		else if(taskID == 218 && m_isMountainSpecial) {
			specialID = SpecialID.Iced_Candy__Crystal;
			m_isMountainSpecial = false;
		}
		else if(taskID == 203 && m_isMachineSpecial) {
			specialID = SpecialID.Silver_Cog;
			m_isMachineSpecial = false;
		}

		// Stays null when GameManager or its inventory is missing, or when the item is already
		// held.
		Item newItem = null;

		if(GameManager.Instance != null && GameManager.Instance.Inventory != null
			&& !GameManager.Instance.Inventory.Contains (specialID))
			newItem = ItemBuilder.CreateInstance (specialID, 1);

		return newItem;
	}


	/// <summary>
	/// Example with AspectScale.x of 1: x_coordinate 150 and y_coordinate 80 give (50, -20) * 100 =
	/// (5000, -2000). Unknown planets, or calls before planets are loaded, give Vector2.zero.
	/// </summary>
	public Vector2 GetPlanetWorldPos(PlanetID pID) {
		if(m_planetDict != null && m_planetDict.ContainsKey(pID) == true) {
			Vector2 vec = Vector2.zero;
			PlanetDB pDB = m_planetDict[pID];
			vec.x = (pDB.x_coordinate-POSITION_MULTIPLIER);
			vec.y = (m_planetDict[pID].y_coordinate-POSITION_MULTIPLIER);
			// Both axes use AspectScale.x, so horizontal aspect alone sets the scale.
			return vec*Main.Instance.AspectScale.x*POSITION_MULTIPLIER;
		}

		return Vector2.zero;
	}


	/// <summary>
	/// Returns every loaded route, locked or not, in dictionary enumeration order, and null before
	/// routes are loaded.
	/// </summary>
	public RouteDB[] GetPossibleRoutes() {
		if(m_routeDict == null)
			return null;

		List<RouteDB> possibleRoutes = new List<RouteDB> ();

		foreach(RouteDB r in m_routeDict.Values) {
			possibleRoutes.Add (r);
		}

		return possibleRoutes.ToArray ();
	}


	/// <summary>
	/// Completion path for real task objects: OnAdd dialogues play immediately, and the hero can
	/// receive stat bonuses.
	/// </summary>
	public void UnlockTasks(NewTask[] tasksDone, NewHero heroInTask) {
		_UnlockTasks (tasksDone, heroInTask);
	}


	/// <summary>
	/// Passes no hero and no dialogue trigger, so _UnlockTasks applies no stat bonuses and OnAdd
	/// series are attached to their tasks instead of played.
	/// </summary>
	public void UnlockTasks(int[] taskIDs) {
		_UnlockTasks (taskIDs, false, null);
	}


	/// <summary>
	/// Walks ids 1 to 277 and places every follow-up task on its planet with no requirement checks.
	/// It does not add these ids to m_taskIDsDone, so HasDoneTask and ShipSlots are unchanged.
	/// </summary>
	public void UnlockAllTasks() {
		int totalTasksCount = 277;
		int[] tasksDone = new int[totalTasksCount];

		for(int i = 0 ; i < tasksDone.Length ; ++i) {
			tasksDone [i] = i+1;
		}

		for(int i = 0 ; i < tasksDone.Length ; ++i) {
			if(tasksDone [i] < 0)
				continue;

			// useReqs false makes _GetTaskIDsUnlocked return every reward of the task, whatever
			// else it requires.
			int[] unlocks = _GetTaskIDsUnlocked (tasksDone [i], false);

			if(unlocks == null)
				continue;

			for(int j = 0 ; j < unlocks.Length ; ++j) {
				if(m_taskIDsUnlocked != null && m_taskIDsUnlocked.Contains (unlocks [j]))
					continue;

				DatabaseManager.TaskDB[] addToPlanet = _GetTaskInfomation (unlocks [j]);

				if(addToPlanet == null)
					continue;

				for(int k = 0 ; k < addToPlanet.Length ; ++k) {
					_AddTaskToPlanet (addToPlanet [k], false, null);
				}

				if(m_taskIDsUnlocked == null)
					m_taskIDsUnlocked = new List<int> ();

				if(!m_taskIDsUnlocked.Contains (unlocks [j]))
					m_taskIDsUnlocked.Add (unlocks [j]);
			}
		}

		// Without requirements, any route paired with one of these ids unlocks, and the sector
		// jumps straight to 3.
		_CheckUnlockedRoutes (tasksDone, false);

		m_sectorNumber = 3;
	}


	/// <summary>
	/// Returns null rather than an empty array when the task has no nodes or nodes are not loaded.
	/// </summary>
	public DatabaseManager.ResourceNodeDB[] GetResourceNodes(NewTask task) {
		if(m_rNodes == null)
			return null;

		List<DatabaseManager.ResourceNodeDB> returnList = new List<DatabaseManager.ResourceNodeDB> ();

		for(int i = 0 ; i < m_rNodes.Count ; ++i){
			if(task.TaskID == m_rNodes[i].taskID){
				returnList.Add(m_rNodes[i]);
			}
		}

		if(returnList != null && returnList.Count > 0)
			return returnList.ToArray();

		return null;
	}


	/// <returns>item ID</returns>
	public int GetManufactureItem(int taskID) {
		return _GetManufactureItem (taskID);
	}


	/// <summary>
	/// Returns (HeroID)(-1) when the task has no reward row or a query fails.
	/// </summary>
	public HeroID GetHeroReward(int taskID) {
		return _GetHeroReward (taskID);
	}


	/// <summary>
	/// Resolved from task ids alone, without a database query.
	/// </summary>
	public TechID GetTechResearched(int taskID) {
		return _GetTechResearched (taskID);
	}


	/// <summary>
	/// triggerOnAdd is false, so an OnAdd series is attached to the task rather than queued to
	/// play.
	/// </summary>
	public void AddDialogToTask(List<DialogueDB> dialogs, NewTask task) {
		_AddDialogToTask (dialogs, task, false, null);
	}
		

	public Requirements GetTaskNonStatRequirements(int taskID) {
		return _GetTaskNonStatRequirements (taskID);
	}


	public Rewards GetTaskNonStatRewards(int taskID) {
		return _GetTaskNonStatRewards (taskID);
	}


	public TechID[] GetTechUnlockedFromTrade(int taskID) {
		return _GetTechUnlockedFromTrade (taskID);
	}


	/// <summary>
	/// Only the first matching row is placed, with no dialogue trigger and no hero.
	/// </summary>
	public void AddTaskToPlanet(int taskID) {
		DatabaseManager.TaskDB[] addToPlanet = _GetTaskInfomation (taskID);

		if(addToPlanet == null || addToPlanet.Length <= 0)
			return;

		_AddTaskToPlanet (addToPlanet [0], false, null);
	}


	/// <summary>
	/// Returns a copy, so callers cannot change progress through it; null before any completion.
	/// </summary>
	public int[] TasksDone {
		get {
			if(m_taskIDsDone == null)
				return null;
			else
				return m_taskIDsDone.ToArray();
		}
	}


	public bool HasDoneTask(int taskID) {
		if(m_taskIDsDone == null)
			return false;

		return m_taskIDsDone.Contains (taskID);
	}


	/// <summary>
	/// Queued when no GameUIManager exists yet; UnlockRoutes draws it later.
	/// </summary>
	public void InitalizeTutorial() {
		_UnlockRoute (1);
	}


	/// <summary>
	/// Same queueing as the tutorial route; ids missing from m_routeDict are skipped.
	/// </summary>
	public void InitializeSectorOne() {
		_UnlockRoute (34);
		_UnlockRoute (39);
		_UnlockRoute (69);
	}


	/// <summary>
	/// Filled by _AddDialogToTask from OnTap series; null when the task has none.
	/// </summary>
	public Message[] GetTapDialog(int taskID) {
		if(m_tapDialogs != null && m_tapDialogs.ContainsKey (taskID))
			return m_tapDialogs [taskID];
		return null;
	}


	public bool IsTutorialDone {
		get {
			return m_isTutorialDone;
		}
	}


	/// <summary>
	/// Returns with the queue intact while the UI is still missing. With the UI present,
	/// _UnlockRoute draws each route instead of requeuing it, so the queue can safely be cleared
	/// afterwards.
	/// </summary>
	public void UnlockRoutes() {
		if(GameUIManager.Instance == null || m_routesToUnlock == null)
			return;

		for(int i = 0 ; i < m_routesToUnlock.Count ; ++i) {
			_UnlockRoute (m_routesToUnlock [i]);
		}

		m_routesToUnlock = null;
	}


	/// <summary>
	/// Replaces the whole list; a null argument keeps the current one. The -1 entries that
	/// TaskExclusionList writes for an empty list are dropped here.
	/// </summary>
	public void SetTaskExclusionList(int[] tasksNotToAdd) {
		if(tasksNotToAdd == null)
			return;

		m_taskAddExclusion = new List<int> ();

		for(int i = 0 ; i < tasksNotToAdd.Length ; ++i) {
			if(tasksNotToAdd[i] == -1)
				continue;

			m_taskAddExclusion.Add (tasksNotToAdd [i]);
		}
	}


	/// <summary>
	/// Lazily creates the list and ignores duplicates.
	/// </summary>
	public void AddTaskToExclusion(int taskID) {
		if(m_taskAddExclusion == null)
			m_taskAddExclusion = new List<int> ();

		if(!m_taskAddExclusion.Contains (taskID))
			m_taskAddExclusion.Add (taskID);
	}


	public void RemoveTaskFromExclusion(int taskID) {
		if(m_taskAddExclusion != null && m_taskAddExclusion.Contains (taskID))
			m_taskAddExclusion.Remove (taskID);
	}


	/// <summary>
	/// Never returns null or an empty array: with no list, the single entry -1 stands for "none".
	/// </summary>
	public int[] TaskExclusionList {
		get {
			if(m_taskAddExclusion == null)
				return new int[]{-1};

			return m_taskAddExclusion.ToArray ();
		}
	}


	public int SectorNumber {
		get {
			return m_sectorNumber;
		}
	}


	/// <summary>
	/// Base of 2 plus one for each of three completed tasks, giving 2 to 5. Example: with 222 and
	/// 243 done, the count is 4.
	/// </summary>
	public int ShipSlots {
		get {
			int count = 2;

			if(m_taskIDsDone != null) {
				if(m_taskIDsDone.Contains (222))
					++ count;
				if(m_taskIDsDone.Contains (229))
					++ count;
				if(m_taskIDsDone.Contains (243))
					++ count;
			}

			return count;
		}
	}


	/// <summary>
	/// Clears progress only. Loaded content, m_tapDialogs, the pending route queue and any
	/// UnitBuilder stat bonuses are left as they are.
	/// </summary>
	public void ResetVariables() {
		m_taskIDsDone = null;
		m_taskIDsUnlocked = null;
		m_isTutorialDone = false;
		m_routesUnlocked = null;
		m_taskAddExclusion = null;

		m_isCottonSpecial = false;
		m_isNightSpecial = false;
		m_isAbandonedSpecial = false;
		m_isMountainSpecial = false;
		m_isMachineSpecial = false;

		m_sectorNumber = 0;
		}
	#endregion


	#region INITIALIZE
	/// <summary>
	/// Looks at every follow-up of the task, ignoring requirements, and keeps those that map to a
	/// tech.
	/// </summary>
	private TechID[] _GetTechUnlockedFromTrade(int taskID) {
		List<TechID> techIDs = new List<TechID> ();
		int[] unlockedTasks = _GetTaskIDsUnlocked (taskID, false);

		if(unlockedTasks != null) {
			for(int i = 0 ; i < unlockedTasks.Length ; ++i) {
				TechID tech = _GetTechResearched (unlockedTasks [i]);
				if(tech != TechID.Size)
					techIDs.Add (tech);
			}
		}

		return techIDs.ToArray ();
	}


	/// <summary>
	/// Ids 220 to 251 map linearly, so 225 gives (TechID)7; other unlisted ids give TechID.Size,
	/// meaning no tech.
	/// </summary>
	private TechID _GetTechResearched(int taskID) {
		if(taskID == 12)
			return TechID.Stardust_Bomb;
		else if(taskID == 14)
			return TechID.Hyperdrive;
		else if(taskID >= 220 && taskID <= 251)
			return (TechID)(taskID - 218);

		return TechID.Size;
	}


	/// <summary>
	/// Two lookups: the first reward item id of the task, then that item's name parsed as an
	/// integer and shifted to zero-based. Example: name "3" gives (HeroID)2.
	/// </summary>
	private HeroID _GetHeroReward(int taskID) {
		string fetchCommand = "SELECT item_id FROM taskitemrewards WHERE task_id = "+taskID;

		//Returns the count of the number of items an event has.
		int count1 = _SqlCountCommand(fetchCommand);

		// -1 from a failed count also lands here.
		if(count1 < 1) return (HeroID)(-1);

		//Stores the result of a query to the database table.
		object[][] result = _SqlSelectCommand(fetchCommand);

		if(result == null){Debug.Log("no result"); return (HeroID)(-1);}

		if(result.Length == 0 || result[0].Length == 0) return (HeroID)(-1);

		// Only the first reward row counts when a task has several.
		int itemType = (int)result[0][0];

		result = _SqlSelectCommand("SELECT name FROM items WHERE item_id = "+itemType);

		if(result == null){Debug.Log("no result"); return (HeroID)(-1);}

		int hero = -1;

		// int.TryParse sets hero to 0 on failure, so an unparsable name returns (HeroID)(-1).
		int.TryParse((string)result[0][0], out hero);

		if(hero==-1) Debug.Log("wrong database content");

		return (HeroID)(hero-1); 
	}


	/// <summary>
	/// Same first-row lookup as _GetHeroReward, returning the raw item id.
	/// </summary>
	private int _GetManufactureItem(int taskID) {
		string fetchCommand = "SELECT item_id FROM taskitemrewards WHERE task_id = "+taskID;

		//Returns the count of the number of items an event has.
		int count1 = _SqlCountCommand(fetchCommand);

		if(count1 < 1) return -1;

		//Stores the result of a query to the database table.
		object[][] result = _SqlSelectCommand(fetchCommand);

		if(result == null){Debug.Log("no result"); return -1;}

		if(result.Length == 0 || result[0].Length == 0) return -1;

		return (int)result[0][0];
	}


	/// <summary>
	/// Records each id as done and advances tutorial and sector state. It then places each
	/// follow-up whose requirements are met and finally checks route unlocks. Negative ids are
	/// skipped, so -1 padding is harmless.
	/// </summary>
	private void _UnlockTasks(int[] taskIDs, bool triggerDialogue, NewHero heroInTask) {
		for(int i = 0 ; i < taskIDs.Length ; ++i) {
			if(taskIDs[i] < 0)
				continue;

			// Created before any Contains call, because _GetTaskIDsUnlocked and
			// _CheckUnlockedRoutes read it for requirements.
			if(m_taskIDsDone == null)
				m_taskIDsDone = new List<int> ();

			// Sectors only move forward one step at a time: 275 counts only in sector 1, and 276
			// only in sector 2.
			if(taskIDs[i] == 14) {
				m_isTutorialDone = true;

				if(m_sectorNumber == 0)
					m_sectorNumber = 1;
			}
			else if(taskIDs[i] == 275 && m_sectorNumber == 1)
				m_sectorNumber = 2;
			else if(taskIDs[i] == 276 && m_sectorNumber == 2)
				m_sectorNumber = 3;

			// The id is recorded before its follow-ups are queried, because _GetTaskIDsUnlocked
			// lists this same task among the requirements and would otherwise refuse to unlock.
			if(!m_taskIDsDone.Contains (taskIDs[i])) {
				m_taskIDsDone.Add (taskIDs[i]);

				// Stat bonuses apply only on the first completion and only when a hero is given,
				// which the int-array overload never does.
				if(heroInTask != null) {
					if(taskIDs[i] == 225) {
						UnitBuilder.IncreaseUnlockedStats (0.05f, 0, 0);
					}
					else if(taskIDs[i] == 226) {
						UnitBuilder.IncreaseUnlockedStats (0.05f, 0, 0);
					}
					else if(taskIDs[i] == 245) {
						UnitBuilder.IncreaseUnlockedStats (0, 0, 0.1f);
					}
					else if(taskIDs[i] == 246) {
						UnitBuilder.IncreaseUnlockedStats (0.05f, 0.05f, 0);
					}
					else if(taskIDs[i] == 249) {
						UnitBuilder.IncreaseUnlockedStats (0, 0, 0.05f);
					}
				}
			}

			// Follow-ups are queried even for repeated completions; already unlocked ones are
			// skipped just below.
			int[] unlocks = _GetTaskIDsUnlocked (taskIDs [i], true);

			if(unlocks == null)
				continue;

			for(int j = 0 ; j < unlocks.Length ; ++j) {
				if(m_taskIDsUnlocked != null && m_taskIDsUnlocked.Contains (unlocks [j]))
					continue;

				DatabaseManager.TaskDB[] addToPlanet = _GetTaskInfomation (unlocks [j]);

				if(addToPlanet == null)
					continue;

				for(int k = 0 ; k < addToPlanet.Length ; ++k) {
					_AddTaskToPlanet (addToPlanet [k], triggerDialogue, heroInTask);
				}

				if(m_taskIDsUnlocked == null)
					m_taskIDsUnlocked = new List<int> ();

				if(!m_taskIDsUnlocked.Contains (unlocks [j]))
					m_taskIDsUnlocked.Add (unlocks [j]);
			}
		}

		// Runs after the whole batch so routes needing several of these tasks can unlock in the
		// same call.
		_CheckUnlockedRoutes (taskIDs, true);
	}


	/// <summary>
	/// Converts task objects to ids and always enables OnAdd dialogue playback.
	/// </summary>
	private void _UnlockTasks(NewTask[] tasksDone, NewHero heroInTask) {
		if(tasksDone == null)
			return;

		int[] taskIDsDone = new int[tasksDone.Length];

		for(int i = 0 ; i < tasksDone.Length ; ++i) {
			taskIDsDone [i] = tasksDone [i].TaskID;
		}

		_UnlockTasks (taskIDsDone, true, heroInTask);
	}


	/// <summary>
	/// A route may be paired with several tasks. With useReqs it unlocks only when every paired
	/// task is in m_taskIDsDone. Example: route 5 paired with tasks 10 and 11 stays locked after 10
	/// and unlocks once 11 is also done.
	/// </summary>
	private void _CheckUnlockedRoutes(int[] unlockedTaskIDs, bool useReqs) {
		if(m_routeUnlocks == null || m_routeDict == null)
			return;

		List<int> routesToUnlock = new List<int> ();

		for(int i = 0 ; i < unlockedTaskIDs.Length ; ++i) {
			for(int j = 0 ; j < m_routeUnlocks.GetLength(0) ; ++j) {
				if(m_routeUnlocks [j, 0] == unlockedTaskIDs [i])
					routesToUnlock.Add (m_routeUnlocks [j, 1]);
			}
		}

		// Duplicate route ids can appear here; _UnlockRoute ignores ones already recorded.
		for(int i = 0 ; i < routesToUnlock.Count ; ++i) {
			bool shouldUnlock = true;

			if(useReqs) {
				for(int j = 0 ; j < m_routeUnlocks.GetLength(0) ; ++j) {
					if(m_routeUnlocks [j, 1] != routesToUnlock [i])
						continue;

					if(!m_taskIDsDone.Contains (m_routeUnlocks [j, 0])) {
						shouldUnlock = false;
						break;
					}
				}
			}

			if(shouldUnlock && m_routeDict.ContainsKey (routesToUnlock [i]))
				_UnlockRoute (m_routeDict [routesToUnlock [i]]);
		}
	}


	/// <summary>
	/// Ids absent from m_routeDict, such as routes with a missing planet, are silently ignored.
	/// </summary>
	private void _UnlockRoute(int routeID) {
		if(m_routeDict == null)
			return;
		
		if(m_routeDict.ContainsKey (routeID)) {
			_UnlockRoute (m_routeDict [routeID]);
		}
	}


	/// <summary>
	/// Without a GameUIManager the route is only queued, so nothing is marked unlocked yet. The id
	/// is recorded before the planet lookup, so a route whose planets are missing still counts as
	/// unlocked and is not retried.
	/// </summary>
	private void _UnlockRoute(RouteDB routeInfo) {
		if(GameUIManager.Instance == null) {
			if(m_routesToUnlock == null)
				m_routesToUnlock = new List<RouteDB> ();

			m_routesToUnlock.Add (routeInfo);
			return;
		}

		if(m_routesUnlocked == null)
			m_routesUnlocked = new List<int> ();

		if(m_routesUnlocked.Contains (routeInfo.routeID))
			return;
		
		m_routesUnlocked.Add (routeInfo.routeID);

		NewPlanet planetFirst = PlanetBuilder.GetPlanet (routeInfo.first);
		NewPlanet planetSecond = PlanetBuilder.GetPlanet (routeInfo.second);

		if(planetFirst == null || planetSecond == null)
			return;

		// The route is registered with RouteBuilder before the line is drawn; both use the same
		// planet pair.
		RouteBuilder.AddRoute (planetFirst, planetSecond, routeInfo.distance);

		GameUIManager.Instance.CreateLine (planetFirst, planetSecond);

		if(HUDManager.Instance != null)
			HUDManager.Instance.AddNotification ("A route between "+planetFirst.Name+" and "+planetSecond.Name+" has been unlocked!");
	}


	/// <summary>
	/// Places a newly unlocked task. Certain ids only raise special-item flags. Type 0 reveals a
	/// planet. Research tasks go to the ship's lab, and every other non-travel type gets its own
	/// building plus a notice.
	/// </summary>
	private void _AddTaskToPlanet(TaskDB info, bool triggerOnAdd, NewHero heroInTask) {
		// These four ids return right after raising their flag, so they never become visible
		// tasks; 203 raises its flag and continues.
		if(info.taskID == 86) {
			m_isCottonSpecial = true;
			return;
		}

		if(info.taskID == 107) {
			m_isAbandonedSpecial = true;
			return;
		}

		if(info.taskID == 173) {
			m_isNightSpecial = true;
			return;
		}

		if(info.taskID == 96) {
			m_isMountainSpecial = true;
			return;
		}

		if(info.taskID == 203) {
			m_isMachineSpecial = true;
		}

		// Combat tasks pass this check even when already unlocked, so AddTaskToPlanet can place
		// another instance of one.
		if(m_taskIDsUnlocked != null && m_taskIDsUnlocked.Contains (info.taskID) && info.taskType != TaskTypeID.Combat)
			return;

		if(m_taskAddExclusion != null && m_taskAddExclusion.Contains (info.taskID))
			return;

		NewPlanet planetToAddTo = PlanetBuilder.GetPlanet (info.location);

		if(planetToAddTo == null)
			return;

		NewTask newTask = TaskBuilder.CreateTaskInstance (info);

		// Type 0 (tasktype_id 1 after the shift in _FillTaskDB) marks a discovery: the planet
		// becomes travellable and appears on the map, and the task itself is not placed.
		if(info.taskType == 0) {
			planetToAddTo.IsTravellable = true;

			NewMapBuilder.CreatePlanet (planetToAddTo.ID);

			if(GameUIManager.Instance != null)
				GameUIManager.Instance.AddTappableToPlanet (planetToAddTo.ID);

			if(HUDManager.Instance != null)
				HUDManager.Instance.AddNotification ("Planet "+PlanetBuilder.GetPlanet (info.location).Name+" has been found!");
			return;
		}

		if(newTask == null)
			return;
		
		newTask.UnlockTask ();

		// Dialogues are chosen by the task that unlocked them; _AddDialogues then routes each to
		// its taskIDToAdd.
		List<DialogueDB> taskDialogues = new List<DialogueDB> ();

		if(m_taskDialogues != null) {
			for(int i = 0 ; i < m_taskDialogues.Count ; ++i) {
				if(m_taskDialogues [i].unlockedTaskID == info.taskID)
					taskDialogues.Add (m_taskDialogues [i]);
			}
		}

		_AddDialogues (taskDialogues.ToArray (), triggerOnAdd, heroInTask);

		if(newTask is NewTravel) {
			// do nothing
		}
		else if(newTask is NewResearch) {
			// Research tasks attach to the first ship building named exactly "Research Lab"; if
			// none exists the task is unlocked but placed nowhere.
			NewPlanet ship = PlanetBuilder.GetPlanet (PlanetID.Ship);

			if(ship != null && ship.Buildings != null) {
				foreach(NewBuilding b in ship.Buildings) {
					if(b != null && b.Name == "Research Lab") {
						b.AddTask (newTask);
						break;
					}
				}
			}
		}
		else {
			// The building is placed first, so the notice below can name the task's planet.
			NewBuilding building = new NewBuilding (newTask.Name, 1, 1);

			planetToAddTo.AddBuilding (building);
			building.AddTask (newTask);

			if(HUDManager.Instance != null
				&& newTask.Building != null && newTask.Building.Location != null) {
				if(newTask is NewGather)
					HUDManager.Instance.AddNotification ("Resources can now be gathered on Planet "+newTask.Building.Location.Name);
				else if(newTask is NewRecruit) {
					NewRecruit recruit = (NewRecruit)newTask;
					// The hero is looked up by the recruit task's ID; no notice is shown if
					// UnitBuilder has no such hero.
					NewHero h = UnitBuilder.GetHero (recruit.ID);
					if(h != null)
						HUDManager.Instance.AddNotification ("You can now attempt to recruit "+h.Name);
				}
				else if(newTask is NewCombat)
					HUDManager.Instance.AddNotification ("Hostiles have appeared on Planet "+newTask.Building.Location.Name);
				else if(newTask is NewSpecial)
					HUDManager.Instance.AddNotification (newTask.Name+" has been unlocked on Planet "+newTask.Building.Location.Name);
			}
		}
	}


	/// <summary>
	/// _InitializePlanets must run before _InitializeRoutes, which returns early without
	/// m_planetDict and keeps only routes whose planets PlanetBuilder can return.
	/// </summary>
	private void _InitializeBuilders() {
		_InitializeWeapons ();
		_InitializeArmors ();
		_InitializeResourceNodes ();
		_InitializeEnemies ();
		_InitializePlanets ();
		_InitializeHeroes ();
		_InitializeRoutes ();
		_InitializeRouteUnlock (ref m_routeUnlocks);
		_InitializeDialogues ();
	}


	/// <summary>
	/// Does nothing until some task has been completed. Otherwise it groups the dialogues by the
	/// task they attach to and hands each group to that task and, for manufacture tasks, to
	/// TaskBuilder's manufacture entry.
	/// </summary>
	private void _AddDialogues(DialogueDB[] dialogues, bool triggerOnAdd, NewHero heroInTask) {
		if(dialogues == null || m_taskIDsDone == null)
			return;

		Dictionary<int, List<DialogueDB>> taskIDAndDialogues = new Dictionary<int, List<DialogueDB>> ();

		for(int i = 0 ; i < dialogues.Length ; ++i) {
			int taskID = dialogues [i].taskIDToAdd;

			if(!taskIDAndDialogues.ContainsKey (taskID))
				taskIDAndDialogues [taskID] = new List<DialogueDB> ();

			taskIDAndDialogues [taskID].Add (dialogues [i]);
		}

		foreach(int key in taskIDAndDialogues.Keys) {
			List<DialogueDB> dInfos = taskIDAndDialogues [key];
			NewTask task = TaskBuilder.GetNonTask (key);

			_AddDialogToTask (dInfos, task, triggerOnAdd, heroInTask);

			// Each group costs two extra queries here, since GetManufactureItem counts and then
			// selects the reward rows.
			if(GetManufactureItem (key) != -1) { // if manufacture task
				TaskBuilder.AddDialogToManufacture (key, dInfos.ToArray ());
			}
		}
	}


	/// <summary>
	/// Builds one message series per EventsEnum value from the dialogues whose trigger matches,
	/// ordered by messageOrder. An OnAdd series that arrives with triggerOnAdd is queued to
	/// play at once. An OnTap series is stored as a tap dialogue, keyed by task id; the first one
	/// stored wins and later ones are ignored. All other series are attached to the task, and the
	/// isRepeatable flag of the first message applies to the whole series.
	/// </summary>
	private void _AddDialogToTask(List<DialogueDB> dInfo, NewTask addTo, bool triggerOnAdd, NewHero heroInTask) {
		if(dInfo == null || addTo == null)
			return;

		for(int seriesNum = 0 ; seriesNum < (int)EventsEnum.Size ; ++seriesNum) {
			int nextOrder = 1;
			List<DialogueDB> dInSeries = new List<DialogueDB> ();

			for(int j = 0 ; j < dInfo.Count ; ++j) {
				if((int)dInfo [j].trigger != seriesNum)
					continue;

				dInSeries.Add (dInfo [j]);
			}

			if(dInSeries.Count == 0)
				continue;

			// List.Sort is not stable, so lines sharing a messageOrder have no guaranteed relative
			// order.
			dInSeries.Sort (_ByDialogueOrder);

			Message[] messages = new Message[dInSeries.Count];

			for(int x = 0 ; x < messages.Length ; ++x) {
				// Message is a value type, so every field is set before use; the constructor calls
				// below then replace the whole value.
				Message message;
				message.dialogID = 0;
				message.text = "";
				message.speaker = null;
				message.sector = 0;

				Unit actor = null;

				// UnitID >= 0 is a hero index. -3 is the E001 enemy. Any other negative value
				// means the hero carrying out the task, but only while an OnAdd series is
				// triggered on add. Otherwise the actor stays null.
				if(dInSeries [x].IsHero) {
					if(dInSeries [x].UnitID >= 0)
						actor = UnitBuilder.GetHero ((HeroID)dInSeries [x].UnitID);
					else if(dInSeries [x].UnitID == -3)
						actor = UnitBuilder.GetEnemy (EnemyID.E001);
					else {
						if(triggerOnAdd && seriesNum == (int)EventsEnum.OnAdd)
							actor = heroInTask;
					}

					message = new Message (actor, dInSeries [x].dialogue);
				}
				else {
					// Enemy lines with a negative UnitID keep a null actor.
					if(dInSeries [x].UnitID >= 0)
						actor = UnitBuilder.GetEnemy ((EnemyID)dInSeries [x].UnitID);

					message = new Message (actor, dInSeries [x].dialogue);
				}

				//Determines the sector that a certain dialogue belongs to
				if (dInSeries [x].dialogID <= 34) message.sector = 0;
				else if (dInSeries [x].dialogID <= 170) message.sector = 1;
				else if (dInSeries [x].dialogID <= 469) message.sector = 2;
				else message.sector = 3;


				// The sector thresholds above are inclusive: dialogID 34 gives sector 0, 35 gives
				// 1, 469 gives 2 and 470 gives 3.
				message.dialogID = dInSeries [x].dialogID;

				messages [x] = message;
			}

			// When GameManager is missing, the queued OnAdd series is dropped rather than stored
			// on the task.
			if(triggerOnAdd && seriesNum == (int)EventsEnum.OnAdd) {
				if(GameManager.Instance != null)
					GameManager.Instance.AddEventToQueue(new EventTDialogue(messages));
			}
			else if(seriesNum == (int)EventsEnum.OnTap) { // special case for tap dialogues
				if (m_tapDialogs == null)
					m_tapDialogs = new Dictionary<int, Message[]>();
				if (!m_tapDialogs.ContainsKey(addTo.TaskID))
					m_tapDialogs.Add(addTo.TaskID, messages);
			}
			else if(addTo != null)
				addTo.AddDialogue ((EventsEnum)seriesNum, dInSeries [0].isRepeatable, messages);
		}
	}


	/// <summary>
	/// Orders ascending by messageOrder; equal orders compare as 0.
	/// </summary>
	private static int _ByDialogueOrder(DatabaseManager.DialogueDB first, DatabaseManager.DialogueDB second) {
		if(first.messageOrder < second.messageOrder)
			return -1;

		if(first.messageOrder > second.messageOrder)
			return 1;

		return 0;
	}


	/// <summary>
	/// List.Contains on this struct uses field-by-field equality, so only exact duplicate rows are
	/// dropped.
	/// </summary>
	private void _InitializeDialogues() {
		m_taskDialogues = new List<DialogueDB> ();

		DatabaseManager.DialogueDB[] dInfos = null;

		_GetDialogInformation (ref dInfos);

		if(dInfos == null || m_taskDialogues == null)
			return;

		for(int j = 0 ; j < dInfos.Length ; ++j) {
			if(!m_taskDialogues.Contains (dInfos [j]))
				m_taskDialogues.Add (dInfos [j]);
		}
	}


	/// <summary>
	/// Same exact-duplicate filtering as dialogues; rows differing in any field are all kept.
	/// </summary>
	private void _InitializeResourceNodes() {
		m_rNodes = new List<ResourceNodeDB>();

		DatabaseManager.ResourceNodeDB[] rNodeInfos = null;

		_GetNodeInformation(ref rNodeInfos);

		if(rNodeInfos == null || m_rNodes == null)
			return;

		for(int j = 0 ; j < rNodeInfos.Length ; ++j) {
			if(!m_rNodes.Contains(rNodeInfos[j])) {
				m_rNodes.Add(rNodeInfos[j]);
			}
		}
	}


	/// <summary>
	/// No dictionary is kept; enemies reach UnitBuilder in enemy_id order.
	/// </summary>
	private void _InitializeEnemies() {
		DatabaseManager.EnemyDB[] enemyInfos = null;

		_GetEnemyInformation (ref enemyInfos);

		if(enemyInfos == null)
			return;

		for(int j = 0 ; j < enemyInfos.Length ; ++j) {
			UnitBuilder.AddEnemy (enemyInfos [j]);
		}
	}


	/// <summary>
	/// Dictionary.Add throws if two rows share a route_id.
	/// </summary>
	private void _InitializeRoutes() {
		m_routeDict = new Dictionary<int, RouteDB> ();

		DatabaseManager.RouteDB[] routeInfos = null;

		_GetRouteInformation (ref routeInfos);

		if(routeInfos == null || m_planetDict == null)
			return;

		for(int j = 0 ; j < routeInfos.Length ; ++j) {
			NewPlanet planet1 = PlanetBuilder.GetPlanet (routeInfos[j].first);
			NewPlanet planet2 = PlanetBuilder.GetPlanet (routeInfos[j].second);

			if(planet1 != null && planet2 != null) {
				m_routeDict.Add(routeInfos[j].routeID, routeInfos[j]);
			}
		}
	}


	/// <summary>
	/// Each armor is keyed by its row position, so the ORDER BY in _GetArmorInformation defines the
	/// ArmorID values.
	/// </summary>
	private void _InitializeArmors() {
		m_armorDict = new Dictionary<ArmorID, EquipDB> ();

		DatabaseManager.EquipDB[] armorInfos = null;

		_GetArmorInformation (ref armorInfos);

		if(armorInfos == null)
			return;

		for(int j = 0 ; j < armorInfos.Length ; ++j) {
			if(!m_armorDict.ContainsKey ((ArmorID)(j))) {
				m_armorDict.Add((ArmorID)(j), armorInfos[j]);
				ItemBuilder.AddArmor (
					(ArmorID)(j), 
					armorInfos [j].name, 
					armorInfos [j].staminaMod, 
					armorInfos [j].knowledgeMod, 
					armorInfos [j].abilityMod, 
					armorInfos [j].req,
					null,
					armorInfos [j].baseStat, 
					armorInfos [j].affinity,
					armorInfos [j].modifier
				);
			}
		}
	}


	/// <summary>
	/// Keyed by row position like armors; only weapons pass racesStrong to ItemBuilder.
	/// </summary>
	private void _InitializeWeapons() {
		m_weaponDict = new Dictionary<WeaponID, EquipDB> ();

		DatabaseManager.EquipDB[] weaponInfos = null;

		_GetWeaponInformation (ref weaponInfos);

		if(weaponInfos == null)
			return;

		for(int j = 0 ; j < weaponInfos.Length ; ++j) {
			if(!m_weaponDict.ContainsKey ((WeaponID)(j))) {
				m_weaponDict.Add((WeaponID)(j), weaponInfos[j]);
				ItemBuilder.AddWeapon (
					(WeaponID)(j), 
					weaponInfos [j].name, 
					weaponInfos [j].staminaMod, 
					weaponInfos [j].knowledgeMod, 
					weaponInfos [j].abilityMod, 
					weaponInfos [j].req,
					null,
					weaponInfos [j].baseStat, 
					weaponInfos [j].affinity,
					weaponInfos [j].racesStrong,
					weaponInfos [j].modifier
				);
			}
		}
	}


	/// <summary>
	/// Public reload path: rebuilds m_heroDict and calls UnitBuilder.AddHero again for every row.
	/// </summary>
	public void InitializeHeroes() {
		_InitializeHeroes ();
	}
	private void _InitializeHeroes() {
		m_heroDict = new Dictionary<HeroID, HeroDB>();

		DatabaseManager.HeroDB[] heroInfos = null;

		_GetHeroInformation (ref heroInfos);

		if(heroInfos == null)
			return;

		for(int j = 0 ; j < heroInfos.Length ; ++j) {
			if(!m_heroDict.ContainsKey ((HeroID)(j))) {
				m_heroDict.Add((HeroID)(j), heroInfos[j]);
				UnitBuilder.AddHero (
					(HeroID)(j), 
					heroInfos [j].name, 
					heroInfos [j].race, 
					heroInfos [j].stamina, 
					heroInfos [j].knowledge, 
					heroInfos [j].ability, 
					heroInfos[j].isUnlocked
				);
			}
		}
	}


	/// <summary>
	/// Planet ids are row positions in planet_id order, and PlanetBuilder gets the same ids.
	/// </summary>
	private void _InitializePlanets() {
		m_planetDict = new Dictionary<PlanetID, PlanetDB>();

		DatabaseManager.PlanetDB[] planetInfos = null;

		_GetPlanetInformation (ref planetInfos);

		if(planetInfos == null)
			return;

		for(int j = 0 ; j < planetInfos.Length ; ++j) {
			if(!m_planetDict.ContainsKey ((PlanetID)(j))) {
				m_planetDict.Add((PlanetID)(j), planetInfos[j]);
				PlanetBuilder.AddPlanet((PlanetID)(j), planetInfos[j]);
			}
		}
	}


	/// <summary>
	/// A failed query leaves routeUnlocks as it was, null on first load, which makes
	/// _CheckUnlockedRoutes do nothing. Rows without exactly two columns stay (0, 0).
	/// </summary>
	private void _InitializeRouteUnlock(ref int[,] routeUnlocks) {
		string selectNonTaskType = "SELECT task_id, reward_id FROM unlockroutes";

		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null){Debug.Log("no result"); return;}

		routeUnlocks = new int[result.Length, 2];

		for(int i = 0 ; i < result.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID == null || resultPerID.Length != 2)
				continue;

			routeUnlocks [i, 0] = (int)resultPerID [0];
			routeUnlocks [i, 1] = (int)resultPerID [1];
		}
	}


	/// <summary>
	/// Turns one-based database ids into zero-based values and encodes the speaker as UnitID plus
	/// IsHero.
	/// </summary>
	private void _GetDialogInformation(ref DialogueDB[] dialogInfo) {
		string selectNonTaskType = "SELECT unlocked_task, task_id_toadd, event_id, hero_id, enemy_id, order_num, dialogue, is_repeatable, dialogue_id FROM dialogues";

		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null){Debug.Log("no result"); return;}

		dialogInfo = new DialogueDB[result.Length];

		for(int i = 0 ; i < dialogInfo.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				dialogInfo[i].unlockedTaskID = (int)resultPerID[0];
				dialogInfo[i].taskIDToAdd = (int)resultPerID[1];
				// event_id is one-based, so event_id 1 becomes EventsEnum value 0.
				dialogInfo[i].trigger = (EventsEnum)((int)resultPerID[2] - 1);

				//Because hero id 0 and no hero id is 0
				if ((int)resultPerID [4] != 0) {
					// A non-zero enemy_id wins: enemy_id 4 gives UnitID 3 with IsHero false. Null
					// enemy_id arrives as 0 from _SqlSelectCommand.
					dialogInfo [i].UnitID = (int)resultPerID [4] - 1;
					dialogInfo [i].IsHero = false;
				} else {
					// hero_id 2 gives UnitID 1. hero_id 0 gives -1, which _AddDialogToTask treats
					// as the hero doing the task, and hero_id -1 becomes -3.
					dialogInfo [i].UnitID = (int)resultPerID [3] - 1;
					//Because no character id is -1
					if ((int)resultPerID [3] == -1) {
						dialogInfo [i].UnitID = -3;
					}
					dialogInfo [i].IsHero = true;
				}

				dialogInfo[i].messageOrder = (int)resultPerID[5];
				dialogInfo[i].dialogue = (string)resultPerID[6];
				// Any non-zero is_repeatable counts as true.
				dialogInfo[i].isRepeatable = !(0 == (int)resultPerID[7]);
				dialogInfo [i].dialogID = (int)resultPerID [8];
			}
		}
	}


	/// <summary>
	/// hit_chance is cast to float, so it must come back as REAL from _SqlSelectCommand.
	/// </summary>
	private void _GetNodeInformation(ref ResourceNodeDB[] rNodeDBs) {
		string selectNonTaskType = "SELECT task_id, resource_id, amount_per_hit, min_multiplier, max_multiplier, hit_chance FROM resourcenodes";

		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null){Debug.Log("no result"); return;}

		rNodeDBs = new ResourceNodeDB[result.Length];

		for(int i = 0 ; i < rNodeDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				rNodeDBs[i].taskID = (int)resultPerID[0];
				rNodeDBs[i].itemID = (int)resultPerID[1];
				rNodeDBs[i].amountPerHit = (int)resultPerID[2];
				rNodeDBs[i].minMultiplier = (int)resultPerID[3];
				rNodeDBs[i].maxMultiplier = (int)resultPerID[4];
				rNodeDBs[i].hitChance = (float)resultPerID[5];
			}
		}
	}


	/// <summary>
	/// Planet ids shift from one-based to zero-based to match PlanetBuilder; dotnumber becomes the
	/// route distance.
	/// </summary>
	private void _GetRouteInformation(ref RouteDB[] routeDBs) {
		string selectNonTaskType = "SELECT planet1_id, planet2_id, dotnumber, route_id FROM routes";

		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null){Debug.Log("no result"); return;}

		routeDBs = new RouteDB[result.Length];

		for(int i = 0 ; i < routeDBs.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				routeDBs[i].first = (PlanetID)(((int)resultPerID[0])-1);
				routeDBs[i].second = (PlanetID)(((int)resultPerID[1])-1);
				routeDBs[i].distance = (int)resultPerID[2];
				routeDBs[i].routeID = (int)resultPerID[3];
			}
		}
	}


	/// <summary>
	/// Columns map as defense to baseStat and dodge_chance to modifier. Row i gets armorID i-1,
	/// while _InitializeArmors keys the same row as (ArmorID)i.
	/// </summary>
	private void _GetArmorInformation(ref EquipDB[] affDBs) {
		string selectFullInfo = "SELECT name, defense, dodge_chance, affinity_id, " +
			"stamina_required, knowledge_required, ability_required, " +
			"stamina_reward, knowledge_reward, ability_reward FROM armors ORDER BY (armor_id) ASC";

		object[][] result = _SqlSelectCommand(selectFullInfo);

		if(result == null){Debug.Log("no result"); return;}

		affDBs = new EquipDB[result.Length];

		for(int i = 0 ; i < affDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				affDBs[i].armorID = (ArmorID)(i-1);
				affDBs[i].name = (string)resultPerID[0];
				affDBs[i].baseStat = (int)resultPerID[1];
				affDBs[i].modifier = (float)resultPerID[2];
				affDBs[i].affinity = (Affinity)(int)resultPerID[3];
				affDBs[i].req = new Stats ((int)resultPerID [4], (int)resultPerID [5], (int)resultPerID [6]);
				affDBs[i].staminaMod = (float)resultPerID[7];
				affDBs[i].knowledgeMod = (float)resultPerID[8];
				affDBs[i].abilityMod = (float)resultPerID[9];
			}
		}
	}


	/// <summary>
	/// Columns map as attack to baseStat and speed_mod to modifier. racesStrong is derived from the
	/// affinity.
	/// </summary>
	private void _GetWeaponInformation(ref EquipDB[] affDBs) {
		string selectFullInfo = "SELECT name, attack, speed_mod, affinity_id, " +
			"stamina_required, knowledge_required, ability_required, " +
			"stamina_reward, knowledge_reward, ability_reward FROM weapons ORDER BY (weapon_id) ASC";

		object[][] result = _SqlSelectCommand(selectFullInfo);

		if(result == null){Debug.Log("no result"); return;}

		affDBs = new EquipDB[result.Length];

		for(int i = 0 ; i < affDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				affDBs[i].weaponID = (WeaponID)(i-1);
				affDBs[i].name = (string)resultPerID[0];
				affDBs[i].baseStat = (int)resultPerID[1];
				affDBs[i].modifier = (float)resultPerID[2];
				affDBs[i].affinity = (Affinity)(int)resultPerID[3];
				affDBs[i].req = new Stats ((int)resultPerID [4], (int)resultPerID [5], (int)resultPerID [6]);
				affDBs[i].staminaMod = (float)resultPerID[7];
				affDBs[i].knowledgeMod = (float)resultPerID[8];
				affDBs[i].abilityMod = (float)resultPerID[9];
				affDBs[i].racesStrong = _GetRacesStrong(affDBs[i].affinity);
			}
		}
	}


	/// <summary>
	/// Only the Jelly, Kebab and Myth affinities map to a single race; any other affinity gets an
	/// empty default table.
	/// </summary>
	private RaceTable _GetRacesStrong(Affinity aff) {
		RaceTable racesTable = new RaceTable ();

		if(aff == Affinity.Jelly)
			racesTable = new RaceTable (new RaceID[] {RaceID.Jelly});
		else if(aff == Affinity.Kebab)
			racesTable = new RaceTable (new RaceID[] {RaceID.Kebab});
		else if(aff == Affinity.Myth)
			racesTable = new RaceTable (new RaceID[] {RaceID.Myth});

		return racesTable;
	}


	/// <summary>
	/// The PlanetID is compared to location_id unshifted, because _GetPlanetInformation passes the
	/// raw planet_id cast to PlanetID.
	/// </summary>
	private TaskDB[] _GetTaskInformation(PlanetID pID) {
		string selectFullInfo = "SELECT location_id, tasktype_id, is_unlocked, effort, " +
			"race_required, days_to_unlock, times_can_be_repeated, " +
			"stamina_required, knowledge_required, ability_required, " +
			"stamina_reward, knowledge_reward, ability_reward, " +
			"task_id, description, stamina_mod, knowledge_mod, ability_mod " +
			"FROM tasks WHERE location_id = " + ((int)pID) + " ORDER BY (task_id) ASC";

		object[][] result = _SqlSelectCommand(selectFullInfo);

		if(result == null){Debug.Log("no result"); return null;}

		TaskDB[] taskDBs = new TaskDB[result.Length];

		_FillTaskDB (result, ref taskDBs);

		return taskDBs;
	}


	/// <summary>
	/// Item id ranges choose the kind: up to 28 are resources (id-1), 29 to 41 tools (id-29), 54 to
	/// 60 set the race of hero id-53, and 61 to 83 are specials (id-61). Example: item 30 requires
	/// ToolID 1. Other ids are ignored.
	/// </summary>
	private Requirements _GetTaskNonStatRequirements(int taskID) {
		string selectNonTaskType = "SELECT item_id, amount FROM taskitemrequirements WHERE task_id = " + taskID;
		Requirements reqs = new Requirements ();
		List<Item> itemReqs = new List<Item> ();

		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null) {
			return reqs;
		}

		for(int i = 0 ; i < result.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				int itemID = (int)resultPerID [0];
				int amount = (int)resultPerID [1];

				if(itemID <= 28) { // resources
					itemReqs.Add (ItemBuilder.CreateInstance ((ResourceID)(itemID-1), amount));
				}
				else if(itemID >= 29 && itemID <= 41) {
					itemReqs.Add (ItemBuilder.CreateInstance ((ToolID)(itemID - 29), amount));
				}
				else if(itemID >= 54 && itemID <= 60) { // races required
					// Each race row replaces the table, so the last row of this range decides the
					// race requirement.
					reqs.races = new RaceTable (new RaceID[] { UnitBuilder.GetHero ((HeroID)(itemID - 53)).Race });
				}
				else if(itemID >= 61 && itemID <= 83) {
					itemReqs.Add (ItemBuilder.CreateInstance ((SpecialID)(itemID - 61), amount));
				}
			}
		}

		// This task's race table is set here unconditionally, overriding any race rows above.
		if(taskID == 167) {
			reqs.races = new RaceTable (new RaceID[] {RaceID.Taiyaki, RaceID.Soda, RaceID.Cotton_Candy});
		}

		reqs.items = itemReqs.ToArray ();

		return reqs;
	}


	/// <summary>
	/// Same id ranges as requirements, plus weapons 42 to 48 (id-40, so 42 gives WeaponID 2),
	/// armors 49 to 52 (id-46), 53 as Gold_Chainz and fixed items for 84 to 87. Ids 54 to 60 give
	/// nothing.
	/// </summary>
	private Rewards _GetTaskNonStatRewards(int taskID) {
		string selectNonTaskType = "SELECT item_id, amount FROM taskitemrewards WHERE task_id = " + taskID;
		Rewards reqs = new Rewards ();
		List<Item> itemReqs = new List<Item> ();

		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null){
			return reqs;
		}

		for(int i = 0 ; i < result.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				int itemID = (int)resultPerID [0];
				int amount = (int)resultPerID [1];

				if(itemID <= 28) { // resources
					itemReqs.Add (ItemBuilder.CreateInstance ((ResourceID)(itemID-1), amount));
				}
				else if(itemID >= 29 && itemID <= 41) {
					itemReqs.Add (ItemBuilder.CreateInstance ((ToolID)(itemID - 29), amount));
				}
				else if(itemID >= 42 && itemID <= 48) { // weapons
					itemReqs.Add (ItemBuilder.CreateInstance ((WeaponID)(itemID - 40), amount));
				}
				else if(itemID >= 49 && itemID <= 53) { // armors
					if(itemID == 53)
						itemReqs.Add (ItemBuilder.CreateInstance (ArmorID.Gold_Chainz, amount));
					else
						itemReqs.Add (ItemBuilder.CreateInstance ((ArmorID)(itemID - 46), amount));
				}
				else if(itemID >= 61 && itemID <= 83) { // special
					itemReqs.Add (ItemBuilder.CreateInstance ((SpecialID)(itemID - 61), amount));
				}

				// additional weapons and armors
				if(itemID == 84) {
					itemReqs.Add (ItemBuilder.CreateInstance (WeaponID.Sticks_For__Chopping, amount));
				}
				else if(itemID == 85) {
					itemReqs.Add (ItemBuilder.CreateInstance (ArmorID.Poofy_Mail, amount));
				}
				else if(itemID == 86) {
					itemReqs.Add (ItemBuilder.CreateInstance (ArmorID.Pirate_Outfit, amount));
				}
				else if(itemID == 87) {
					itemReqs.Add (ItemBuilder.CreateInstance (ArmorID.Evanescent, amount));
				}
			}
		}

		reqs.items = itemReqs.ToArray ();

		return reqs;
	}


	/// <summary>
	/// Null means the query failed; a task id with no rows gives an empty array.
	/// </summary>
	private TaskDB[] _GetTaskInfomation(int taskID) {
		string selectFullInfo = "SELECT location_id, tasktype_id, is_unlocked, effort, " +
			"race_required, days_to_unlock, times_can_be_repeated, " +
			"stamina_required, knowledge_required, ability_required, " +
			"stamina_reward, knowledge_reward, ability_reward, " +
			"task_id, description, stamina_mod, knowledge_mod, ability_mod " +
			"FROM tasks WHERE task_id = " + taskID;

		object[][] result = _SqlSelectCommand(selectFullInfo);

		if(result == null){
			return null;
		}

		TaskDB[] taskDBs = new TaskDB[result.Length];

		_FillTaskDB (result, ref taskDBs);

		return taskDBs;
	}


	/// <summary>
	/// For each reward of the finished task, the reward's full requirement list is fetched. With
	/// useReqs, every requirement must be done, except that a travel task to a planet that is no
	/// longer shrouded counts as met.
	/// </summary>
	private int[] _GetTaskIDsUnlocked(int taskIDdone, bool useReqs) {
		string selectUnlockType = "SELECT reward_id FROM unlockonetomany WHERE requirement_id = " + taskIDdone;

		object[][] result = _SqlSelectCommand(selectUnlockType);

		if(result == null){
			return null;
		}

		List<int> returnIDs = new List<int> ();

		for(int i = 0 ; i < result.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				int[] taskIDs = _GetTaskIDsRequired((int)resultPerID [0]);
				bool shouldUnlock = true;

				// With m_taskIDsDone still null, requirements are not checked at all.
				if(useReqs && m_taskIDsDone != null) {
					for(int j = 0 ; j < taskIDs.Length ; ++j) {
						if(!m_taskIDsDone.Contains (taskIDs [j])) {
							NewPlanet toTravelTo = TaskBuilder.GetTravelDestination (taskIDs [j]);

							if(toTravelTo != null && toTravelTo.IsShrouded == false)
								continue;

							shouldUnlock = false;
							break;
						}
					}
				}

				if(shouldUnlock)
					returnIDs.Add ((int)resultPerID [0]);
			}
		}

		return returnIDs.ToArray ();
	}


	/// <summary>
	/// Returns an empty array rather than null on query failure, so callers can loop without
	/// checking.
	/// </summary>
	private int[] _GetTaskIDsRequired(int rewardID) {
		List<int> returnIDs = new List<int> ();

		string selectRequired = "SELECT requirement_id FROM unlockonetomany WHERE reward_id = " + rewardID;

		object[][] result = _SqlSelectCommand(selectRequired);

		if(result == null){
			return returnIDs.ToArray();
		}

		for(int i = 0 ; i < result.Length ; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				returnIDs.Add ((int)resultPerID [0]);
			}
		}

		return returnIDs.ToArray ();
	}


	/// <summary>
	/// Column positions must match the SELECT lists in both task queries; every id column is
	/// shifted from one-based to zero-based.
	/// </summary>
	private void _FillTaskDB(object[][] result, ref TaskDB[] taskDBs) {
		if(result == null || taskDBs == null)
			return;

		// sets taskDBs from result
		for(int i = 0 ; i < taskDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				taskDBs[i].location = (PlanetID)(((int)resultPerID[0])-1);
				taskDBs[i].taskType = (TaskTypeID)(((int)resultPerID[1])-1);
				taskDBs[i].isUnlocked = !(((int)resultPerID[2]) == 0);
				taskDBs[i].effort = (int)resultPerID[3];
				System.Object obj = resultPerID[4];
				// Null race_required means no race restriction; otherwise race_id 3 gives RaceID
				// 2.
				if(obj == null)
					taskDBs[i].raceReq = RaceID.None;
				else
					taskDBs[i].raceReq = (RaceID)(((int)obj)-1);
				taskDBs[i].daysToUnlock = (int)resultPerID[5];
				taskDBs[i].timesCanBeRepeated = (int)resultPerID[6];
				taskDBs[i].staminaReq = (int)resultPerID[7];
				taskDBs[i].knowledgeReq = (int)resultPerID[8];
				taskDBs[i].abilityReq = (int)resultPerID[9];
				taskDBs[i].staminaRew = (int)resultPerID[10];
				taskDBs[i].knowledgeRew = (int)resultPerID[11];
				taskDBs[i].abilityRew = (int)resultPerID[12];
				taskDBs[i].taskID = (int)resultPerID[13];
				taskDBs[i].description = (string)resultPerID[14];
				taskDBs[i].staminaMod = (float)resultPerID[15];
				taskDBs[i].knowledgeMod = (float)resultPerID[16];
				taskDBs[i].abilityMod = (float)resultPerID[17];
			}
		}
	}


	/// <summary>
	/// A hero starts unlocked only when is_unlocked is exactly 1.
	/// </summary>
	private void _GetHeroInformation(ref HeroDB[] heroDBs) {
		string selectNonTaskType = "SELECT name, race_id, stamina, knowledge, ability, is_unlocked FROM heroes ORDER BY (hero_id) ASC";
		object[][] result = _SqlSelectCommand(selectNonTaskType);

		if(result == null){Debug.Log("no result"); return;}

		heroDBs = new HeroDB[result.Length];

		for(int i = 0 ; i < heroDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				heroDBs[i].name = (string)resultPerID[0];
				heroDBs[i].race = (RaceID)(((int)resultPerID[1])-1);
				heroDBs[i].stamina = (int)resultPerID[2];
				heroDBs[i].knowledge = (int)resultPerID[3];
				heroDBs[i].ability = (int)resultPerID[4];
				heroDBs[i].isUnlocked = ((int)resultPerID [5]) == 1;
			}
		}
	}


	/// <summary>
	/// Affinity columns are digit strings decoded by _GetAffinities; race_id is shifted to
	/// zero-based.
	/// </summary>
	private void _GetEnemyInformation(ref EnemyDB[] enemyDBs) {
		string selectEnemy = "SELECT task_id, name, stamina, knowledge, ability, " +
			"attack_affinity, defense_affinity, weak_affinity, race_id, bar_design FROM combatenemies ORDER BY (enemy_id) ASC";
		object[][] result = _SqlSelectCommand(selectEnemy);

		if(result == null){Debug.Log("no result"); return;}

		enemyDBs = new EnemyDB[result.Length];

		for(int i = 0 ; i < enemyDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				enemyDBs [i].taskID = (int)resultPerID [0];
				enemyDBs[i].name = (string)resultPerID[1];
				enemyDBs[i].stamina = (int)resultPerID[2];
				enemyDBs[i].knowledge = (int)resultPerID[3];
				enemyDBs[i].ability = (int)resultPerID[4];
				enemyDBs[i].attack = _GetAffinities((string)resultPerID[5]);
				enemyDBs[i].defense = _GetAffinities((string)resultPerID[6]);
				enemyDBs[i].weak = _GetAffinities((string)resultPerID[7]);
				enemyDBs[i].race = (RaceID)(((int)resultPerID[8])-1);
				enemyDBs [i].barDesign = _GetSection ((string)resultPerID [9]);
			}
		}
	}


	/// <summary>
	/// Each digit character becomes one affinity and any other character is skipped. Example: "1a3"
	/// gives affinities 1 and 3.
	/// </summary>
	private Affinity[] _GetAffinities(string number) {
		List<Affinity> affs = new List<Affinity> ();
		for(int i = 0 ; i < number.Length ; ++i) {
			int n = 0;
			if(Int32.TryParse (number [i].ToString (), out n))
				affs.Add ((Affinity)n);
		}
		return affs.ToArray ();
	}


	//Converts the color bar design from a string of numbers to Section objects.
	private NewCombat.Section _GetSection(string secStr) {
		// The bar must be exactly 20 characters of '0', '1' or '2'; any other length or character
		// gives null.
		if (secStr.Length != 20)
			return null;

		NewCombat.Section.Type[] types = new NewCombat.Section.Type[20];

		for (int i = 0; i < 20; ++ i) {
			switch (secStr[i]) {
			case '0':
				types [i] = NewCombat.Section.Type.Null;
				break;
			case '1':
				types [i] = NewCombat.Section.Type.Hit;
				break;
			case '2':
				types [i] = NewCombat.Section.Type.Crit;
				break;
			default:
				return null;
			}
		}

		return new NewCombat.Section (types);
	}

	/// <summary>
	/// Issues one extra task query per planet and instantiates only tasks whose is_unlocked is set,
	/// so locked tasks appear later through _AddTaskToPlanet.
	/// </summary>
	private void _GetPlanetInformation (ref PlanetDB[] planetDBs) {
		string selectAll = "SELECT name, x_coordinate, y_coordinate, planet_id FROM planets ORDER BY (planet_id) ASC";
		object[][] result = _SqlSelectCommand(selectAll);

		if(result == null){Debug.Log("no result"); return;}

		planetDBs = new PlanetDB[result.Length];

		for(int i = 0 ; i < planetDBs.Length; ++i) {
			object[] resultPerID = result [i];

			if(resultPerID != null) {
				planetDBs [i].name = (string)resultPerID [0];
				planetDBs [i].x_coordinate = (int)resultPerID [1];
				planetDBs [i].y_coordinate = (int)resultPerID [2];

				// The raw planet_id is passed through, matching the unshifted comparison in
				// _GetTaskInformation.
				TaskDB[] tasks = _GetTaskInformation ((PlanetID)(int)resultPerID [3]);
				List<NewTask> taskInsts = new List<NewTask> ();

				for(int j = 0 ; j < tasks.Length ; ++j) {
					if(!tasks [j].isUnlocked)
						continue;

					NewTask taskInst = TaskBuilder.CreateTaskInstance (tasks [j]);

					if(taskInst != null)
						taskInsts.Add (taskInst);
				}

				planetDBs [i].tasks = taskInsts.ToArray ();
			}
		}
	}


	/// <summary>
	/// Runs one statement in its own connection and transaction, logging and rolling back on
	/// SqliteException.
	/// </summary>
	private void _SqlInsertCommand(string sqlQry) {
		if(m_perDataPaths == null || m_perDataPaths.Length < 1)
			return;

		string conn = m_perDataPaths [0];

		if(conn == string.Empty || conn == null) {
			Debug.Log(conn);
			return;
		}

		SqliteConnection dbCon = new SqliteConnection("URI=file:" + conn);
		dbCon.Open();
		using(SqliteTransaction trans = dbCon.BeginTransaction()) {
			using(SqliteCommand dbCmd = new SqliteCommand(sqlQry, dbCon, trans)) {
				try {
					dbCmd.ExecuteNonQuery();
					trans.Commit();
				}
				catch (SqliteException ex){
					Debug.LogError(ex);
					trans.Rollback();
				}
				finally {
					trans.Dispose();
					dbCmd.Dispose();
					dbCon.Close();
					dbCon = null;
				}
			}
		}
	}


	//Returns the number of rows a select query returns. 
	private int _SqlCountCommand(string sqlQry) {
		// Wraps the query in COUNT(*) and returns its value; -1 means no path or a failed read.
		int count = -1;

		if(m_perDataPaths == null || m_perDataPaths.Length < 1)
			return -1;

		string conn = m_perDataPaths[0];

		if(conn == string.Empty || conn == null) {
			Debug.Log(conn);
			return -1;
		}

		SqliteConnection dbCon = default(SqliteConnection);

		dbCon = new SqliteConnection("URI=file:" + conn);
		dbCon.Open(); //Open connection to the database.

		//Formats the query
		string query = _CreateCountQuery(sqlQry);

		SqliteCommand dbcmd = new SqliteCommand(query, dbCon);

		SqliteDataReader reader = dbcmd.ExecuteReader();

		try{
			while(reader.Read())  { // ok now read through all the results from the query
				count = reader.GetInt32(0);
			}
		}
		catch (SqliteException ex){
			Debug.LogError(ex);
			reader.Close();
			reader = null;
			dbcmd.Dispose();
			dbcmd = null;
			dbCon.Close();
			dbCon = null;
			return -1;
		}
		finally {
			if(reader != null) {
				reader.Close();
				reader = null;
				dbcmd.Dispose();
				dbcmd = null;
				dbCon.Close();
				dbCon = null;
			}
		}

		return count;
	}


	//Returns a matrix representing the result of the select query.
	private object[][] _SqlSelectCommand(string sqlQry) {
		// Two passes on one connection: a COUNT(*) wrapper sizes the jagged array, then the real
		// query fills it. Null means failure, while an empty result gives a zero-length array.
		object[][] array = null;

		if(m_perDataPaths == null || m_perDataPaths.Length < 1)
			return null;

		string conn = m_perDataPaths[0];

		if(conn == string.Empty || conn == null) {
			Debug.Log(conn);
			return null;
		}

		SqliteConnection dbCon = default(SqliteConnection);

		dbCon = new SqliteConnection("URI=file:" + conn);

		try{
			dbCon.Open(); //Open connection to the database.

			//Formats the query for counting the rows
			string query = _CreateCountQuery(sqlQry);

			SqliteCommand dbcmd1 = new SqliteCommand(query, dbCon);

			SqliteDataReader reader1 = dbcmd1.ExecuteReader();

			try{
				while(reader1.Read())  { // ok now read through all the results from the query
					int qryCount = reader1.GetInt32(0);
					array = new object[qryCount][];
				}
			}
			catch (SqliteException ex){
				Debug.LogError(ex);
				reader1.Close();
				reader1 = null;
				dbcmd1.Dispose();
				dbcmd1 = null;
				dbCon.Close();
				dbCon = null;
				return null;
			}
			finally {
				if(reader1 != null) {
					reader1.Close();
					reader1 = null;
					dbcmd1.Dispose();
					dbcmd1 = null;
				}
			}

			SqliteCommand dbcmd2 = new SqliteCommand(sqlQry, dbCon);

			SqliteDataReader reader2 = dbcmd2.ExecuteReader();

			try{
				int count = 0;

				while(reader2.Read())  { // ok now read through all the results from the query
					// Casts elsewhere rely on this mapping: INTEGER becomes boxed int (NULL as 0),
					// REAL becomes boxed float (NULL as 0f), TEXT becomes string or null. BLOB and
					// other type names are left null.
					array[count] = new object[reader2.FieldCount];
					for (int j = 0; j < array[count].Length; j++) {
						switch(reader2.GetDataTypeName(j)){
						case "INTEGER" :
							if(reader2.IsDBNull(j)) array[count][j] = 0;
							else array[count][j] = reader2.GetInt32(j);
							break;
						case "REAL" :
							if(reader2.IsDBNull(j)) array[count][j] = (float)0;
							else array[count][j] = reader2.GetFloat(j);
							break;
						case "TEXT" :
							if(reader2.IsDBNull(j)) array[count][j] = null;
							else array[count][j] = reader2.GetString(j);
							break;
						case "BLOB":
							break;
						case "NULL":
							array[count][j] = null;
							break;
						}
					}

					++count;
				}
			}
			catch (SqliteException ex){
				Debug.LogError(ex);
				reader2.Close();
				reader2 = null;
				dbcmd2.Dispose();
				dbcmd2 = null;
				dbCon.Close();
				dbCon = null;
				return null;
			}
			finally {
				if(reader2 != null) {
					reader2.Close();
					reader2 = null;
					dbcmd2.Dispose();
					dbcmd2 = null;
					dbCon.Close();
					dbCon = null;
				}
			}
		}
		catch (SqliteException ex){
			Debug.LogError(ex);
			dbCon.Close();
			dbCon = null;
			return null;
		}

		return array;
	}


	/// <summary>
	/// Example: "SELECT x FROM t" becomes "SELECT COUNT(*) FROM (SELECT x FROM t) mySubQuery".
	/// </summary>
	private static string _CreateCountQuery(string query) {
		string qry = string.Empty;
		qry += "SELECT COUNT(*) FROM (" + query + ") mySubQuery";
		return qry;
	}
	#endregion


	#region DATASTRUCTURE
	private enum DbType {
		GAME
	}

	/// <summary>
	/// One tasks row after _FillTaskDB, with location, type and race shifted to zero-based.
	/// </summary>
	public struct TaskDB {
		public int taskID;
		public TaskTypeID taskType;
		public bool isUnlocked;
		public int effort;
		public RaceID raceReq;
		public int daysToUnlock;
		public int timesCanBeRepeated;
		public int staminaReq;
		public int knowledgeReq;
		public int abilityReq;
		public int staminaRew;
		public int knowledgeRew;
		public int abilityRew;
		public PlanetID location;
		public string description;
		public float staminaMod;
		public float knowledgeMod;
		public float abilityMod;
		public override string ToString() {
			return "Task : " + taskType + ", location: " + location;
		}
	}


	/// <summary>
	/// tasks holds instances only for rows marked unlocked at load time.
	/// </summary>
	public struct PlanetDB {
		public string name;
		public int x_coordinate;
		public int y_coordinate;
		public NewTask[] tasks;
		public override string ToString() {
			return "Planet: " + name + " (" + x_coordinate + "," + y_coordinate+") | Building no: " + tasks.Length;
		}
	}


	public struct HeroDB {
		public string name;
		public RaceID race;
		public bool isUnlocked;
		public int stamina;
		public int knowledge;
		public int ability;
		public override string ToString() {
			return "Hero: " + name + ", race: " + race + ", stats:(" + stamina + ", " + knowledge + ", " + ability  +")";
		}
	}


	/// <summary>
	/// distance comes from the dotnumber column; first and second are zero-based planet ids.
	/// </summary>
	public struct RouteDB {
		public PlanetID first;
		public PlanetID second;
		public int distance;
		public int routeID;
		public override string ToString() {
			return first + "-" + second + " | routeID: " + routeID;
		}
	}


	/// <summary>
	/// UnitID is a zero-based hero or enemy index, chosen by IsHero. For heroes, -3 means enemy
	/// E001 and other negatives mean the hero doing the task.
	/// </summary>
	public struct DialogueDB {
		public int dialogID;
		public int unlockedTaskID;
		public int taskIDToAdd;
		public EventsEnum trigger;
		public int UnitID;
		public bool IsHero;
		public int messageOrder;
		public string dialogue;
		public bool isRepeatable;
		public override string ToString() {
			return "unlocked Task: " + unlockedTaskID + " taskID to add: " + taskIDToAdd + " event: " + trigger + " IsHero: " + IsHero + UnitID +" says: " + dialogue;
		}
	}


	/// <summary>
	/// One combatenemies row; the affinity arrays come from digit strings and barDesign is null
	/// when the string is malformed.
	/// </summary>
	public struct EnemyDB {
		public string name;
		public RaceID race;
		public int taskID;
		public int stamina;
		public int knowledge;
		public int ability;
		public Affinity[] attack;
		public Affinity[] weak;
		public Affinity[] defense;
		public NewCombat.Section barDesign;
	}


	/// <summary>
	/// Shared by weapons and armors. Each loader sets only its own id field, and racesStrong is
	/// filled only for weapons.
	/// </summary>
	public struct EquipDB {
		public string name;
		public ArmorID armorID;
		public WeaponID weaponID;
		public Affinity affinity;
		public int baseStat;
		public float modifier;
		public Stats req;
		public float staminaMod;
		public float knowledgeMod;
		public float abilityMod;
		public RaceTable racesStrong;
	}


	/// <summary>
	/// One resourcenodes row, matched to tasks by taskID in GetResourceNodes.
	/// </summary>
	public struct ResourceNodeDB {
		public int itemID;
		public int taskID;
		public int amountPerHit;
		public int minMultiplier;
		public int maxMultiplier;
		public float hitChance;
	}
	#endregion
}
