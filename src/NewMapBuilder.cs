using UnityEngine;

/// <summary>
/// Makes the world objects of the star chart.
/// </summary>
public static class NewMapBuilder
{
	/// <summary>
	/// The ship's world object is looked up by this name under the game scene's "World".
	/// </summary>
	private const string SHIP_NAME = "Ship in SPAAAACE";

	/// <summary>
	/// Makes the planet's object from its prefab, at its place on the chart, in galaxy-view state,
	/// and registers it with GameManager under its NewPlanet. A planet that already has an object,
	/// that PlanetBuilder does not know, or that PlanetBuilder.GetTravellablePlanets hides, is left
	/// alone.
	/// </summary>
	public static void CreatePlanet(PlanetID id)
	{
		NewPlanet planet = PlanetBuilder.GetPlanet(id);
		if (planet == null || GameManager.Instance == null) return;
		if (GameManager.Instance.GetPlanetObj(planet) != null) return;
		if (planet.IsTravellable && System.Array.IndexOf(PlanetBuilder.GetTravellablePlanets(), planet) < 0) return;

		// The Ship has its own prefab and properties; every other planet uses its planet prefab.
		bool isShip = (id == PlanetID.Ship);
		GameObject planetObj = ResourceLoader.GetResource(isShip ? PrefabID.Ship : ResourceLoader.ObjectID(id));
		if (planetObj == null) return;

		// The planets live in the game scene's world, whatever scene is on top when one is made.
		if (GameScene.Instance != null) {
			planetObj.transform.parent = GameScene.Instance.World;
		}
		if (isShip) {
			planetObj.name = SHIP_NAME;
		}

		if (DatabaseManager.Instance != null) {
			Vector2 chartPos = DatabaseManager.Instance.GetPlanetWorldPos(id);
			planetObj.transform.position = new Vector3(chartPos.x, chartPos.y, 0f);
		}

		// Galaxy-view state, as GoToGalaxyView leaves a planet that is not selected.
		Properties props;
		if (isShip) {
			ShipProperties shipProps = planetObj.GetComponent<ShipProperties>();
			if (shipProps != null) {
				if (shipProps.ShipExternal != null) {
					shipProps.ShipExternal.SetActive(true);
				}
				shipProps.EnableStructs(false);
			}
			props = shipProps;
		} else {
			PlanetProperties planetProps = planetObj.GetComponent<PlanetProperties>();
			if (planetProps != null) {
				planetProps.EnableStructs(false);
			}
			props = planetProps;
		}

		// Without its properties the object could not be registered, so it is not kept.
		if (props == null) {
			ResourceLib.SafeDestroy(planetObj);
			return;
		}

		GameManager.Instance.AddStructure(planet, props);
	}
}
