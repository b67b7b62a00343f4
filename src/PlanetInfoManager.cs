/*
 * Builds and drives one shared planet-info panel from a game task, a planet or a building. Each
 * public CreateInstance overload takes either a caller-given bottom-left world position or the
 * cached default from _GetDefaultPosition. A private _CreateInstance then fills a
 * PlanetInfoUI.PlanetInfoParam with task name, structure name, turn text, and requirement and
 * reward icon and text arrays. _CreatePlanetInfo turns that param into the panel and starts its
 * animation. The static s_instance and s_isActive are shared by all members, and every
 * instance-level call does nothing when no panel exists. Initialize and SetParent forward to
 * PlanetInfoUI statics and work without a panel.
 */
using UnityEngine;
using System.Collections.Generic;
using EvsaRo;

public class PlanetInfoManager
{
    /// <summary>
    /// Scene path searched by GameObject.Find in _GetDefaultPosition; if any object along it is
    /// renamed or missing, the lookup fails and the default position stays at zero.
    /// </summary>
    private const string BOTTOM_BORDER = "GameScene/HUD Manager/HUD Root(Clone)/Non-universe view/Next Button/Bottom-border";

    /// <summary>
    /// Cached default panel position; only written once m_initialized is set, so failed lookups are
    /// retried on every later call.
    /// </summary>
    private static Vector3 m_defaultPos = Vector3.zero;
    private static bool m_initialized = false;
    /// <summary>
    /// The one panel this class controls; each successful creation replaces the reference.
    /// </summary>
    private static PlanetInfoUI s_instance = null;
    /// <summary>
    /// Set by PlayAnimation when a panel exists and cleared by Hide and Destroy; Hide checks it so
    /// a panel is only hidden once per showing.
    /// </summary>
    private static bool s_isActive = false;

    /// <summary>
    /// Mirrors PlanetInfoUI.Parts for callers; GetGameObject maps each value to its counterpart, so
    /// a new value needs a matching case there or it yields null.
    /// </summary>
    public enum Parts
    {
        STRUCTURE,
        TASK,
        REQUIRE_STATS,
        REQUIRE_ITEMS,
        REWARD_STATS,
        REWARD_ITEMS,
    }

    /// <summary>
    /// Forwards the frame time to the panel; the caller has to call this every frame for the panel
    /// to animate.
    /// </summary>
    public static void Update(float deltaTime)
    {
        if (s_instance != null)
        {
            s_instance.Update(deltaTime);
        }
    }

    public static void Hide()
    {
        if (s_instance != null && s_isActive)
        {
            s_instance.Hide();
            s_isActive = false;
        }
    }
    /// <summary>
    /// Called by _CreatePlanetInfo right after a panel is built, which is what marks a new panel as
    /// active.
    /// </summary>
    public static void PlayAnimation()
    {
        if (s_instance != null)
        {
            s_instance.PlayAnimation();
            s_isActive = true;
        }
    }

    public static void Initialize()
    {
        PlanetInfoUI.Initialize();
    }
    
    /// <summary>
    /// Tears the panel down and resets both static fields, so a later Hide or PlayAnimation does
    /// nothing until a new instance is created.
    /// </summary>
    public static void Destroy()
    {
        if (s_instance != null)
        {
            s_instance.Destroy();

            s_instance = null;
            s_isActive = false;
        }
    }

    /// <summary>
    /// Returns null both when no panel exists and when the part has no case in the switch.
    /// </summary>
    public static GameObject GetGameObject(Parts part)
    {
        if (s_instance != null)
        {
            switch (part)
            {
                case Parts.STRUCTURE:
                    return s_instance.GetGameObject(PlanetInfoUI.Parts.STRUCTURE);
                case Parts.TASK:
                    return s_instance.GetGameObject(PlanetInfoUI.Parts.TASK);
                case Parts.REQUIRE_STATS:
                    return s_instance.GetGameObject(PlanetInfoUI.Parts.REQUIRE_STATS);
                case Parts.REQUIRE_ITEMS:
                    return s_instance.GetGameObject(PlanetInfoUI.Parts.REQUIRE_ITEMS);
                case Parts.REWARD_STATS:
                    return s_instance.GetGameObject(PlanetInfoUI.Parts.REWARD_STATS);
                case Parts.REWARD_ITEMS:
                    return s_instance.GetGameObject(PlanetInfoUI.Parts.REWARD_ITEMS);
            }
        }

        return null;
    }

    /// <summary>
    /// Works even with no panel, since it forwards to a static on PlanetInfoUI.
    /// </summary>
    public static void SetParent(Transform parent)
    {
        PlanetInfoUI.SetParent(parent);
    }

    public static bool IsActive()
    {
        return s_isActive;
    }

    
    /// <summary>
    /// Each task type has two overloads: one uses the given world position, the other
    /// _GetDefaultPosition. When a hero is passed, the panel can show turn text and mark which
    /// requirements that hero meets.
    /// </summary>
    public static void CreateInstance(NewGather gather, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(gather, hero, botLeftPos);
    }
    public static void CreateInstance(NewGather gather, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(gather, hero, botLeftPos);
    }
    public static void CreateInstance(NewRecruit recruit, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(recruit, hero, botLeftPos);
    }
    public static void CreateInstance(NewRecruit recruit, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(recruit, hero, botLeftPos);
    }
    public static void CreateInstance(NewTrade trade, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(trade, hero, botLeftPos);
    }
    public static void CreateInstance(NewTrade trade, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(trade, hero, botLeftPos);
    }
    public static void CreateInstance(NewCombat combat, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(combat, hero, botLeftPos);
    }
    public static void CreateInstance(NewCombat combat, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(combat, hero, botLeftPos);
    }
    public static void CreateInstance(NewSpecial special, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(special, hero, botLeftPos);
    }
    public static void CreateInstance(NewSpecial special, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(special, hero, botLeftPos);
    }
    public static void CreateInstance(NewTravel travel, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(travel, hero, botLeftPos);
    }
    public static void CreateInstance(NewTravel travel, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(travel, hero, botLeftPos);
    }

    /// <summary>
    /// Planets, manufacture and research take no hero, so their panels never show turn text or
    /// requirement validity.
    /// </summary>
    public static void CreateInstance(NewPlanet planet, Vector3 botLeftPos)
    {
        _CreateInstance(planet, botLeftPos);
    }
    public static void CreateInstance(NewPlanet planet)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(planet, botLeftPos);
    }

    public static void CreateInstance(NewBuilding building, Vector3 botLeftPos, NewHero hero = null)
    {
        _CreateInstance(building, hero, botLeftPos);
    }
    public static void CreateInstance(NewBuilding building, NewHero hero = null)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(building, hero, botLeftPos);
    }

    public static void CreateInstance(NewManufacture manufacture, Vector3 botLeftPos)
    {
        _CreateInstance(manufacture, botLeftPos);
    }
    public static void CreateInstance(NewManufacture manufacture)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(manufacture, botLeftPos);
    }

    public static void CreateInstance(NewResearch research, Vector3 botLeftPos)
    {
        _CreateInstance(research, botLeftPos);
    }
    public static void CreateInstance(NewResearch research)
    {
        var botLeftPos = _GetDefaultPosition();
        _CreateInstance(research, botLeftPos);
    }

    /// <summary>
    /// Silently ignored when no panel exists, so it has to be called after a CreateInstance
    /// overload.
    /// </summary>
    public static void SetTutorialDelegate(TutorialManager.TutorialDelegate tutorialDelegate)
    {
        if (s_instance == null)
        {
            return;
        }

        s_instance.SetTutorialDelegate(tutorialDelegate);
    }

    public static void ClearTutorialDelegate()
    {
        if (s_instance == null)
        {
            return;
        }

        s_instance.ClearTutorialDelegate();
    }
    public static void SkipAnimation()
    {
        if (s_instance == null)
        {
            return;
        }

        s_instance.SkipAnimation();
    }

    /// <summary>
    /// A null param leaves any existing panel and s_isActive untouched.
    /// </summary>
    private static void _CreatePlanetInfo(PlanetInfoUI.PlanetInfoParam param)
    {
        if (param == null)
        {
            return;
        }

        s_instance = PlanetInfoUI.CreatePlanetInfo(param);
        PlayAnimation();
    }

    /// <summary>
    /// Gather panel: structure name is the name of the planet the building sits on, and it stays
    /// empty if the building or its location is null.
    /// </summary>
    private static void _CreateInstance(NewGather gather, NewHero hero, Vector3 botLeftPos)
    {
        if (gather == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "GATHER";

        string structureName = string.Empty;
        NewBuilding building = gather.Building;
        if (building != null)
        {
            NewPlanet planet = building.Location;
            if (planet != null)
            {
                structureName = planet.Name;
            }
        }

        param.StructureName = structureName;

        // With a hero, CheckStatus supplies both the days shown as turn text and the deficits used
        // to flag unmet requirements.
        if (hero != null)
        {
            StatusData statusData = gather.CheckStatus(hero);

            param.TurnText = _GetTurnText(statusData.daysToFinish);
            _SetupRequirements(ref param, gather.Requirements, statusData);
        }
        else
        {
            // Without a hero the requirements are listed with no validity flags.
            _SetupRequirements(ref param, gather.Requirements);
        }

        // Rewards are filled after requirements; the two write separate param fields, so their
        // order does not matter.
        _SetupRewards(ref param, gather);

        _CreatePlanetInfo(param);
    }
    private static void _CreateInstance(NewRecruit recruit, NewHero hero, Vector3 botLeftPos)
    {
        if (recruit == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "RECRUIT";

        if (hero != null)
        {
            param.TurnText = _GetTurnText(recruit.CheckStatus(hero).daysToFinish);
        }

        string structureName = string.Empty;
        NewBuilding building = recruit.Building;
        if (building != null)
        {
            NewPlanet planet = building.Location;
            if (planet != null)
            {
                structureName = planet.Name;
            }
        }

        param.StructureName = structureName;

        if (hero != null)
        {
            StatusData statusData = recruit.CheckStatus(hero);

            param.TurnText = _GetTurnText(statusData.daysToFinish);
            _SetupRequirements(ref param, recruit.Requirements, statusData);
        }
        else
        {
            _SetupRequirements(ref param, recruit.Requirements);
        }

        _SetupRewards(ref param, recruit);

        _CreatePlanetInfo(param);
    }
    /// <summary>
    /// Trade panel sets only task and structure name: no turn text, requirements or rewards, and
    /// the hero is not read.
    /// </summary>
    private static void _CreateInstance(NewTrade trade, NewHero hero, Vector3 botLeftPos)
    {
        if (trade == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "TRADE";

        string structureName = string.Empty;
        NewBuilding building = trade.Building;
        if (building != null)
        {
            NewPlanet planet = building.Location;
            if (planet != null)
            {
                structureName = planet.Name;
            }
        }

        param.StructureName = structureName;

        _CreatePlanetInfo(param);
    }
    /// <summary>
    /// Combat panel fills requirements and rewards but never sets turn text, even when a hero is
    /// given.
    /// </summary>
    private static void _CreateInstance(NewCombat combat, NewHero hero, Vector3 botLeftPos)
    {
        if (combat == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "COMBAT";

        string structureName = string.Empty;
        NewBuilding building = combat.Building;
        if (building != null)
        {
            NewPlanet planet = building.Location;
            if (planet != null)
            {
                structureName = planet.Name;
            }
        }

        param.StructureName = structureName;

        // With a hero, CheckStatus supplies only the deficits used to flag unmet requirements.
        if (hero != null)
        {
            StatusData statusData = combat.CheckStatus(hero);
            _SetupRequirements(ref param, combat.Requirements, statusData);
        }
        else
        {
            _SetupRequirements(ref param, combat.Requirements);
        }

        _SetupRewards(ref param, combat);

        _CreatePlanetInfo(param);
    }
    private static void _CreateInstance(NewSpecial special, NewHero hero, Vector3 botLeftPos)
    {
        if (special == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "SPECIAL";

        string structureName = string.Empty;
        NewBuilding building = special.Building;
        if (building != null)
        {
            NewPlanet planet = building.Location;
            if (planet != null)
            {
                structureName = planet.Name;
            }
        }

        param.StructureName = structureName;

        if (hero != null)
        {
            StatusData statusData = special.CheckStatus(hero);

            param.TurnText = _GetTurnText(statusData.daysToFinish);
            _SetupRequirements(ref param, special.Requirements, statusData);
        }
        else
        {
            _SetupRequirements(ref param, special.Requirements);
        }

        _SetupRewards(ref param, special);

        _CreatePlanetInfo(param);
    }
    /// <summary>
    /// Travel panel names the destination planet instead of a building's location, and adds no
    /// rewards.
    /// </summary>
    private static void _CreateInstance(NewTravel travel, NewHero hero, Vector3 botLeftPos)
    {
        if (travel == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "TRAVEL";

        string structureName = string.Empty;
        NewPlanet destination = travel.TravelPath.destination;
        if (destination != null)
        {
            structureName = destination.Name;
        }

        param.StructureName = structureName;

        // Requirements are set up only when a hero is given; without one the panel shows no
        // requirement section.
        if (hero != null)
        {
            StatusData statusData = travel.CheckStatus(hero);

            param.TurnText = _GetTurnText(statusData.daysToFinish);
            _SetupRequirements(ref param, travel.Requirements, statusData);
        }

        _CreatePlanetInfo(param);
    }

    /// <summary>
    /// Planet panel shows only the planet's name and no task name.
    /// </summary>
    private static void _CreateInstance(NewPlanet planet, Vector3 botLeftPos)
    {
        if (planet == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.StructureName = planet.Name;

        _CreatePlanetInfo(param);
    }
    /// <summary>
    /// Only the building's first task decides the panel; any later tasks are ignored. Each
    /// recognised type hands off to its own builder and returns.
    /// </summary>
    private static void _CreateInstance(NewBuilding building, NewHero hero, Vector3 botLeftPos)
    {
        if (building == null)
        {
            return;
        }

        var tasks = building.Tasks;
        if (tasks != null && tasks.Length > 0)
        {
            var task = tasks[0];
            if (task != null)
            {
                if (task is NewGather)
                {
                    _CreateInstance(task as NewGather, hero, botLeftPos);
                    return;
                }
                else if (task is NewRecruit)
                {
                    _CreateInstance(task as NewRecruit, hero, botLeftPos);
                    return;
                }
                else if (task is NewTrade)
                {
                    _CreateInstance(task as NewTrade, hero, botLeftPos);
                    return;
                }
                else if (task is NewCombat)
                {
                    _CreateInstance(task as NewCombat, hero, botLeftPos);
                    return;
                }
                else if (task is NewSpecial)
                {
                    _CreateInstance(task as NewSpecial, hero, botLeftPos);
                    return;
                }
                else if (task is NewTravel)
                {
                    _CreateInstance(task as NewTravel, hero, botLeftPos);
                    return;
                }
                else if (task is NewResearch)
                {
                    _CreateInstance(task as NewResearch, botLeftPos);
                    return;
                }
                else if (task is NewManufacture)
                {
                    _CreateInstance(task as NewManufacture, botLeftPos);
                    return;
                }
            }
        }


        // Reached when the building has no tasks, its first task is null or of an unlisted type;
        // the panel then shows just the location's name, or no name if the location is null.
        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        NewPlanet planet = building.Location;
        if (planet != null)
        {
            param.StructureName = planet.Name;
        }

        _CreatePlanetInfo(param);
    }

    /// <summary>
    /// Manufacture and research name the building itself rather than the planet it is on, and set
    /// no requirements or rewards.
    /// </summary>
    private static void _CreateInstance(NewManufacture manufacture, Vector3 botLeftPos)
    {
        if (manufacture == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "MANUFACTURE";

        string structureName = string.Empty;
        NewBuilding building = manufacture.Building;
        if (building != null)
        {
            structureName = building.Name;
        }

        param.StructureName = structureName;

        _CreatePlanetInfo(param);
    }

    private static void _CreateInstance(NewResearch research, Vector3 botLeftPos)
    {
        if (research == null)
        {
            return;
        }

        var param = new PlanetInfoUI.PlanetInfoParam();
        param.WorldPosition = botLeftPos;

        // Task Properties
        param.TaskName = "RESEARCH";

        string structureName = string.Empty;
        NewBuilding building = research.Building;
        if (building != null)
        {
            structureName = building.Name;
        }

        param.StructureName = structureName;

        _CreatePlanetInfo(param);
    }

    /// <summary>
    /// Examples: 3 gives "3 TURNS", 1 gives "1 TURN", and 0 or any negative count gives an empty
    /// string, so no turn text appears.
    /// </summary>
    private static string _GetTurnText(int turnCount)
    {
        if (turnCount > 1)
        {
            return turnCount.ToString() + " TURNS";
        }
        else if (turnCount > 0)
        {
            return turnCount.ToString() + " TURN";
        }

        return string.Empty;
    }

    /// <summary>
    /// Computed once and cached; until the border object and its SpriteRenderer are both found,
    /// every call returns Vector3.zero and searches again.
    /// </summary>
    private static Vector3 _GetDefaultPosition()
    {
        if (!m_initialized)
        {
            Vector3 defaultPos = new Vector3(0, 0, 0);

            var bottomBorderObj = GameObject.Find(BOTTOM_BORDER);

            if (bottomBorderObj != null)
            {
                var bottomBorderRenderer = bottomBorderObj.GetComponent<SpriteRenderer>();

                if (bottomBorderRenderer != null)
                {
                    // Starting from (0,0,0), the border sprite's bounds height is added to y, the
                    // point is converted with the UI camera's ScreenToWorldPoint, and z is reset
                    // to 0.
                    defaultPos.y += bottomBorderRenderer.bounds.size.y;
                    defaultPos = UIManager.Instance.UICamera.ScreenToWorldPoint(defaultPos);
                    defaultPos.z = 0;

                    m_defaultPos = defaultPos;
                    m_initialized = true;
                }
            }

        }

        return m_defaultPos;
    }
    
    /// <summary>
    /// Validity flags are only built when the two-argument overload reports at least one
    /// requirement and the hero's status is not fully satisfied.
    /// </summary>
    private static void _SetupRequirements(ref PlanetInfoUI.PlanetInfoParam param, Requirements requirements, StatusData statusData)
    {
        // Don't setup filter if these are not requirements
        if (_SetupRequirements(ref param, requirements))
        {
            if (!statusData.AllOkay)
            {
                Stats statDifference = statusData.statDeficit;

                int ability = statDifference.ability;
                int stamina = statDifference.stamina;
                int knowledge = statDifference.knowledge;
                // Stat flags follow the same ability, stamina, knowledge order as the icons.
                // Example: deficits ability 2, stamina 0, knowledge -1 give {false, true, true}.
                // If no stat deficit is positive, RequireValidityArray is left unset.
                if (stamina > 0 || knowledge > 0 || ability > 0)
                {
                    param.RequireValidityArray = new bool[] { ability <= 0, stamina <= 0, knowledge <= 0 }; ;
                }
                
                var itemValidityList = new List<bool>();
                if (itemValidityList != null)
                {
                    int[] itemDeficits = statusData.itemDeficit;
                    if (itemDeficits != null)
                    {
                        var length = itemDeficits.Length;
                        // Item flags are only added when the deficit count equals the number of
                        // requirement icons; a flag is true when that deficit is 0 or less.
                        if (length > 0 && length == param.RequireItemIconArray.Length)
                        {
                            for (int i = 0; i < length; ++i)
                            {
                                itemValidityList.Add(itemDeficits[i] <= 0);
                            }
                        }
                    }

                    var unitValidityLength = param.RequireUnitIconArray.Length;
                    if (unitValidityLength > 0)
                    {
                        for (int i = 0; i < unitValidityLength; ++i)
                        {
                            itemValidityList.Add((i == 0) ? false : true);
                        }
                    }

                    // Written even when empty, replacing any earlier value.
                    param.RequireItemValidityArray = itemValidityList.ToArray();
                }   
            }
        }
    }
    /// <summary>
    /// Returns true if any stat is non-zero, the race list is non-empty or the item list is
    /// non-empty; the icon and text arrays are only written in that case.
    /// </summary>
    private static bool _SetupRequirements(ref PlanetInfoUI.PlanetInfoParam param, Requirements requirements)
    {
        bool hasRequirements = false;

        //for stats
        var tempStats = requirements.stats;

        var ability = tempStats.ability;
        var stamina = tempStats.stamina;
        var knowledge = tempStats.knowledge;

        // A non-zero value in any one stat shows all three, in fixed order ability, stamina,
        // knowledge. Example: ability 0, stamina 3, knowledge 0 gives texts {"0", "3", "0"}.
        if (stamina != 0 || knowledge != 0 || ability != 0)
        {
            var abilityIcon = UIResourceManager.GetStatIconAbilitySprite();
            var staminaIcon = UIResourceManager.GetStatIconStaminaSprite();
            var knowledgeIcon = UIResourceManager.GetStatIconKnowledgeSprite();

            param.RequireIconArray = new Sprite[] { abilityIcon, staminaIcon, knowledgeIcon };
            param.RequireTextArray = new string[] { ability.ToString(), stamina.ToString(), knowledge.ToString() };

            hasRequirements = true;
        }

        //for items and units
        var itemTextList = new List<string>();
        var itemIconList = new List<Sprite>();
        if (itemTextList != null && itemIconList != null)
        {
            var tempUnit = requirements.races;
            if (tempUnit != null)
            {
                var races = tempUnit.GetCompatibleRaces();
                if (races != null)
                {
                    var length = races.Length;
                    if (length > 0)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            RaceID id = races[i];
                            SpriteID iconSpriteID = ResourceLoader.GetIconSpriteID(id);
                            // Races with no icon (SpriteID.Size) are skipped. The "1" text is tied
                            // to index 0, so if the first race is skipped, no entry reads "1" and
                            // the rest read "/".
                            if (iconSpriteID != SpriteID.Size)
                            {
                                itemTextList.Add((i == 0) ? "1" : "/");
                                itemIconList.Add(ResourceLoader.GetResource(iconSpriteID));
                            }
                            
                        }

                        // Set as soon as the race list is non-empty, even if every race was
                        // skipped for lacking an icon.
                        hasRequirements = true;
                    }
                }
            }

            var temp = requirements.items;
            if (temp != null)
            {
                var length = temp.Length;
                if (length > 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        var item = temp[i];
                        // Null items are skipped, but a non-empty array still counts as having
                        // requirements.
                        if (item != null)
                        {
                            itemTextList.Add(item.Amount.ToString());
                            itemIconList.Add(item.Icon);
                        }
                    }

                    hasRequirements = true;
                }
            }
        }

        // When nothing was found, the label and item arrays keep the param's defaults.
        if (hasRequirements)
        {
            param.RequireLabel = "REQUIRES:";
            if (itemTextList != null)
            {
                param.RequireItemTextArray = itemTextList.ToArray();
            }
            if (itemIconList != null)
            {
                param.RequireItemIconArray = itemIconList.ToArray();
            }
        }

        return hasRequirements;
    }
    /// <summary>
    /// Stat rewards are shown with a "+" prefix, and items, heroes, gatherables and techs are added
    /// to one shared icon and text list, in that order of checks.
    /// </summary>
    private static void _SetupRewards(ref PlanetInfoUI.PlanetInfoParam param, NewTask task)
    {
        if (task == null)
        {
            return;
        }

        bool hasRewards = false;

        //for stats
        Rewards rewards = task.Rewards;
        var tempStats = rewards.stats;

        var ability = tempStats.ability;
        var stamina = tempStats.stamina;
        var knowledge = tempStats.knowledge;

        // A non-zero value in any one stat shows all three. Example: ability 2, stamina 0,
        // knowledge 0 gives {"+2", "+0", "+0"}.
        if (stamina != 0 || knowledge != 0 || ability != 0)
        {
            var abilityIcon = UIResourceManager.GetStatIconAbilitySprite();
            var staminaIcon = UIResourceManager.GetStatIconStaminaSprite();
            var knowledgeIcon = UIResourceManager.GetStatIconKnowledgeSprite();
            param.RewardIconArray = new Sprite[] { abilityIcon, staminaIcon, knowledgeIcon };

            var abilityText = "+" + ability.ToString();
            var staminaText = "+" + stamina.ToString();
            var knowledgeText = "+" + knowledge.ToString();
            param.RewardTextArray = new string[] { abilityText, staminaText, knowledgeText };

            hasRewards = true;
        }

        //for items and units
        var itemTextList = new List<string>();
        var itemIconList = new List<Sprite>();
        if (itemTextList != null && itemIconList != null)
        {
            // Gathered resources have no fixed amount here, so each one with an icon is shown as
            // "???".
            if (task is NewGather)
            {
                var tempGather = task as NewGather;
                var resourceIDs = tempGather.GetGatherables();
                if (resourceIDs != null)
                {
                    var length = resourceIDs.Length;
                    if (length > 0)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            var spriteID = ResourceLoader.GetResourceIcon(resourceIDs[i]);
                            if (spriteID != SpriteID.Size)
                            {
                                itemIconList.Add(ResourceLoader.GetResource(spriteID));
                                itemTextList.Add("???");
                            }
                        }

                        hasRewards = true;
                    }
                }
            }

            // Hero IDs with no hero from UnitBuilder are skipped; the others add their icon and a
            // text built by _GetHeroText.
            if (task is NewRecruit)
            {
                var tempHeroes = rewards.heroes;
                if (tempHeroes != null)
                {
                    var length = tempHeroes.Length;
                    if (length > 0)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            var id = tempHeroes[i];
                            var hero = UnitBuilder.GetHero(id);
                            if (hero != null)
                            {
                                itemIconList.Add(ResourceLoader.GetResource(hero.Icon));

                                var heroText = _GetHeroText(hero.Name, hero.Race.ToString());
                                itemTextList.Add(heroText);
                            }
                        }

                        hasRewards = true;
                    }
                }
            }

            var temp = rewards.items;
            if (temp != null)
            {
                var length = temp.Length;
                if (length > 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        var item = temp[i];
                        if (item != null)
                        {
                            // Combat rewards hide their amounts behind "???"; every other task
                            // shows item.Amount.
                            if (task != null && task is NewCombat)
                            {
                                itemTextList.Add("???");
                            }
                            else
                            {
                                itemTextList.Add(item.Amount.ToString());
                            }

                            itemIconList.Add(item.Icon);
                        }
                    }

                    hasRewards = true;
                }
            }

            var techIDs = rewards.techs;
            if (techIDs != null)
            {
                var length = techIDs.Length;
                if (length > 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        TechID id = techIDs[i];
                        // TechID.Size entries are skipped; every other tech shows a count of "1".
                        if (id != TechID.Size)
                        {
                            itemTextList.Add("1");
                            itemIconList.Add(ResourceLoader.GetResource(ResourceLoader.GetTechIcon(id)));
                        }
                    }

                    hasRewards = true;
                }
            }
        }

        if (hasRewards)
        {
            // The reward label is written only if some reward was found, mirroring how
            // requirements set "REQUIRES:".
            param.RewardLabel = "Rewards:";
            if (itemTextList != null)
            {
                param.RewardItemTextArray = itemTextList.ToArray();
            }
            if (itemIconList != null)
            {
                param.RewardItemIconArray = itemIconList.ToArray();
            }
        }
    }

    /// <summary>
    /// Example: name "X" and race "Y" give "X THE Y".
    /// </summary>
    private static string _GetHeroText(string name, string race)
    {
        return name + " THE " + race;
    }
}
