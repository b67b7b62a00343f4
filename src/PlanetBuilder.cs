/*
 * Holds the game's planets in one list, built once per ID by AddPlanet from database records. Ship
 * and Erth start travellable, and only the Ship receives a Factory and a Research Lab. Manufacture
 * tasks go into the Factory, research tasks into the Lab, travel tasks are skipped and every other
 * task gets its own building named after it. ResetPlanets calls ResetVariables on each planet,
 * then adds the Ship's two buildings again and sets the travellable flags.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlanetBuilder
{
	private static List<NewPlanet>	s_planets;

	static PlanetBuilder()
	{
	}

	public static void ResetPlanets()
	{
		if (s_planets == null) return;

		for (int p = 0; p < s_planets.Count; ++p) {
			if (s_planets[p] == null) continue;
			s_planets[p].ResetVariables();

			if (s_planets[p].ID == PlanetID.Ship) {
				NewBuilding building = null;
				NewBuilding labBuilding = null;
				building = new NewBuilding("Factory", 1, 31);
				s_planets[p].AddBuilding(building);

				labBuilding = new NewBuilding("Research Lab", 1, 35);
				s_planets[p].AddBuilding(labBuilding);

				s_planets[p].IsTravellable = true;
			} else if (s_planets[p].ID == PlanetID.Erth) {
				s_planets[p].IsTravellable = true;
			}
		}
	}

	public static void AddPlanet(PlanetID id, DatabaseManager.PlanetDB pInfo)
	{
		NewTask[] tasks = pInfo.tasks;

		if (s_planets == null)
			s_planets = new List<NewPlanet>();

		// A planet ID already in the list is ignored, so the first record wins.
		if (GetPlanet(id) == null) {
			NewPlanet planet = new NewPlanet(id, pInfo.name);

			if (id == PlanetID.Ship || id == PlanetID.Erth) {
				planet.IsTravellable = true;
			}

			// Special Building Stuff
			NewBuilding building = null;
			NewBuilding labBuilding = null;
			if (id == PlanetID.Ship) {
				building = new NewBuilding("Factory", 1, 31);
				planet.AddBuilding(building);

				labBuilding = new NewBuilding("Research Lab", 1, 35);
				planet.AddBuilding(labBuilding);
			}

			NewBuilding workbench = null;
			// Rest of Buildings
			for (int t = 0; t < tasks.Length; ++t) {
				if (tasks[t] is NewTravel) continue;

				// On planets other than the Ship, both building and labBuilding are null, so
				// manufacture and research tasks there are dropped.
				if (tasks[t] is NewManufacture) {
					if (building != null)
						building.AddTask(tasks[t]);
				} else if (tasks[t] is NewResearch) {
					if (labBuilding != null)
						labBuilding.AddTask(tasks[t]);
				} else {
					workbench = new NewBuilding(tasks[t].Name, 1, 1);
					planet.AddBuilding(workbench);
					workbench.AddTask(tasks[t]);
				}
			}

			s_planets.Add(planet);
		}
	}

	public static NewPlanet[] GetTravellablePlanets()
	{
		var list = new List<NewPlanet>();

		for (int i = 0; i < s_planets.Count; ++i) {
			if (s_planets[i].IsTravellable) {
				// The three planets are hidden only when a DataManager exists and its tutorial is
				// off; with no DataManager nothing is filtered.
				if (DataManager.Instance != null && !DataManager.Instance.IsTutorialEnabled) {
					if (s_planets[i] != null) {
						PlanetID pID = s_planets[i].ID;
						if (pID == PlanetID.Erth ||
							pID == PlanetID.Smores ||
							pID == PlanetID.Nepturn) {
							continue;
						}
					}
				}
				list.Add(s_planets[i]);
			}
		}

		return list.ToArray();
	}

	public static NewPlanet GetPlanet(PlanetID id)
	{
		if (s_planets == null) return null;

		for (int p = 0; p < s_planets.Count; ++p) {
			if (s_planets[p].ID == id) {
				return s_planets[p];
			}
		}

		return null;
	}
}
