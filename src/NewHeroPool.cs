/// <summary>
/// The hero slots of a structure.
/// </summary>
public class NewHeroPool : SlotPool<NewHero>
{
	public NewHeroPool(int capacity) : base(capacity) { }
}
