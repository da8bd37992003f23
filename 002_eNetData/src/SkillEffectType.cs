/*
 * Skill effect kinds in three bands, 0 to 9, 50 to 62 and SPECIFIC_SKILL 100, with INVALID at -1.
 */
using UnityEngine;

public enum SkillEffectType
{
	INVALID = -1,
	MODIFY_ATTACK = 0,
	MODIFY_DAMAGE = 1,
	MODIFY_MOVE_ADD = 2,
	MODIFY_HP = 3,
	MODIFY_MAX_HP = 4,
	MODIFY_COUNTER_ATTACK = 5,
	MODIFY_DAMAGE_ADD = 6,
	MODIFY_UNIT_TYPE_ADVANTAGE = 7,
	MODIFY_MAX_HP_ADD = 8,
	MODIFY_HP_ADD = 9,
	/// <summary>
	/// In this band each _ADD member sits one above its base, such as 50 and 51.
	/// </summary>
	MODIFY_PHYSICAL_ATTACK		= 50,
	MODIFY_PHYSICAL_ATTACK_ADD	= 51,
	MODIFY_PHYSICAL_DEFENSE		= 52,
	MODIFY_PHYSICAL_DEFENSE_ADD	= 53,
	MODIFY_MAGICAL_ATTACK		= 54,
	MODIFY_MAGICAL_ATTACK_ADD	= 55,
	MODIFY_MAGICAL_DEFENSE		= 56,
	MODIFY_MAGICAL_DEFENSE_ADD	= 57,
	MODIFY_CRITICAL				= 58,
	MODIFY_CRITICAL_ADD			= 59,
	MODIFY_AVOID				= 60,
	MODIFY_AVOID_ADD			= 61,
	MODIFY_CRITICALDAMAGE		= 62,
	SPECIFIC_SKILL = 100,
}
