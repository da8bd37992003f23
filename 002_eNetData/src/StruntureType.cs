/// <summary>
/// Building kinds BD_NONE 0 through BD_APPOINT 13, with BD_END 14 marking the end of the range.
/// </summary>
public enum StruntureType
{
	BD_NONE = 0,
	BD_CATTLE = 1,
	BD_ITEMMINE = 2,
	BD_WEEKDAYUNGEON = 3,
	BD_TRADE = 4,
	BD_ITEMSUMMON = 5,
	BD_CONQUEST = 6,
	BD_ARENA = 7,
	BD_COLOSEUM = 8,
	BD_EXPLORE = 9,
	BD_FORTRESS = 10,
	BD_GUILD = 11,
	BD_ADV_TOWER = 12,
	BD_APPOINT = 13,
	BD_END = 14,
}
