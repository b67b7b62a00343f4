/// <summary>
/// Maintains the two-way links between heroes and their equipment, tasks and structures. For each
/// link it calls private underscore setters on both objects through reflection, so both sides
/// always change together. AssignTask rejects null or locked tasks and clears any previous task. It
/// then takes either the travel path, which puts the task in the origin idle area and a ghost at
/// the destination, or the normal path, which moves the hero into the task's building. Last, it
/// refreshes the hero's UI icon and fires the optional assignment callback. Unassigning reverses
/// whichever path was taken and returns the hero to its planet's idle area.
/// </summary>
public static class NewMediator
{
    /*
     * TYPES
     * the types that are defined for the class
     */
    public delegate void OnAssignDelegate(NewHero hero, NewTask task);

    static NewMediator()
    {
    }
    /// <summary>
    /// A single optional listener called after every successful AssignTask. Setting a new one
    /// replaces the previous listener.
    /// </summary>
    private static OnAssignDelegate s_onAssignDelegate;


    /*
     * OBJECT MANIPULATION FUNCTIONS
     * these functions are the interface for manipulating NewHero objects
     * they handle all reference manipulation of referring objects and always ensure referring consistency
     */

    //equipment
    public static bool Equip(NewHero hero, Weapon weapon)
    {
        if (hero == null || weapon == null) { return false; }
        // The item decides whether this hero may equip it. A refusal leaves both sides unlinked.
        if (!weapon.IsEquippableBy(hero)) { return false; }

        _Equip(hero, weapon);

        return true;
    }
    public static bool Equip(NewHero hero, Armor armor)
    {
        if (hero == null || armor == null) { return false; }
        if (!armor.IsEquippableBy(hero)) { return false; }

        _Equip(hero, armor);

        return true;
    }
    public static bool UnequipWeapon(NewHero hero)
    {
        if (hero == null) { return false; }

        Weapon weapon = hero.EquippedWeapon;
        // Returns true even when nothing was equipped, so only a null hero gives false.
        if (weapon != null) { _Unequip(hero, weapon); }

        return true;
    }
    public static bool UnequipArmor(NewHero hero)
    {
        if (hero == null) { return false; }

        Armor armor = hero.EquippedArmor;
        if (armor != null) { _Unequip(hero, armor); }

        return true;
    }

    private static void _Equip(NewHero hero, Weapon weapon)
    {
        // The hero side is set before the item side. Both setters are looked up by name at run
        // time, so renaming either one breaks equipping.
        typeof(NewHero).GetMethod("_SetWeapon", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { weapon });
        typeof(Equipment).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(weapon, new System.Object[] { hero });
    }
    private static void _Equip(NewHero hero, Armor armor)
    {
        typeof(NewHero).GetMethod("_SetArmor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { armor });
        typeof(Equipment).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(armor, new System.Object[] { hero });

    }
    private static void _Unequip(NewHero hero, Weapon weapon)
    {
        typeof(NewHero).GetMethod("_SetWeapon", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { null });
        typeof(Equipment).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(weapon, new System.Object[] { null });
    }
    private static void _Unequip(NewHero hero, Armor armor)
    {
        typeof(NewHero).GetMethod("_SetArmor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { null });
        typeof(Equipment).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(armor, new System.Object[] { null });
    }

    public static void SetOnAssignDelegate(OnAssignDelegate onAssignDelegate)
    {
        s_onAssignDelegate = onAssignDelegate;
    }
    public static void ClearOnAssignDelegate()
    {
        s_onAssignDelegate = null;
    }

    /*
     * TASK CONTROL
     * task control functions
     * 
     * * NOTE: for the purpose of updating unit icons, GameUIManager.Instance.GrabIcon(X).UpdateIcon needs to be called for any change of the unit state.
     *          currently this is only done in AssignTask
     */
    public static bool AssignTask(NewHero hero, NewTask task)
    {
        // Fails before touching the hero's current task. A locked or null task therefore leaves
        // any existing assignment in place.
        if (hero == null || task == null) { return false; }

        if (!task.IsUnlocked) { return false; }

        // The previous task is always detached first, so a hero is never linked to two tasks at
        // once.
        UnassignTask(hero);

        NewTravel travel = task as NewTravel;

        if (travel == null)
        {
            _AssignTask(hero, task);
        }
        else
        {
            _Travel(hero, travel);
        }

        // The icon is refreshed only here, so the displayed state is updated on assignment but not
        // on unassignment.
        if (GameUIManager.Instance != null)
        {
            UnitIcon icon = GameUIManager.Instance.GrabIcon(hero.ID);
            if(icon != null)
                icon.UpdateIcon();
        }

        if (s_onAssignDelegate != null)
        {
            s_onAssignDelegate(hero, task);
        }

        return true;
    }
    public static bool UnassignTask(NewHero hero)
    {
        if (hero == null) { return false; }
        // A hero with no task counts as already unassigned and returns true.
        if (hero.CurrentTask == null) { return true; }

        NewTask task = hero.CurrentTask;
        NewTravel travel = task as NewTravel;

        if (travel == null)
        {
            _UnassignTask(hero, task);
        }
        else
        {
            _TravelCancel(hero, travel);
        }

        return true;
    }
    public static bool UnassignHero(NewTask task)
    {
        if (task == null) { return false; }
        // Works from the task side: the mirror of UnassignTask, for callers that hold only the
        // task.
        if (task.AssignedHero == null) { return true; }

        NewHero hero = task.AssignedHero;
        NewTravel travel = task as NewTravel;

        if (travel == null)
        {
            _UnassignTask(hero, task);
        }
        else
        {
            _TravelCancel(hero, travel);
        }

        return true;
    }
    /// <summary>
    /// Travel does not move the hero out of its current structure. The hero stays in place while
    /// the task is queued in the origin's idle area, and a ghost reserves a hero slot at the
    /// destination. If either end of the path is null, nothing is linked or queued.
    /// </summary>
    private static void _Travel(NewHero hero, NewTravel travel)
    {
        if (hero == null || travel == null) { return; }

        var path = travel.TravelPath;
        NewPlanet origin = path.origin;
        NewPlanet destination = travel.TravelPath.destination;

        if (destination == null || origin == null) { return; }

        //add the task to the origin idle area for progress
        origin.IdleArea.AddTask(travel);

        //add a ghost to the destination
        destination.GhostArea.Add(new Ghost(hero, destination));

        typeof(NewHero).GetMethod("_SetTask", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { travel });
        typeof(NewTask).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(travel, new System.Object[] { hero });

        GameManager.Instance.AddTask(travel);
    }
    /// <summary>
    /// Undoes _Travel in reverse order: the links are cleared first, then the idle-area task, the
    /// destination ghost and the GameManager entry are removed.
    /// </summary>
    private static void _TravelCancel(NewHero hero, NewTravel travel)
    {
        if (hero == null || travel == null) { return; }

        var path = travel.TravelPath;
        NewPlanet origin = path.origin;
        NewPlanet destination = travel.TravelPath.destination;

        if (destination == null || origin == null) { return; }

        typeof(NewHero).GetMethod("_SetTask", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { null });
        typeof(NewTask).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(travel, new System.Object[] { null });

        //remove the task from the idle area
        origin.IdleArea.RemoveTask(travel);

        //remove the ghost from the destination
        destination.GhostArea.Remove(hero);

        GameManager.Instance.RemoveTask(travel);
    }
    /// <summary>
    /// For a non-travel task the hero moves into the task's own building, and the task is
    /// registered with GameManager.
    /// </summary>
    private static void _AssignTask(NewHero hero, NewTask task)
    {
        typeof(NewHero).GetMethod("_SetTask", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { task });
        typeof(NewTask).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(task, new System.Object[] { hero });

        _SetLocation(hero, task.Building);

        GameManager.Instance.AddTask(task);
    }
    /// <summary>
    /// The links are cleared first. The hero is then sent to the idle area of the planet owning the
    /// task's building. If any link in that chain is null, a message is logged and the hero's
    /// structure is left unchanged, but the task is still removed from GameManager.
    /// </summary>
    private static void _UnassignTask(NewHero hero, NewTask task)
    {
        if (hero == null || task == null) { return; }

        typeof(NewHero).GetMethod("_SetTask", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[] { null });
        typeof(NewTask).GetMethod("_SetHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(task, new System.Object[] { null });

		if(hero == null)
		{
			UnityEngine.Debug.Log("no hero");
		}
		else if(task.Building == null)
		{
			UnityEngine.Debug.Log("no place0");
		}
		else if(task.Building.Location == null)
		{
			UnityEngine.Debug.Log("no place1");
		}
		else if(task.Building.Location.IdleArea == null)
		{
			UnityEngine.Debug.Log("no place2");
		}
        else
        {
            _SetLocation(hero, task.Building.Location.IdleArea);
        }

        GameManager.Instance.RemoveTask(task);
    }

    //structural manipulation
    /// <summary>
    /// This function sets the location directly using _SetLocation skipping pathfinding.
    /// For most use cases, use _Travel() instead.
    /// </summary>
    /// <param name="hero"></param>
    /// <param name="location"></param>
    public static bool SetLocation(NewHero hero, NewStructure location)
    {
        // Rejects a null location, so this public path cannot leave a hero in no structure.
        if (hero == null || location == null) { return false; }

        _SetLocation(hero, location);

        return true;
    }
    /// <summary>
    /// The old structure is read from hero.CurrentBuilding before the hero's own field is
    /// overwritten. Reversing the last two steps would remove the hero from the new structure
    /// instead of the old one.
    /// </summary>
    private static void _SetLocation(NewHero hero, NewStructure location)
    {        
        if (hero.CurrentBuilding != null)
        {
            typeof(NewStructure).GetMethod("_RemoveHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero.CurrentBuilding, new System.Object[]
            {
                hero
            });
        }
        typeof(NewStructure).GetMethod("_AddHero", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(location, new System.Object[]
        {
            
            hero
        });
        typeof(NewHero).GetMethod("_SetLocation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hero, new System.Object[]
        {
            
            location
        });
    }
}
