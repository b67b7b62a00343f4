/*
 * Models a player hero whose stored base stats are scaled by equipped weapon and armor multipliers
 * and capped at 999 on read. The hero's task, structure, weapon and armor references are changed
 * only through NewMediator, which reaches the private underscore setters by reflection and updates
 * the other side of each link. CurrentState is worked out from the current task's type and
 * progress. LoadData rebuilds a hero from a comma-separated record: it restores stats, equipment
 * and unlock state, then either reattaches and replays a task or places the hero in a planet's
 * idle area.
 */
using UnityEngine;
using System.Linq;

/*
Heroes
Heroes are player controlled units.
They gain and lose stats through training at the Barracks
They gain and lose stamina through completing tasks like mining or foraging
These stats are used in many equations to determine success chance, require a number of moles, or give a bonus for success chances.
They have a class which gives them an inherent STAMINA, KNOWLEDGE, or ABILITY bonus. Soldiers like combat so they begin with more stamina, machinists like making things so they start with better ability, scientists like analyzing so they start with higher knowledge
*/
public class NewHero : Unit
{
    /*
     * CONSTANTS
     * 
     */
    protected HeroID m_id = HeroID.Size;

    /// <summary>
    /// Caps applied when the stats are read, not when they are stored, so the stored values can go
    /// above them.
    /// </summary>
    private const int MAX_STAMINA = 999;
    private const int MAX_KNOWLEDGE = 999;
    private const int MAX_ABILITY = 999;

    //task data
    protected NewTask m_currentTask;
    /// <summary>
    /// The structure the hero currently sits in; CurrentLocation and IsOnShip are derived from it.
    /// </summary>
    protected NewStructure m_currentStructure;

    //equipment data
    protected Weapon m_currentWeapon;
    protected Armor m_currentArmor;

    /// <summary>
    /// Set from the constructor, by UnlockHero, or when LoadData reads a saved 1; nothing here sets
    /// it back to false.
    /// </summary>
    protected bool m_isUnlocked;


    /*
     * CONSTRUCTORS
     * 
     */
    public NewHero(HeroID id, string name, RaceID race, int stamina, int knowledge, int ability, bool isUnlocked)
        : base(name, race, stamina, knowledge, ability)
    {
        m_id = id;
        m_currentTask = null;
        m_currentStructure = null;
        m_currentWeapon = null;
        m_currentArmor = null;
        m_isUnlocked = isUnlocked;

        // The icon comes from the hero ID alone, not from the name or race.
        m_icon = ResourceLoader.GetFaceSpriteID(id);
    }


    /*
     * PROPERTIES
     * 
     */
    public virtual HeroID ID { get { return m_id; } }

    /// <summary>
    /// Travel tasks have their own mapping. For any other task: not yet started gives PENDING, days
    /// left gives BUSY, and a finished gather or combat task gives READY so it can be collected.
    /// Any other finished task gives IDLE. Example: a started NewGather with DaysRemaining 0
    /// reports READY.
    /// </summary>
    public virtual HeroState CurrentState
    {
        get
        {
            if (m_currentTask != null)
            {
                // A travel task is TRAVELLING once started, whatever its days remaining, and is
                // never READY.
                if (m_currentTask is NewTravel) { return m_currentTask.HasStarted ? HeroState.TRAVELLING : HeroState.PENDING; }
                else if (!m_currentTask.HasStarted) { return HeroState.PENDING; }
                else if (m_currentTask.DaysRemaining > 0) { return HeroState.BUSY; }
                else if (m_currentTask is NewGather || m_currentTask is NewCombat) { return HeroState.READY; }
                else { return HeroState.IDLE; }
            }
            return HeroState.IDLE;
        }
    }
    public virtual NewTask CurrentTask { get { return m_currentTask; } }
    public virtual NewStructure CurrentBuilding { get { return m_currentStructure; } }
    /// <summary>
    /// Null while the hero sits in no structure. Otherwise it is the planet that owns that
    /// structure, which can also be null if the structure was removed from its planet.
    /// </summary>
    public virtual NewPlanet CurrentLocation { get { return m_currentStructure == null ? null : m_currentStructure.Location; } }
    public virtual Weapon EquippedWeapon { get { return m_currentWeapon; } }
    public virtual Armor EquippedArmor { get { return m_currentArmor; } }

    public bool IsOnShip { get { return m_currentStructure != null ? (m_currentStructure.IsOnShip) : (false); } }
    public bool IsUnlocked { get { return m_isUnlocked; } }
    /// <summary>
    /// Builds a new snapshot of the equipment-adjusted values on each read, so changing it does not
    /// change the hero.
    /// </summary>
    public Stats STATS
    {
        get { return new Stats(STAMINA, KNOWLEDGE, ABILITY); }
    }

    public override int STAMINA
    {
        get
        {
            // The bonuses act as multipliers. A missing item counts as 1, which leaves the stat
            // unchanged.
            float modWeapon = m_currentWeapon != null ? m_currentWeapon.STAMINA_BONUS : 1;
            float modArmor = m_currentArmor != null ? m_currentArmor.STAMINA_BONUS : 1;
            // Example: base 400 with a 1.5 weapon and a 2.0 armor bonus gives 1200, which is
            // clamped to 999. A negative product is clamped to 0, and the float is then truncated
            // to an int.
            return (int)Mathf.Clamp(base.STAMINA * modWeapon * modArmor, 0, MAX_STAMINA);
        }
    }
    /// <summary>
    /// The stored stat with no equipment applied, clamped to 0..999 only on read.
    /// </summary>
    public int BASESTAMINA
    {
        get
        {
            return Mathf.Clamp(base.STAMINA, 0, MAX_STAMINA);
        }
    }
    public override int KNOWLEDGE
    {
        get
        {
            float modWeapon = m_currentWeapon != null ? m_currentWeapon.KNOWLEDGE_BONUS : 1;
            float modArmor = m_currentArmor != null ? m_currentArmor.KNOWLEDGE_BONUS : 1;
            return (int)Mathf.Clamp(base.KNOWLEDGE * modWeapon * modArmor, 0, MAX_KNOWLEDGE);
        }
    }
    public int BASEKNOWLEDGE
    {
        get
        {
            return Mathf.Clamp(base.KNOWLEDGE, 0, MAX_KNOWLEDGE);
        }
    }
    public override int ABILITY
    {
        get
        {
            float modWeapon = m_currentWeapon != null ? m_currentWeapon.ABILITY_BONUS : 1;
            float modArmor = m_currentArmor != null ? m_currentArmor.ABILITY_BONUS : 1;
            return (int)Mathf.Clamp(base.ABILITY * modWeapon * modArmor, 0, MAX_ABILITY);
        }
    }
    public int BASEABILITY
    {
        get
        {
            return Mathf.Clamp(base.ABILITY, 0, MAX_ABILITY);
        }
    }

    /*
     * GAME MANIPULATION FUNCTIONS
     * these functions are for manipulating the game play
     */
    public void UnlockHero()
    {
        this.m_isUnlocked = true;
    }

    /// <summary>
    /// Reads a record with exactly 12 comma-separated fields, which means 11 commas. Any other
    /// count is ignored and leaves the hero unchanged. Fields 1 to 11 are taken in order: planet,
    /// task id, task progress, task target, destination, weapon id, armor id, stamina, knowledge,
    /// ability and unlocked flag.
    /// </summary>
    public void LoadData(string dataString)
    {
        if(dataString == null || dataString == string.Empty)
        {
            return;
        }
        
        int commaCount = dataString.Count(c => c == ',');

        if (commaCount == 11)
        {
            NewPlanet planet = null;
            int planetID = -1;
            // int.TryParse writes 0 to its out value when parsing fails. An unreadable field
            // therefore becomes 0, not the -1 or 10 it was initialised to.
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out planetID);
            if (planetID != -1)
            {
                planet = PlanetBuilder.GetPlanet((PlanetID)planetID);
            }

            // Each step drops the field just read together with its comma, so the next IndexOf
            // finds the end of the next field.
            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            NewTask task = null;
            int taskID = -1;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out taskID);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            // A null result means the id is not one of the tasks GetNonTask knows. That case is
            // handled further down as a manufacture or travel task.
            task = TaskBuilder.GetNonTask(taskID);

            int taskProgress = 0;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out taskProgress);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            int taskTarget = -1;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out taskTarget);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            int destination = -1;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out destination);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            Weapon weapon = null;
            int weaponID = -1;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out weaponID);

            // Any current equipment is removed first. Equip refuses to fill an occupied slot, so
            // without this the loaded items below would be rejected.
            UnequipWeapon();
            if (weaponID != -1)
            {
                weapon = ItemBuilder.CreateInstance((WeaponID)weaponID, 1);
            }

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            Armor armor = null;
            int armorID = -1;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out armorID);

            UnequipArmor();
            if (armorID != -1)
            {
                armor = ItemBuilder.CreateInstance((ArmorID)armorID, 1);
            }


            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            int stamina = 10;
            // The stat fields replace m_stats as a whole below, so earlier ModifyStats changes are
            // discarded.
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out stamina);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            int knowledge = 10;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out knowledge);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            int ability = 10;
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out ability);

            dataString = dataString.Substring(dataString.IndexOf(',') + 1);

            m_stats = new Stats(stamina, knowledge, ability);
            if (weapon != null)
            {
                Equip(weapon);
            }
            if (armor != null)
            {
                Equip(armor);
            }

            int isUnlocked = 0;
            // The unlocked flag is the eleventh field and ends at the last comma. Only the exact
            // value 1 unlocks the hero, and a hero that is already unlocked stays unlocked.
            int.TryParse(dataString.Substring(0, dataString.IndexOf(',')), out isUnlocked);
            if (isUnlocked == 1)
            {
                UnlockHero();
            }

            // Only unlocked heroes get a UI icon, and only when a GameUIManager exists, so loading
            // can also run without UI.
            if (GameUIManager.Instance != null && m_isUnlocked)
            {
                GameUIManager.Instance.CreateNewUnitIcon(this);
            }

            // Task restoration. An unknown id is first treated as a manufacture task, and if one
            // is built it is handed to the first structure named "Factory" on the Ship planet. For
            // a trade task, the target field carries the amount.
            if (taskID != -1)
            {
                if (task == null)
                {
                    task = TaskBuilder.GetManufactureTask(taskID, taskTarget);
                    NewPlanet shipPlanet = PlanetBuilder.GetPlanet(PlanetID.Ship);
                    if (shipPlanet != null && shipPlanet.Buildings != null)
                    {
                        for (int i = 0; i < shipPlanet.Buildings.Length; ++i)
                        {
                            if (shipPlanet.Buildings[i].Name == "Factory")
                            {
                                shipPlanet.Buildings[i].AddTask(task);
                                break;
                            }
                        }
                    }
                }
                else if (task is NewTrade)
                {
                    NewTrade trade = ((NewTrade)task);
                    trade.SetAmount(taskTarget);
                }
                // If the manufacture lookup also gave null, the record is read as travel. The
                // target field is then the origin planet and the destination field is the end
                // planet, and the hero is placed in the origin's idle area before the travel is
                // assigned.
                if (task == null)
                {
                    task = TaskBuilder.BuildTravelTask(PlanetBuilder.GetPlanet((PlanetID)taskTarget), PlanetBuilder.GetPlanet((PlanetID)destination));
                    if (PlanetBuilder.GetPlanet((PlanetID)taskTarget) != null)
                    {
                        NewMediator.SetLocation(this, PlanetBuilder.GetPlanet((PlanetID)taskTarget).IdleArea);
                    }
                }
                // Progress is replayed only if assignment succeeded. Example: a saved progress of
                // 3 calls Progress three times.
                if (AssignTask(task))
                {
                    for (int i = 0; i < taskProgress; ++i)
                    {
                        task.Progress();
                    }
                }

            }
            else if (planet != null)
            {
                NewMediator.SetLocation(this, planet.IdleArea);
            }
        }
    }

    public void ModifyStats(Stats statChange)
    {
        ModifySTAMINA(statChange.stamina);
        ModifyKNOWLEDGE(statChange.knowledge);
        ModifyABILITY(statChange.ability);
    }

    /// <summary>
    /// Adds to the raw stored value without clamping. The getters clamp on read, so the stored
    /// value may drift past 999 or below 0.
    /// </summary>
    public void ModifySTAMINA(int val)
    {
        m_stats.stamina += val;
    }

    public void ModifyKNOWLEDGE(int val)
    {
        m_stats.knowledge += val;
    }

    public void ModifyABILITY(int val)
    {
        m_stats.ability += val;
    }

    /*
     * MIDDLEMAN FUNCTIONS
     * these functions utilise NewMediator
     */


    //equipment
    public bool Equip(Weapon weapon)
    {
        if (weapon == null) { return false; }
        // Fails while a weapon is equipped, so swapping needs UnequipWeapon first.
        if (m_currentWeapon != null) { return false; }

        return NewMediator.Equip(this, weapon);
    }
    public bool Equip(Armor armor)
    {
        if (armor == null) { return false; }
        if (m_currentArmor != null) { return false; }

        return NewMediator.Equip(this, armor);
    }
    public bool UnequipWeapon()
    {
        // Returns false when nothing is equipped, although the mediator call would report true.
        if (m_currentWeapon == null) { return false; }

        return NewMediator.UnequipWeapon(this);
    }
    public bool UnequipArmor()
    {
        if (m_currentArmor == null) { return false; }

        return NewMediator.UnequipArmor(this);
    }

    //tasking
    public bool AssignTask(NewTask task) { return NewMediator.AssignTask(this, task); }
    /// <summary>
    /// Clears any current task first and refunds its required items. If that clear fails, nothing
    /// is assigned. When useReq is set and the task's status check passes, the task's required
    /// items are taken from the inventory by the ID of their concrete type; items of other types
    /// are not removed.
    /// </summary>
    public bool AssignTask(NewTask task, bool useReq)
    {
        if (!UnassignTask(true))
            return false;

        bool assigned = NewMediator.AssignTask(this, task);
        
        if (useReq && task!=null && task.CheckStatus(this).AllOkay)
        {
            if (task.Requirements.items != null)
            {
                for (int i = 0; i < task.Requirements.items.Length; i++)
                {
                    Item item = task.Requirements.items[i];
                    if (item == null) continue;
                    if (item is Armor)
                    {
                        GameManager.Instance.Inventory.RemoveItem(((Armor)item).ID, item.Amount);
                    }
                    else if (item is Weapon)
                    {
                        GameManager.Instance.Inventory.RemoveItem(((Weapon)item).ID, item.Amount);
                    }
                    else if (item is Resource)
                    {
                        GameManager.Instance.Inventory.RemoveItem(((Resource)item).ID, item.Amount);
                    }
                    else if (item is Tool)
                    {
                        GameManager.Instance.Inventory.RemoveItem(((Tool)item).ID, item.Amount);
                    }
                }
            }
        }
        return assigned;
    }
    public bool UnassignTask() { return NewMediator.UnassignTask(this); }
    /// <summary>
    /// With returnReq set, each required item of the current task goes back to the inventory before
    /// the link is cleared. Any null entries are passed to AddItem as they are.
    /// </summary>
    public bool UnassignTask(bool returnReq)
    {
        if (this.m_currentTask != null)
        {
            if (returnReq)
            {
                if (m_currentTask.Requirements.items != null && m_currentTask.Requirements.items.Length > 0)
                {
                    for (int i = 0; i < this.m_currentTask.Requirements.items.Length; i++)
                    {
                        GameManager.Instance.Inventory.AddItem(this.m_currentTask.Requirements.items[i]);
                    }
                }
            }
        }
        return NewMediator.UnassignTask(this);
    }

    /*
     * SETTER FUNCTIONS
     * these functions are for setting the object's references/values
     * they are not to be called directly as they are intended for use by a NewMediator object
     * hence the underscore in front of the function name
     */
    private void _SetLocation(NewStructure location) { m_currentStructure = location; }
    /// <summary>
    /// NewMediator finds these setters by name through reflection. Renaming them makes GetMethod
    /// return null, and the Invoke call then throws.
    /// </summary>
    private void _SetTask(NewTask task) { m_currentTask = task; }
    private void _SetWeapon(Weapon weapon) { m_currentWeapon = weapon; }
    private void _SetArmor(Armor armor) { m_currentArmor = armor; }

    /*
     * TYPES
     * various types for the class
     */
    public enum HeroState { BUSY, IDLE, TRAVELLING, READY, PENDING }
}
