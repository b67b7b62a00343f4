/// <summary>
/// The task slots of a building.
/// </summary>
public class NewTaskPool : SlotPool<NewTask>
{
	public NewTaskPool(int capacity) : base(capacity) { }
}
