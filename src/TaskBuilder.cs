/*
 * Turns database task records into task objects and keeps the lookup tables needed to rebuild
 * them. CreateTaskInstance builds gather, trade, combat, recruit, special and research tasks and
 * caches each one by task ID. Travel and manufacture records produce no object there; they are
 * only stored as TaskDB entries, keyed by destination planet or by item ID. BuildTravelTask, the
 * manufacture builders and GetManufactureTask later create fresh tasks from those stored records,
 * scaling costs and rewards by amount and attaching any dialogs registered with
 * AddDialogToManufacture. Each public method forwards to a private underscore twin, and ResetTasks
 * empties every table except the Ship and Erth travel records.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskBuilder
{
	/// <summary>
	/// Travel records keyed by the planet in their location field; _GetTravelDestination searches
	/// it by task ID.
	/// </summary>
	private static Dictionary<PlanetID, DatabaseManager.TaskDB>	s_travelTasks;
	/// <summary>
	/// Manufacture records keyed by item ID, filled by CreateTaskInstance after converting the
	/// database item number.
	/// </summary>
	private static Dictionary<ToolID, DatabaseManager.TaskDB>	s_toolTasks;
	private static Dictionary<WeaponID, DatabaseManager.TaskDB>	s_weaponTasks;
	private static Dictionary<ArmorID, DatabaseManager.TaskDB>	s_armorTasks;
	/// <summary>
	/// Dialogs per manufacture task ID; only the first array given for an ID is kept.
	/// </summary>
	private static Dictionary<int, DatabaseManager.DialogueDB[]>	s_manufactureDialogs;
	/// <summary>
	/// Tasks built by CreateTaskInstance, one per TaskID, with the first instance kept.
	/// </summary>
	private static Dictionary<int, NewTask>	s_nonTravelTasks;

	public TaskBuilder()
	{
	}

	static TaskBuilder()
	{
	}

	/// <summary>
	/// Reads s_travelTasks before replacing it, so at least one travel record must have been added
	/// first. A Ship or Erth key with no record ends up holding a default-constructed TaskDB.
	/// </summary>
	public static void ResetTasks()
	{
		DatabaseManager.TaskDB shipTask = new DatabaseManager.TaskDB();
		DatabaseManager.TaskDB erthTask = new DatabaseManager.TaskDB();

		if (s_travelTasks.ContainsKey(PlanetID.Ship))
			shipTask = s_travelTasks[PlanetID.Ship];
		if (s_travelTasks.ContainsKey(PlanetID.Erth))
			erthTask = s_travelTasks[PlanetID.Erth];

		// Every other travel record is dropped here.
		s_travelTasks = new Dictionary<PlanetID, DatabaseManager.TaskDB>();
		s_travelTasks.Add(PlanetID.Ship, shipTask);
		s_travelTasks.Add(PlanetID.Erth, erthTask);

		s_toolTasks = new Dictionary<ToolID, DatabaseManager.TaskDB>();
		s_weaponTasks = new Dictionary<WeaponID, DatabaseManager.TaskDB>();
		s_armorTasks = new Dictionary<ArmorID, DatabaseManager.TaskDB>();

		s_manufactureDialogs = new Dictionary<int, DatabaseManager.DialogueDB[]>();
		s_nonTravelTasks = new Dictionary<int, NewTask>();
	}

	public static void AddDialogToManufacture(int taskID, DatabaseManager.DialogueDB[] dialogs)
	{
		_AddDialogToManufacture(taskID, dialogs);
	}

	public static NewTravel BuildTravelTask(NewPlanet origin, NewPlanet destination)
	{
		return _BuildTravelTask(origin, destination);
	}

	public static NewManufacture BuildManufactureToolTask(ToolID tool, int amount)
	{
		return _BuildManufactureToolTask(tool, amount);
	}

	public static NewManufacture BuildManufactureWeaponTask(WeaponID weapon, int amount)
	{
		return _BuildManufactureWeaponTask(weapon, amount);
	}

	public static NewManufacture BuildManufactureArmorTask(ArmorID armor, int amount)
	{
		return _BuildManufactureArmorTask(armor, amount);
	}

	public static NewTask CreateTaskInstance(DatabaseManager.TaskDB taskInfo)
	{
		return _CreateTaskInstance(taskInfo);
	}

	public static NewTask GetNonTask(int taskID)
	{
		return _GetNonTask(taskID);
	}

	public static NewTask GetManufactureTask(int taskID, int amount)
	{
		return _GetManufactureTask(taskID, amount);
	}

	public static NewPlanet GetTravelDestination(int taskID)
	{
		return _GetTravelDestination(taskID);
	}

	public static NewManufacture[] GetManufacturables()
	{
		return _GetManufacturables();
	}

	/// <summary>
	/// Linear search over travel records for a matching taskID. The planet then comes from
	/// PlanetBuilder, so the result is null if that planet was never added.
	/// </summary>
	private static NewPlanet _GetTravelDestination(int taskID)
	{
		if (s_travelTasks != null) {
			foreach (PlanetID pID in s_travelTasks.Keys) {
				if (s_travelTasks[pID].taskID == taskID)
					return PlanetBuilder.GetPlanet(pID);
			}
		}

		return null;
	}

	private static void _AddDialogToManufacture(int taskID, DatabaseManager.DialogueDB[] dialogs)
	{
		if (s_manufactureDialogs == null)
			s_manufactureDialogs = new Dictionary<int, DatabaseManager.DialogueDB[]>();

		if (!s_manufactureDialogs.ContainsKey(taskID))
			s_manufactureDialogs.Add(taskID, dialogs);
	}

	/// <summary>
	/// Each registered tool, weapon and armor becomes one freshly built task with amount 1, in that
	/// order.
	/// </summary>
	private static NewManufacture[] _GetManufacturables()
	{
		var list = new List<NewManufacture>();

		if (s_toolTasks != null) {
			foreach (ToolID tool in s_toolTasks.Keys)
				list.Add(_BuildManufactureToolTask(tool, 1));
		}

		if (s_weaponTasks != null) {
			foreach (WeaponID weapon in s_weaponTasks.Keys)
				list.Add(_BuildManufactureWeaponTask(weapon, 1));
		}

		if (s_armorTasks != null) {
			foreach (ArmorID armor in s_armorTasks.Keys)
				list.Add(_BuildManufactureArmorTask(armor, 1));
		}

		return list.ToArray();
	}

	private static NewManufacture _BuildManufactureToolTask(ToolID tool, int amount)
	{
		if (s_toolTasks == null) return null;
		if (!s_toolTasks.ContainsKey(tool)) return null;

		DatabaseManager.TaskDB info = s_toolTasks[tool];
		// The last argument selects the item kind: 1 for tool, 2 for weapon, 3 for armor.
		return _ApplyManufactureAmount(ref info, amount, (int)tool, 1);
	}

	private static NewManufacture _BuildManufactureWeaponTask(WeaponID weapon, int amount)
	{
		if (s_weaponTasks == null) return null;
		if (!s_weaponTasks.ContainsKey(weapon)) return null;

		DatabaseManager.TaskDB info = s_weaponTasks[weapon];
		return _ApplyManufactureAmount(ref info, amount, (int)weapon, 2);
	}

	private static NewManufacture _BuildManufactureArmorTask(ArmorID armor, int amount)
	{
		if (s_armorTasks == null) return null;
		if (!s_armorTasks.ContainsKey(armor)) return null;

		DatabaseManager.TaskDB info = s_armorTasks[armor];
		return _ApplyManufactureAmount(ref info, amount, (int)armor, 3);
	}

	private static NewManufacture _ApplyManufactureAmount(ref DatabaseManager.TaskDB info, int amount, int itemID, int itemKind)
	{
		// Only amounts from 1 to 999999 produce a task; larger ones also log a message.
		if (amount > 999999) {
			Debug.Log("amount too many");
			return null;
		}
		if (amount < 1) return null;

		NewManufacture task = null;
		Rewards rewards = new Rewards();
		Requirements requirements = new Requirements();
		StatModifiers modifiers = new StatModifiers(info.staminaMod, info.knowledgeMod, info.abilityMod);

		// Without a DatabaseManager, the task keeps empty requirements and rewards.
		if (DatabaseManager.Instance != null) {
			requirements = DatabaseManager.Instance.GetTaskNonStatRequirements(info.taskID);
			rewards = DatabaseManager.Instance.GetTaskNonStatRewards(info.taskID);
		}

		// Item counts are multiplied in place: a requirement of 3 with amount 4 becomes 12.
		if (requirements.items != null) {
			foreach (Item item in requirements.items)
				item.Amount *= amount;
		}

		if (rewards.items != null) {
			foreach (Item item in rewards.items)
				item.Amount *= amount;
		}

		// Stat rewards and effort scale with amount, so effort 10 at amount 5 gives 50, while the
		// stat modifiers stay unscaled.
		rewards.stats = new Stats(info.staminaRew * amount, info.knowledgeRew * amount, info.abilityRew * amount);

		if (itemKind == 1) {
			task = new NewManufacture((ToolID)itemID, amount, info.effort * amount, modifiers, rewards, requirements, info.taskID);
		} else if (itemKind == 2) {
			task = new NewManufacture((WeaponID)itemID, amount, info.effort * amount, modifiers, rewards, requirements, info.taskID);
		} else if (itemKind == 3) {
			task = new NewManufacture((ArmorID)itemID, amount, info.effort * amount, modifiers, rewards, requirements, info.taskID);
		}

		if (task == null) return null;

		// Built manufacture tasks are unlocked regardless of the record's isUnlocked value.
		task.UnlockTask();

		// Registered dialogs are found by the new task's TaskID and passed on as a list.
		if (s_manufactureDialogs != null && s_manufactureDialogs.ContainsKey(task.TaskID) && DatabaseManager.Instance != null) {
			DatabaseManager.Instance.AddDialogToTask(s_manufactureDialogs[task.TaskID].ToList(), task);
		}

		return task;
	}

	private static NewTravel _BuildTravelTask(NewPlanet origin, NewPlanet destination)
	{
		// The destination needs a stored travel record and must be travellable. Otherwise, or when
		// the path lacks either end, the result is null.
		if (s_travelTasks == null || !s_travelTasks.ContainsKey(destination.ID)) return null;

		if (destination.IsTravellable) {
			NewPathFinder.Path path = NewPathFinder.BuildPath(origin, destination);
			if (path.origin == null || path.destination == null) return null;

			NewTravel travel = null;
			int taskID = s_travelTasks[destination.ID].taskID;
			Requirements requirements = DatabaseManager.Instance.GetTaskNonStatRequirements(taskID);

			// The item-free constructor is used when the travel record lists no required items.
			if (requirements.items == null || requirements.items.Length < 1) {
				travel = new NewTravel(path, taskID);
			} else {
				travel = new NewTravel(path, taskID, requirements.items);
			}

			travel.IsUnlocked = true;
			return travel;
		}

		return null;
	}

	private static void _AddTravelTask(DatabaseManager.TaskDB taskInfo)
	{
		if (s_travelTasks == null)
			s_travelTasks = new Dictionary<PlanetID, DatabaseManager.TaskDB>();

		// Keyed by destination; a second record for the same planet is ignored.
		if (!s_travelTasks.ContainsKey(taskInfo.location))
			s_travelTasks.Add(taskInfo.location, taskInfo);
	}

	private static NewTask _CreateTaskInstance(DatabaseManager.TaskDB taskInfo)
	{
		// Nothing is built, cached or recorded without a DatabaseManager instance.
		if (DatabaseManager.Instance == null) return null;

		NewTask task = null;
		string taskName = taskInfo.taskType.ToString();
		Rewards rewards = new Rewards();
		Requirements requirements = new Requirements();

		// Travel and ManufactureTool skip the database lookup of non-stat rewards and
		// requirements; every other type fetches them.
		if (taskInfo.taskType != TaskTypeID.Travel && taskInfo.taskType != TaskTypeID.ManufactureTool) {
			rewards = DatabaseManager.Instance.GetTaskNonStatRewards(taskInfo.taskID);
			requirements = DatabaseManager.Instance.GetTaskNonStatRequirements(taskInfo.taskID);
		}

		// Techs unlocked by trading replace rewards.techs when the database returns any.
		TechID[] techs = DatabaseManager.Instance.GetTechUnlockedFromTrade(taskInfo.taskID);
		if (techs != null)
			rewards.techs = techs;

		// Stat rewards, stat requirements and modifiers come straight from the record, replacing
		// the stats held by the looked-up objects.
		rewards.stats = new Stats(taskInfo.staminaRew, taskInfo.knowledgeRew, taskInfo.abilityRew);
		requirements.stats = new Stats(taskInfo.staminaReq, taskInfo.knowledgeReq, taskInfo.abilityReq);
		StatModifiers modifiers = new StatModifiers(taskInfo.staminaMod, taskInfo.knowledgeMod, taskInfo.abilityMod);

		switch (taskInfo.taskType) {
		case TaskTypeID.Gather: {
				NewGather gather = new NewGather(taskInfo.effort, taskName, modifiers, rewards, requirements, taskInfo.taskID);
				DatabaseManager.ResourceNodeDB[] nodes = DatabaseManager.Instance.GetResourceNodes(gather);
				if (nodes != null) {
					for (int n = 0; n < nodes.Length; ++n) {
						ResourceID resource = ResourceID.Size;
						// Node item numbers up to 28 map to ResourceID by subtracting one, so 5
						// becomes ResourceID value 4; larger numbers are skipped.
						if (nodes[n].itemID <= 28)
							resource = (ResourceID)(nodes[n].itemID - 1);

						if (resource != ResourceID.Size) {
							gather.AddNode(new NewGather.Node(nodes[n].amountPerHit, resource, nodes[n].minMultiplier, nodes[n].maxMultiplier), nodes[n].hitChance);
						}
					}
				}
				task = gather;
				break;
			}
		case TaskTypeID.Trade:
			task = new NewTrade(1, TechID.Size, modifiers, rewards, requirements, taskInfo.taskID);
			break;
		case TaskTypeID.Combat: {
				NewCombat combat = new NewCombat(UnitBuilder.GetEnemies(taskInfo.taskID), taskInfo.effort, taskName, modifiers, rewards, requirements, taskInfo.taskID, taskInfo.timesCanBeRepeated);
				DatabaseManager.ResourceNodeDB[] nodes = DatabaseManager.Instance.GetResourceNodes(combat);
				if (nodes != null) {
					for (int n = 0; n < nodes.Length; ++n) {
						// Unlike gather nodes, combat nodes keep the raw database item number.
						combat.AddNode(new NewCombat.ItemNode(nodes[n].amountPerHit, nodes[n].itemID, nodes[n].minMultiplier, nodes[n].maxMultiplier), nodes[n].hitChance);
					}
				}
				task = combat;
				break;
			}
		case TaskTypeID.Recruit:
			task = new NewRecruit(DatabaseManager.Instance.GetHeroReward(taskInfo.taskID), requirements, taskInfo.effort, modifiers, requirements, taskInfo.taskID);
			break;
		case TaskTypeID.SpecialAction:
			task = new NewSpecial(taskInfo.effort, modifiers, taskName, SpriteID.Armory_0, rewards, requirements, taskInfo.taskID);
			break;
		case TaskTypeID.Travel:
			// Travel only records the TaskDB, so task stays null and the method returns null
			// without caching anything.
			_AddTravelTask(taskInfo);
			break;
		case TaskTypeID.Research:
			task = new NewResearch(DatabaseManager.Instance.GetTechResearched(taskInfo.taskID), taskInfo.effort, modifiers, rewards, requirements, taskInfo.taskID);
			break;
		case TaskTypeID.ManufactureTool:
		case TaskTypeID.ManufactureWeapon:
		case TaskTypeID.ManufactureArmor: {
				// The item number picks the table and the enum value. 29 to 41 become ToolID 0 to
				// 12, 42 to 48 become WeaponID 2 to 8, and 49 to 52 become ArmorID 3 to 6. 53 is
				// bumped to 54 and becomes ArmorID 8, and 87 becomes Evanescent. Any other number
				// is ignored, and in every case no task object is built here.
				int item = DatabaseManager.Instance.GetManufactureItem(taskInfo.taskID);
				if (item >= 29 && item <= 41) {
					if (s_toolTasks == null)
						s_toolTasks = new Dictionary<ToolID, DatabaseManager.TaskDB>();

					item -= 29;
					if (!s_toolTasks.ContainsKey((ToolID)item))
						s_toolTasks.Add((ToolID)item, taskInfo);
				} else if (item >= 42 && item <= 48) {
					if (s_weaponTasks == null)
						s_weaponTasks = new Dictionary<WeaponID, DatabaseManager.TaskDB>();

					item -= 40;
					if (!s_weaponTasks.ContainsKey((WeaponID)item))
						s_weaponTasks.Add((WeaponID)item, taskInfo);
				} else if (item >= 49 && item <= 53) {
					if (s_armorTasks == null)
						s_armorTasks = new Dictionary<ArmorID, DatabaseManager.TaskDB>();

					if (item == 53)
						++item;
					item -= 46;
					if (!s_armorTasks.ContainsKey((ArmorID)item))
						s_armorTasks.Add((ArmorID)item, taskInfo);
				} else if (item == 87) {
					if (s_armorTasks == null)
						s_armorTasks = new Dictionary<ArmorID, DatabaseManager.TaskDB>();

					if (!s_armorTasks.ContainsKey(ArmorID.Evanescent))
						s_armorTasks.Add(ArmorID.Evanescent, taskInfo);
				}
				break;
			}
		}

		// Built tasks take their unlocked state from the record.
		if (task != null)
			task.IsUnlocked = taskInfo.isUnlocked;

		if (s_nonTravelTasks == null)
			s_nonTravelTasks = new Dictionary<int, NewTask>();

		// Only non-null tasks are cached, and a repeated TaskID keeps the earlier object.
		if (task != null && !s_nonTravelTasks.ContainsKey(task.TaskID))
			s_nonTravelTasks.Add(task.TaskID, task);

		return task;
	}

	private static NewTask _GetManufactureTask(int taskID, int amount)
	{
		// Uses the same item-number mapping as CreateTaskInstance but builds a new task for the
		// given amount on each call. It expects DatabaseManager.Instance to be set.
		int item = DatabaseManager.Instance.GetManufactureItem(taskID);

		if (item >= 29 && item <= 41) {
			item -= 29;
			return BuildManufactureToolTask((ToolID)item, amount);
		}
		if (item >= 42 && item <= 48) {
			item -= 40;
			return BuildManufactureWeaponTask((WeaponID)item, amount);
		}
		if (item >= 49 && item <= 53) {
			if (item == 53)
				++item;
			item -= 46;
			return BuildManufactureArmorTask((ArmorID)item, amount);
		}
		if (item == 87) {
			return BuildManufactureArmorTask(ArmorID.Evanescent, amount);
		}

		return null;
	}

	private static NewTask _GetNonTask(int taskID)
	{
		// Only returns tasks cached by CreateTaskInstance; travel and manufacture IDs give null.
		if (s_nonTravelTasks == null) return null;

		if (s_nonTravelTasks.ContainsKey(taskID))
			return s_nonTravelTasks[taskID];

		return null;
	}
}
