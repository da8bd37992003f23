/// <summary>
/// Unit states IDLE 0 through COOP_ATTACK 13; LAST_INDEX 14 equals their count, INVALID -1.
/// </summary>
public enum UnitStateId
{
	INVALID = -1,
	IDLE = 0,
	MOVE = 1,
	ATTACK = 2,
	HIT = 3,
	DEAD = 4,
	COUNTER_ATTACK = 5,
	COUNTER_HIT = 6,
	BUFF = 7,
	ITEM_ACQUISITION = 8,
	THINK = 9,
	OBJECT_ATTACK = 10,
	HIT_BY_OBJECT = 11,
	MOVE_ATTACK = 12,
	COOP_ATTACK = 13,
	LAST_INDEX = 14,
}
