/*
 * Declares the integer enums that identify species, resources, items, prefabs, enemies, planets,
 * buildings, flags and events, plus interfaces for binary save and load and for locations. Every
 * enum ends with Size; where members are numbered implicitly from zero, Size equals the count of
 * members before it and can size a table with one slot per member. BuildingID alone assigns
 * explicit values and leaves gaps.
 */
using System;

#region SPECIES
/// <summary>
/// Values run implicitly from Tofu = 0, so Onion is 25, Tomato 26, Frog 30 and Cake 46; moving any
/// name changes the integer behind every name after it.
/// </summary>
public enum RaceID : int
{
    Tofu, Hotdog, Taiyaki, Popcorn, Cotton_Candy, Soda, Pudding, Jelly, Shroom,
    Mallow, Kebab, Chili, Cheese, Sushi, Egg, Potato, Myth, Lychee, Mech, Banana, Taco, Dumpling, Toast,
	Pork_Bun, Beef, Onion,
	// NO INSERTING ANYTHING HERE. renumbers rest of list and breaks everything.

	// Other foods
	Tomato, Cookie, Canned_Good, Sandwich, 

	// Animals
	Frog, Bunny, Unicorn, Panda, Partridge, 

	Blue_Cheese, Pepper, Tofu_Ghost, Pie, Brownie, Rice_Ball, Garlic, Pea, Ice_Cubes, Corn, Ice_Cream, Cake,

	/// <summary>
	/// None sits after every species at 47 and Size is 48, so a table sized by Size also has a slot
	/// for None.
	/// </summary>
	None,
    Size
}
#endregion

#region EXTRA RESOURCES
/// <summary>
/// Two groups of 14 give Fuel = 0 through Space__Lobster = 27; None is 28 and Size 29, again
/// counting the None slot.
/// </summary>
public enum ResourceID : int
{
  // first 14
	Fuel, Stardust, Azurite, Squishy__Matter, Copper_Coins, Weird_Wood, Space__Cotton, Scrap_Iron, Shards_of__Glass, Spores, Pebbles, Dragon_Gem, Dull_Bronze, Tainted__Soil,
	// 2nd 14
	Mist, Magmite, Salt_Water, Chunk_of__Pure_Ice, Assorted__Bugs, Sprocket, Gold_Coins, Faerie__Dust, Meteorite, Stunted__Wood, Energy__Shard, Space__Tuna, Space__Catfish, Space__Lobster,
	None,
	Size
}

/// <summary>
/// No None member here: Dog_Skull is 0, Empty_Pot 22, and Size 23 is the exact item count.
/// </summary>
public enum SpecialID : int
{
    Dog_Skull, Hyperdrive__Plans_Alpha, Hyperdrive__Plans_Beta, Hyperdrive__Plans_Gamma, Hyperdrive__Plans_Omega,
    Pouch_of__Salt_Crystals, Bacterial__Urn, Frigid__Chest, Box_of__Hot_Stuff, Box_of__Cold_Stuff,
    Swamp__Gemstone, Winter__Gemstone, Meadow__Gemstone, Faerie__Gemstone, Silver_Cog, Amulet, Grass_Curio, Medallion,
    Pot_of__Fish_Stew, Engraved__Stone_Handle, Rare_Golden__Thread, Iced_Candy__Crystal, Empty_Pot,

    Size
}
#endregion


#region MANUAL INDEX
/// <summary>
/// Regions do not affect numbering, so texture and tutorial entries continue straight after
/// BringPanel, and adding a scene shifts all of them.
/// </summary>
public enum PrefabID : int
{
    #region SCENES
    TitleScene,
    SaveSlotScene,
    GameScene,
    HUD,
    UnitsScene,
    SettingsScene,
    AchievementsScene,
    EncyclopediaScene,
    InventoryMainScene,
    CreditsScene,
    TradeScene,
    MoveUnitsScene,
    PlanetScene,
    LoadingSaveFile,
    RequirementTile,
    ItemPanelBase, 
    ItemPanelEquip,
    OnGoingPanel,
    ResearchScene,
    ManufactureScene,
    EquipScene,
    ArmoryScene,
    UnitPanel,
    CombatListScene,
    CombatListPanel,
    TradeListScene,
    TradeListPanel,
    GatherScene,
    GatherPanel,
    SpecialScene,
    SpecialPanel,
    RecruitScene,
	TravelScene,
    FloatyText,
    Error,
    NotificationSingle,
    NotificationMultiple,
    NotificationPanel,
    NotificationDialog,
    NotificationResults,
    NotificationResultPanel,
    UnitsScenePanel,
    AchievementsScenePanel,
    InventoryScenePanel,
    ResearchScenePanel,
    TapTileScene,
    TapTileResourceIcon,
    CombatScene,
    CritBar,
    HitBar,
    InventoryScene,
    ToolPanel,
    BringPanel,
    #endregion

    #region TEXTURE ASSETS
    // Main Screen  
    Bg,
    PlanetSelected,
    PlanetLabel,
    PlanetShrouded,
    UnitIcon,
    ActionIcon,
    Ship,
    Earth,
    Mars,
    Neptune,
    Meadow,
    Outpost,
    ForestClearing,
    TradingTown,
    Cave,
    DeepWoods,
    FieldOfShrooms,
    Lake,
    SpaceCottonArea,
    Wharf,
    MallowTrove,
    MiningTown,
    PirateCave,
    DunesNearTown,
    PirateTown,
    AbandonedMine,
    PondOfWaterLilies,
    Jungle,
    Swamp,
    PoisonousSwamp,
    Cemetery,
    SpookyTrail,
    ShamanVillage,
    DarkDeadWastes,
    Shrine,
    Desert,
    DesertSpaceport,
    PirateShip,
    DigSite,
    HighwayVillage,
    Metropolis,
    GrassyOutskirts,
    Tundra,
    NightBeach,
    WorldsEnd,
    FaerieForest,
    ObsidianField,
    FloorIsLaba,
    Volcano,
    CastleOfFlames,
    GhostShip,
    CrashSite,
    MachineRuins,
    MistyTower,
    IcyShore,
    Igloos,
    IceMountain,

    // Unit List
    Unit,
    MiniShip,
    UnitNew,
    UnitTravel,
    StatBox,
    ReqBox,
    HeroBox,
    ListPrefab,
    UnitListPanel,
    PlanetListPanel,
    UIPlanet,
    UIDots,
    UIHeroIcon,
    Line,
    TaskIcon,
    #endregion

    #region TUTORIALS
    TutorialPanel,
    TutorialSmall,
    TutorialBig,
    TutorialPointer,
	Movie,
	#endregion

    Size
}
public enum DialogAssetID : int
{
    Test, 

    Size
}
#endregion

#region GAME SPECIFIC
/// <summary>
/// Each name's digits match its value, E000 = 0 to E113 = 113, giving Size = 114, while entries
/// stay in order.
/// </summary>
public enum EnemyID : int
{
    E000, E001, E002, E003, E004, E005, E006, E007, E008, E009, E010, E011, E012, E013, E014, E015, E016, E017, E018, E019, E020, E021, E022, E023, E024,
    E025, E026, E027, E028, E029, E030, E031, E032, E033, E034, E035, E036, E037, E038, E039, E040, E041, E042, E043, E044, E045, E046, E047, E048, E049,
    E050, E051, E052, E053, E054, E055, E056, E057, E058, E059, E060, E061, E062, E063, E064, E065, E066, E067, E068, E069, E070, E071, E072, E073, E074,
    E075, E076, E077, E078, E079, E080, E081, E082, E083, E084, E085, E086, E087, E088, E089, E090, E091, E092, E093, E094, E095, E096, E097, E098, E099,
    E100, E101, E102, E103, E104, E105, E106, E107, E108, E109, E110, E111, E112, E113,

    Size
}
public enum PlanetID : int
{
    Ship, Erth, Smores, Nepturn, Prairie, Vale, Feldgrau, Minato, Ire_Rock, Cedar,
    Mush_Mush, Aquarius, Pavilion, Wharf, Saccharas, Tinto, Howling, Inner_Aeri, Mage, Mystrile,
    S_Domain, Canopy, Rainforest, Cadmum, Cemetery, Forsaken, N_Xanadu, O_Xanadu, Shrine, Outer_Aeri,
    Rosa, SV_Winds, RA_Comet, Hildegarde, Adlehyde, Silwest, Tundra, Alistia, World_End, Eden,
    Obsidian, Hamlin, Capricorn, Inferno, SV_Deus, RA_Hymnos, Garden, Divinity, Foamy_Ice, Yule,
    Towering,

    Size
}
/// <summary>
/// Unlocked is 0, so a zero-initialised PlanetState reads as Unlocked.
/// </summary>
public enum PlanetState : int
{
    Unlocked, Fogged, Unexplored,

    Size
}

/// <summary>
/// Like Environment, QuestID and SFXID, this holds only Size, which is 0.
/// </summary>
public enum MaterialID : int
{
    Size
}

public enum ArmorID : int
{
    Plain_Clothes, Poofy_Mail, Pirate_Outfit, Rotproof__Board, Tin_Foil_Set, Fish_Jar__Lid, Poncho, Evanescent, Gold_Chainz,

    Size
}
/// <summary>
/// 0, 2, 4, 6, 8, 9, 11 and 12 have no name, so an integer below Size can cast to an unnamed
/// BuildingID.
/// </summary>
public enum BuildingID : int
{
    ResearchLab = 1,
    Factory = 3,
    Armory = 5,
    Barracks = 7,
    Refinery = 10,
    SkillChamber = 13,
    Construction = 14,
    Ship = 15,

    /// <summary>
    /// Set by hand to one past Ship = 15; it does not move if a larger value is added.
    /// </summary>
    Size = 16
}
public enum Environment : int
{
    Size
}
public enum QuestID : int
{
    Size
}
public enum HeroID : int
{
    H000, H001, H002, H003, H004, H005, H006, H007,

    Size
}
public enum GalaxyID : int
{
    G000, G001,

    Size
}
/// <summary>
/// Tutorial1 is 0 and IsResearchDone_StardustBomb 13, so each tutorial number runs one above its
/// value and Size is 14.
/// </summary>
public enum FlagID : int
{
    Tutorial1HasExploredEarth,
    Tutorial2HasGatheredEarth,
    Tutorial3HasExploredMars,
    Tutorial4HasBattledConfusedTofu,
    Tutorial5HasRecruitedTofunet,
    Tutorial6HasExploredNeptune,
    Tutorial7HasResearchedNotes,
    Tutorial8HasBuiltFactory,
    Tutorial9HasCreatedBombs,
    Tutorial10HasExploredNeptuneWithBomb,
    Tutorial11HasRetrievedHyperdrive,
    Tutorial12HasResearchedHyperdrive,
    IsResearchDone_Factory,
    IsResearchDone_StardustBomb,

    Size
}
/// <summary>
/// Nill is 0, so a default Affinity is Nill, not None.
/// </summary>
public enum Affinity : int
{
    Nill, None, Fire, Ice, Poison, SlowBar, Myth, Kebab, Normal, Jelly,

    Size
}
public enum Effectiveness : int
{
    Neutral, StrongAgainst, VeryStrongAgainst, WeakAgainst, NoDamageAgainst,

    Size
}
#endregion

#region AUDIO
public enum SFXID : int
{
    Size
}
#endregion




#region EVENTS
public enum EventsEnum : int
{
    Begin, Complete, Success, Failed, OnAdd, OnTap,

    Size
}
#endregion


#region SAVE/LOAD Interfaces
/// <summary>
/// BinaryReader reads raw values with no field names, so a type's Read must take values in the same
/// order and types its Write wrote them.
/// </summary>
public interface ISaveTool
{
    void Write(System.IO.BinaryWriter writer);
}
/// <summary>
/// Reads from the reader's current position, so calls must follow the sequence the matching writes
/// used.
/// </summary>
public interface ILoadTool
{
    void Read(System.IO.BinaryReader reader);
}
#endregion

/// <summary>
/// Exposes one read-only flag.
/// </summary>
public interface Location
{
    bool IsOnShip { get; }
}
