/// <summary>
/// Runs a task made of a series of enemy fights and rolls item drops when it completes. The
/// constructor turns each enemy's stats into EnemyParams and the assigned hero's stats into
/// HeroParams. EnemyParameters reads the entry at m_currentEnemy, and FinishFight advances that
/// index until the last enemy. Reset goes back to the first enemy and reads the hero again.
/// AddNewRewards rolls each node added through AddNode and adds the items from ItemNode.Hit to the
/// task's rewards.
/// </summary>
public class NewCombat : NewTask {
	public class Section {
		public enum Type {Null = 0, Hit = 1, Crit = 2};
		public Type[] gauge;
		
		public Section(Type[] gauge) {
			// The gauge must have exactly 20 entries; any other length logs an error and leaves
			// gauge null.
			if(gauge.Length != 20) {
				UnityEngine.Debug.LogError("gauge must be length 20");
				return;
			}
			
			this.gauge = gauge;
		} // constructor
	} // Section
	
	public struct ItemNode {
		public int id, amountPerHit;
		public int[] multipliers;
		/// <summary>
		/// Multipliers hold every integer from min to max inclusive, so min 2 and max 4 give [2, 3,
		/// 4]. When max is below min the array stays null.
		/// </summary>
		public ItemNode(int amountPerHit, int id, int minMultiplier, int maxMultiplier) : this() {
			this.id = id;
			this.amountPerHit = amountPerHit;
			int[] temp = null;
			int tempNum = maxMultiplier - minMultiplier;
			if(tempNum >= 0) {
				temp = new int[tempNum + 1];
				for(int count = 0; count < temp.Length; count++) {
					temp[count] = minMultiplier++;
				} // for
			} // if
			multipliers = temp;
		} // constructor
		
		
		public Item Hit() {
			// The int overload of Random.Range excludes the upper bound, so each multiplier is
			// equally likely. The amount is amountPerHit times that multiplier, e.g. 5 × 3 = 15.
			int index = UnityEngine.Random.Range(0, multipliers.Length);
			
			int tempID = this.id;
			int tempAmt = this.amountPerHit * this.multipliers[index];
			
			// Each id range maps to an enum by subtracting an offset: id 5 gives ResourceID 4, id
			// 30 gives ToolID 1, id 42 gives WeaponID 2, and id 49 gives ArmorID 3. Ids 53 and
			// 84–87 give fixed items, and an id matching no branch, such as 54–60, returns null.
			if(tempID < 29) {
				return ItemBuilder.CreateInstance((ResourceID) tempID - 1, tempAmt);
			} else if(
				tempID >= 29 &&
				tempID <= 41
			) {
				return ItemBuilder.CreateInstance((ToolID) tempID - 29, tempAmt);
			} else if(
				tempID >= 42 &&
				tempID <= 48
			) {
				return ItemBuilder.CreateInstance((WeaponID) tempID - 40, tempAmt);
			} else if(
				tempID >= 49 &&
				tempID <= 53
			) {
				if(tempID != 53) {
					return ItemBuilder.CreateInstance((ArmorID) tempID - 46, tempAmt);
				} else {
					return ItemBuilder.CreateInstance(ArmorID.Gold_Chainz, tempAmt);
				} // if not gold chainz
					
			} else if(
				tempID >= 61 &&
				tempID <= 83
			) {
				return ItemBuilder.CreateInstance((SpecialID) tempID - 61, tempAmt);
			} else if(
				tempID == 84
			) {
				return ItemBuilder.CreateInstance(WeaponID.Sticks_For__Chopping, tempAmt);
			} else if(
				tempID == 85
			) {
				return ItemBuilder.CreateInstance(ArmorID.Poofy_Mail, tempAmt);
			} else if(
				tempID == 86
			) {
				return ItemBuilder.CreateInstance(ArmorID.Pirate_Outfit, tempAmt);
			} else if (
				tempID == 87
			) {
				return ItemBuilder.CreateInstance(ArmorID.Evanescent, tempAmt);
			} // specialCase
			
			return null;
		} // hit
	} // ItemNode
	
	public struct EnemyParams {
		public int HP, damage;
		public float speed;
		public Section gauge;
		public UnityEngine.Sprite icon;
		public RaceID race;
		public EnemyID id;
		public Affinity[] attack, weak, resist;
		
	} // EnemyParams
	
	public struct HeroParams {
		public int HP, damage;
	} // HeroParams
		
	
	protected const int STA_TO_HP = 10;
	protected const int KNW_TO_SPD = 1;
	protected const int SKL_TO_DMG = 5;
	
	
	protected int m_currentEnemy = 0;
	protected EnemyParams[] m_enemyParameters;
	protected NewEnemy[] m_enemies;
	protected HeroParams m_heroParameters = new HeroParams();
	protected System.Collections.Generic.Dictionary<ItemNode, float> m_resourceNodes;
	protected int m_timesToRepeat = -1;
	
	
	public NewCombat(NewEnemy[] enemies, int effortRequired, string name, StatModifiers statMods, Rewards rewards, Requirements requirements, int taskID, int timesToRepeat) 
		: base(
			effortRequired, statMods, name, SpriteID.icon_combat, rewards, requirements, taskID
		) { // constructor
		// With null enemies both arrays stay null. A null entry is skipped by _ExtractParams,
		// which leaves zeroed parameters in its slot.
		if(enemies != null) {
			m_enemyParameters = new EnemyParams[enemies.Length];
			m_enemies = new NewEnemy[enemies.Length];
			int count = 0;
			foreach(NewEnemy enemy in enemies) {
				_ExtractParams(ref m_enemyParameters[count++], enemy);
			}
			
			for(int count2 = 0; count2 < m_enemies.Length; count2++) {
				m_enemies[count2] = enemies[count2];
			} // for
		} // if
		
		m_timesToRepeat = timesToRepeat;
		
		m_heroParameters = new HeroParams();
		// If no hero is assigned yet, the hero parameters stay zero until Reset extracts them
		// again.
		_ExtractParams(ref m_heroParameters, this.AssignedHero);
	} // constructor
	
	
	
	public int TimesToRepeat { get { return m_timesToRepeat; } }
	
	
	
	
	
	///Gets the parameters of the hero fighting this fight
	public HeroParams HeroParameters {
		get { return m_heroParameters; }
	} // property
	
	
	///Gets the parameters of the current enemy fighting this fight
	public EnemyParams EnemyParameters {
		get { return m_enemyParameters[m_currentEnemy]; }
	} // property
	
	
	///Gets the enemies in this figh
	public NewEnemy[] Enemies {
		get { return m_enemies; }
	}
	
	///Gets the current Index of the enemy in this fight
	public int EnemyIndex {
		get { return m_currentEnemy; }
	}
	
	///Adds a node with a an item and the chance to hit it {between 0.0f to 1.0f}
	public void AddNode(ItemNode node, float hitChance) {
		// Chances of zero or less are ignored. Each node is rolled on its own, so the chances need
		// not add up to 1. Adding an equal node twice makes Dictionary.Add throw.
		if(hitChance <= 0)
			return;
		
		if(m_resourceNodes == null) {
			m_resourceNodes = new System.Collections.Generic.Dictionary<ItemNode, float>();
		}
		
		m_resourceNodes.Add(node, hitChance);
	} // AddNode
	
	
	
	
	public bool FinishFight() {
		// Moves to the next enemy and returns false. Past the last enemy it steps back, so
		// EnemyParameters stays in range, and returns true. With 3 enemies: 0→1 false, 1→2 false,
		// then 2→3, back to 2, true.
		if(++m_currentEnemy > (m_enemyParameters.Length - 1)) {
			m_currentEnemy--;
			return true;
		}
		
		return false;
	} // FinishFight
	
	
	public override void Reset() {
		base.Reset();
		m_currentEnemy = 0;
		_ExtractParams(ref m_heroParameters, this.AssignedHero);
	} // Reset
	
	public void AddNewRewards() {
		if(DatabaseManager.Instance != null) {
			// Tech rewards are cleared once the database reports this task as done.
			if(DatabaseManager.Instance.HasDoneTask(m_taskID)) {
				m_rewards.techs = null;
			}
		} // if db isn't null
		
		if(m_resourceNodes == null) {
			return;
		} // if
		
		Rewards tempRewards = new Rewards();
		
		System.Collections.Generic.List<Item> itemHolder = new System.Collections.Generic.List<Item>();
		foreach(ItemNode node in m_resourceNodes.Keys) {
			float randomValue = UnityEngine.Random.value;
			
			// Random.value lies in [0, 1] inclusive, so a chance of 1 always hits.
			if(randomValue <= m_resourceNodes[node]) {
				Item tempItem = node.Hit();
				
				if(tempItem != null) {
					itemHolder.Add(tempItem);
				}
			}
		}
		
		
		tempRewards.items = itemHolder.ToArray();
		// The rewards are merged with +=, so each call adds another round of rolled items.
		m_rewards += tempRewards;
	}
	
	///Extract's the enemies parameters from the inputted enemy. 
	///Checks automatically if enemy is null and returns.
	protected void _ExtractParams(ref EnemyParams param, NewEnemy enemy) {
		if(enemy == null)
			return;
		
		// Enemy HP is stamina × 10, speed is knowledge × 0.2, and damage equals ability; for
		// example, stamina 8 gives 80 HP.
		param.HP = enemy.STAMINA * STA_TO_HP;
		param.speed = enemy.KNOWLEDGE * 0.2f;
		param.damage = enemy.ABILITY;
		param.gauge = enemy.Section;
		param.icon = ResourceLoader.GetResource(enemy.Icon);
		param.race = enemy.Race;
		param.id = enemy.ID;
		param.attack = enemy.AttackElements;
		param.weak = enemy.WeakElements;
		param.resist = enemy.DefendElements;
	} // _ExtractParams
	
	///Extract's the heros parameters from the inputted hero passed in.
	///Checks automatically if hero is null and returns.
	protected void _ExtractParams(ref HeroParams param, NewHero hero) {
		if(hero == null)
			return;
		
		// Hero HP is stamina × 5. With a weapon, damage = round(attack + attack × ability / 500 +
		// ability × 0.3), so attack 20 and ability 50 give 20 + 2 + 15 = 37.
		param.HP = hero.STAMINA * 5;
		if(hero.EquippedWeapon != null) {
			param.damage = UnityEngine.Mathf.RoundToInt(hero.EquippedWeapon.Attack + hero.EquippedWeapon.Attack * hero.ABILITY / 500f + hero.ABILITY * 0.3f);
		} else {
			// Here the division by 500 is integer division: ability 50 gives 500 / 500 = 1, plus
			// 15, for damage 16.
			param.damage = UnityEngine.Mathf.RoundToInt(STA_TO_HP * hero.ABILITY / 500 + hero.ABILITY * 0.3f);   
		} // if weapon isn't null
	} // _ExtractParams
	
} // NewCombat
