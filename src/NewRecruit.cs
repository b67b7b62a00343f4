/// <summary>
/// A recruit task with no rewards that stores which hero it unlocks.
/// </summary>
public class NewRecruit : NewTask {
	
	protected HeroID m_id = HeroID.Size;
	
	public NewRecruit(HeroID hero, Requirements recruitParams, int requiredEffort, StatModifiers statMods, Requirements requirements, int taskID) 
		: base(
			requiredEffort, statMods, "Recruit", SpriteID.icon_recruit, Rewards.none, requirements, taskID
		) { // constructor
		m_id = hero;
	} // constructor
	
	
	protected override bool _IsSuccessful() {
		return base._IsSuccessful();
	} // _IsSuccessful
	
	
	/// <summary>
	/// Gets the hero from UnitBuilder, unlocks it, places it in the ship planet's idle area, and
	/// adds a UI icon when the UI manager exists. Nothing happens if the id has no hero.
	/// </summary>
	public void AddHero() {
		NewHero hero = UnitBuilder.GetHero(m_id);
		if(hero == null) {
			return;
		}
		
		hero.UnlockHero();
		
		NewMediator.SetLocation(hero, PlanetBuilder.GetPlanet(PlanetID.Ship).IdleArea);
		
		if(GameUIManager.Instance != null) {
			GameUIManager.Instance.CreateNewUnitIcon(hero);
		}
	}
	
	public HeroID ID { get { return m_id; } }
	
} // NewRecruit
