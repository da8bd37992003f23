/// <summary>
/// Battle UI panels. Ids from 0 up to COUNT index BattleUI._uiList; ids after PREFAB_UI_START
/// are panels built from BattleUI._uiPrefabList, in the same order. INDEX_START marks an unset id.
/// </summary>
public enum BattleUI_ID
{
	INDEX_START = -1,
	CONTROL_UI,
	ELEMENTALINFO_UI,
	STEALTH_UI,
	UNIT_UI,
	BATTLE_BUILDING_INFO_UI,
	TURN_UI,
	BASE_INFO_PANEL,
	GUIDE_UI,
	ARROW_INFO_PANEL,
	MISSION_INFO_PANEL,
	OPTION_PANEL,
	SKILL_INFO_PANEL,
	SKILL_INFO_PANEL_FOR_TARGET,
	TURN_EVENT_UI,
	TURNINFO_UI,
	TURNCOUNT_UI,
	CHARACTER_UI,
	MODE_UI,
	AUTO_BUTTON_UI,
	MENU_BUTTON_UI,
	CHAT_BUTTON_UI,
	GAME_SPEED_BUTTON_UI,
	PAUSE_MENU_PANEL,
	BATTLE_RESULT_PANEL,
	BATTLE_START_PANEL,
	BATTLE_SIMULATION_UI,
	HERO_DETAIL_INFO_PANEL,
	FRIEND_SUMMON_PANEL,
	LOSE_HELP_UI,
	PVP_NETWORK_CHECK_UI,
	COUNT,

	PREFAB_UI_START = 100,
	UNIT_INFO_PANEL_ME,
	UNIT_INFO_PANEL_ENEMY,
}

/// <summary>
/// Battle scene states. BattleStateManager builds a component for each id from 0 to 7, in this
/// order; SKILL_CASTING and TURN_SKIPPING_ON_P2P have no own component and share the one before
/// them. INIT and NONE are never entered.
/// </summary>
public enum BattleStateId
{
	INVALID = -1,
	LEADER_INTRO = 0,
	PLAY,
	END,
	FRIEND_SPAWN,
	COLOSSEUM_SPAWN,
	DIALOGUE_EVENT,
	SKILL_CASTING,
	TURN_SKIPPING_ON_P2P,
	INIT,
	NONE,
}

/// <summary>
/// Battle camera states; ids from 0 up to MAX index BattleCameraController's state list.
/// </summary>
public enum BattleCamStateId
{
	NONE = -1,
	FOCUSING = 0,
	SCROLL,
	ZOOM,
	IDLE,
	MAX,
}

public enum BattleMode
{
	NONE = 0,
	NORMAL_BATTLE,
	ADVENTURE_BATTLE,
	SINGLE_PLAY,
	SINGLE_PLAY_TUTORIAL,
	SINGLE_PLAY_BABEL,
	FRIENDSHIP_BATTLE,
	COLOSSEUM_BATTLE,
	GUILD_BATTLE,
	CONQUEST,
	CONQUEST_STAGE_BATTLE,
	REALTIME_PVP,
}

/// <summary>
/// Which maps of the battle map table a mode draws from (BattleMapInfo._battleMode).
/// </summary>
public enum BattleMap_BattleMode
{
	DEFAULT = 0,
	ADVENTURE,
	ARENA,
	COLOSSEUM,
	CONQUEST,
	BABEL,
}

/// <summary>
/// Which of a hero's lines a dialogue shows; INVALID shows none.
/// </summary>
public enum BattleDialogueType
{
	INVALID = -1,
	BEGIN = 0,
	BASE,
	ATTACK,
	ACTION,
	HIT,
	DEAD,
}

/// <summary>
/// Clear missions of a dungeon; the table keeps them as numbers (Clear_Mission, Sub_Mission).
/// </summary>
public enum BattleEndCondition
{
	ALL_KILL = 0,
	ALL_KILL_WITH_N_HEROES,
}

public enum BattleRecordType
{
	KILL_COUNT,
	SURVIVAL,
	REMAIN_HP,
}

/// <summary>
/// Job ids of the unit job table, numbered from 1 as UnitJobInfo is found at job - 1.
/// </summary>
public enum eJob_TroopWeaponType
{
	Pikachu = 1,
	Archer,
	Cavalry,
	Wizard,
}

/// <summary>
/// How a buff tower fires; the values follow BuffObject's APP_* apply types.
/// </summary>
public enum BuffTowerTriggerType
{
	EVERY_TURN = BuffObject.APP_EVERY_TURN,
}

/// <summary>
/// Where the encounter camera looks when two units meet.
/// </summary>
public enum EncounterCameraFocus
{
	BATTLE_CENTER,
	TARGET,
}
