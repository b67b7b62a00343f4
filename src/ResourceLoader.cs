/*
 * Loads the game's prefabs, sprites, spritesheets, materials and dialog assets from Unity's
 * Resources folders into static arrays, and hands them out through static getters keyed by enum
 * IDs. Initialize first checks that each path list is exactly as long as its enum's Size member,
 * since the position of a path in its list is the integer value of the enum member that fetches
 * it. It then loads every path into the matching cache slot. UpdateManager runs a short timed
 * warm-up afterwards: once accumulated time reaches CREATE it instantiates one throwaway copy of
 * every loaded prefab and sprite and initializes PlanetInfoManager and UnitInfoManager; once it
 * reaches DESTROY it warms all shaders and destroys those copies. The remaining static methods
 * turn game IDs for heroes, enemies, races, planets, items, tasks and buildings into SpriteID or
 * PrefabID values, some through switch tables and some by adding an offset to a base enum member.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All loaded assets live in static fields shared across the program; the instance fields below
/// only drive the one-time warm-up timeline run by UpdateManager.
/// </summary>
public class ResourceLoader : Manager
{
	#region ResourceLoader Members

	/// <summary>
	/// Time in seconds, summed from the dt values passed to UpdateManager, at which the warm-up
	/// copies are made. At a steady 60 frames per second (dt about 0.0167) the sum first reaches
	/// 0.3 on roughly the 18th update.
	/// </summary>
	const float CREATE = 0.3f;
	/// <summary>
	/// Time in seconds at which the warm-up copies are destroyed; it must stay above CREATE so the
	/// copies exist for at least some frames. At 60 frames per second 0.7 is reached on roughly the
	/// 42nd update, giving about 24 frames between creation and destruction.
	/// </summary>
	const float DESTROY = 0.7f;

	/// <summary>
	/// Becomes true only on the last line of Initialize, so it stays false when any path-count
	/// check fails and Initialize returns early.
	/// </summary>
	bool m_hasInitialized;
	/// <summary>
	/// Reset to zero by Initialize and then grows by every dt for as long as UpdateManager is
	/// called; it is never reset by the update path, so once past DESTROY it stays past it.
	/// </summary>
	float m_timer;
	/// <summary>
	/// Guards _CheckInstantiateOnce so the warm-up copies and the PlanetInfoManager and
	/// UnitInfoManager initialization happen once per Initialize, even though UpdateManager calls
	/// it on every frame past CREATE.
	/// </summary>
	bool m_prefabsCreated;

	// NOTE: EVERY TIME YOU PUT ANYTHING IN THESE LISTS, MAKE SURE YOU PUT THERE IS A CORRESPONDING ENUM TOO!!!
	//-------------------------------------------
	// Prefabs
	//-------------------------------------------
	static string[] s_prefabPaths =
	{
		// Titles
		"Title/Prefabs/Root",

		// Save Slots
		"SaveSlot/Prefabs/Root",

		// Game View
		"Game/Prefabs/Root",
		"Game/Prefabs/HUD Root",
		"Game/Prefabs/Units Root",

		// Settings
		"Settings/Prefabs/Root",

		// Achievements
		"Achievements/Prefabs/Root",

		// Encyclopedia
		"Encyclopedia/Prefabs/Root",

		// Inventory
		"Inventory/Prefabs/Root",

		// Credits
		"Credits/Root",

		// Trade
		"Trade/Prefabs/Root",

		// Move Units
		"MoveUnits/Prefabs/Move Units Root",

		//PlanetScene
		"Game/DragDrop/PlanetScene",

		// Loading Save File
		"Splash/Prefabs/Loading-Save-File",

		// Panels Subscene
		"Panels/Unit Tile",
		"Panels/Item_Panel_Base",
		"Panels/Item_Panel_Equip",
		"Panels/OnGoing Panel",
		"Panels/Research/Prefabs/Research Root",
		"Panels/Manufacture/Prefabs/Manufacture Root",
		"Panels/Equip/Prefabs/Equip Root",
		"Panels/Equip/Prefabs/Armory Root",
		"Panels/Equip/Prefabs/Unit_Panel",
		"Panels/Combat/Prefabs/Combat Root",
        "Panels/Combat/Prefabs/CombatListPanel",
        "Panels/Trade/Prefabs/Trade Root",
		"Panels/Trade/Prefabs/TradeListPanel",
        "Panels/Gather/Prefabs/Gather Root",
		"Panels/Gather/Prefabs/GatherPanel",
        "Panels/Special/Prefabs/Special Root",
        "Panels/Special/Prefabs/SpecialPanel",
        "Panels/Recruit/Prefabs/Recruit Root",
		"Panels/Travel/Prefabs/Travel Root",

		// Floaty Text
		"FloatyText/Prefabs/FloatyText",

		// Error Messages
		"ErrorMessages/Prefabs/Error",

        // Notification Panel
        "Notifications/Prefabs/Small",
        "Notifications/Prefabs/Big",
        "Notifications/Prefabs/Panel Root",
		"Notifications/Prefabs/Dialog",
        "Notifications/Prefabs/Results",
        "Notifications/Prefabs/Result Tile",

        // Tiles
        "Game/Prefabs/Unit_tile",
        "Achievements/Prefabs/Panel",
        "Inventory/Prefabs/Panel",
        "Research/Prefabs/Research Panel",
        
        // TapTile
        "MiniGames/TapTile/Prefabs/Root",
        "MiniGames/TapTile/Prefabs/TapTile-ResourceIcon",

        // Combat
        "MiniGames/Combat/Prefabs/Root",
        "MiniGames/Combat/Prefabs/CritBar",
        "MiniGames/Combat/Prefabs/HitBar",

        // Inventory
        "MiniGames/Inventory/Prefabs/Root",
        "MiniGames/Inventory/Prefabs/ToolPanel",
        "MiniGames/Inventory/Prefabs/BringPanel",
        
		// Map
		"Map/Prefabs/Bg",
		"Map/Prefabs/PlanetSelected",
		"Map/Prefabs/PlanetLabel",
		"Map/Prefabs/PlanetShrouded",
		"Units/Prefabs/UnitIcon",

		// Planet View
		"Planet/Prefabs/ActionIcon",

		// Ship View
		"Ship/Prefabs/Ship",

		// Tutorial View
		"Planet/Prefabs/Tutorial/000_Earth",
		"Planet/Prefabs/Tutorial/001_Mars",
		"Planet/Prefabs/Tutorial/002_Neptune",

		// Sector 1
		"Planet/Prefabs/Sector 1/003_Meadow",
		"Planet/Prefabs/Sector 1/004_Outpost",
		"Planet/Prefabs/Sector 1/005_ForestClearing",
		"Planet/Prefabs/Sector 1/006_TradingTown",
		"Planet/Prefabs/Sector 1/007_Cave",
		"Planet/Prefabs/Sector 1/008_DeepWoods",
		"Planet/Prefabs/Sector 1/009_FieldOfShrooms",
		"Planet/Prefabs/Sector 1/010_Lake",
		"Planet/Prefabs/Sector 1/011_SpaceCottonArea",
		"Planet/Prefabs/Sector 1/012_Wharf",
		"Planet/Prefabs/Sector 1/013_MallowTrove",
		"Planet/Prefabs/Sector 1/014_MiningTown",
		"Planet/Prefabs/Sector 1/015_PirateCave",
		"Planet/Prefabs/Sector 1/016_DunesNearTown",
		"Planet/Prefabs/Sector 1/017_PirateTown",
		"Planet/Prefabs/Sector 1/018_AbandonedMine",

		// Sector 2
		"Planet/Prefabs/Sector 2/019_PondOfWaterLilies",
		"Planet/Prefabs/Sector 2/020_Jungle",
		"Planet/Prefabs/Sector 2/021_Swamp",
		"Planet/Prefabs/Sector 2/022_PoisonousSwamp",
		"Planet/Prefabs/Sector 2/023_Cemetery",
		"Planet/Prefabs/Sector 2/024_SpookyTrail",
		"Planet/Prefabs/Sector 2/025_ShamanVillage",
		"Planet/Prefabs/Sector 2/026_DarkDeadWastes",
		"Planet/Prefabs/Sector 2/027_Shrine",
		"Planet/Prefabs/Sector 2/028_Desert",
		"Planet/Prefabs/Sector 2/029_DesertSpaceport",
		"Planet/Prefabs/Sector 2/030_PirateShip",
		"Planet/Prefabs/Sector 2/031_DigSite",
		"Planet/Prefabs/Sector 2/032_HighwayVillage",
		"Planet/Prefabs/Sector 2/033_Metropolis",
		"Planet/Prefabs/Sector 2/034_GrassyOutskirts",
		"Planet/Prefabs/Sector 2/035_Tundra",
		"Planet/Prefabs/Sector 2/036_NightBeach",

		// Sector 3
		"Planet/Prefabs/Sector 3/037_WorldsEnd",
		"Planet/Prefabs/Sector 3/038_FaerieForest",
		"Planet/Prefabs/Sector 3/039_ObsidianField",
		"Planet/Prefabs/Sector 3/040_FloorIsLaba",
		"Planet/Prefabs/Sector 3/041_Volcano",
		"Planet/Prefabs/Sector 3/042_CastleOfFlames",
		"Planet/Prefabs/Sector 3/043_GhostShip",
		"Planet/Prefabs/Sector 3/044_CrashSite",
		"Planet/Prefabs/Sector 3/045_MachineRuins",
		"Planet/Prefabs/Sector 3/046_MistyTower",
		"Planet/Prefabs/Sector 3/047_IcyShore",
		"Planet/Prefabs/Sector 3/048_Igloos",
		"Planet/Prefabs/Sector 3/049_IceMountain",

		// Units
		"Units/Prefabs/Unit",
		"Units/Prefabs/MiniShip",


        "Units/Prefabs/Unit New",
		"Units/Prefabs/Unit Travel",

		// Quick Info
		"QuickInfo/Prefabs/stat_box",
		"QuickInfo/Prefabs/req_box_2",
		"QuickInfo/Prefabs/req_box",
		"QuickInfo/Prefabs/unit_list",
		"QuickInfo/Prefabs/Info_panel_unit",
		"QuickInfo/Prefabs/Info_panel_planet",

		// Drag n' drop
		"Game/DragDrop/Planet UI",
		"Game/DragDrop/RouteDot",
		"Game/DragDrop/Hero Icon",
		"Units/Prefabs/Line",
		"GameUI/PlanetView/icons/TaskIcon",

        // Tutorial
        "Tutorial/Prefabs/TutorialPanel",
        "Dialog/TutorialSmall",
		"Dialog/TutorialBigTest",
		"Tutorial/Prefabs/TutorialPointer",

		//OpeningMovie
		"OpeningMovie/Movie"

	};
	/// <summary>
	/// Loaded prefab templates indexed by (int)PrefabID, in the same order as s_prefabPaths. These
	/// templates are never placed in a scene directly; GetResource(PrefabID) clones them.
	/// </summary>
	static GameObject[] s_prefabs = null;
	/// <summary>
	/// Throwaway clones of each template, made once in _CheckInstantiateOnce and destroyed in
	/// _DestroyInstances, after which the field is set back to null.
	/// </summary>
	static GameObject[] s_prefabLoader = null;

	//-------------------------------------------
	// Materials
	//-------------------------------------------
	static string[] s_matPaths =
	{
	};
	/// <summary>
	/// Material cache indexed by (int)MaterialID. With an empty path list, Initialize only gets
	/// past its count check when MaterialID.Size is zero, so this array is then empty.
	/// </summary>
	static Material[] s_mats = null;

	//-------------------------------------------
	// Sprites
	//-------------------------------------------
	static string[] s_spritePaths = 
	{
		// Body Icons
		"Units/Tofu Race/Tofu_Front",
		"Units/Popsicle Race/Popsicle_Front/Popsicle_Idle_Front1",
		"Units/Popsicle Race/Popsicle_Front/Popsicle_Idle_Front2",
		"Units/Popsicle Race/Popsicle_Front/Popsicle_Idle_Front3",
		"Units/Popsicle Race/Popsicle_Front/Popsicle_Idle_Front4",
		"Units/Hotdog Race/HotdogS_Front/Hotdoge_Idle_Front1",
		"Units/Hotdog Race/HotdogS_Front/Hotdoge_Idle_Front2",
		"Units/Hotdog Race/HotdogS_Front/Hotdoge_Idle_Front3",
		"Units/Hotdog Race/HotdogS_Front/Hotdoge_Idle_Front4",
		"Units/Pea Race/Pea_Front/Pea_Idle_Front1",
		"Units/Pea Race/Pea_Front/Pea_Idle_Front2",
		"Units/Pea Race/Pea_Front/Pea_Idle_Front3",
		"Units/Pea Race/Pea_Front/Pea_Idle_Front4",
		"Units/Corn Race/Corn_Front/Corn_Idle_Front1",
		"Units/Corn Race/Corn_Front/Corn_Idle_Front2",
		"Units/Corn Race/Corn_Front/Corn_Idle_Front3",
		"Units/Corn Race/Corn_Front/Corn_Idle_Front4",
		"Units/Tofu Race/Tofu_Front/Tofu_Idle_Front1",
		"Units/Tofu Race/Tofu_Front/Tofu_Idle_Front2",
		"Units/Tofu Race/Tofu_Front/Tofu_Idle_Front3",
		"Units/Tofu Race/Tofu_Front/Tofu_Idle_Front4",
		"Units/Kebab Race/Kebab_Front/Kebab_Idle_Front1",
		"Units/Kebab Race/Kebab_Front/Kebab_Idle_Front2",
		"Units/Kebab Race/Kebab_Front/Kebab_Idle_Front3",
		"Units/Kebab Race/Kebab_Front/Kebab_Idle_Front4",
		"Units/Chili Race/Chili_Front/Chili_Idle_Front1",
		"Units/Chili Race/Chili_Front/Chili_Idle_Front2",
		"Units/Chili Race/Chili_Front/Chili_Idle_Front3",
		"Units/Chili Race/Chili_Front/Chili_Idle_Front4",
		"Units/Dumpling Race/Dumpling_Front/Dumpling_Idle_Front1",
		"Units/Dumpling Race/Dumpling_Front/Dumpling_Idle_Front2",
		"Units/Dumpling Race/Dumpling_Front/Dumpling_Idle_Front3",
		"Units/Dumpling Race/Dumpling_Front/Dumpling_Idle_Front4",
		"Units/Hotdog Race/HotdogS_Front/Hotdog_Idle_Front1",
		"Units/Hotdog Race/HotdogS_Front/Hotdog_Idle_Front2",
		"Units/Hotdog Race/HotdogS_Front/Hotdog_Idle_Front3",
		"Units/Hotdog Race/HotdogS_Front/Hotdog_Idle_Front4",
		"Units/Taiyaki Race/Taiyaki Front/Taiyaki_Idle_Front1",
		"Units/Taiyaki Race/Taiyaki Front/Taiyaki_Idle_Front2",
		"Units/Taiyaki Race/Taiyaki Front/Taiyaki_Idle_Front3",
		"Units/Taiyaki Race/Taiyaki Front/Taiyaki_Idle_Front4",
		"Units/Popcorn Race/Popcorn Front/Popcorn_Idle_Front1",
		"Units/Popcorn Race/Popcorn Front/Popcorn_Idle_Front2",
		"Units/Popcorn Race/Popcorn Front/Popcorn_Idle_Front3",
		"Units/Popcorn Race/Popcorn Front/Popcorn_Idle_Front4",
		"Units/Soda Race/Soda Front/Soda_Idle_Front1",
		"Units/Soda Race/Soda Front/Soda_Idle_Front2",
		"Units/Soda Race/Soda Front/Soda_Idle_Front3",
		"Units/Soda Race/Soda Front/Soda_Idle_Front4",
		"Units/Pudding Race/Pudding Front/Pudding_Idle_Front1",
		"Units/Pudding Race/Pudding Front/Pudding_Idle_Front2",
		"Units/Pudding Race/Pudding Front/Pudding_Idle_Front3",
		"Units/Pudding Race/Pudding Front/Pudding_Idle_Front4",
		"Units/Mallow Race/Mallow Front/Mallow_Idle_Front1",
		"Units/Mallow Race/Mallow Front/Mallow_Idle_Front2",
		"Units/Mallow Race/Mallow Front/Mallow_Idle_Front3",
		"Units/Mallow Race/Mallow Front/Mallow_Idle_Front4",
		"Units/Cotton Candy Race/Cotton Candy Front/Cotton_Idle_Front1",
		"Units/Cotton Candy Race/Cotton Candy Front/Cotton_Idle_Front2",
		"Units/Cotton Candy Race/Cotton Candy Front/Cotton_Idle_Front3",
		"Units/Cotton Candy Race/Cotton Candy Front/Cotton_Idle_Front4",

		// Face Icons
		"Units/Tofu Race/tofu_icon_03",
		"Units/Pea Race/pea_icon_03",
		"Units/Corn Race/corn_icon_03",
		"Units/Popsicle Race/tofu_icon_03",
		"Units/Hotdog Race/hotdog_icon_03",
		"Units/FaceIcons/Ancient-Core_03",
		"Units/FaceIcons/Banana_03",
		"Units/FaceIcons/Blue-Chee_03",
		"Units/FaceIcons/Brownie_03",
		"Units/FaceIcons/Bunny-Po_03",
		"Units/FaceIcons/Cake_03",
		"Units/FaceIcons/Canned-Goods_03",
		"Units/FaceIcons/Century-Egg_03",
		"Units/FaceIcons/Clove_03",
		"Units/FaceIcons/Cookie_03",
		"Units/FaceIcons/Corn_03",
		"Units/FaceIcons/Cotton-Candy_03",
		"Units/FaceIcons/Don-Chili_03",
		"Units/FaceIcons/Dumpling_03",
		"Units/FaceIcons/Egg_03",
		"Units/FaceIcons/Frog_03",
		"Units/FaceIcons/Hawtdoge_03",
		"Units/FaceIcons/Hills-Have-Eyes_03",
		"Units/FaceIcons/Hot-Sauce_03",
		"Units/FaceIcons/Hotdoge_03",
		"Units/FaceIcons/Ice-Cream_03",
		"Units/FaceIcons/Ice-Cubes_03",
		"Units/FaceIcons/Jelly-Green_03",
		"Units/FaceIcons/Jelly-Gunmetal_03",
		"Units/FaceIcons/Jelly_Purple_03",
		"Units/FaceIcons/Kebab-Final-Form_03",
		"Units/FaceIcons/Kebab_03",
		"Units/FaceIcons/Left-Arm_03",
		"Units/FaceIcons/Lychee-King_03",
		"Units/FaceIcons/Lychee-Marauder_03",
		"Units/FaceIcons/Lychee_Grunt_03",
		"Units/FaceIcons/Mallow-Bandit_03",
		"Units/FaceIcons/Mallow-Rascal_03",
		"Units/FaceIcons/Marsha-v1_03",
		"Units/FaceIcons/Marshmarlou_03",
		"Units/FaceIcons/Meat_03",
		"Units/FaceIcons/Oniern_03",
		"Units/FaceIcons/Panda_03",
		"Units/FaceIcons/Partridge_03",
		"Units/FaceIcons/Pea_03",
		"Units/FaceIcons/Penguin-Egg_03",
		"Units/FaceIcons/Pepper-Hoodlum_03",
		"Units/FaceIcons/Pie_03",
		"Units/FaceIcons/Popcorn_03",
		"Units/FaceIcons/Pork-Bun_03",
		"Units/FaceIcons/Pudding_03",
		"Units/FaceIcons/Rice-Ball_03",
		"Units/FaceIcons/Right-Arm_03",
		"Units/FaceIcons/Right-Left-Leg_03",
		"Units/FaceIcons/Sandwich_03",
		"Units/FaceIcons/Shroom-Sentient_03",
		"Units/FaceIcons/Shroom-Toadstool_03",
		"Units/FaceIcons/Shroom-Truffle_03",
		"Units/FaceIcons/Sir-Fries-I_03",
		"Units/FaceIcons/Sir-Fries-II_03",
		"Units/FaceIcons/Sir-Fries-III_03",
		"Units/FaceIcons/Soda_03",
		"Units/FaceIcons/Spoiled-Chee_03",
		"Units/FaceIcons/Sushi-Buccaneer_03",
		"Units/FaceIcons/Sushi-Captain_03",
		"Units/FaceIcons/Sushi-Corsair_03",
		"Units/FaceIcons/Taco_03",
		"Units/FaceIcons/Taiyaki_03",
		"Units/FaceIcons/Toast_03",
		"Units/FaceIcons/Tofu-Ghost_03",
		"Units/FaceIcons/Tofu_03",
		"Units/FaceIcons/Tofu_Specter_03",
		"Units/FaceIcons/Tomato_03",
		"Units/FaceIcons/Unicorn_03",

		// Enemies
		"Units/Enemies/Bunny-Po the Snow Bunny_Front",	//E011
		"Units/Enemies/Cheese-Blue_Front",	//E028
		"Units/Enemies/Cheese-Spoiled_Front",	//E024
		"Units/Enemies/Chili_Idle_Front1",	//E032
		"Units/Enemies/Clove_Idle",	//E034
		"Units/Enemies/Egg-Century_Front",	//E029
		"Units/Enemies/Egg-Penguin_Front",
		"Units/Enemies/Egg_Front",
		"Units/Enemies/Hot Sauce_Front",	//E031
		"Units/Enemies/Hotdog_Front",	//E000
		"Units/Enemies/Jelly-Green_Front",	//E001
		"Units/Enemies/Jelly-Gunmetal_Front",	//E039
		"Units/Enemies/Jelly-Purple_Front",	//E020
		"Units/Enemies/Kebab_Final Form_Idle",
		"Units/Enemies/Kebab_Idle_Front1",	//E015
		"Units/Enemies/Lychee-Grunt_Front",	//E050
		"Units/Enemies/Lychee-Marauder_Front",
		"Units/Enemies/Lychee-King_Front",
		"Units/Enemies/Mallow-Bandit_Front",	//E068
		"Units/Enemies/Mallow-Rascal_Front",	//E005
		"Units/Enemies/Meat_Idle_Front1",	//E014
		"Units/Enemies/Mech-Marsha v1_Front",	//E065
		"Units/Enemies/Mech-Marsha v1_Back",
		"Units/Enemies/Mech_Ancient Core",	//E063
		"Units/Enemies/Mech_Hills Have Eyes",	//E062
		"Units/Enemies/Mech_Left Arm",	//E060
		"Units/Enemies/Mech_Left Leg",	//E059
		"Units/Enemies/Mech_Right Arm",	//E061
		"Units/Enemies/Mech_Right Leg",
		"Units/Enemies/Myth-Panda_Front",	//E009
		"Units/Enemies/Myth-Unicorn_Front",	//E010
		"Units/Enemies/Onion_Idle_Front1",	//E012
		"Units/Enemies/Pepper Hoodlum_Front",
		"Units/Enemies/Potato-Sir-Fries-I_Front",
		"Units/Enemies/Potato-Sir-Fries-II_Front",
		"Units/Enemies/Potato-Sir-Fries-III_Front",
		"Units/Enemies/Shroom-Sentient_Front",	//E004
		"Units/Enemies/Shroom-Toadstool_Front",	//E022
		"Units/Enemies/Shroom-Truffle_Front",	//E041
		"Units/Enemies/Sushi-Buccaneer_Front",	//E017
		"Units/Enemies/Sushi-Captain_Front",	//E019
		"Units/Enemies/Sushi-Corsair_Front",	//E018
		"Units/Enemies/Tofu-Specter_Front",	//E033
		"Units/Enemies/Tomato_Idle_Front1",	//E013

		// NPCs
		"Units/NPC/Banana",	//E096
		"Units/NPC/Brownie",	//E100
		"Units/NPC/Cake",	//E113
		"Units/NPC/Canned Goods",	//E102
		"Units/NPC/Cookie",	//E082
		"Units/NPC/Dumpling",	//E081
		"Units/NPC/Frog",	//E108
		"Units/NPC/Ice Cream",	//E112
		"Units/NPC/Ice Cube",	//E105
		"Units/NPC/Partridge",	//E103
		"Units/NPC/Pie",	//E099
		"Units/NPC/Pork Bun",	//E089
		"Units/NPC/Rice Ball",	//E098
		"Units/NPC/Sandiwch",	//E088
		"Units/NPC/Taco",	//E087
		"Units/NPC/Toast",	//E084
		"Units/NPC/Tofu Ghost",	//E097

		// Borders
		"Units/IconBorders/PlanetBorders/Icon-Borders_Gather",
		"Units/IconBorders/PlanetBorders/Icon-Borders_Combat",
		"Units/IconBorders/PlanetBorders/Icon-Borders_Recruit",
		"Units/IconBorders/PlanetBorders/Icon-Borders_Special",
		"Units/IconBorders/PlanetBorders/Icon-Borders_Trade",
		"Units/IconBorders/ShipBorders/Icon-Borders_Research",
		"Units/IconBorders/ShipBorders/Icon-Borders_Manufacture",
		"Units/IconBorders/ShipBorders/Icon-Borders_Forge-Armor",
		"Units/IconBorders/ShipBorders/Icon-Borders_Store-Barracks",
		"Units/IconBorders/GalaxyBorders/Icon-Borders_ready_03",
		"Units/IconBorders/GalaxyBorders/Icon-Borders_busy_03",
		"Units/IconBorders/GalaxyBorders/Icon-Borders_pending_03",
		"Units/IconBorders/GalaxyBorders/Icon-Borders_idle_03",
		"Units/IconBorders/GalaxyBorders/Icon-Borders_selected_03",
		"Units/IconBorders/GalaxyBorders/Icon-Borders_travel_03",
		"Units/IconBorders/icon-border_default_03",

		// Planet Icons
		"Map/Source/Sprites/planet_icon_combat_1",
		"Map/Source/Sprites/planet_icon_gather_1",
		"Map/Source/Sprites/planet_icon_recruit_1",
		"Map/Source/Sprites/planet_icon_special_1",
		"Map/Source/Sprites/planet_icon_trade_1",

		// Action Icons
		"Planet/Source/ActionIcons/Combat Icon 1",
		"Planet/Source/ActionIcons/Combat Icon 2",
		"Planet/Source/ActionIcons/Combat Icon 3",
		"Planet/Source/ActionIcons/Gather Icon 1",
		"Planet/Source/ActionIcons/Gather Icon 2",
		"Planet/Source/ActionIcons/Gather Icon 3",
		"Planet/Source/ActionIcons/Recruit Icon 1",
		"Planet/Source/ActionIcons/Recruit Icon 2",
		"Planet/Source/ActionIcons/Recruit Icon 3",
		"Planet/Source/ActionIcons/Special Icon 1",
		"Planet/Source/ActionIcons/Special Icon 2",
		"Planet/Source/ActionIcons/Special Icon 3",
		"Planet/Source/ActionIcons/Trade Icon 1",
		"Planet/Source/ActionIcons/Trade Icon 2",
		"Planet/Source/ActionIcons/Trade Icon 3",
		"Planet/Source/ActionIcons/Create Icon 1",
		"Planet/Source/ActionIcons/Create Icon 2",
		"Planet/Source/ActionIcons/Create Icon 3",
		"Planet/Source/ActionIcons/Equip Icon 3",
		"Planet/Source/ActionIcons/Equip Icon 1",
		"Planet/Source/ActionIcons/Equip Icon 2",
		"Planet/Source/ActionIcons/Research Icon 1",
		"Planet/Source/ActionIcons/Research Icon 2",
		"Planet/Source/ActionIcons/Research Icon 3",

		// Unit Select
		"Units/Selection/Tall_Select1",
		"Units/Selection/Tall_Select2",
		"Units/Selection/Short_Select1",
		"Units/Selection/Short_Select1",

        // Tap Tile
        "MiniGames/TapTile/Source/Soil/tap_tile_soil_found",
        "MiniGames/TapTile/Source/Soil/tap_tile_soil_hidden",
        "MiniGames/TapTile/Source/tap_tile_resource_found",
        "MiniGames/TapTile/Source/tap_tile_resource_not_found",


		// Combat
		"MiniGames/Combat/Source/Critical",
		"MiniGames/Combat/Source/Hit",
		"MiniGames/Combat/Source/Miss",

        // Item Borders
        "ItemsAndTech/Source/Resources/resource_border",
        "ItemsAndTech/Source/Tools/tool_border",
        "ItemsAndTech/Source/Weapon/weapon_border",
        "ItemsAndTech/Source/Armor/armor_border",
        "ItemsAndTech/Source/Special/special_border",
        "ItemsAndTech/Source/Tech/tech_border",

		"ItemsAndTech/Source/Special/special_0000-dog-skull",
		"ItemsAndTech/Source/Special/special_0001-yperdrive",
		"ItemsAndTech/Source/Special/special_0002-hyperdrive",
		"ItemsAndTech/Source/Special/special_0003-hyperdrive",
		"ItemsAndTech/Source/Special/special_0004-hyperdrive",
		"ItemsAndTech/Source/Special/special_0005-pouch-of-salt",
		"ItemsAndTech/Source/Special/special_0006-bacterial-urn",
		"ItemsAndTech/Source/Special/special_0007-frigid-chest",
		"ItemsAndTech/Source/Special/special_0008-box-of-hot-stuff",
		"ItemsAndTech/Source/Special/special_0009-box-of-cold-stuff",
		"ItemsAndTech/Source/Special/special_0010-swamp-gemstone",
		"ItemsAndTech/Source/Special/special_0011-winter-gemstone",
		"ItemsAndTech/Source/Special/special_0012-meadow-gemstone",
		"ItemsAndTech/Source/Special/special_0013-faerie-gemstone",
		"ItemsAndTech/Source/Special/special_0014-silver-cog",
		"ItemsAndTech/Source/Special/special_0015-amulet",
		"ItemsAndTech/Source/Special/special_0016-grass-curio",
		"ItemsAndTech/Source/Special/special_0017-medallion",
		"ItemsAndTech/Source/Special/special_0018-pot-of-fish-stew",
		"ItemsAndTech/Source/Special/special_0019-engraved-ston-handle",
		"ItemsAndTech/Source/Special/special_0020-rare-golden-thread",
		"ItemsAndTech/Source/Special/special_0021-ice-candy",
		"ItemsAndTech/Source/Special/special_0022-empty-pot",

		"ItemsAndTech/Source/Resources/resource_0000_fuel",
		"ItemsAndTech/Source/Resources/resource_0001_stardust",
		"ItemsAndTech/Source/Resources/resource_0002_azurite",
		"ItemsAndTech/Source/Resources/resource_0003_squishy-matter",
		"ItemsAndTech/Source/Resources/resource_0004_copper-coins",
		"ItemsAndTech/Source/Resources/resource_0005_weird-wood",
		"ItemsAndTech/Source/Resources/resource_0006_space-cotton",
		"ItemsAndTech/Source/Resources/resource_0007_scrap-iron",
		"ItemsAndTech/Source/Resources/resource_0008_glass-shards",
		"ItemsAndTech/Source/Resources/resource_0009_spores",
		"ItemsAndTech/Source/Resources/resource_0010_pebbles",
		"ItemsAndTech/Source/Resources/resource_0011_dragon-gem",
		"ItemsAndTech/Source/Resources/resource_0012_dull-bronze",
		"ItemsAndTech/Source/Resources/resource_0013_tainted-soil",
		"ItemsAndTech/Source/Resources/resource_0014_mist",
		"ItemsAndTech/Source/Resources/resource_0015_magmite",
		"ItemsAndTech/Source/Resources/resource_0016_salt-water",
		"ItemsAndTech/Source/Resources/resource_0017_chunk-of-pure--ice",
		"ItemsAndTech/Source/Resources/resource_0018_assorted-bugs",
		"ItemsAndTech/Source/Resources/resource_0019_sprocket",
		"ItemsAndTech/Source/Resources/resource_0020_gold-coin",
		"ItemsAndTech/Source/Resources/resource_0021_faerie-dust",
		"ItemsAndTech/Source/Resources/resource_0022_meteorite",
		"ItemsAndTech/Source/Resources/resource_0023_stunted-wood",
		"ItemsAndTech/Source/Resources/resource_0024_energy-shard",
        "ItemsAndTech/Source/Resources/resource_0025_space-tuna",
        "ItemsAndTech/Source/Resources/resource_0026_space-catfish-",
        "ItemsAndTech/Source/Resources/resource_0027_space-lobster",

		"ItemsAndTech/Source/Tools/tool_0000_000-torch",	//TL000
		"ItemsAndTech/Source/Tools/tool_0001_001-stardust-bomb",	//TL001
		"ItemsAndTech/Source/Tools/tool_0002_002-rope",	//TL002
		"ItemsAndTech/Source/Tools/tool_0003_003-bubble-glass-copy",	//TL003
		"ItemsAndTech/Source/Tools/tool_0004_004-beam-lantern",	//TL004
		"ItemsAndTech/Source/Tools/tool_0005_005-lockpick",	//TL005
		"ItemsAndTech/Source/Tools/tool_0006_006-balloon",	//TL006
		"ItemsAndTech/Source/Tools/tool_0007_007-fishing-pole",	//TL007
		"ItemsAndTech/Source/Tools/tool_0008_008-portable-drill",	//TL008
		"ItemsAndTech/Source/Tools/tool_0009_009-coolant",	//TL009
		"ItemsAndTech/Source/Tools/tool_0010_010-mist-breather",	//TL010
		"ItemsAndTech/Source/Tools/tool_0011_011-compass",	//TL011
		"ItemsAndTech/Source/Tools/tool_0012_012-explosive-cask",	//TL012

		"ItemsAndTech/Source/Weapon/weapon_0000_bread-knife",
		"ItemsAndTech/Source/Weapon/weapon_0001_sticks-for-chopping",
		"ItemsAndTech/Source/Weapon/weapon_0002_bronze-spork",
		"ItemsAndTech/Source/Weapon/weapon_0003_frying-pan",
		"ItemsAndTech/Source/Weapon/weapon_0004_tooth-pike",
		"ItemsAndTech/Source/Weapon/weapon_0005_mashing-mallet",
		"ItemsAndTech/Source/Weapon/weapon_0006_the-caramelizer",
		"ItemsAndTech/Source/Weapon/weapon_0007_oven-mitt",
		"ItemsAndTech/Source/Weapon/weapon_0008_scepter",

		"ItemsAndTech/Source/Armor/armor_0000_plain-clothes",
		"ItemsAndTech/Source/Armor/armor_0001_poofy-mail",
		"ItemsAndTech/Source/Armor/armor_0002_pirate--outfit",
		"ItemsAndTech/Source/Armor/armor_0003_rotproof-board",
		"ItemsAndTech/Source/Armor/armor_0004_tin-foil-set",
		"ItemsAndTech/Source/Armor/armor_0005_fishy-pot-lid",
		"ItemsAndTech/Source/Armor/armor_0006_poncho",
		"ItemsAndTech/Source/Armor/armor_0007_evanescent",
		"ItemsAndTech/Source/Armor/armor_0008_gold-chainz",

		// First one is Generic Image
		"ItemsAndTech/Source/Tech/tech_generic_image",
		"ItemsAndTech/Source/Tech/tech_0031_beginner's-bombs",
		"ItemsAndTech/Source/Tech/tech_0000_basic-hyperdrive",
		"ItemsAndTech/Source/Tech/tech_0001_howw-to-make-a-rope",
		"ItemsAndTech/Source/Tech/tech_0002_great-exporer's-log",
		"ItemsAndTech/Source/Tech/tech_0003_Comfortable-living-vol-1",
		"ItemsAndTech/Source/Tech/tech_0004_bronze-working",
		"ItemsAndTech/Source/Tech/tech_0005_flight-for-recreation",
		"ItemsAndTech/Source/Tech/tech_0006_notes-on-life-research-front",
		"ItemsAndTech/Source/Tech/tech_0007_notes-on-life-research-back",
		"ItemsAndTech/Source/Tech/tech_0008_dynamics",
		"ItemsAndTech/Source/Tech/tech_0009_refrigiration",
		"ItemsAndTech/Source/Tech/tech_0010_Comfortable-living-vol-2",
		"ItemsAndTech/Source/Tech/tech_0011_broken-lockpick",
		"ItemsAndTech/Source/Tech/tech_0012_pyrokinetics",
		"ItemsAndTech/Source/Tech/tech_0013_miner's-old-notebook",
		"ItemsAndTech/Source/Tech/tech_0014_weaponry-handbook",
		"ItemsAndTech/Source/Tech/tech_0015_from-the-cold-lands-1",
		"ItemsAndTech/Source/Tech/tech_0016_from-the-cold-lands-2",
		"ItemsAndTech/Source/Tech/tech_0017_explorer's-log-2",
		"ItemsAndTech/Source/Tech/tech_0018_explrorer's-log-3",
		"ItemsAndTech/Source/Tech/tech_0019_you-feed-him-for-a-lifetime",
		"ItemsAndTech/Source/Tech/tech_0020_piece-of-undying-wood",
		"ItemsAndTech/Source/Tech/tech_0021_tips-on-keeping-food-warm",
		"ItemsAndTech/Source/Tech/tech_0022_wrap-for-that-burn",
		"ItemsAndTech/Source/Tech/tech_0023_city-fashion",
		"ItemsAndTech/Source/Tech/tech_0024_Comfortable-living-vol-3",
		"ItemsAndTech/Source/Tech/tech_0025_all-things-brigh-and-glitterful",
		"ItemsAndTech/Source/Tech/tech_0026_shattered-ancient-core",
		"ItemsAndTech/Source/Tech/tech_0027_apothecary",
		"ItemsAndTech/Source/Tech/tech_0028_fishy-principles",
		"ItemsAndTech/Source/Tech/tech_0029_merchant's-implements",
		"ItemsAndTech/Source/Tech/tech_0030_efficiency",

		"ItemsAndTech/Source/Tech/tech_generic_image",
		"ItemsAndTech/Source/Tech/tech_0032_primitive-methods",

		//Ship
		"Ship/Source/Ship_External",
		
		// Planets
		"Planet/Source/Tutorial/000_ERTH",
		"Planet/Source/Tutorial/001_MURS",
		"Planet/Source/Tutorial/002_NEPTURN",

		"Planet/Source/Sector 1/003_MEADOW",
		"Planet/Source/Sector 1/004_OUTPOST",
		"Planet/Source/Sector 1/005_FOREST CLEARING",
		"Planet/Source/Sector 1/006_TRADING TOWN",
		"Planet/Source/Sector 1/007_CAVE",
		"Planet/Source/Sector 1/008_DEEP WOODS",
		"Planet/Source/Sector 1/009_FIELD OF SHROOMS",
		"Planet/Source/Sector 1/010_LAKE",
		"Planet/Source/Sector 1/011_SPACE COTTON AREA",
		"Planet/Source/Sector 1/012_WHARF",
		"Planet/Source/Sector 1/013_MALLOW TROVE",
		"Planet/Source/Sector 1/014_MINING TOWN",
		"Planet/Source/Sector 1/015_PIRATE CAVE",
		"Planet/Source/Sector 1/016_DUNES NEAR TOWN",
		"Planet/Source/Sector 1/017_PIRATE TOWN",
		"Planet/Source/Sector 1/018_ABANDONED MINE",

		"Planet/Source/Sector 2/019_POND OF WATER LILIES",
		"Planet/Source/Sector 2/020_JUNGLE",
		"Planet/Source/Sector 2/021_SWAMP",
		"Planet/Source/Sector 2/022_POISONOUS SWAMP",
		"Planet/Source/Sector 2/023_CEMETERY",
		"Planet/Source/Sector 2/024_SPOOKY TRAIL",
		"Planet/Source/Sector 2/025_SHAMAN VILLAGE",
		"Planet/Source/Sector 2/026_DARK DEAD WASTES",
		"Planet/Source/Sector 2/027_SHRINE",
		"Planet/Source/Sector 2/028_DESERT",
		"Planet/Source/Sector 2/029_DESERT SPACEPORT",
		"Planet/Source/Sector 2/030_PIRATE SHIP",
		"Planet/Source/Sector 2/031_DIG SITE",
		"Planet/Source/Sector 2/032_HIGHWAY VILLAGE",
		"Planet/Source/Sector 2/033_METROPOLIS",
		"Planet/Source/Sector 2/034_GRASSY OUTSKIRTS",
		"Planet/Source/Sector 2/035_TUNDRA",
		"Planet/Source/Sector 2/036_NIGHT BEACH",

		"Planet/Source/Sector 3/037_WORLDS END",
		"Planet/Source/Sector 3/038_FAERIE FOREST",
		"Planet/Source/Sector 3/039_OBSIDIAN FIELD",
		"Planet/Source/Sector 3/040_FLOORISLABA",
		"Planet/Source/Sector 3/041_VOLCANO",
		"Planet/Source/Sector 3/042_CASTLE OF FLAMES",
		"Planet/Source/Sector 3/043_GHOST SHIP",
		"Planet/Source/Sector 3/044_CRASH SITE",
		"Planet/Source/Sector 3/045_MACHINE RUINS",
		"Planet/Source/Sector 3/046_MISTY TOWER",
		"Planet/Source/Sector 3/047_ICY SHORE",
		"Planet/Source/Sector 3/048_IGLOOS",
		"Planet/Source/Sector 3/049_ICE MOUNTAIN",

		// Notification
		"Notifications/Source/Text_bg_white",
		"Game/Source/Units Scene/Unit_select_tile",
		"Inventory/Source/Item_tile_select",
		"Inventory/Source/Item_tile_insufficient",
		"Research/Source/Research_item_tile_selected",

		// Ship View Buildings
		"Game/Source/Ship View/Buildings/ResearchLab/Research Lab",
		"Game/Source/Ship View/Buildings/ResearchLab/Research Lab1",
		"Game/Source/Ship View/Buildings/ResearchLab/Research Lab2",
		"Game/Source/Ship View/Buildings/ResearchLab/Research Lab3",
		"Game/Source/Ship View/Buildings/Factory/Factory",
		"Game/Source/Ship View/Buildings/Factory/Factory1",
		"Game/Source/Ship View/Buildings/Factory/Factory2",
		"Game/Source/Ship View/Buildings/Factory/Factory3",
		"Game/Source/Ship View/Buildings/Factory/Factory4",
		"Game/Source/Ship View/Buildings/Factory/Factory5",
		"Game/Source/Ship View/Buildings/Barracks/Barracks0",
		"Game/Source/Ship View/Buildings/Barracks/Barracks1",
		"Game/Source/Ship View/Buildings/Barracks/Barracks2",
		"Game/Source/Ship View/Buildings/Barracks/Barracks3",
		"Game/Source/Ship View/Buildings/Barracks/Barracks4",
		"Game/Source/Ship View/Buildings/Armory/Armory1",
		"Game/Source/Ship View/Buildings/Armory/Armory2",
		"Game/Source/Ship View/Buildings/Armory/Armory3",
		"Game/Source/Ship View/Buildings/Armory/Armory4",
		"Game/Source/Ship View/Buildings/Armory/Armory5",
		"Game/Source/Ship View/Buildings/Refinery/Refinery",
		"Game/Source/Ship View/Buildings/Refinery/Refinery1",
		"Game/Source/Ship View/Buildings/Refinery/Refinery2",
		"Game/Source/Ship View/Buildings/Refinery/Refinery3",
		"Game/Source/Ship View/Buildings/Refinery/Refinery4",
		"Game/Source/Ship View/Buildings/Refinery/Refinery5",
		"Game/Source/Ship View/Buildings/Refinery/Refinery6",
		"Game/Source/Ship View/Buildings/Refinery/Refinery7",
		"Game/Source/Ship View/Buildings/Refinery/Refinery8",
		"Game/Source/Ship View/Buildings/Refinery/Refinery9",
		"Game/Source/Ship View/Buildings/Refinery/Refinery10",
		"Game/Source/Ship View/Buildings/SkillChamber/Skill Chamber0",
		"Game/Source/Ship View/Buildings/SkillChamber/Skill Chamber1",
		"Game/Source/Ship View/Buildings/SkillChamber/Skill Chamber2",
		"Game/Source/Ship View/Buildings/SkillChamber/Skill Chamber3",
		"Game/Source/Ship View/Buildings/SkillChamber/Skill Chamber4",
		"Game/Source/Ship View/Buildings/Construction/1",
		"Game/Source/Ship View/Buildings/Construction/2",
		"Game/Source/Ship View/Buildings/Construction/3",
		"Game/Source/Ship View/Buildings/Construction/4",
		"Game/Source/Ship View/Buildings/Construction/5",
		"Game/Source/Ship View/Buildings/Construction/6",
		"Game/Source/Ship View/Buildings/Construction/7",
		"Game/Source/Ship View/Buildings/Construction/8",
		"Game/Source/Ship View/Buildings/Construction/9",
		"Game/Source/Ship View/Buildings/Construction/10",
		"Game/Source/Ship View/Highlight1",
		"Game/Source/Ship View/Highlight2",
		"Game/Source/Ship View/Highlight3",
		"Game/Source/Ship View/Highlight1B",
		"Game/Source/Ship View/Highlight2B",
		"Game/Source/Ship View/Highlight3B",

		// Ships and Hoverboards
		"Units/Ships/spaceship_external_final_resized",
		"Units/Hoverboards/Hoverboard_Idle",
		"Units/Hoverboards/Hoverboard_Selected",
		"Units/Hoverboards/Hoverboard_Busy",
		"Units/Hoverboards/Hoverboard_Special",

		// Mini Game Backgrounds
		"MiniGames/Common/Source/minigame_background_ship",
		"MiniGames/Common/Source/minigame_background_soil",
		"MiniGames/Common/Source/minigame_background_earth",
		"MiniGames/Common/Source/minigame_background_mars",
		"MiniGames/Common/Source/minigame_background_venus",

		"Notifications/Source/Area_result_tile",
		"Notifications/Source/Planet_result_tile",
		"Notifications/Source/Recruit_result_tile",
		"Notifications/Source/Research_result_tile",
		"Notifications/Source/Resource_result_tile",
		"Notifications/Source/Trade_result_tile",
		"Notifications/Source/Dialogue_box_no_name",
		"Notifications/Source/Blank_result_tile",

		//Floaty text
		"FloatyText/Source/Icon_Sta",
		"FloatyText/Source/Icon_Knw",
		"FloatyText/Source/Icon_Abl",

        // Error Message
        "ErrorMessages/Source/Error_Locked",
        "ErrorMessages/Source/Error_InsufficientFuel",
		"ErrorMessages/Source/Error_InsufficientRequirements",
        "ErrorMessages/Source/Error_RaceNotMatch",
        "ErrorMessages/Source/Error_UnitBusy",
        "ErrorMessages/Source/Error_TaskAssigned",
        "ErrorMessages/Source/Error_SlotsFull",
        "ErrorMessages/Source/Error_MaxUnit",
		"ErrorMessages/Source/Error_DisabledForTutorial",
		"ErrorMessages/Source/Save Successful",
		
		// Tutorial Pointer
		"Tutorial/Source/tutorial_arrow2",

		// Scene: TITLE
		"Title/Source/Achievements_clicked_button",
		"Title/Source/Settings_clicked_button",
		"Title/Source/Encyclopedia_clicked_button",
		"Title/Source/Sub-menu Common/Back_clicked_button",

		// Scene: SETTINGS
		"Settings/Source/BGM_on_button",
		"Settings/Source/BGM_off_button",
		"Settings/Source/Sound_on_button",
		"Settings/Source/Sound_off_button",

        // Scene: ACHIEVEMENTS
        "Achievements/Source/Achievement_clicked_button",
        "Achievements/Source/Endings_clicked_button",
        "Achievements/Source/Other_clicked_button",

        // Scene: ENCYCLOPEDIA
        "Encyclopedia/Source/BGM_clicked_button",
        "Encyclopedia/Source/Buildings_clicked_button",
        "Encyclopedia/Source/Planets_clicked_button",
        "Encyclopedia/Source/Races_clicked_button",
        "Encyclopedia/Source/Resource_clicked_button",
        "Encyclopedia/Source/Tech_clicked_button",
        "Encyclopedia/Source/Tools_clicked_button",
        "Encyclopedia/Source/Armor_clicked_button",
        "Encyclopedia/Source/Weapons_clicked_button",
        "Encyclopedia/Source/Specials_clicked_button",


		// Scene: Game
		"Game/Source/Units Scene/All_clicked_button",
		"Game/Source/Units Scene/Lasagna_placeholder_clicked_button",
		"Game/Source/Units Scene/Tofu_clicked_button",

		"SaveSlot/Source/Autosave_slot",
		"SaveSlot/Source/Autosave_slot_clicked",
		"SaveSlot/Source/Save_1_slot_clicked",
		"SaveSlot/Source/Save_2_slot_clicked",
		"SaveSlot/Source/Delete_save_button",
		"SaveSlot/Source/Delete_save_button_overlay",
		"SaveSlot/Source/Delete_save_button_select",

		"Settings/Source/Blank_button_clicked",
		"Notifications/Source/OK_clicked_button",
		"Notifications/Source/Close_clicked_button",
		"Game/Source/HUD/Encyclopedia_clicked_button",
		"Game/Source/HUD/Inventory_clicked_button",
		"Game/Source/New HUD/End Turn_Selected",
		"Game/Source/HUD/Next_button_with_pending_clicked",
		"Game/Source/HUD/Notifications_clicked_button",
		"Game/Source/HUD/Settings_clicked_button",
		"Game/Source/HUD/Travel_clicked_button",
		"Game/Source/HUD/Units_clicked_button",
		"Game/Source/HUD/Ship_View_select",
		"Game/Source/HUD/Planet_View_select",
        "Game/Source/New HUD/SOS-Button",                // SOS
        "Game/Source/New HUD/SOS-Button_Selected",        // SOS

        // Scene: INVENTORY
		"Inventory/Source/Equipment_selected_button",
		"Inventory/Source/Resource_selected_button",
		"Inventory/Source/Tools_selected_button",
		"Inventory/Source/Special_selected_button",

        // Scene: RESEARCH
        "Research/Source/Research_button_selected",
		"Research/Source/Scroll_bar_selected",

		"Trade/Source/Accept_button_selected",
		"Trade/Source/Decline_button_selected",
		"Manufacture/Source/Manufacture_button_selected",
		"Game/Source/Units Scene/Button BG selected",
		"Game/Source/HUD/Quest_log_button_clicked",

		"QuickInfo/Source/Unit List/Arrow_up_clicked",
		"QuickInfo/Source/Unit List/Arrow_down_clicked",
		"QuickInfo/Source/Unit List/Unit_tab",
		"QuickInfo/Source/Unit List/Unit_tab_unselected",
		"QuickInfo/Source/Unit List/Planet_tab",
		"QuickInfo/Source/Unit List/Planet_tab_unselected",
		"QuickInfo/Source/Unit List/Info_box_planet",
		"QuickInfo/Source/Unit List/Info_box_planet_unexplored",

		// Item Panel
		"Panels/Item_tile_nostat_clear",
		"Panels/Item_tile_nostat_insufficient",

		// Research Panel
		"Panels/Research/Source/Ongoing_research_button_clicked",
		"Panels/Research/Source/Tech_list_button_clicked",
		"Panels/Research/Source/Research_button",
		"Panels/Research/Source/Research_button_selected",

		// Manufacture Panel
		"Panels/Research/Source/Ongoing_creation_button_clicked",
		"Panels/Manufacture/Source/Create_button",
		"Panels/Manufacture/Source/Create_button_selected",
		"Panels/Research/Source/Unit_tile_research",

		// Manufacture Panel
		"Panels/Manufacture/Source/Create_weapon_tab",
		"Panels/Manufacture/Source/Create_weapon_tab_unselected",
		"Panels/Manufacture/Source/Create_armor_tab",
		"Panels/Manufacture/Source/Create_armor_tab_unselected",
		"Panels/Manufacture/Source/Create_tool_tab",
		"Panels/Manufacture/Source/Create_tool_tab_unselected",
		"Panels/Manufacture/Source/Create_toggle_arrow_up",
		"Panels/Manufacture/Source/Create_toggle_arrow_down",
		"Panels/Manufacture/Source/Create_toggle_arrow_up_clicked",
		"Panels/Manufacture/Source/Create_toggle_arrow_down_clicked",
		"Panels/Manufacture/Source/Unit_tile_create",

		// Equip Panel
		"Panels/Equip/Source/Equip_button_selected",
		"Panels/Equip/Source/Remove_all_button_selected",

		// Armory Panel
		"Panels/Equip/Source/Unit_tab",
		"Panels/Equip/Source/Unit_tab_unselected",
		"Panels/Equip/Source/Equip_weapon_tab",
		"Panels/Equip/Source/Equip_weapon_tab_unselected",
		"Panels/Equip/Source/Equip_armor_tab",
		"Panels/Equip/Source/Equip_armor_tab_unselected",
		"Panels/Equip/Source/Item_tile_blank",
		"Panels/Equip/Source/Item_tile_unit",

		// Combat Panel
		"Panels/Scroll_bar_clicked",
		"Panels/Combat/Source/Combat_button_selected",
		
		// Trade
		"Panels/Trade/Source/Green_toggle_border",
		"Panels/Trade/Source/Green_up_button",
		"Panels/Trade/Source/Green_down_button",

		"Panels/Trade/Source/Red_toggle_border",
		"Panels/Trade/Source/Red_up_button",
		"Panels/Trade/Source/Red_down_button",

		"Panels/Trade/Source/Trade_button",
		"Panels/Trade/Source/Trade_button_clicked",
		"Panels/Trade/Source/Trade_bar_clear",
		"Panels/Trade/Source/Trade_bar_red",
		"Panels/Trade/Source/Green_toggle_border 1",
		"Panels/Trade/Source/Red_toggle_border 1",
		"Panels/Trade/Source/Green_get_border",
		"Panels/Trade/Source/Red_get_border",

        // Gather Panel
        "Panels/Gather/Source/Gather_button_selected",

        // Special Panel
        "Panels/Special/Source/Confirm_button_selected",

        // Recruit Panel
        "Panels/Recruit/Source/Recruit_button_selected",
		"Panels/Recruit/Source/Cancel_button_selected",

		// Travel Panel
		"Panels/Travel/Source/Travel_button_selected",

        // Buttons
        "Panels/Source/Confirm_button_red",
        "Panels/Source/Confirm_button_selected_red",
        "Panels/Source/Gather_button_red",
        "Panels/Source/Gather_button_selected_red",
        "Panels/Source/Recruit_button_red",
        "Panels/Source/Recruit_button_selected_red",
        "Panels/Source/Research_button_red",
        "Panels/Source/Research_button_selected_red",
        "Panels/Source/Trade_button_red",
        "Panels/Source/Trade_button_selected_red",
        "Panels/Source/Travel_button_red",
        "Panels/Source/Travel_button_selected_red",
        "Panels/Source/Create_button_red",
        "Panels/Source/Create_button_selected_red",

		// New Element Icons
		"ElementIcons/element_fire",
		"ElementIcons/element_ice",
		"ElementIcons/element_poison",
		"ElementIcons/element_none",

		//Ship Sprites

		"Ship/Source/Ship_External",
		"Ship/Source/Ship_Background",
		"Ship/Source/Ship_Foreground",

		"Ship/Source/Buildings/Barracks/Barracks_Locked",
		"Ship/Source/Buildings/Barracks/Barracks_Unoccupied",
		"Ship/Source/Buildings/Barracks/Barracks_Occupied_BG",
		"Ship/Source/Buildings/Barracks/Barracks_Occupied_FG",

		"Ship/Source/Buildings/Armory/Armory1_1",
		"Ship/Source/Buildings/Armory/Armory1_2",
		"Ship/Source/Buildings/Armory/Armory1_3",
		"Ship/Source/Buildings/Armory/Armory1_4",
		"Ship/Source/Buildings/Armory/Armory2_1",
		"Ship/Source/Buildings/Armory/Armory2_2",
		"Ship/Source/Buildings/Armory/Armory2_3",
		"Ship/Source/Buildings/Armory/Armory2_4",
		"Ship/Source/Buildings/Armory/Armory3_1",
		"Ship/Source/Buildings/Armory/Armory3_2",
		"Ship/Source/Buildings/Armory/Armory3_3",
		"Ship/Source/Buildings/Armory/Armory3_4",

		"Ship/Source/Buildings/Factory/Factory1_1",
		"Ship/Source/Buildings/Factory/Factory1_2",
		"Ship/Source/Buildings/Factory/Factory1_3",
		"Ship/Source/Buildings/Factory/Factory1_4",
		"Ship/Source/Buildings/Factory/Factory1_5",
		"Ship/Source/Buildings/Factory/Factory1_6",
		"Ship/Source/Buildings/Factory/Factory1_7",
		"Ship/Source/Buildings/Factory/Factory1_8",
		"Ship/Source/Buildings/Factory/Factory1_9",
		"Ship/Source/Buildings/Factory/Factory1_10",
		"Ship/Source/Buildings/Factory/Factory1_11",
		"Ship/Source/Buildings/Factory/Factory2_1",
		"Ship/Source/Buildings/Factory/Factory2_2",
		"Ship/Source/Buildings/Factory/Factory2_3",
		"Ship/Source/Buildings/Factory/Factory2_4",
		"Ship/Source/Buildings/Factory/Factory2_5",
		"Ship/Source/Buildings/Factory/Factory2_6",
		"Ship/Source/Buildings/Factory/Factory2_7",
		"Ship/Source/Buildings/Factory/Factory2_8",
		"Ship/Source/Buildings/Factory/Factory2_9",
		"Ship/Source/Buildings/Factory/Factory2_10",
		"Ship/Source/Buildings/Factory/Factory2_11",
		"Ship/Source/Buildings/Factory/Factory3_1",
		"Ship/Source/Buildings/Factory/Factory3_2",
		"Ship/Source/Buildings/Factory/Factory3_3",
		"Ship/Source/Buildings/Factory/Factory3_4",
		"Ship/Source/Buildings/Factory/Factory3_5",
		"Ship/Source/Buildings/Factory/Factory3_6",
		"Ship/Source/Buildings/Factory/Factory3_7",
		"Ship/Source/Buildings/Factory/Factory3_8",
		"Ship/Source/Buildings/Factory/Factory3_9",
		"Ship/Source/Buildings/Factory/Factory3_10",
		"Ship/Source/Buildings/Factory/Factory3_11",

		"Ship/Source/Buildings/Research Lab/Research Lab1_1",
		"Ship/Source/Buildings/Research Lab/Research Lab1_2",
		"Ship/Source/Buildings/Research Lab/Research Lab2_1",
		"Ship/Source/Buildings/Research Lab/Research Lab2_2",
		"Ship/Source/Buildings/Research Lab/Research Lab2_3",
		"Ship/Source/Buildings/Research Lab/Research Lab2_4",
		"Ship/Source/Buildings/Research Lab/Research Lab3_1",
		"Ship/Source/Buildings/Research Lab/Research Lab3_2",

		// Planet Info
		"MivatixTemp/PlanetInfo/Travel Info_Top_Front",
		"MivatixTemp/PlanetInfo/Travel Info_Top_End",
		"MivatixTemp/PlanetInfo/Travel Info_Bot_Front",
		"MivatixTemp/PlanetInfo/Travel Info_Bot_End",
		"MivatixTemp/PlanetInfo/Info_Top_Front",
		"MivatixTemp/PlanetInfo/Info_Top_End",
		"MivatixTemp/PlanetInfo/Info_Bot_Front",
		"MivatixTemp/PlanetInfo/Info_Bot_End",
		"MivatixTemp/PlanetInfo/Stats Icon_Stamina",
		"MivatixTemp/PlanetInfo/Stats Icon_Knowledge",
		"MivatixTemp/PlanetInfo/Stats Icon_Ability",
		"MivatixTemp/PlanetInfo/Weapon Icon",
		"MivatixTemp/PlanetInfo/Armor Icon"

	};
	/// <summary>
	/// Loaded sprites indexed by (int)SpriteID, in the same order as s_spritePaths; an entry is
	/// null when nothing loaded at its path.
	/// </summary>
	static Sprite[] s_sprites = null;
	/// <summary>
	/// One GameObject with a SpriteRenderer per non-null sprite, created in _CheckInstantiateOnce,
	/// destroyed and set to null in _DestroyInstances.
	/// </summary>
	static GameObject[] s_spriteLoader = null; // necessary method to ensuring that empty renderers are removed when not used

	//-------------------------------------------
	// Spritesheets
	//-------------------------------------------
	static string[] s_spritesheetPaths =
	{
	};
	/// <summary>
	/// One array per spritesheet path, each holding every sprite found under that path, indexed by
	/// (int)SpritesheetID.
	/// </summary>
	static List<Sprite[]> s_spritesheets = null;
	/// <summary>
	/// Starts as an empty list in Initialize; _CheckInstantiateOnce appends one row of renderer
	/// objects per sheet, and _DestroyInstances destroys them and sets the list to null.
	/// </summary>
	static List<GameObject[]> s_spritesheetLoader = null;

	//-------------------------------------------
	// DialogAssets
	//-------------------------------------------
	static string[] s_dialogAssetPaths =
	{
		// Tutorial
		"Dialog/Tutorial/Test",
	};
	/// <summary>
	/// Loaded dialog assets indexed by (int)DialogAssetID, in the same order as s_dialogAssetPaths.
	/// </summary>
	static List<DialogAsset> s_dialogAssets = null;
	
	//-------------------------------------------
	// Getters - Resources
	//-------------------------------------------
	public static GameObject GetResource(PrefabID id)
	{
		// Callers that give no scale mode get the aspect-preserving scale.
		return GetResource(id, (int)eScaleMode.ASPECT);
	}
	
	/// <summary>
	/// Returns a fresh clone on every call, so each caller owns and must dispose of its own
	/// instance; the cached template itself is never handed out. Initialize must have filled
	/// s_prefabs first, since the template is read from that array.
	/// </summary>
	public static GameObject GetResource(PrefabID id, int scaleMode)
	{
		// The "as GameObject" cast gives null instead of throwing when the clone is not a
		// GameObject, which is what the following check catches.
		GameObject prefab = MonoBehaviour.Instantiate(s_prefabs[(int)id]) as GameObject;
		// Callers must handle a null return here; no scaling or parenting is done in that case.
		if (prefab == null)
			return null;
		
		// adjust scaling
		switch(scaleMode)
		{
		// The int is compared against eScaleMode values cast to int, so the enum members and any
		// raw ints passed in must agree.
		case ((int)eScaleMode.ASPECT):
			// Scale vector taken from the Main singleton at call time, so later changes to Main's
			// value do not affect clones made earlier.
			prefab.transform.localScale = Main.Instance.AspectScale;
			break;
		// Uses Main's fill-to-width vector instead of the aspect one; this is the only mode that
		// differs from the default.
		case ((int)eScaleMode.FILL_TO_WIDTH):
			prefab.transform.localScale = Main.Instance.FillToWidth;
			break;
		// Any unrecognized int, for example 99, falls back to the same aspect scale as ASPECT.
		default:
			prefab.transform.localScale = Main.Instance.AspectScale;
			break;
		}
		
		// set its parent to the current scene object
		if (SceneManager.Instance != null)
		{
			// Attaches the clone under the current scene object. Assigning transform.parent keeps
			// the clone's world transform, so the localScale set above is kept in world terms and
			// Unity adjusts the stored localScale if the scene object is itself scaled. When no
			// SceneManager instance exists, the clone stays at the hierarchy root.
			prefab.transform.parent = SceneManager.Instance.CurrentScene.transform;
		}
		
		// give it back
		return prefab;
	}
	
	/// <summary>
	/// Returns the cached material without cloning, so changes made to it are seen by everything
	/// that uses the same ID.
	/// </summary>
	public static Material GetResource(MaterialID id)
	{
		// Null covers both a cache not yet built by Initialize and a path that loaded nothing.
		if (s_mats == null || s_mats[(int)id] == null)
			return null;
		return s_mats[(int)id];
	}
	
	/// <summary>
	/// Returns the shared cached sprite; the null check gives the same result before Initialize has
	/// run and for a missing asset.
	/// </summary>
	public static Sprite GetResource(SpriteID id)
	{
		// A null entry comes from Resources.Load finding no sprite at that index's path.
		if (s_sprites == null || s_sprites[(int)id] == null)
			return null;
		return s_sprites[(int)id];
	}

	/// <summary>
	/// Returns the whole sprite array for one sheet; the array is the cached one, so callers must
	/// not rearrange it.
	/// </summary>
	public static Sprite[] GetResource(SpritesheetID id)
	{
		// Resources.LoadAll gives an empty array rather than null when nothing is found, so a
		// missing sheet usually comes back empty rather than null.
		if (s_spritesheets == null || s_spritesheets[(int)id] == null)
			return null;
		return s_spritesheets[(int)id];
	}
	
	/// <summary>
	/// Dialog assets are read from the list built in Initialize; null before that or when the asset
	/// at the path did not load.
	/// </summary>
	public static DialogAsset GetResource(DialogAssetID id)
	{
		// The list is indexed like an array, so the DialogAssetID value must be below the number
		// of loaded entries.
		if (s_dialogAssets == null || s_dialogAssets[(int)id] == null)
			return null;
		return s_dialogAssets[(int)id];
	}

    //-------------------------------------------
    // Get SpriteID
    //-------------------------------------------
	public static SpriteID GetFaceSpriteID(HeroID id)
	{
		switch (id)
		{
            case (HeroID.H000):	return SpriteID.faceIcon_Tofu;
			// The hero face uses the Hawtdoge icon, which is a separate SpriteID from the Hotdoge
			// icon used for enemy E000.
			case (HeroID.H001):	return SpriteID.faceIcon_Hawtdoge;
            case (HeroID.H002):	return SpriteID.faceIcon_Taiyaki;
			case (HeroID.H003):	return SpriteID.faceIcon_Popcorn;
			case (HeroID.H004):	return SpriteID.faceIcon_CottonCandy;
			case (HeroID.H005):	return SpriteID.faceIcon_Soda;
			case (HeroID.H006):	return SpriteID.faceIcon_Pudding;
			case (HeroID.H007):	return SpriteID.faceIcon_Marshmarlou;

			// Shared fallback with the enemy and race lookups, so an unmapped ID shows a valid
			// icon instead of nothing.
			default:	return SpriteID.faceIcon_Partridge;
		}
	}

	/// <summary>
	/// Several consecutive enemy IDs fall through to one shared face icon, for example E001, E002
	/// and E003 all return JellyGreen. Adding a new enemy ID without a case gives the partridge
	/// default.
	/// </summary>
	public static SpriteID GetFaceSpriteID(EnemyID id)
	{
		switch (id)
		{
			case (EnemyID.E000):	return SpriteID.faceIcon_Hotdoge;
			// E001 has no return of its own and falls through with E002 to E003's return.
			case (EnemyID.E001):	
			case (EnemyID.E002):
			case (EnemyID.E003):	return SpriteID.faceIcon_JellyGreen;
			case (EnemyID.E004):	return SpriteID.faceIcon_ShroomSentient;
            // E005 to E008 share the MallowRascal face.
            case (EnemyID.E005):	
			case (EnemyID.E006):	
			case (EnemyID.E007):	
			case (EnemyID.E008):	return SpriteID.faceIcon_MallowRascal;
			case (EnemyID.E009):	return SpriteID.faceIcon_Panda;
			case (EnemyID.E010):	return SpriteID.faceIcon_Unicorn;
			case (EnemyID.E011):	return SpriteID.faceIcon_BunnyPo;
			case (EnemyID.E012):	return SpriteID.faceIcon_Oniern;
			case (EnemyID.E013):	return SpriteID.faceIcon_Tomato;
			case (EnemyID.E014):	return SpriteID.faceIcon_Meat;
			case (EnemyID.E015):	return SpriteID.faceIcon_Kebab;
			case (EnemyID.E016):	return SpriteID.faceIcon_SirFriesI;
			case (EnemyID.E017):	return SpriteID.faceIcon_SushiBuccaneer;
			case (EnemyID.E018):	return SpriteID.faceIcon_SushiCorsair;
			case (EnemyID.E019):	return SpriteID.faceIcon_SushiCaptain;
			case (EnemyID.E020):		
			case (EnemyID.E021):	return SpriteID.faceIcon_JellyPurple;
			case (EnemyID.E022):		
			case (EnemyID.E023):	return SpriteID.faceIcon_ShroomToadstool;
			case (EnemyID.E024):	
			case (EnemyID.E025):	
			case (EnemyID.E026):	
			case (EnemyID.E027):	return SpriteID.faceIcon_SpoiledChee;
			case (EnemyID.E028):	return SpriteID.faceIcon_BlueChee;
			case (EnemyID.E029):		
			case (EnemyID.E030):	return SpriteID.faceIcon_CenturyEgg;
			case (EnemyID.E031):	return SpriteID.faceIcon_HotSauce;
			case (EnemyID.E032):	return SpriteID.faceIcon_DonChili;
			case (EnemyID.E033):	return SpriteID.faceIcon_TofuSpecter;
			case (EnemyID.E034):	
			case (EnemyID.E035):	
			case (EnemyID.E036):	
			case (EnemyID.E037):	return SpriteID.faceIcon_Clove;
			// E038 maps to the plain Kebab face here.
			case (EnemyID.E038):	return SpriteID.faceIcon_Kebab;
			case (EnemyID.E039):	return SpriteID.faceIcon_JellyGunmetal;
			case (EnemyID.E040):		
			case (EnemyID.E041):	return SpriteID.faceIcon_ShroomTruffle;
			case (EnemyID.E042):	return SpriteID.faceIcon_SirFriesII;
			case (EnemyID.E043):	return SpriteID.faceIcon_SirFriesIII;
			case (EnemyID.E044):	
			case (EnemyID.E045):	
			case (EnemyID.E046):	return SpriteID.faceIcon_PepperHoodlum;
			case (EnemyID.E047):		
			case (EnemyID.E048):	return SpriteID.faceIcon_HotSauce;
			case (EnemyID.E049):	return SpriteID.faceIcon_KebabFinalForm;
			case (EnemyID.E050):
			case (EnemyID.E051):		
			case (EnemyID.E052):		
			case (EnemyID.E053):	return SpriteID.faceIcon_LycheeGrunt;
			case (EnemyID.E054):		
			case (EnemyID.E055):	
			case (EnemyID.E056):	return SpriteID.faceIcon_LycheeMarauder;
			case (EnemyID.E057):	return SpriteID.faceIcon_LycheeKing;
			case (EnemyID.E058):	
			case (EnemyID.E059):	return SpriteID.faceIcon_RightLeftLeg;
			case (EnemyID.E060):	return SpriteID.faceIcon_LeftArm;
			case (EnemyID.E061):	return SpriteID.faceIcon_RightArm;
			case (EnemyID.E062):	return SpriteID.faceIcon_HillsHaveEyes;
			case (EnemyID.E063):	return SpriteID.faceIcon_AncientCore;
			// This enemy shares the Marshmarlou face with hero H007.
			case (EnemyID.E064):	return SpriteID.faceIcon_Marshmarlou;
			case (EnemyID.E065):	return SpriteID.faceIcon_Marshav1;
			case (EnemyID.E066):	
			case (EnemyID.E067):	return SpriteID.faceIcon_PenguinEgg;
			case (EnemyID.E068):	
			case (EnemyID.E069):
			case (EnemyID.E070):
			case (EnemyID.E071):	
			case (EnemyID.E072):	
			// Six IDs, E068 to E073, share the MallowBandit face.
			case (EnemyID.E073):	return SpriteID.faceIcon_MallowBandit;
            case (EnemyID.E074):
			case (EnemyID.E075):		
			case (EnemyID.E076):		
			case (EnemyID.E077):	
			case (EnemyID.E078):	
			// E074 to E079 share the JellyGunmetal face with E039.
			case (EnemyID.E079):	return SpriteID.faceIcon_JellyGunmetal;
			// From here on each ID has its own line, covering E080 to E113.
			case (EnemyID.E080):	return SpriteID.faceIcon_Hotdoge;
			case (EnemyID.E081):	return SpriteID.faceIcon_Dumpling;
			case (EnemyID.E082):	return SpriteID.faceIcon_Cookie;
			case (EnemyID.E083):	return SpriteID.faceIcon_Taiyaki;
			case (EnemyID.E084):	return SpriteID.faceIcon_Toast;
			case (EnemyID.E085):	return SpriteID.faceIcon_MallowRascal;
			case (EnemyID.E086):	return SpriteID.faceIcon_LycheeGrunt;
			case (EnemyID.E087):	return SpriteID.faceIcon_Taco;
			case (EnemyID.E088):	return SpriteID.faceIcon_Sandwich;
			case (EnemyID.E089):	return SpriteID.faceIcon_PorkBun;
			case (EnemyID.E090):	return SpriteID.faceIcon_Oniern;
			case (EnemyID.E091):	return SpriteID.faceIcon_Meat;
			case (EnemyID.E092):	return SpriteID.faceIcon_Tomato;
			case (EnemyID.E093):	return SpriteID.faceIcon_Kebab;
			case (EnemyID.E094):	return SpriteID.faceIcon_Pudding;
			case (EnemyID.E095):	return SpriteID.faceIcon_SpoiledChee;
			case (EnemyID.E096):	return SpriteID.faceIcon_Banana;
			case (EnemyID.E097):	return SpriteID.faceIcon_TofuGhost;
			case (EnemyID.E098):	return SpriteID.faceIcon_RiceBall;
			case (EnemyID.E099):	return SpriteID.faceIcon_Pie;
			case (EnemyID.E100):	return SpriteID.faceIcon_Brownie;
			case (EnemyID.E101):	return SpriteID.faceIcon_CottonCandy;
			case (EnemyID.E102):	return SpriteID.faceIcon_CannedGoods;
			case (EnemyID.E103):	return SpriteID.faceIcon_Partridge;
			case (EnemyID.E104):	return SpriteID.faceIcon_Pea;
			case (EnemyID.E105):	return SpriteID.faceIcon_IceCubes;
			case (EnemyID.E106):	return SpriteID.faceIcon_Soda;
			case (EnemyID.E107):	return SpriteID.faceIcon_Corn;
			case (EnemyID.E108):	return SpriteID.faceIcon_Frog;
			case (EnemyID.E109):	return SpriteID.faceIcon_SirFriesI;
			case (EnemyID.E110):	return SpriteID.faceIcon_Popcorn;
			case (EnemyID.E111):	return SpriteID.faceIcon_JellyGreen;
			case (EnemyID.E112):	return SpriteID.faceIcon_IceCream;
			case (EnemyID.E113):	return SpriteID.faceIcon_Cake;

			// Reached by any EnemyID above E113 and any value without a case.
			default:	return SpriteID.faceIcon_Partridge;
		}
	}
	
	/// <summary>
	/// Races that have four-frame idle animations return their first idle frame, while the rest
	/// return a single static body sprite. For example, Tofu gives Tofu_Idle_Front_1 but Hotdog
	/// gives bodyIcon_Hotdog.
	/// </summary>
	public static SpriteID GetBodySpriteID(RaceID id)
	{
		switch (id)
        {
            // The first idle frame is the first element of the array GetSpriteIDs(RaceID) returns
            // for the same race, so the static body and the animation start on the same image.
            case (RaceID.Tofu):	return SpriteID.Tofu_Idle_Front_1;
            case (RaceID.Taiyaki):	return SpriteID.Taiyaki_Idle_Front_1;
            case (RaceID.Popcorn):	return SpriteID.Popcorn_Idle_Front_1;
            case (RaceID.Cotton_Candy):	return SpriteID.Cotton_Idle_Front_1;
            case (RaceID.Soda):	return SpriteID.Soda_Idle_Front_1;
            case (RaceID.Pudding):	return SpriteID.Pudding_Idle_Front_1;

            // Uses the single static hotdog body, not the animated Hotdog_Idle_Front frames that
            // hero H001 gets.
            case (RaceID.Hotdog):	return SpriteID.bodyIcon_Hotdog;
			case (RaceID.Jelly):	return SpriteID.bodyIcon_JellyGreen;
			case (RaceID.Shroom):	return SpriteID.bodyIcon_ShroomSentient;
            case (RaceID.Mallow):	return SpriteID.Mallow_Idle_Front_1;
			case (RaceID.Panda):	return SpriteID.bodyIcon_MythPanda;
			case (RaceID.Unicorn):	return SpriteID.bodyIcon_MythUnicorn;
			case (RaceID.Bunny):	return SpriteID.bodyIcon_BunnyPotheSnowBunny;
			case (RaceID.Onion):	return SpriteID.bodyIcon_Onion;
			case (RaceID.Tomato):	return SpriteID.bodyIcon_Tomato;
			case (RaceID.Beef):		return SpriteID.bodyIcon_Meat;
			case (RaceID.Kebab):	return SpriteID.bodyIcon_Kebab;
			case (RaceID.Potato):	return SpriteID.bodyIcon_PotatoSirFriesI;
			case (RaceID.Sushi):	return SpriteID.bodyIcon_SushiBuccaneer;
			case (RaceID.Cheese):	return SpriteID.bodyIcon_CheeseSpoiled;
			case (RaceID.Blue_Cheese):	return SpriteID.bodyIcon_CheeseBlue;
			case (RaceID.Egg):		return SpriteID.bodyIcon_Egg;
			case (RaceID.Chili):	return SpriteID.bodyIcon_Chili;
			case (RaceID.Garlic):	return SpriteID.bodyIcon_Clove;
			case (RaceID.Pepper):	return SpriteID.bodyIcon_PepperHoodlum;
			case (RaceID.Lychee):	return SpriteID.bodyIcon_LycheeGrunt;
			case (RaceID.Mech):		return SpriteID.bodyIcon_MechAncientCore;
			case (RaceID.Banana):	return SpriteID.bodyIcon_Banana;
			case (RaceID.Brownie):	return SpriteID.bodyIcon_Brownie;
			case (RaceID.Cake):		return SpriteID.bodyIcon_Cake;
			case (RaceID.Canned_Good):	return SpriteID.bodyIcon_CannedGoods;
			case (RaceID.Cookie):	return SpriteID.bodyIcon_Cookie;
			case (RaceID.Dumpling):	return SpriteID.bodyIcon_Dumpling;
			case (RaceID.Frog):		return SpriteID.bodyIcon_Frog;
			case (RaceID.Ice_Cream):	return SpriteID.bodyIcon_IceCream;
			case (RaceID.Ice_Cubes):	return SpriteID.bodyIcon_IceCube;
			case (RaceID.Partridge):	return SpriteID.bodyIcon_Partridge;
			case (RaceID.Pie):		return SpriteID.bodyIcon_Pie;
			case (RaceID.Pork_Bun):	return SpriteID.bodyIcon_PorkBun;
			case (RaceID.Rice_Ball):	return SpriteID.bodyIcon_RiceBall;
			case (RaceID.Sandwich):	return SpriteID.bodyIcon_Sandwich;
			case (RaceID.Taco):		return SpriteID.bodyIcon_Taco;
			case (RaceID.Toast):	return SpriteID.bodyIcon_Toast;
            // Corn and Pea also use their first animation frame rather than a static body icon.
            case (RaceID.Corn):	    return SpriteID.Corn_Idle_Front_1;
            case (RaceID.Tofu_Ghost):	return SpriteID.bodyIcon_TofuGhost;
            case (RaceID.Pea):	    return SpriteID.Pea_Idle_Front_1;

			// The fallback is a face icon, so any race without a case is shown with the partridge
			// face where a body is expected.
			default:	return SpriteID.faceIcon_Partridge;
		}
	}
	
	/// <summary>
	/// Each hero returns the first frame of its race's idle animation; the hero and race tables
	/// give the same sprite for the matching race.
	/// </summary>
	public static SpriteID GetBodySpriteID(HeroID id)
	{
		switch (id)
		{
			case (HeroID.H000):	return SpriteID.Tofu_Idle_Front_1;
			// H001 gets the animated hotdog frame, unlike RaceID.Hotdog, which returns the static
			// body icon.
			case (HeroID.H001):	return SpriteID.Hotdog_Idle_Front_1;
			case (HeroID.H002):	return SpriteID.Taiyaki_Idle_Front_1;
			case (HeroID.H003):	return SpriteID.Popcorn_Idle_Front_1;
			case (HeroID.H004):	return SpriteID.Cotton_Idle_Front_1;
			case (HeroID.H005):	return SpriteID.Soda_Idle_Front_1;
			case (HeroID.H006):	return SpriteID.Pudding_Idle_Front_1;
			case (HeroID.H007):	return SpriteID.Mallow_Idle_Front_1;

            // Unlike the face lookup, the body fallback for heroes is the hotdog body, not the
            // partridge face.
            default:	return SpriteID.bodyIcon_Hotdog;
		}
	}

	/// <summary>
	/// Uses the same grouping of enemy IDs as the face lookup for E000 to E079. There are no cases
	/// from E080 upward, so those IDs take the default.
	/// </summary>
	public static SpriteID GetBodySpriteID(EnemyID id)
	{
		switch (id)
		{
			case (EnemyID.E000):	return SpriteID.bodyIcon_Hotdog;
			case (EnemyID.E001):	
			case (EnemyID.E002):
			case (EnemyID.E003):	return SpriteID.bodyIcon_JellyGreen;
			case (EnemyID.E004):	return SpriteID.bodyIcon_ShroomSentient;
            case (EnemyID.E005):	
			case (EnemyID.E006):	
			case (EnemyID.E007):	
			case (EnemyID.E008):	return SpriteID.bodyIcon_MallowRascal;
			case (EnemyID.E009):	return SpriteID.bodyIcon_MythPanda;
			case (EnemyID.E010):	return SpriteID.bodyIcon_MythUnicorn;
			case (EnemyID.E011):	return SpriteID.bodyIcon_BunnyPotheSnowBunny;
			case (EnemyID.E012):	return SpriteID.bodyIcon_Onion;
			case (EnemyID.E013):	return SpriteID.bodyIcon_Tomato;
			case (EnemyID.E014):	return SpriteID.bodyIcon_Meat;
			case (EnemyID.E015):	return SpriteID.bodyIcon_Kebab;
			case (EnemyID.E016):	return SpriteID.bodyIcon_PotatoSirFriesI;
			case (EnemyID.E017):	return SpriteID.bodyIcon_SushiBuccaneer;
			case (EnemyID.E018):	return SpriteID.bodyIcon_SushiCorsair;
			case (EnemyID.E019):	return SpriteID.bodyIcon_SushiCaptain;
			case (EnemyID.E020):		
			case (EnemyID.E021):	return SpriteID.bodyIcon_JellyPurple;
			case (EnemyID.E022):		
			case (EnemyID.E023):	return SpriteID.bodyIcon_ShroomToadstool;
			case (EnemyID.E024):	
			case (EnemyID.E025):	
			case (EnemyID.E026):	
			case (EnemyID.E027):	return SpriteID.bodyIcon_CheeseSpoiled;
			case (EnemyID.E028):	return SpriteID.bodyIcon_CheeseBlue;
			case (EnemyID.E029):		
			case (EnemyID.E030):	return SpriteID.bodyIcon_EggCentury;
			case (EnemyID.E031):	return SpriteID.bodyIcon_HotSauce;
			case (EnemyID.E032):	return SpriteID.bodyIcon_Chili;
			case (EnemyID.E033):	return SpriteID.bodyIcon_TofuSpecter;
			case (EnemyID.E034):	
			case (EnemyID.E035):	
			case (EnemyID.E036):	
			case (EnemyID.E037):	return SpriteID.bodyIcon_Clove;
			// E038 uses the final-form kebab body, while its face lookup returns the plain Kebab
			// face.
			case (EnemyID.E038):	return SpriteID.bodyIcon_KebabFinalForm;
			case (EnemyID.E039):	return SpriteID.bodyIcon_JellyGunmetal;
			case (EnemyID.E040):		
			case (EnemyID.E041):	return SpriteID.bodyIcon_ShroomTruffle;
			case (EnemyID.E042):	return SpriteID.bodyIcon_PotatoSirFriesII;
			case (EnemyID.E043):	return SpriteID.bodyIcon_PotatoSirFriesIII;
			case (EnemyID.E044):	
			case (EnemyID.E045):	
			case (EnemyID.E046):	return SpriteID.bodyIcon_PepperHoodlum;
			case (EnemyID.E047):		
			case (EnemyID.E048):	return SpriteID.bodyIcon_HotSauce;
			case (EnemyID.E049):	return SpriteID.bodyIcon_KebabFinalForm;
			case (EnemyID.E050):
			case (EnemyID.E051):		
			case (EnemyID.E052):		
			case (EnemyID.E053):	return SpriteID.bodyIcon_LycheeGrunt;
			case (EnemyID.E054):		
			case (EnemyID.E055):	
			case (EnemyID.E056):	return SpriteID.bodyIcon_LycheeMarauder;
			case (EnemyID.E057):	return SpriteID.bodyIcon_LycheeKing;
			case (EnemyID.E058):	
			// E058 and E059 both get the mech left leg body; the mech right leg sprite path has no
			// case here.
			case (EnemyID.E059):	return SpriteID.bodyIcon_MechLeftLeg;
			case (EnemyID.E060):	return SpriteID.bodyIcon_MechLeftArm;
			case (EnemyID.E061):	return SpriteID.bodyIcon_MechRightArm;
			case (EnemyID.E062):	return SpriteID.bodyIcon_MechHillsHaveEyes;
			case (EnemyID.E063):	return SpriteID.bodyIcon_MechAncientCore;
			// E064 reuses the first frame of the mallow idle animation rather than a static enemy
			// body.
			case (EnemyID.E064):	return SpriteID.Mallow_Idle_Front_1;
			case (EnemyID.E065):	return SpriteID.bodyIcon_MechMarshav;
			case (EnemyID.E066):	
			case (EnemyID.E067):	return SpriteID.bodyIcon_EggPenguin;
			case (EnemyID.E068):	
			case (EnemyID.E069):
			case (EnemyID.E070):
			case (EnemyID.E071):	
			case (EnemyID.E072):	
			case (EnemyID.E073):	return SpriteID.bodyIcon_MallowBandit;
            case (EnemyID.E074):
			case (EnemyID.E075):		
			case (EnemyID.E076):		
			case (EnemyID.E077):	
			case (EnemyID.E078):	
			case (EnemyID.E079):	return SpriteID.bodyIcon_JellyGunmetal;

			// Reached by E080 and above and by any value without a case, returning the partridge
			// face icon.
			default:	return SpriteID.faceIcon_Partridge;
		}
	}

    /// <summary>
    /// Relies on the SpriteID members from planetIcon_Blank onward being in the same order as
    /// PlanetID, with no gaps. A planet whose enum value is 0 maps to planetIcon_Blank itself, and
    /// value 3 maps to the member three places after it.
    /// </summary>
    public static SpriteID GetPlanetSpriteID(PlanetID planet)
    {
        // No range check is made; a PlanetID past the last planet sprite gives whatever SpriteID
        // lies at that offset, or a value outside the enum.
        return (SpriteID)((int)planet + (int)SpriteID.planetIcon_Blank);
    }

    /// <summary>
    /// Same offset scheme as planets: the ResourceID value is added to the resourceIcon base. A
    /// ResourceID of 0 gives resourceIcon, and 5 gives the member five after it. The sprite path
    /// list must keep the resource entries together and in ResourceID order.
    /// </summary>
    public static SpriteID GetResourceIcon(ResourceID res)
    {
        return (SpriteID)((int)res + (int)SpriteID.resourceIcon);
    }
    
    /// <summary>
    /// WeaponID values are offsets from weaponIcon, so the weapon sprite paths must stay contiguous
    /// and in WeaponID order.
    /// </summary>
    public static SpriteID GetWeaponIcon(WeaponID weapon)
    {
        return (SpriteID)((int)weapon + (int)SpriteID.weaponIcon);
    }

    /// <summary>
    /// ArmorID values are offsets from armorIcon; reordering the armor paths without reordering the
    /// enum would show the wrong icons.
    /// </summary>
    public static SpriteID GetArmorIcon(ArmorID armor)
    {
        return (SpriteID)((int)armor + (int)SpriteID.armorIcon);
    }

    /// <summary>
    /// ToolID values are offsets from toolIcon. The tool sprites listed run from tool_0000 to
    /// tool_0012, thirteen entries, which the ToolID range must not exceed.
    /// </summary>
    public static SpriteID GetToolIcon(ToolID tool)
    {
        return (SpriteID)((int)tool + (int)SpriteID.toolIcon);
    }

    /// <summary>
    /// SpecialID values are offsets from specialIcon, so the special item paths must stay in
    /// SpecialID order.
    /// </summary>
    public static SpriteID GetSpecialIcon(SpecialID spec)
    {
        return (SpriteID)((int)spec + (int)SpriteID.specialIcon);
    }

    /// <summary>
    /// TechID values are offsets from techIcon. The tech section of the path list has a generic
    /// image ahead of the numbered entries and another before tech_0032, so where techIcon points
    /// within that section decides which image each TechID gets.
    /// </summary>
    public static SpriteID GetTechIcon(TechID tech)
    {
        return (SpriteID)((int)tech + (int)SpriteID.techIcon);
    }

    /// <summary>
    /// Picks the three-frame action icon set for a task by its runtime type, testing types in the
    /// order written so the first match wins. A task of any other type returns null, and so does a
    /// null task, because an "is" test against null is false.
    /// </summary>
    public static SpriteID[] GetActionIconIDs(NewTask task)
    {
        SpriteID[] ret = null;

        if (task is NewGather)
        { ret = new SpriteID[] { SpriteID.gather_1, SpriteID.gather_2, SpriteID.gather_3 }; }
        else if (task is NewCombat)
        { ret = new SpriteID[] { SpriteID.combat_1, SpriteID.combat_2, SpriteID.combat_3 }; }
        else if (task is NewRecruit)
        { ret = new SpriteID[] { SpriteID.recruit_1, SpriteID.recruit_2, SpriteID.recruit_3 }; }
        else if (task is NewTrade)
        { ret = new SpriteID[] { SpriteID.trade_1, SpriteID.trade_2, SpriteID.trade_3 }; }
        else if (task is NewSpecial)
        { ret = new SpriteID[] { SpriteID.special_1, SpriteID.special_2, SpriteID.special_3 }; }
        else if (task is NewResearch)
        { ret = new SpriteID[] { SpriteID.research_1, SpriteID.research_2, SpriteID.research_3 }; }
        else if (task is NewManufacture)
        { ret = new SpriteID[] { SpriteID.create_1, SpriteID.create_2, SpriteID.create_3 }; }

        // Callers must check for null before indexing the result.
        return ret;
    }

    /// <summary>
    /// Builds a new three-element array on each call, so callers may change it freely without
    /// affecting later calls.
    /// </summary>
    public static SpriteID[] GetEquipActionIconIDs()
    {
        return new SpriteID[] { SpriteID.equip_1, SpriteID.equip_2, SpriteID.equip_3 };
    }

	/// <summary>
	/// Maps each affinity to its element icon. The default branch also returns the None icon, so
	/// any affinity added later without a case shows the empty element icon.
	/// </summary>
	public static SpriteID GetAffinitySpriteID(Affinity aff)
	{
		// Size is only a placeholder; every branch of the switch overwrites it, so it is never
		// returned.
		SpriteID ret = SpriteID.Size;
		
		switch (aff)
		{
            case Affinity.Fire: ret = SpriteID.Fire; break;
            case Affinity.Ice: ret = SpriteID.Ice; break;
			case Affinity.Poison: ret = SpriteID.Poison; break;
			case Affinity.None: ret = SpriteID.None; break;

			default:	ret = SpriteID.None; break;
		}
		
		return ret;
	}

    /// <summary>
    /// Returns the face icon for a race; used where a race must be shown as a small icon rather
    /// than a body. Races without a case, and any added later, get the partridge face.
    /// </summary>
    public static SpriteID GetIconSpriteID(RaceID race)
    {
        // Placeholder that every switch branch replaces, including the default.
        SpriteID ret = SpriteID.Size;

        switch (race)
        {
            case (RaceID.Tofu):     ret = SpriteID.faceIcon_Tofu; break;
			case (RaceID.Corn):     ret = SpriteID.faceIcon_Corn; break;
			case (RaceID.Pea):      ret = SpriteID.faceIcon_Pea; break;
			// The race icon for Hotdog is the Hotdoge face, not the Hawtdoge face that hero H001
			// uses.
			case (RaceID.Hotdog):   ret = SpriteID.faceIcon_Hotdoge; break;
			case (RaceID.Kebab):    ret = SpriteID.faceIcon_Kebab; break;
			case (RaceID.Chili):    ret = SpriteID.faceIcon_DonChili; break;
			case (RaceID.Dumpling): ret = SpriteID.faceIcon_Dumpling; break;

			case (RaceID.Banana):   ret = SpriteID.faceIcon_Banana; break;
			case (RaceID.Beef):     ret = SpriteID.faceIcon_Meat; break;
			case (RaceID.Blue_Cheese): ret = SpriteID.faceIcon_BlueChee; break;
			case (RaceID.Brownie): ret = SpriteID.faceIcon_Brownie; break;
			case (RaceID.Bunny):   ret = SpriteID.faceIcon_BunnyPo; break;
			case (RaceID.Cake):   ret = SpriteID.faceIcon_Cake; break;
			case (RaceID.Canned_Good):  ret = SpriteID.faceIcon_CannedGoods; break;
			case (RaceID.Cheese):  ret = SpriteID.faceIcon_SpoiledChee; break;
			case (RaceID.Cookie): ret = SpriteID.faceIcon_Cookie; break;
			case (RaceID.Cotton_Candy):  ret = SpriteID.faceIcon_CottonCandy; break;
			case (RaceID.Egg):  		ret = SpriteID.faceIcon_Egg; break;
			case (RaceID.Frog):  		ret = SpriteID.faceIcon_Frog; break;
			case (RaceID.Ice_Cream):  		ret = SpriteID.faceIcon_IceCream; break;
			case (RaceID.Ice_Cubes):  		ret = SpriteID.faceIcon_IceCubes; break;
			case (RaceID.Jelly): ret = SpriteID.faceIcon_JellyGreen; break;
			case (RaceID.Lychee):  		ret = SpriteID.faceIcon_LycheeGrunt; break;
			// Mallow maps to the Marshmarlou face, the same one used by hero H007 and enemy E064.
			case (RaceID.Mallow):  		ret = SpriteID.faceIcon_Marshmarlou; break;
			// All mech parts share the AncientCore face at race level, while individual mech
			// enemies get their own faces.
			case (RaceID.Mech):  		ret = SpriteID.faceIcon_AncientCore; break;
			case (RaceID.Onion):  		ret = SpriteID.faceIcon_Oniern; break;
			case (RaceID.Panda):  		ret = SpriteID.faceIcon_Panda; break;
			case (RaceID.Partridge):  		ret = SpriteID.faceIcon_Partridge; break;
			case (RaceID.Pepper):  		ret = SpriteID.faceIcon_PepperHoodlum; break;
			case (RaceID.Pie):  		ret = SpriteID.faceIcon_Pie; break;
			case (RaceID.Popcorn):  		ret = SpriteID.faceIcon_Popcorn; break;
			case (RaceID.Pork_Bun):  		ret = SpriteID.faceIcon_PorkBun; break;
			case (RaceID.Potato):  		ret = SpriteID.faceIcon_SirFriesI; break;
			case (RaceID.Pudding):  		ret = SpriteID.faceIcon_Pudding; break;
			case (RaceID.Rice_Ball):  		ret = SpriteID.faceIcon_RiceBall; break;
			case (RaceID.Sandwich):  		ret = SpriteID.faceIcon_Sandwich; break;
			case (RaceID.Shroom):  		ret = SpriteID.faceIcon_ShroomSentient; break;
			case (RaceID.Taiyaki):  		ret = SpriteID.faceIcon_Taiyaki; break;
			case (RaceID.Taco):  		ret = SpriteID.faceIcon_Taco; break;
			case (RaceID.Sushi):  		ret = SpriteID.faceIcon_SushiBuccaneer; break;
			case (RaceID.Soda):  		ret = SpriteID.faceIcon_Soda; break;
			case (RaceID.Toast):  		ret = SpriteID.faceIcon_Toast; break;
			case (RaceID.Tomato):  		ret = SpriteID.faceIcon_Tomato; break;
			case (RaceID.Tofu_Ghost):  		ret = SpriteID.faceIcon_TofuGhost; break;
			case (RaceID.Garlic):  		ret = SpriteID.faceIcon_Clove; break;
			case (RaceID.Unicorn):  		ret = SpriteID.faceIcon_Unicorn; break;
				
            default:				ret = SpriteID.faceIcon_Partridge; break;
        }

        return ret;
    }

    /// <summary>
    /// Returns the four idle animation frames for a race as a new array on each call. Only the
    /// thirteen races listed have animations; any other race gets the Tofu frames, so the result
    /// always has exactly four elements and is never null.
    /// </summary>
    public static SpriteID[] GetSpriteIDs(RaceID race)
    {
        SpriteID[] ret = null;

        switch (race)
        {
            case (RaceID.Tofu):     ret = new SpriteID[] { SpriteID.Tofu_Idle_Front_1, SpriteID.Tofu_Idle_Front_2, SpriteID.Tofu_Idle_Front_3, SpriteID.Tofu_Idle_Front_4 }; break;
            case (RaceID.Corn):     ret = new SpriteID[] { SpriteID.Corn_Idle_Front_1, SpriteID.Corn_Idle_Front_2, SpriteID.Corn_Idle_Front_3, SpriteID.Corn_Idle_Front_4 }; break;
            case (RaceID.Pea):      ret = new SpriteID[] { SpriteID.Pea_Idle_Front_1, SpriteID.Pea_Idle_Front_2, SpriteID.Pea_Idle_Front_3, SpriteID.Pea_Idle_Front_4 }; break;
            case (RaceID.Hotdog):   ret = new SpriteID[] { SpriteID.Hotdog_Idle_Front_1, SpriteID.Hotdog_Idle_Front_2, SpriteID.Hotdog_Idle_Front_3, SpriteID.Hotdog_Idle_Front_4 }; break;
            case (RaceID.Kebab):    ret = new SpriteID[] { SpriteID.Kebab_Idle_Front_1, SpriteID.Kebab_Idle_Front_2, SpriteID.Kebab_Idle_Front_3, SpriteID.Kebab_Idle_Front_4 }; break;
            case (RaceID.Chili):    ret = new SpriteID[] { SpriteID.Chili_Idle_Front_1, SpriteID.Chili_Idle_Front_2, SpriteID.Chili_Idle_Front_3, SpriteID.Chili_Idle_Front_4 }; break;
            case (RaceID.Dumpling): ret = new SpriteID[] { SpriteID.Dumpling_Idle_Front_1, SpriteID.Dumpling_Idle_Front_2, SpriteID.Dumpling_Idle_Front_3, SpriteID.Dumpling_Idle_Front_4 }; break;
            case (RaceID.Popcorn):  ret = new SpriteID[] { SpriteID.Popcorn_Idle_Front_1, SpriteID.Popcorn_Idle_Front_2, SpriteID.Popcorn_Idle_Front_3, SpriteID.Popcorn_Idle_Front_4 }; break;
            case (RaceID.Taiyaki):  ret = new SpriteID[] { SpriteID.Taiyaki_Idle_Front_1, SpriteID.Taiyaki_Idle_Front_2, SpriteID.Taiyaki_Idle_Front_3, SpriteID.Taiyaki_Idle_Front_4 }; break;
            case (RaceID.Soda):     ret = new SpriteID[] { SpriteID.Soda_Idle_Front_1, SpriteID.Soda_Idle_Front_2, SpriteID.Soda_Idle_Front_3, SpriteID.Soda_Idle_Front_4 }; break;
            case (RaceID.Pudding):  ret = new SpriteID[] { SpriteID.Pudding_Idle_Front_1, SpriteID.Pudding_Idle_Front_2, SpriteID.Pudding_Idle_Front_3, SpriteID.Pudding_Idle_Front_4 }; break;
            case (RaceID.Mallow):   ret = new SpriteID[] { SpriteID.Mallow_Idle_Front_1, SpriteID.Mallow_Idle_Front_2, SpriteID.Mallow_Idle_Front_3, SpriteID.Mallow_Idle_Front_4 }; break;
            case (RaceID.Cotton_Candy):  ret = new SpriteID[] { SpriteID.Cotton_Idle_Front_1, SpriteID.Cotton_Idle_Front_2, SpriteID.Cotton_Idle_Front_3, SpriteID.Cotton_Idle_Front_4 }; break;

            // The fallback Tofu frames mean an unanimated race is shown as a Tofu figure rather
            // than being skipped.
            default:                ret = new SpriteID[] { SpriteID.Tofu_Idle_Front_1, SpriteID.Tofu_Idle_Front_2, SpriteID.Tofu_Idle_Front_3, SpriteID.Tofu_Idle_Front_4 }; break;
        }

        return ret;
    }

    /// <summary>
    /// Returns the upgrade or animation frames for a ship building. The counts differ by building:
    /// ResearchLab 4, Barracks 5, Armory 5, Refinery 11, Factory 6, SkillChamber 5 and Construction
    /// 10. There is no default, so any other BuildingID returns null.
    /// </summary>
    public static SpriteID[] GetSpriteIDs(BuildingID bldg)
    {
        SpriteID[] ret = null;

        switch (bldg)
        {
            // The four ResearchLab IDs correspond to the Research Lab to Research Lab3 paths under
            // Ship View/Buildings.
            case (BuildingID.ResearchLab):  ret = new SpriteID[] { SpriteID.ResearchLab_0, SpriteID.ResearchLab_1, SpriteID.ResearchLab_2, SpriteID.ResearchLab_3 }; break;
            case (BuildingID.Barracks):     ret = new SpriteID[] { SpriteID.Barracks_0, SpriteID.Barracks_1, SpriteID.Barracks_2, SpriteID.Barracks_3, SpriteID.Barracks_4 }; break;
            case (BuildingID.Armory):       ret = new SpriteID[] { SpriteID.Armory_0, SpriteID.Armory_1, SpriteID.Armory_2, SpriteID.Armory_3, SpriteID.Armory_4 }; break;
            // Eleven frames, from Refinery_0 to Refinery_10, match the eleven Refinery paths in
            // the sprite list.
            case (BuildingID.Refinery):     ret = new SpriteID[] { SpriteID.Refinery_0, SpriteID.Refinery_1, SpriteID.Refinery_2, SpriteID.Refinery_3, SpriteID.Refinery_4, SpriteID.Refinery_5, SpriteID.Refinery_6, SpriteID.Refinery_7, SpriteID.Refinery_8, SpriteID.Refinery_9, SpriteID.Refinery_10 }; break;
            case (BuildingID.Factory):       ret = new SpriteID[] { SpriteID.Factory_0, SpriteID.Factory_1, SpriteID.Factory_2, SpriteID.Factory_3, SpriteID.Factory_4, SpriteID.Factory_5 }; break;
            case (BuildingID.SkillChamber):   ret = new SpriteID[] { SpriteID.SkillChamber_0, SpriteID.SkillChamber_1, SpriteID.SkillChamber_2, SpriteID.SkillChamber_3, SpriteID.SkillChamber_4 }; break;
            // Construction_0 to Construction_9 match the paths named 1 to 10 in the sprite list.
            case (BuildingID.Construction): ret = new SpriteID[] { SpriteID.Construction_0, SpriteID.Construction_1, SpriteID.Construction_2, SpriteID.Construction_3, SpriteID.Construction_4, SpriteID.Construction_5, SpriteID.Construction_6, SpriteID.Construction_7, SpriteID.Construction_8, SpriteID.Construction_9 }; break;
        }

        // Null for unlisted buildings; callers must check before using the array length.
        return ret;
    }

    /// <summary>
    /// Maps a planet to one of the three tutorial planet prefabs. Only Erth, Nepturn and Smores
    /// have cases, with Smores giving the Mars prefab; every other planet falls back to the Earth
    /// prefab.
    /// </summary>
    public static PrefabID ObjectID(PlanetID planet)
    {
        switch (planet)
        {
            case PlanetID.Erth:     { return PrefabID.Earth; }
            case PlanetID.Nepturn:  { return PrefabID.Neptune; }
            // Smores uses the Mars prefab even though the names differ.
            case PlanetID.Smores:   { return PrefabID.Mars; }

            // Any planet outside the tutorial three is drawn with the Earth prefab.
            default:                { return PrefabID.Earth; }
        }
    }

	//-------------------------------------------
	// Standard Manager
	//-------------------------------------------
	public override void Initialize(params object[] param)
	{
		// ensure we have enough enums for all the items in our lists
		if (s_prefabPaths.Length != (int)PrefabID.Size)
		{	Debug.Log("ResourceLoader: Number of prefab paths and links do not match."); return;	}
		// Each count check returns at the first mismatch, so later checks are skipped and every
		// cache stays unassigned. A single extra or missing path in any list leaves the whole
		// loader unusable, and HasInitialized keeps returning false.
		if (s_matPaths.Length != (int)MaterialID.Size)
		{	Debug.Log("ResourceLoader: Number of material paths and links do not match."); return;	}
		// The sprite list includes repeated paths, such as Short_Select1, Ship_External and
		// tech_generic_image, and each repeat still takes its own index and needs its own SpriteID
		// member for this count to match.
		if (s_spritePaths.Length != (int)SpriteID.Size)
		{	Debug.Log("ResourceLoader: Number of sprite paths and links do not match."); return;	}
		// With an empty spritesheet path list, this check passes only when SpritesheetID.Size is
		// zero.
		if (s_spritesheetPaths.Length != (int)SpritesheetID.Size)
		{	Debug.Log("ResourceLoader: Number of spritesheet paths and links do not match."); return;	}
		
		// instantiate array
		s_prefabs = new GameObject[(int)PrefabID.Size];
		// Allocated here but left empty until _CheckInstantiateOnce fills it once the warm-up time
		// is reached.
		s_prefabLoader = new GameObject[(int)PrefabID.Size];
		// The non-generic Resources.Load followed by "as GameObject" leaves a null slot when the
		// path is missing or holds something other than a GameObject; _CheckInstantiateOnce later
		// skips such slots.
		for (int i = 0; i < (int)PrefabID.Size; ++i)
		{
			// load data into array
			s_prefabs[i] = Resources.Load(s_prefabPaths[i]) as GameObject;
		}
		
		// instantiate array
		s_mats = new Material[(int)MaterialID.Size];
		// Runs zero times when MaterialID.Size is zero, which the count check above requires for
		// the empty material list.
		for (int i = 0; i < (int)MaterialID.Size; ++i)
		{
			// load data into array
			s_mats[i] = Resources.Load<Material>(s_matPaths[i]);
		}

		// instantiate array
		s_sprites = new Sprite[(int)SpriteID.Size];
		// Holds one renderer object per sprite once the warm-up runs; slots for sprites that
		// failed to load stay null.
		s_spriteLoader = new GameObject[(int)SpriteID.Size];
		// Resources.Load<Sprite> returns null for a missing path, which later leaves that sprite's
		// GetResource result null.
		for (int i = 0; i < (int)SpriteID.Size; ++i)
		{
			// load data into array
			s_sprites[i] = Resources.Load<Sprite>(s_spritePaths[i]);
		}
		
		// instantiate list
		s_spritesheets = new List<Sprite[]>();
		// Rows are added in _CheckInstantiateOnce rather than allocated here, so this list starts
		// empty while s_spritesheets is filled.
		s_spritesheetLoader = new List<GameObject[]>();
		// LoadAll gathers every sprite under the path, so one spritesheet ID yields the whole set
		// of slices.
		for (int i = 0; i < (int)SpritesheetID.Size; ++i)
		{
			// load data into list
			s_spritesheets.Add(Resources.LoadAll<Sprite>(s_spritesheetPaths[i]));
		}
        
        // instantiate array
        s_dialogAssets = new List<DialogAsset>();
        // The dialog loop has no count check of its own; it reads s_dialogAssetPaths at every
        // index below DialogAssetID.Size, so the path list must have at least that many entries.
        for (int i = 0; i < (int)DialogAssetID.Size; ++i)
        {
            // load data into array
            s_dialogAssets.Add(Resources.Load<DialogAsset>(s_dialogAssetPaths[i]));
        }

		// instantiate things
		m_timer = 0.0f;
		// Resetting both warm-up fields means a repeated Initialize rebuilds every cache and runs
		// the create-then-destroy warm-up again from the start.
		m_prefabsCreated = false;

		// initialized
		m_hasInitialized = true;
	}

	/// <summary>
	/// Drives a three-stage timeline from the summed dt: nothing before CREATE, a one-time creation
	/// pass from CREATE onward, and destruction from DESTROY onward. With dt of 0.25, the first
	/// call reaches 0.25 and returns, the second reaches 0.5 and creates, and the third reaches
	/// 0.75 and destroys. A single dt of 1.0 on the first call both creates and destroys in the
	/// same call.
	/// </summary>
	public override void UpdateManager(float dt)
	{
		// update timer
		m_timer += dt;

		// we must first create all instances for the shaders to compile before any scene processing
		if (m_timer < CREATE)
			return;
		// Safe to reach on every frame past CREATE because m_prefabsCreated turns later calls into
		// no-ops.
		_CheckInstantiateOnce();

		// only destroy the loaders once we have waited enough time for the objects to all process
		if (m_timer < DESTROY)
			return;
		// Called on every frame past DESTROY; after the first call it returns at once because the
		// loader arrays are then null.
		_DestroyInstances();
	}

	/// <summary>
	/// Other managers can poll this to wait for the caches; it reflects only whether Initialize
	/// finished, not whether the warm-up has run.
	/// </summary>
	public override bool HasInitialized()
	{
		return m_hasInitialized;
	}
	#endregion
	/// <summary>
	/// Creates one instance of every loaded prefab and one renderer object per loaded sprite and
	/// spritesheet slice. It then initializes the planet and unit info managers, which must wait
	/// until these copies exist. It runs its body once per Initialize.
	/// </summary>
	void _CheckInstantiateOnce()
	{
		// if we have already instantiated these objects once, don't do it again
		if (m_prefabsCreated)
			return;

		// instantiate all of the loaders
		for (int i = 0; i < (int)PrefabID.Size; ++i)
		{
			// Null slots from failed loads are skipped, leaving the matching s_prefabLoader slot
			// null.
			if (s_prefabs[i] != null)
			{
				// These copies are not scaled or parented the way GetResource clones are; they
				// only need to exist in the scene until DESTROY.
				s_prefabLoader[i] = MonoBehaviour.Instantiate(s_prefabs[i]) as GameObject;
			}
		}
		for (int i = 0; i < (int)SpriteID.Size; ++i)
		{
			if (s_sprites[i] != null)
			{
				// Each sprite gets its own renderer object, so every loaded sprite is drawn at
				// least once during the warm-up window.
				s_spriteLoader[i] = _InstantiateSprite(s_sprites[i]);
			}
		}
		for (int i = 0; i < (int)SpritesheetID.Size; ++i)
		{
			if (s_spritesheets[i] != null)
			{
				// The new row is appended, so s_spritesheetLoader[i] below refers to it only while
				// every earlier sheet has also appended a row.
				s_spritesheetLoader.Add(new GameObject[s_spritesheets[i].Length]);
				for (int j = 0; j < s_spritesheetLoader[i].Length; ++j)
				{
					// One renderer object per slice in the sheet, built the same way as for single
					// sprites.
					s_spritesheetLoader[i][j] = _InstantiateSprite(s_spritesheets[i][j]);
				}
			}
		}
		
		// initializes the planetinfo, it must have the spritefaces instantiated before this
		PlanetInfoManager.Initialize();
		// Runs after PlanetInfoManager within the same pass, both exactly once per Initialize and
		// only after all renderer objects above exist.
		UnitInfoManager.Initialize();

		// we have just created all the prefabs
		m_prefabsCreated = true;
	}
	
	/// <summary>
	/// Warms all shaders, destroys every warm-up copy and drops the loader collections. Only the
	/// loader copies are destroyed; the templates and sprites in s_prefabs, s_sprites and
	/// s_spritesheets stay cached for the getters.
	/// </summary>
	void _DestroyInstances()
	{
		// Because the loader fields are set to null at the end, this check turns every later call
		// from UpdateManager into a no-op.
		if (s_prefabLoader == null)
			return;

		// needed for opengl shader warnings
		Shader.WarmupAllShaders();
	
		// destroy the loaders once to free memory
		for (int i = 0; i < s_prefabLoader.Length; ++i)
		{
				// Every slot is passed, including null slots left by prefabs that failed to load.
				ResourceLib.SafeDestroy(s_prefabLoader[i]);
		}
		for (int i = 0; i < s_spriteLoader.Length; ++i)
		{
				// Covers one slot per SpriteID, whether or not a renderer object was created for
				// it.
				ResourceLib.SafeDestroy(s_spriteLoader[i]);
		}
		for (int i = 0; i < s_spritesheetLoader.Count; ++i)
		{
			// Walks only the rows that _CheckInstantiateOnce appended, each as long as its sheet.
			for (int j = 0; j < s_spritesheetLoader[i].Length; ++j)
			{
				ResourceLib.SafeDestroy(s_spritesheetLoader[i][j]);
			}
		}
		
		// clear values
		s_prefabLoader = null;
		// Setting these to null means the getters remain usable but no warm-up objects can be
		// referenced again.
		s_spriteLoader = null;
		s_spritesheetLoader = null;
	}
	/// <summary>
	/// Builds a bare GameObject showing the given sprite through a SpriteRenderer and returns it to
	/// the caller, which owns it; the warm-up uses these objects and destroys them in
	/// _DestroyInstances.
	/// </summary>
	GameObject _InstantiateSprite(Sprite sprite)
	{
		// Named after the sprite so each warm-up object can be told apart in the scene hierarchy.
		GameObject obj = new GameObject(sprite.ToString());
		// Placed on the SS_UI layer from ObjectLib so these objects sit on the same layer as the
		// UI sprites.
		obj.layer = (int)ObjectLib.eObjLayer.SS_UI;
		SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
		// Assigning the sprite is what gives the renderer something to draw during the warm-up
		// window.
		renderer.sprite = sprite;
		return obj;
	}
}
