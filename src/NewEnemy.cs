/// <summary>
/// Holds an enemy's id, elemental affinities and combat gauge on top of the base unit stats, and
/// exposes them through virtual properties that NewCombat reads. The icon is looked up from
/// ResourceLoader by enemy id. The constructor takes defend affinities before weak ones, which
/// differs from the field order.
/// </summary>
public class NewEnemy : Unit {
	protected UnityEngine.Sprite m_combatSprite;
	protected Affinity[] m_attackElement, m_weakElement, m_defendElement;
	protected NewCombat.Section m_combatSections;
	protected EnemyID m_id = EnemyID.Size;
	
	public NewEnemy(EnemyID id, string name, RaceID race, Affinity[] attackElements, Affinity[] defendElements, Affinity[] weakElements, int stamina, int knowledge, int ability, NewCombat.Section section) : base(name, race, stamina, knowledge, ability) {
		m_id = id;
		m_attackElement = attackElements;
		m_weakElement = weakElements;
		m_defendElement = defendElements;
		m_combatSections = section;
		
		m_icon = ResourceLoader.GetFaceSpriteID(id);
	} // constructor
	
	public virtual EnemyID ID { get { return m_id; } }
	
	public virtual Affinity[] AttackElements {
		get { return m_attackElement; }
	} // property
	
	public virtual Affinity[] WeakElements {
		get { return m_weakElement; }
	} //property
	
	public virtual Affinity[] DefendElements {
		get { return m_defendElement; }
	} // property
	
	public virtual NewCombat.Section Section {
		get { return m_combatSections; }
	} //property
} // NewEnemy
