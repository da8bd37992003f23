/// <summary>
/// Target search criteria set explicitly from 0 to 3, HP_LOW being the default.
/// </summary>
public enum SearchType
{
	HP_LOW = 0,
	ONE_WAY_ATTACK = 1,
	UNIT_TYPE_ADVANTAGE = 2,
	DISTANCE = 3
}
