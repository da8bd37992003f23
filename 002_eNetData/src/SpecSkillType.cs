/// <summary>
/// Special skill kinds numbered 1 to 13 in order; the default value 0 matches none of them.
/// </summary>
public enum SpecSkillType
{
	CANCEL_ACTIVE_BUFF = 1,
	PROHIBIT_ACTION = 2,
	CANCEL_ACTIVE_BUFF_ENEMY = 3,
	SUCK_ENEMY_DAMAGE = 4,
	PUSH_TARGET = 5,
	MOVE_ATTACK = 6,
    COUNTER_ATTACK = 7,
    DASH_ATTACK = 8,
    DROP_BUFF_OBJECT = 9,
    SHIELD = 10,
	IMMUNE = 11,
    CRITICAL_CHANCE = 12,
    AVOID_CHANCE = 13,
}
