-- Schema and seed rows of the game database shipped in the app's assets.
-- Make the database with: sqlite3 gamedata.db < gamedata.sql
-- Columns follow the schema classes in src/Daltavik/Database/Schema; flags are integers 0/1.

CREATE TABLE m_stage (
	stage_id INTEGER NOT NULL PRIMARY KEY,
	name TEXT,
	image TEXT,
	is_show INTEGER NOT NULL DEFAULT 0,
	is_new INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE m_quest (
	stage_id INTEGER NOT NULL,
	quest_id INTEGER NOT NULL,
	name TEXT,
	script TEXT,
	image TEXT,
	is_boss INTEGER NOT NULL DEFAULT 0,
	target_time REAL NOT NULL DEFAULT 0,
	quest_clear_get_card_data_id INTEGER NOT NULL DEFAULT 0,
	clear_target_time_get_card_data_id INTEGER NOT NULL DEFAULT 0,
	video_ads_get_card_data_id INTEGER NOT NULL DEFAULT 0,
	start_story TEXT,
	win_story TEXT,
	lose_story TEXT,
	is_new INTEGER NOT NULL DEFAULT 0,
	best_time REAL NOT NULL DEFAULT 1000000000,
	clear_status INTEGER NOT NULL DEFAULT 0,
	background_image TEXT,
	bgm INTEGER NOT NULL DEFAULT -1,
	PRIMARY KEY (stage_id, quest_id)
);

CREATE TABLE m_unit (
	unit_id INTEGER NOT NULL PRIMARY KEY,
	prefab TEXT,
	rarity INTEGER NOT NULL DEFAULT 1,
	cost INTEGER NOT NULL DEFAULT 0,
	sort_type INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE m_unit_level_parameter (
	unit_id INTEGER NOT NULL,
	level INTEGER NOT NULL,
	life INTEGER NOT NULL DEFAULT 0,
	attack REAL NOT NULL DEFAULT 0,
	magic_attack REAL NOT NULL DEFAULT 0,
	defense REAL NOT NULL DEFAULT 0,
	magic_defense REAL NOT NULL DEFAULT 0,
	agility REAL NOT NULL DEFAULT 0,
	range REAL NOT NULL DEFAULT 0,
	toughness INTEGER NOT NULL DEFAULT 0,
	decrease_toughness INTEGER NOT NULL DEFAULT 0,
	PRIMARY KEY (unit_id, level)
);

CREATE TABLE m_get_card_data (
	id INTEGER NOT NULL,
	unit_id INTEGER NOT NULL,
	percentage REAL NOT NULL DEFAULT 0,
	num INTEGER NOT NULL DEFAULT 1,
	PRIMARY KEY (id, unit_id)
);

CREATE TABLE m_version_info (
	version TEXT NOT NULL PRIMARY KEY,
	os_name TEXT
);

CREATE TABLE t_user_deck (
	deck_id INTEGER NOT NULL,
	unit_id INTEGER NOT NULL,
	num INTEGER NOT NULL DEFAULT 0,
	PRIMARY KEY (deck_id, unit_id)
);

CREATE TABLE t_user_unit (
	unit_id INTEGER NOT NULL PRIMARY KEY,
	num INTEGER NOT NULL DEFAULT 0,
	is_new INTEGER NOT NULL DEFAULT 0
);

BEGIN TRANSACTION;

-- Stages of the three bands: normal 1-8, hard 9-16, ex 17-21. Only stage 1 is shown at first.
-- stage_id, name, image, is_show, is_new
INSERT INTO m_stage VALUES
(1, 'Stage 1', 'stage', 1, 1),
(2, 'Stage 2', 'stage', 0, 1),
(3, 'Stage 3', 'stage', 0, 1),
(4, 'Stage 4', 'stage', 0, 1),
(5, 'Stage 5', 'stage', 0, 1),
(6, 'Stage 6', 'stage', 0, 1),
(7, 'Stage 7', 'stage', 0, 1),
(8, 'Stage 8', 'stage', 0, 1),
(9, 'Stage 9', 'stage', 0, 1),
(10, 'Stage 10', 'stage', 0, 1),
(11, 'Stage 11', 'stage', 0, 1),
(12, 'Stage 12', 'stage', 0, 1),
(13, 'Stage 13', 'stage', 0, 1),
(14, 'Stage 14', 'stage', 0, 1),
(15, 'Stage 15', 'stage', 0, 1),
(16, 'Stage 16', 'stage', 0, 1),
(17, 'Stage 17', 'stage', 0, 1),
(18, 'Stage 18', 'stage', 0, 1),
(19, 'Stage 19', 'stage', 0, 1),
(20, 'Stage 20', 'stage', 0, 1),
(21, 'Stage 21', 'stage', 0, 1);

-- Quests: quest 1 in every stage, plus 1-2, the review quest 3-9 and the band ends 8-10, 16-10, 21-5.
-- Rewards (m_get_card_data ids): 1 on clear, 2 for all three stars, 3 for the video bonus.
-- bgm is a BGMData value: 14 BATTLE, 12 BOSS, 13 BOSS_LAST. best_time 1e9 means never cleared.
-- stage_id, quest_id, name, script, image, is_boss, target_time, clear reward, target time reward, video reward,
-- start_story, win_story, lose_story, is_new, best_time, clear_status, background_image, bgm
INSERT INTO m_quest VALUES
(1, 1, 'Quest 1-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, 'story_start', NULL, 'story_lose', 1, 1000000000, 0, 'bg_field', 14),
(1, 2, 'Quest 1-2', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(2, 1, 'Quest 2-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(3, 1, 'Quest 3-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(3, 9, 'Quest 3-9', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, 'story_win', NULL, 1, 1000000000, 0, 'bg_field', 14),
(4, 1, 'Quest 4-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(5, 1, 'Quest 5-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(6, 1, 'Quest 6-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(7, 1, 'Quest 7-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(8, 1, 'Quest 8-1', 'stage_1', 'quest', 0, 120, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_field', 14),
(8, 10, 'Quest 8-10', 'stage_1', 'quest', 1, 120, 1, 2, 3, NULL, 'story_win', 'story_lose', 1, 1000000000, 0, 'bg_castle', 12),
(9, 1, 'Quest 9-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, 'story_start', NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(10, 1, 'Quest 10-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(11, 1, 'Quest 11-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(12, 1, 'Quest 12-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(13, 1, 'Quest 13-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(14, 1, 'Quest 14-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(15, 1, 'Quest 15-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(16, 1, 'Quest 16-1', 'stage_2', 'quest', 0, 180, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_forest', 14),
(16, 10, 'Quest 16-10', 'stage_2', 'quest', 1, 180, 1, 2, 3, NULL, 'story_win', 'story_lose', 1, 1000000000, 0, 'bg_castle', 12),
(17, 1, 'Quest 17-1', 'stage_3', 'quest', 0, 240, 1, 2, 3, 'story_start', NULL, NULL, 1, 1000000000, 0, 'bg_ruins', 14),
(18, 1, 'Quest 18-1', 'stage_3', 'quest', 0, 240, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_ruins', 14),
(19, 1, 'Quest 19-1', 'stage_3', 'quest', 0, 240, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_ruins', 14),
(20, 1, 'Quest 20-1', 'stage_3', 'quest', 0, 240, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_ruins', 14),
(21, 1, 'Quest 21-1', 'stage_3', 'quest', 0, 240, 1, 2, 3, NULL, NULL, NULL, 1, 1000000000, 0, 'bg_ruins', 14),
(21, 5, 'Quest 21-5', 'stage_3', 'quest', 1, 240, 1, 2, 3, NULL, 'story_win', 'story_lose', 1, 1000000000, 0, 'bg_castle', 13);

-- Units: the initial deck (7 Soldier, 9 Lancer, 11 Archer, 13 Mage, 15 Healer, 17 Fireball spell, 19 Miner mana)
-- and two won as rewards (21 Knight, 23 Sorcerer). cost matches the prefab's UnitCostController.
-- unit_id, prefab, rarity, cost, sort_type
INSERT INTO m_unit VALUES
(7, 'Soldier', 1, 100, 1),
(9, 'Lancer', 1, 150, 1),
(11, 'Archer', 2, 200, 2),
(13, 'Mage', 2, 250, 2),
(15, 'Healer', 3, 300, 3),
(17, 'Fireball', 3, 400, 4),
(19, 'Miner', 1, 50, 5),
(21, 'Knight', 2, 300, 1),
(23, 'Sorcerer', 3, 350, 2);

-- Levels 1-5 of every unit (a unit's level is the number of copies owned; the initial deck holds up to 5).
-- unit_id, level, life, attack, magic_attack, defense, magic_defense, agility, range, toughness, decrease_toughness
INSERT INTO m_unit_level_parameter VALUES
(7, 1, 100, 10, 0, 2, 0, 1, 1, 3, 1),
(7, 2, 120, 12, 0, 3, 0, 1, 1, 3, 1),
(7, 3, 140, 14, 0, 4, 0, 1, 1, 3, 1),
(7, 4, 160, 16, 0, 5, 0, 1, 1, 3, 1),
(7, 5, 180, 18, 0, 6, 0, 1, 1, 3, 1),
(9, 1, 120, 12, 0, 3, 0, 1.2, 2, 4, 2),
(9, 2, 145, 14, 0, 4, 0, 1.2, 2, 4, 2),
(9, 3, 170, 16, 0, 5, 0, 1.2, 2, 4, 2),
(9, 4, 195, 18, 0, 6, 0, 1.2, 2, 4, 2),
(9, 5, 220, 20, 0, 7, 0, 1.2, 2, 4, 2),
(11, 1, 60, 8, 0, 1, 0, 0.8, 5, 2, 1),
(11, 2, 70, 10, 0, 1, 0, 0.8, 5, 2, 1),
(11, 3, 80, 12, 0, 1, 0, 0.8, 5, 2, 1),
(11, 4, 90, 14, 0, 1, 0, 0.8, 5, 2, 1),
(11, 5, 100, 16, 0, 1, 0, 0.8, 5, 2, 1),
(13, 1, 50, 0, 12, 0, 3, 0.7, 4, 2, 1),
(13, 2, 60, 0, 15, 0, 4, 0.7, 4, 2, 1),
(13, 3, 70, 0, 18, 0, 5, 0.7, 4, 2, 1),
(13, 4, 80, 0, 21, 0, 6, 0.7, 4, 2, 1),
(13, 5, 90, 0, 24, 0, 7, 0.7, 4, 2, 1),
(15, 1, 60, -8, 0, 0, 2, 0.7, 3, 2, 0),
(15, 2, 70, -10, 0, 0, 3, 0.7, 3, 2, 0),
(15, 3, 80, -12, 0, 0, 4, 0.7, 3, 2, 0),
(15, 4, 90, -14, 0, 0, 5, 0.7, 3, 2, 0),
(15, 5, 100, -16, 0, 0, 6, 0.7, 3, 2, 0),
(17, 1, 1, 0, 0, 0, 0, 0, 1, 1, 0),
(17, 2, 1, 0, 0, 0, 0, 0, 1, 1, 0),
(17, 3, 1, 0, 0, 0, 0, 0, 1, 1, 0),
(17, 4, 1, 0, 0, 0, 0, 0, 1, 1, 0),
(17, 5, 1, 0, 0, 0, 0, 0, 1, 1, 0),
(19, 1, 30, 0, 0, 0, 0, 0, 1, 1, 0),
(19, 2, 35, 0, 0, 0, 0, 0, 1, 1, 0),
(19, 3, 40, 0, 0, 0, 0, 0, 1, 1, 0),
(19, 4, 45, 0, 0, 0, 0, 0, 1, 1, 0),
(19, 5, 50, 0, 0, 0, 0, 0, 1, 1, 0),
(21, 1, 180, 15, 0, 5, 0, 0.9, 1, 6, 2),
(21, 2, 210, 18, 0, 6, 0, 0.9, 1, 6, 2),
(21, 3, 240, 21, 0, 7, 0, 0.9, 1, 6, 2),
(21, 4, 270, 24, 0, 8, 0, 0.9, 1, 6, 2),
(21, 5, 300, 27, 0, 9, 0, 0.9, 1, 6, 2),
(23, 1, 70, 0, 18, 0, 4, 0.7, 5, 2, 1),
(23, 2, 82, 0, 22, 0, 5, 0.7, 5, 2, 1),
(23, 3, 94, 0, 26, 0, 6, 0.7, 5, 2, 1),
(23, 4, 106, 0, 30, 0, 7, 0.7, 5, 2, 1),
(23, 5, 118, 0, 34, 0, 8, 0.7, 5, 2, 1);

-- Reward draws: id, unit_id, percentage (weights within an id), num (copies given).
INSERT INTO m_get_card_data VALUES
(1, 21, 100, 1),
(2, 7, 100, 1),
(3, 21, 30, 1),
(3, 23, 70, 1);

INSERT INTO m_version_info VALUES ('1.7.0', 'android');

-- Cards owned at first: the initial deck's units; num is both the copies owned and the level.
INSERT INTO t_user_unit VALUES
(19, 5, 0),
(7, 3, 0),
(9, 3, 0),
(11, 3, 0),
(13, 3, 0),
(15, 2, 0),
(17, 1, 0);

COMMIT;
