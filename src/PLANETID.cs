/// <summary>
/// Planets the code refers to by role.
/// </summary>
public static class PLANETID
{
	// set to the database's id; the home planet is the Ship, heroes arriving there have
	// "returned to the Ship" (EventITaskComplete)
	public const PlanetID PLANET_HOME = PlanetID.Ship;
}
