-- The game's database: schema and rows. The build turns it into test.db
-- (sqlite3 test.db < test.sql); DatabaseManager copies test.db to persistentDataPath and reads it
-- at start.
--
-- Types follow the reader (DatabaseManager._SqlSelectCommand boxes a column by its declared type:
-- INTEGER -> int, REAL -> float, TEXT -> string), so every column is declared exactly INTEGER, REAL
-- or TEXT and holds no NULL.
--
-- Ids and offsets, as the code reads them:
--  planets, heroes, combatenemies, weapons, armors: the row order (by id) is the enum value
--    (PlanetID, HeroID, EnemyID, WeaponID, ArmorID); ids here are that value + 1.
--  location_id, planet1_id, planet2_id: planet_id (PlanetID + 1).
--  tasktype_id: TaskTypeID + 1 (1 Travel, 2 Gather, 3 Combat, 4 Recruit, 5 Research,
--    6 ManufactureTool, 7 SpecialAction, 8 Trade, 9 ManufactureWeapon, 10 ManufactureArmor).
--    A travel task's location is its destination; manufacture and research tasks sit on the Ship.
--  race_id, race_required: RaceID + 1 (48 = RaceID.None).
--  item_id: 1-28 ResourceID + 1, 29-41 ToolID + 29, 42-48 WeaponID 2-8, 49-52 ArmorID 3-6,
--    54-60 hero tokens (items.name is the hero number, HeroID + 1), 61-83 SpecialID + 61,
--    84 Sticks For Chopping, 85 Poofy Mail, 86 Pirate Outfit.
--  dialogues.event_id: EventsEnum + 1 (1 Begin, 2 Complete, 3 Success, 4 Failed, 5 OnAdd,
--    6 OnTap). hero_id: HeroID + 1, 0 = the hero doing the task, -1 = the narrator (enemy E001).
--    enemy_id: EnemyID + 1, 0 = none. dialogue_id sets the sector: up to 34 tutorial, 35-170
--    sector one, 171-469 sector two, 470 and up sector three; 744, 627, 288, 203 are the four
--    hyperdrive plan dialogues (any sector), 672 and 704 the pirate and technology endings.
--  Tasks named by the code: 5 = TASKID.RECRUIT_CAPTURE_TIDUS (tutorial recruit that always
--    fails), 12 and 14 tutorial research (Stardust Bomb, Hyperdrive; 14 ends the tutorial),
--    84/86 gather with its golden-thread marker, 194 pirate flagship, 222/229 ship bunks
--    (TechID = task - 218), 225 notes on life (every hero's stamina +5%), 275/276 keys of
--    sectors two and three (no task rows).
--  Routes named by the code: 1 (tutorial), 34, 39, 69 (sector one start).

BEGIN TRANSACTION;

DROP TABLE IF EXISTS planets;
DROP TABLE IF EXISTS tasks;
DROP TABLE IF EXISTS taskitemrequirements;
DROP TABLE IF EXISTS taskitemrewards;
DROP TABLE IF EXISTS items;
DROP TABLE IF EXISTS unlockonetomany;
DROP TABLE IF EXISTS unlockroutes;
DROP TABLE IF EXISTS routes;
DROP TABLE IF EXISTS heroes;
DROP TABLE IF EXISTS combatenemies;
DROP TABLE IF EXISTS resourcenodes;
DROP TABLE IF EXISTS dialogues;
DROP TABLE IF EXISTS weapons;
DROP TABLE IF EXISTS armors;

CREATE TABLE planets (
	planet_id INTEGER PRIMARY KEY,
	name TEXT NOT NULL,
	x_coordinate INTEGER NOT NULL,
	y_coordinate INTEGER NOT NULL
);

CREATE TABLE tasks (
	task_id INTEGER PRIMARY KEY,
	location_id INTEGER NOT NULL,
	tasktype_id INTEGER NOT NULL,
	is_unlocked INTEGER NOT NULL,
	effort INTEGER NOT NULL,
	race_required INTEGER NOT NULL,
	days_to_unlock INTEGER NOT NULL,
	times_can_be_repeated INTEGER NOT NULL,
	stamina_required INTEGER NOT NULL,
	knowledge_required INTEGER NOT NULL,
	ability_required INTEGER NOT NULL,
	stamina_reward INTEGER NOT NULL,
	knowledge_reward INTEGER NOT NULL,
	ability_reward INTEGER NOT NULL,
	description TEXT NOT NULL,
	stamina_mod REAL NOT NULL,
	knowledge_mod REAL NOT NULL,
	ability_mod REAL NOT NULL
);

CREATE TABLE taskitemrequirements (
	task_id INTEGER NOT NULL,
	item_id INTEGER NOT NULL,
	amount INTEGER NOT NULL
);

CREATE TABLE taskitemrewards (
	task_id INTEGER NOT NULL,
	item_id INTEGER NOT NULL,
	amount INTEGER NOT NULL
);

CREATE TABLE items (
	item_id INTEGER PRIMARY KEY,
	name TEXT NOT NULL
);

CREATE TABLE unlockonetomany (
	requirement_id INTEGER NOT NULL,
	reward_id INTEGER NOT NULL
);

CREATE TABLE unlockroutes (
	task_id INTEGER NOT NULL,
	reward_id INTEGER NOT NULL
);

CREATE TABLE routes (
	route_id INTEGER PRIMARY KEY,
	planet1_id INTEGER NOT NULL,
	planet2_id INTEGER NOT NULL,
	dotnumber INTEGER NOT NULL
);

CREATE TABLE heroes (
	hero_id INTEGER PRIMARY KEY,
	name TEXT NOT NULL,
	race_id INTEGER NOT NULL,
	stamina INTEGER NOT NULL,
	knowledge INTEGER NOT NULL,
	ability INTEGER NOT NULL,
	is_unlocked INTEGER NOT NULL
);

CREATE TABLE combatenemies (
	enemy_id INTEGER PRIMARY KEY,
	task_id INTEGER NOT NULL,
	name TEXT NOT NULL,
	stamina INTEGER NOT NULL,
	knowledge INTEGER NOT NULL,
	ability INTEGER NOT NULL,
	attack_affinity TEXT NOT NULL,
	defense_affinity TEXT NOT NULL,
	weak_affinity TEXT NOT NULL,
	race_id INTEGER NOT NULL,
	bar_design TEXT NOT NULL
);

CREATE TABLE resourcenodes (
	task_id INTEGER NOT NULL,
	resource_id INTEGER NOT NULL,
	amount_per_hit INTEGER NOT NULL,
	min_multiplier INTEGER NOT NULL,
	max_multiplier INTEGER NOT NULL,
	hit_chance REAL NOT NULL
);

CREATE TABLE dialogues (
	dialogue_id INTEGER PRIMARY KEY,
	unlocked_task INTEGER NOT NULL,
	task_id_toadd INTEGER NOT NULL,
	event_id INTEGER NOT NULL,
	hero_id INTEGER NOT NULL,
	enemy_id INTEGER NOT NULL,
	order_num INTEGER NOT NULL,
	dialogue TEXT NOT NULL,
	is_repeatable INTEGER NOT NULL
);

CREATE TABLE weapons (
	weapon_id INTEGER PRIMARY KEY,
	name TEXT NOT NULL,
	attack INTEGER NOT NULL,
	speed_mod REAL NOT NULL,
	affinity_id INTEGER NOT NULL,
	stamina_required INTEGER NOT NULL,
	knowledge_required INTEGER NOT NULL,
	ability_required INTEGER NOT NULL,
	stamina_reward REAL NOT NULL,
	knowledge_reward REAL NOT NULL,
	ability_reward REAL NOT NULL
);

CREATE TABLE armors (
	armor_id INTEGER PRIMARY KEY,
	name TEXT NOT NULL,
	defense INTEGER NOT NULL,
	dodge_chance REAL NOT NULL,
	affinity_id INTEGER NOT NULL,
	stamina_required INTEGER NOT NULL,
	knowledge_required INTEGER NOT NULL,
	ability_required INTEGER NOT NULL,
	stamina_reward REAL NOT NULL,
	knowledge_reward REAL NOT NULL,
	ability_reward REAL NOT NULL
);

-- Planets, in PlanetID order. Erth, Smores and Nepturn are the tutorial's; Prairie and Vale start
-- sector one; Feldgrau and Minato are found in sector one; Ire Rock is sector two, Cedar three.
-- Mush Mush to Canopy are found when Minato's archive is searched (task 27): with them the Ship,
-- Prairie, Vale, Feldgrau and Minato make the 17 travellable planets that start sector two once
-- all are revealed (GameManager._CheckChangeSector; the tutorial's three are not counted).
-- Rainforest to World End are found when sector two starts (key 275): with them and Ire Rock the
-- travellable planets are the 35 that start sector three once all are revealed.
-- World position is (x - 100, y - 100) * 100.
INSERT INTO planets (planet_id, name, x_coordinate, y_coordinate) VALUES
	(1, 'Ship', 140, 105),
	(2, 'Erth', 134, 100),
	(3, 'Smores', 128, 104),
	(4, 'Nepturn', 122, 99),
	(5, 'Prairie', 146, 110),
	(6, 'Vale', 147, 100),
	(7, 'Feldgrau', 153, 112),
	(8, 'Minato', 154, 97),
	(9, 'Ire Rock', 160, 114),
	(10, 'Cedar', 161, 95),
	(11, 'Mush Mush', 159, 104),
	(12, 'Aquarius', 166, 106),
	(13, 'Pavilion', 158, 90),
	(14, 'Wharf', 165, 88),
	(15, 'Saccharas', 171, 97),
	(16, 'Tinto', 172, 112),
	(17, 'Howling', 167, 120),
	(18, 'Inner Aeri', 158, 122),
	(19, 'Mage', 150, 120),
	(20, 'Mystrile', 142, 118),
	(21, 'S Domain', 148, 90),
	(22, 'Canopy', 141, 93),
	(23, 'Rainforest', 177, 104),
	(24, 'Cadmum', 179, 114),
	(25, 'Cemetery', 175, 123),
	(26, 'Forsaken', 183, 121),
	(27, 'N Xanadu', 185, 108),
	(28, 'O Xanadu', 186, 97),
	(29, 'Shrine', 178, 90),
	(30, 'Outer Aeri', 172, 83),
	(31, 'Rosa', 163, 80),
	(32, 'SV Winds', 153, 83),
	(33, 'RA Comet', 144, 84),
	(34, 'Hildegarde', 134, 88),
	(35, 'Adlehyde', 133, 113),
	(36, 'Silwest', 135, 124),
	(37, 'Tundra', 144, 127),
	(38, 'Alistia', 156, 129),
	(39, 'World End', 166, 129);

-- Routes: dotnumber is the distance (10 fuel and 10 effort per dot).
INSERT INTO routes (route_id, planet1_id, planet2_id, dotnumber) VALUES
	(1, 1, 2, 2),
	(2, 2, 3, 2),
	(3, 3, 4, 1),
	(34, 1, 5, 2),
	(39, 1, 6, 2),
	(69, 5, 6, 3),
	(35, 5, 7, 2),
	(40, 6, 8, 2),
	(100, 7, 9, 3),
	(200, 8, 10, 3),
	(41, 8, 11, 3),
	(42, 11, 12, 2),
	(43, 8, 13, 2),
	(44, 13, 14, 2),
	(45, 14, 15, 3),
	(46, 12, 16, 3),
	(47, 16, 17, 3),
	(48, 7, 18, 3),
	(49, 18, 19, 2),
	(50, 5, 20, 3),
	(51, 6, 21, 3),
	(52, 1, 22, 3),
	(101, 12, 23, 3),
	(102, 16, 24, 2),
	(103, 17, 25, 3),
	(104, 25, 26, 3),
	(105, 23, 27, 3),
	(106, 27, 28, 3),
	(107, 15, 29, 3),
	(108, 14, 30, 3),
	(109, 14, 31, 3),
	(110, 13, 32, 3),
	(111, 21, 33, 2),
	(112, 22, 34, 3),
	(113, 20, 35, 3),
	(114, 20, 36, 3),
	(115, 19, 37, 3),
	(116, 18, 38, 2),
	(117, 17, 39, 3);

-- Heroes, in HeroID order. Tone starts with the player; Relish joins in the tutorial; Fizz can
-- join in sector one once the ship has a third bunk (task 222).
INSERT INTO heroes (hero_id, name, race_id, stamina, knowledge, ability, is_unlocked) VALUES
	(1, 'Tone', 1, 40, 30, 30, 1),
	(2, 'Relish', 2, 45, 25, 35, 0),
	(3, 'Fizz', 6, 30, 45, 35, 0);

-- Hero tokens: recruit rewards name the hero number (HeroID + 1).
INSERT INTO items (item_id, name) VALUES
	(54, '2'),
	(55, '3');

-- Weapons, in WeaponID order. Bonuses are multipliers (1.0 = no change).
INSERT INTO weapons (weapon_id, name, attack, speed_mod, affinity_id, stamina_required, knowledge_required, ability_required, stamina_reward, knowledge_reward, ability_reward) VALUES
	(1, 'Bread Knife', 10, 1.0, 8, 0, 0, 0, 1.0, 1.0, 1.0),
	(2, 'Sticks For Chopping', 14, 1.0, 8, 0, 0, 20, 1.0, 1.0, 1.05),
	(3, 'Bronze Spork', 18, 1.0, 8, 30, 0, 0, 1.05, 1.0, 1.0);

-- Armours, in ArmorID order.
INSERT INTO armors (armor_id, name, defense, dodge_chance, affinity_id, stamina_required, knowledge_required, ability_required, stamina_reward, knowledge_reward, ability_reward) VALUES
	(1, 'Plain Clothes', 2, 0.0, 1, 0, 0, 0, 1.0, 1.0, 1.0),
	(2, 'Poofy Mail', 5, 0.05, 8, 0, 0, 0, 1.05, 1.0, 1.0),
	(3, 'Pirate Outfit', 6, 0.1, 2, 0, 0, 0, 1.0, 1.0, 1.05),
	(4, 'Rotproof Board', 8, 0.0, 4, 35, 0, 0, 1.0, 1.05, 1.0);

-- Enemies, in EnemyID order. E001 (the narrator) and E003 (the trader) only speak. Affinities are
-- digit strings of Affinity values; bar_design is 20 slots: 0 miss, 1 hit, 2 critical.
INSERT INTO combatenemies (enemy_id, task_id, name, stamina, knowledge, ability, attack_affinity, defense_affinity, weak_affinity, race_id, bar_design) VALUES
	(1, 6, 'Relish', 5, 8, 6, '1', '1', '8', 2, '11111122222211111111'),
	(2, 0, 'Narrator', 1, 1, 1, '1', '1', '1', 48, '11111111111111111111'),
	(3, 19, 'Pirate Scout', 10, 10, 18, '2', '1', '3', 12, '00111122211100111000'),
	(4, 0, 'Mungo the Trader', 1, 1, 1, '1', '1', '1', 13, '11111111111111111111'),
	(5, 194, 'Pirate Captain', 30, 15, 30, '2', '2', '3', 11, '00011002200110000000'),
	(6, 32, 'Dock Crab', 8, 5, 10, '1', '1', '3', 12, '11111122211111111111'),
	(7, 33, 'Archive Rat', 8, 8, 8, '1', '1', '3', 12, '11111122211111111111'),
	(8, 34, 'Scrap Drone', 10, 5, 12, '1', '1', '3', 12, '11111122211111111111'),
	(9, 35, 'Archive Guardian', 15, 10, 15, '1', '1', '3', 12, '01111122211111111110');

-- Tasks. is_unlocked = 1 only for the travel records of the Ship and Erth; everything else is
-- unlocked by finishing tasks (unlockonetomany), so a new game after a return to the title starts
-- the same way.
INSERT INTO tasks (task_id, location_id, tasktype_id, is_unlocked, effort, race_required, days_to_unlock, times_can_be_repeated, stamina_required, knowledge_required, ability_required, stamina_reward, knowledge_reward, ability_reward, description, stamina_mod, knowledge_mod, ability_mod) VALUES
	-- tutorial
	(1, 1, 1, 1, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly back to the ship.', 0.0, 0.0, 0.0),
	(2, 2, 1, 1, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Erth.', 0.0, 0.0, 0.0),
	(3, 2, 2, 0, 100, 48, 0, 0, 0, 0, 0, 1, 0, 0, 'Dig for fuel crystals on Erth.', 1.0, 0.0, 0.0),
	(4, 3, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Smores.', 0.0, 0.0, 0.0),
	(5, 3, 4, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Ask the hotdog by the crater to join.', 0.0, 0.5, 0.0),
	(6, 3, 3, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 1, 'Prove yourself to the hotdog.', 0.5, 0.0, 0.5),
	(7, 3, 4, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Ask the hotdog again.', 0.0, 0.5, 0.0),
	(8, 3, 2, 0, 100, 48, 0, 0, 0, 0, 0, 1, 0, 0, 'Sweep up stardust on Smores.', 1.0, 0.0, 0.0),
	(9, 4, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Nepturn.', 0.0, 0.0, 0.0),
	(10, 4, 7, 0, 100, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Search the wrecked freighter.', 0.0, 0.0, 1.0),
	(11, 4, 7, 0, 100, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Blast open the sealed hatch.', 0.0, 0.0, 1.0),
	(12, 1, 5, 0, 100, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Study the notes on stardust bombs.', 0.0, 1.0, 0.0),
	(13, 1, 6, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Pack stardust into a bomb.', 0.0, 0.0, 1.0),
	(14, 1, 5, 0, 100, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Fit the hyperdrive from the schematics.', 0.0, 1.0, 0.0),
	-- sector one
	(15, 5, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Prairie.', 0.0, 0.0, 0.0),
	(16, 6, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Vale.', 0.0, 0.0, 0.0),
	(84, 5, 2, 0, 200, 48, 0, 0, 20, 0, 0, 2, 0, 0, 'Pick space cotton and wood on the prairie.', 1.0, 0.0, 0.0),
	(86, 5, 7, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Rumour of golden thread in the prairie cotton.', 0.0, 0.0, 0.0),
	(17, 5, 7, 0, 150, 48, 0, 0, 0, 0, 0, 0, 2, 0, 'Explore the old observatory.', 0.0, 0.0, 1.0),
	(18, 5, 4, 0, 150, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Invite the soda navigator aboard.', 0.0, 0.5, 0.0),
	(19, 6, 3, 0, 150, 48, 0, 2, 0, 0, 25, 0, 0, 2, 'Drive off the pirate scout.', 0.5, 0.0, 0.5),
	(20, 6, 8, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Trade copper coins for fuel.', 0.0, 0.0, 0.0),
	(21, 6, 8, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Trade weird wood for a weapon.', 0.0, 0.0, 0.0),
	(22, 1, 9, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Forge a Bronze Spork.', 0.0, 0.0, 1.0),
	(23, 1, 10, 0, 100, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Nail together a Rotproof Board.', 0.0, 0.0, 1.0),
	(222, 1, 5, 0, 200, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Build more bunks on the ship.', 0.0, 1.0, 0.0),
	(229, 1, 5, 0, 300, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Build a second bunk room.', 0.0, 1.0, 0.0),
	(225, 1, 5, 0, 100, 48, 0, 0, 0, 0, 0, 0, 1, 0, 'Write down what life aboard teaches the crew.', 0.0, 1.0, 0.0),
	(24, 7, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Feldgrau.', 0.0, 0.0, 0.0),
	(25, 7, 7, 0, 150, 48, 0, 0, 0, 0, 0, 0, 2, 0, 'Open the blinking beacon.', 0.0, 0.0, 1.0),
	(26, 8, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Minato.', 0.0, 0.0, 0.0),
	(27, 8, 7, 0, 150, 48, 0, 0, 0, 0, 0, 0, 2, 0, 'Search the sunken archive.', 0.0, 0.0, 1.0),
	-- Minato's four fights: the fourth structure ("combat4") has no screen of its own, so a tap
	-- on it shows its tap dialogue and its info (BuildingTappable).
	(32, 8, 3, 0, 150, 48, 0, 0, 0, 0, 0, 0, 0, 1, 'Chase the crabs off the pier.', 0.5, 0.0, 0.5),
	(33, 8, 3, 0, 150, 48, 0, 0, 0, 0, 0, 0, 0, 1, 'Chase the rats out of the archive.', 0.5, 0.0, 0.5),
	(34, 8, 3, 0, 150, 48, 0, 0, 0, 0, 0, 0, 0, 1, 'Ground the scrap drones.', 0.5, 0.0, 0.5),
	(35, 8, 3, 0, 200, 48, 0, 0, 0, 0, 0, 0, 0, 2, 'Face the archive''s old guardian.', 0.5, 0.0, 0.5),
	-- the archive's star charts (task 27)
	(36, 11, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Mush Mush.', 0.0, 0.0, 0.0),
	(37, 12, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Aquarius.', 0.0, 0.0, 0.0),
	(38, 13, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Pavilion.', 0.0, 0.0, 0.0),
	(39, 14, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Wharf.', 0.0, 0.0, 0.0),
	(40, 15, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Saccharas.', 0.0, 0.0, 0.0),
	(41, 16, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Tinto.', 0.0, 0.0, 0.0),
	(42, 17, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Howling.', 0.0, 0.0, 0.0),
	(43, 18, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Inner Aeri.', 0.0, 0.0, 0.0),
	(44, 19, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Mage.', 0.0, 0.0, 0.0),
	(45, 20, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Mystrile.', 0.0, 0.0, 0.0),
	(46, 21, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to S Domain.', 0.0, 0.0, 0.0),
	(47, 22, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Canopy.', 0.0, 0.0, 0.0),
	-- sector two (unlocked by key 275)
	(28, 9, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Ire Rock.', 0.0, 0.0, 0.0),
	(29, 9, 2, 0, 200, 48, 0, 0, 0, 0, 0, 2, 0, 0, 'Salvage scrap on Ire Rock.', 1.0, 0.0, 0.0),
	(48, 23, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Rainforest.', 0.0, 0.0, 0.0),
	(49, 24, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Cadmum.', 0.0, 0.0, 0.0),
	(50, 25, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Cemetery.', 0.0, 0.0, 0.0),
	(51, 26, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Forsaken.', 0.0, 0.0, 0.0),
	(52, 27, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to N Xanadu.', 0.0, 0.0, 0.0),
	(53, 28, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to O Xanadu.', 0.0, 0.0, 0.0),
	(54, 29, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Shrine.', 0.0, 0.0, 0.0),
	(55, 30, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Outer Aeri.', 0.0, 0.0, 0.0),
	(56, 31, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Rosa.', 0.0, 0.0, 0.0),
	(57, 32, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to SV Winds.', 0.0, 0.0, 0.0),
	(58, 33, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to RA Comet.', 0.0, 0.0, 0.0),
	(59, 34, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Hildegarde.', 0.0, 0.0, 0.0),
	(60, 35, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Adlehyde.', 0.0, 0.0, 0.0),
	(61, 36, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Silwest.', 0.0, 0.0, 0.0),
	(62, 37, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Tundra.', 0.0, 0.0, 0.0),
	(63, 38, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Alistia.', 0.0, 0.0, 0.0),
	(64, 39, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to World End.', 0.0, 0.0, 0.0),
	-- sector three (unlocked by key 276)
	(30, 10, 1, 0, 0, 48, 0, 0, 0, 0, 0, 0, 0, 0, 'Fly to Cedar.', 0.0, 0.0, 0.0),
	(194, 10, 3, 0, 200, 48, 0, 0, 0, 0, 0, 0, 0, 3, 'Board the pirate flagship.', 0.5, 0.0, 0.5),
	(31, 10, 7, 0, 300, 48, 0, 0, 0, 0, 0, 0, 3, 0, 'Assemble the star engine.', 0.0, 1.0, 0.0);

-- Item requirements (paid when the task is assigned).
INSERT INTO taskitemrequirements (task_id, item_id, amount) VALUES
	(11, 30, 1),
	(12, 2, 1),
	(13, 2, 2),
	(14, 2, 1),
	(18, 7, 2),
	(20, 5, 3),
	(21, 6, 5),
	(22, 5, 4),
	(23, 6, 4),
	(222, 6, 3),
	(229, 5, 6),
	(229, 7, 4),
	(225, 7, 2),
	(25, 5, 2),
	(27, 5, 2),
	(31, 12, 1);

-- Item rewards. A recruit's first reward is its hero token; a manufacture task's first reward is
-- its product.
INSERT INTO taskitemrewards (task_id, item_id, amount) VALUES
	(3, 1, 30),
	(3, 2, 3),
	(5, 54, 1),
	(6, 11, 3),
	(7, 54, 1),
	(8, 2, 2),
	(8, 1, 10),
	(10, 2, 2),
	(13, 30, 1),
	(84, 6, 5),
	(84, 7, 2),
	(17, 5, 5),
	(17, 85, 1),
	(18, 55, 1),
	(19, 5, 3),
	(20, 1, 25),
	(21, 84, 1),
	(22, 42, 1),
	(23, 49, 1),
	(225, 66, 1),
	(25, 3, 3),
	(27, 12, 1),
	(29, 8, 4),
	(194, 12, 3),
	(31, 21, 10);

-- Tap-tile and combat drop nodes: resource_id is an item id (gather: 1-28).
INSERT INTO resourcenodes (task_id, resource_id, amount_per_hit, min_multiplier, max_multiplier, hit_chance) VALUES
	(3, 1, 5, 1, 2, 0.5),
	(3, 2, 1, 1, 2, 0.3),
	(3, 11, 2, 1, 1, 0.2),
	(8, 2, 2, 1, 2, 0.5),
	(8, 1, 5, 1, 2, 0.3),
	(8, 10, 1, 1, 2, 0.2),
	(84, 6, 2, 1, 3, 0.4),
	(84, 7, 2, 1, 2, 0.3),
	(84, 5, 1, 1, 3, 0.3),
	(19, 5, 2, 1, 2, 1.0),
	(19, 86, 1, 1, 1, 0.5),
	(29, 8, 2, 1, 3, 0.6),
	(29, 16, 1, 1, 2, 0.4);

-- Finishing requirement_id unlocks reward_id (a task whose other requirements are also done).
-- 275 and 276 are the sector keys (GameManager._StartSectorTwo/Three); 86 arms the golden
-- thread of gather 84.
INSERT INTO unlockonetomany (requirement_id, reward_id) VALUES
	(2, 3),
	(3, 4),
	(4, 5),
	(5, 6),
	(6, 7),
	(7, 8),
	(7, 9),
	(9, 10),
	(10, 12),
	(10, 11),
	(12, 13),
	(11, 14),
	(14, 15),
	(14, 16),
	(14, 84),
	(14, 17),
	(14, 18),
	(14, 19),
	(14, 20),
	(14, 21),
	(14, 22),
	(14, 222),
	(222, 229),
	(222, 23),
	(222, 225),
	(17, 24),
	(17, 25),
	(17, 86),
	(19, 26),
	(19, 27),
	(27, 32),
	(27, 33),
	(27, 34),
	(27, 35),
	(27, 36),
	(27, 37),
	(27, 38),
	(27, 39),
	(27, 40),
	(27, 41),
	(27, 42),
	(27, 43),
	(27, 44),
	(27, 45),
	(27, 46),
	(27, 47),
	(275, 28),
	(275, 29),
	(275, 48),
	(275, 49),
	(275, 50),
	(275, 51),
	(275, 52),
	(275, 53),
	(275, 54),
	(275, 55),
	(275, 56),
	(275, 57),
	(275, 58),
	(275, 59),
	(275, 60),
	(275, 61),
	(275, 62),
	(275, 63),
	(275, 64),
	(276, 30),
	(276, 194),
	(276, 31);

-- Finishing task_id opens route reward_id. Route 1 is opened by InitalizeTutorial; 34, 39 and
-- 69 are also opened by InitializeSectorOne.
INSERT INTO unlockroutes (task_id, reward_id) VALUES
	(3, 2),
	(7, 3),
	(14, 34),
	(14, 39),
	(14, 69),
	(17, 35),
	(19, 40),
	(27, 41),
	(27, 42),
	(27, 43),
	(27, 44),
	(27, 45),
	(27, 46),
	(27, 47),
	(27, 48),
	(27, 49),
	(27, 50),
	(27, 51),
	(27, 52),
	(275, 100),
	(275, 101),
	(275, 102),
	(275, 103),
	(275, 104),
	(275, 105),
	(275, 106),
	(275, 107),
	(275, 108),
	(275, 109),
	(275, 110),
	(275, 111),
	(275, 112),
	(275, 113),
	(275, 114),
	(275, 115),
	(275, 116),
	(275, 117),
	(276, 200);

-- Dialogues. A series is the rows of one task and event, ordered by order_num; its first row's
-- dialogue_id identifies it.
INSERT INTO dialogues (dialogue_id, unlocked_task, task_id_toadd, event_id, hero_id, enemy_id, order_num, dialogue, is_repeatable) VALUES
	-- tutorial
	(1, 3, 3, 5, 1, 0, 1, 'Erth at last! These rocks are full of fuel crystals.', 0),
	(2, 3, 3, 5, 1, 0, 2, 'Let''s dig some up before we fly on.', 0),
	(3, 3, 3, 6, 1, 0, 1, 'Plenty of fuel crystals here. We can dig again any time.', 0),
	(17, 3, 3, 1, 1, 0, 1, 'Here goes! Tap me once the rocks are loose and I''ll dig.', 0),
	(18, 3, 3, 3, 1, 0, 1, 'Fuel crystals! That will get us to the next planet.', 0),
	(4, 5, 5, 5, 1, 0, 1, 'Someone is camping by that crater. Maybe he needs a ride?', 0),
	(5, 5, 5, 5, 2, 0, 2, 'Hey! Who goes there? This crater is mine!', 0),
	(6, 5, 5, 4, 2, 0, 1, 'Join your crew? Ha! Not until you beat me in a fair fight!', 0),
	(7, 5, 5, 4, 1, 0, 2, 'Then a fight it is.', 0),
	(8, 6, 6, 3, 2, 0, 1, 'Ouch! All right, all right, you fight better than you look.', 0),
	(9, 7, 7, 3, 2, 0, 1, 'A deal is a deal. Where are we headed, captain?', 0),
	(10, 10, 10, 5, 1, 0, 1, 'A wrecked freighter. There might be something useful aboard.', 0),
	(11, 10, 10, 2, 0, 0, 1, 'Notes on packing stardust into bombs! We should study them on the ship.', 0),
	(12, 10, 10, 6, 1, 0, 1, 'The hull creaks in the wind. Careful in there.', 0),
	(13, 12, 12, 2, 0, 0, 1, 'Done! The Factory can make Stardust Bombs now.', 0),
	(14, 11, 11, 2, 1, 0, 1, 'The hatch is open, and look: hyperdrive schematics!', 0),
	(15, 14, 14, 2, 0, 0, 1, 'The hyperdrive hums. Time to leave this little corner of space.', 0),
	(16, 8, 8, 6, 2, 0, 1, 'Stardust everywhere. Just what a bomb needs.', 0),
	-- sector one
	(35, 84, 84, 6, 1, 0, 1, 'Fluffy space cotton grows wild on this prairie.', 0),
	(36, 17, 17, 6, -1, 0, 1, 'An old observatory dome, half buried in the grass.', 0),
	(744, 17, 17, 2, 0, 0, 1, 'Tucked among the star charts: a page of hyperdrive plans, marked Alpha!', 0),
	(37, 17, 17, 2, 1, 0, 2, 'Three more pages must be out there somewhere.', 0),
	(46, 17, 17, 2, 1, 0, 3, 'This log also speaks of golden thread in the prairie cotton.', 0),
	(38, 18, 18, 3, 3, 0, 1, 'Fizz, navigator, at your service!', 0),
	(39, 18, 18, 6, 3, 0, 1, 'Got a spare bunk on that ship? I never get lost.', 0),
	(627, 19, 19, 3, 0, 0, 1, 'The scout dropped a torn page: hyperdrive plans, part Beta!', 0),
	(40, 19, 19, 6, 0, 3, 1, 'Scram! This moon belongs to the Ladle pirates!', 0),
	(41, 20, 20, 6, 0, 4, 1, 'Coins for fuel, friend? Best rates on Vale.', 0),
	(42, 21, 21, 6, 0, 4, 1, 'Bring me wood and I will carve you something sharp.', 0),
	(43, 25, 25, 5, 0, 0, 1, 'A beacon is blinking on Feldgrau. Worth a look.', 0),
	(288, 25, 25, 2, 0, 0, 1, 'Inside the beacon: a data chip with hyperdrive plans, part Gamma!', 0),
	(44, 27, 27, 5, 0, 0, 1, 'The scout''s map points to an archive on Minato.', 0),
	(203, 27, 27, 2, 0, 0, 1, 'Deep in the archive lies the last page: hyperdrive plans Omega!', 0),
	(48, 35, 35, 6, 0, 9, 1, 'Who wakes the archive? Leave, or be filed away forever!', 0),
	(47, 222, 222, 2, 0, 0, 1, 'A new bunk is ready. There is room for one more crew member.', 0),
	-- sector two
	(171, 29, 29, 5, 0, 0, 1, 'Ire Rock is covered in old scrap. Let''s salvage some.', 0),
	-- sector three
	(470, 194, 194, 6, 0, 5, 1, 'You will never take my flagship, little tofu!', 0),
	(672, 194, 194, 3, 0, 5, 1, 'Curse you! The Ladle pirates sail no more...', 0),
	(673, 194, 194, 3, 1, 0, 2, 'The galaxy is free of pirates at last.', 0),
	(704, 31, 31, 2, 0, 0, 1, 'The star engine is complete. Science will remember this day.', 0),
	(705, 31, 31, 2, 1, 0, 2, 'Every lab in the galaxy will want a copy.', 0);

COMMIT;
