/// <summary>
/// The building slots of a planet.
/// </summary>
public class BuildingPool : SlotPool<NewBuilding>
{
	public BuildingPool(int capacity) : base(capacity) { }
}
