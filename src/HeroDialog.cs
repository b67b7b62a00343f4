/*
 * Stores hero speech lines in a static table keyed by the text of race, task and location names
 * joined together. It returns a random line for a hero, a race or a finished task. Loading creates
 * the empty table and the private add helpers fill it; before loading, every lookup returns an
 * empty string and every add is ignored. One previous-line record is shared by all lookups, so the
 * same line is not picked twice in a row when its list offers another.
 */
using UnityEngine;
using System.Collections.Generic;
public class HeroDialog {
	/// <summary>
	/// Keys are race, task and location text joined with no separator, so race-only lines sit under
	/// the bare race text; each list holds distinct lines.
	/// </summary>
	private static Dictionary<string,List<string>> s_dialogDictionary;

	private static string s_previousDialog = string.Empty;

	public static string GetDialog(NewHero heroToSpeak) {
		return _GetDialog(heroToSpeak);
	}
	public static string GetRandomDialog(RaceID heroRace) {
		return _GetRandomDialog(heroRace);
	}
	public static string GetTaskDialog(RaceID heroRace, TaskTypeID taskDone) {
		return _GetDialog(heroRace.ToString(), taskDone.ToString());
	}
	public static string GetTaskDialog(TaskTypeID taskDone) {
		// RaceID.Size stands in as the race part for task lines that apply to any race, matching
		// the key that _AddDialog(TaskTypeID, ...) builds.
		return GetTaskDialog(RaceID.Size,taskDone);
	}

	public static void LoadDialog() {
		_LoadDialog();
	}

	// ---------------------------------------------
	private static void _LoadDialog() {
		s_dialogDictionary = new Dictionary<string, List<string>>();

	}

	// ---------------------------------------------
	// Utility
	private static void _AddDialog(RaceID race, string dialog) {
		_AddDialog(race.ToString(),string.Empty,string.Empty,dialog);
	}
	private static void _AddDialog(TaskTypeID taskDone, string dialog) {
		_AddDialog(RaceID.Size.ToString(),taskDone.ToString(),string.Empty,dialog);
	}
	private static void _AddDialog(RaceID race, TaskTypeID taskDone, string dialog) {
		_AddDialog(race.ToString(),taskDone.ToString(),string.Empty,dialog);
	}
	private static void _AddDialog(RaceID race, ToolID toolResearched,string dialog) {
		_AddDialog(race.ToString(),toolResearched.ToString(),"Research Lab",dialog);
	}
	private static void _AddDialog(RaceID race, TechID techResearched,string dialog) {
		_AddDialog(race.ToString(),techResearched.ToString(),"Research Lab",dialog);
	}
	private static void _AddDialog(RaceID race, ResourceID itemGathered, PlanetID location,string dialog) {
		_AddDialog(race.ToString(),itemGathered.ToString(),location.ToString(),dialog);
	}

	private static void _AddDialog(string race, string taskDone, string location, string dialog) {
		if(s_dialogDictionary == null)
			return;
		string code = race;
		if(taskDone != null)
			code += taskDone;
		if(location != null)
			code += location;
		if(s_dialogDictionary.ContainsKey(code)) {
			if(!s_dialogDictionary[code].Contains(dialog))
				s_dialogDictionary[code].Add(dialog);
		} else {
			List<string> dialogs = new List<string>();
			dialogs.Add(dialog);
			s_dialogDictionary.Add(code,dialogs);
		}
	}

	private static string _GetDialog(NewHero toSpeak) {
		if(toSpeak != null && s_dialogDictionary != null) {
			string check = toSpeak.Race.ToString();
			if(toSpeak.CurrentTask != null) {
				// A hero without a task falls back to race-only lines; with a task, the key uses
				// the task's Name and, if a location is set, the location's Name.
				check += toSpeak.CurrentTask.Name;
			} else {
				return _GetRandomDialog(toSpeak.Race);
			}
			if(toSpeak.CurrentLocation != null) {
				check += toSpeak.CurrentLocation.Name;
			}
			if(s_dialogDictionary.ContainsKey(check)) {
				return _GetRandomString(s_dialogDictionary[check]);
			}
		}
		return string.Empty;
	} 
	private static string _GetDialog(string race, string taskDone) {
		if(s_dialogDictionary != null && s_dialogDictionary.ContainsKey(race + taskDone)) {
			return _GetRandomString(s_dialogDictionary[race + taskDone]);
		}
		return string.Empty;
	}
	private static string _GetRandomDialog(RaceID race) {
		if(s_dialogDictionary != null && s_dialogDictionary.ContainsKey(race.ToString())) {
			return _GetRandomString(s_dialogDictionary[race.ToString()]);
		}
		return string.Empty;
	}
	private static string _GetRandomString(List<string> dialogs) {
		string toReturn = string.Empty;
		if(dialogs != null) {
			// Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
			// Count-1; lists built by _AddDialog always hold at least one line.
			toReturn = dialogs[Random.Range(0,dialogs.Count)];
			if(s_previousDialog == toReturn && dialogs.Count > 1) {
				int counter = 0;
				// Redraws until the line differs from the previous one, giving up after 101
				// redraws; with a single line, the repeat is accepted.
				while(s_previousDialog == toReturn) {
					toReturn = dialogs[Random.Range(0,dialogs.Count)];
					counter++;
					if(counter > 100){
						break;
					}
				}
			}
		}
		s_previousDialog = toReturn;
		return toReturn;
	}
}
