/// <summary>
/// ModeType of the arena match requests.
/// </summary>
public enum eArenaMatchMode
{
	Normal,
	Fair,
}

/// <summary>
/// Type of the friend search and friend invite requests: by ID or by nickname.
/// </summary>
public enum eFriendSearchType
{
	ID,
	Nick,
}

/// <summary>
/// RankType of the rank request.
/// </summary>
public enum eRankingType
{
	Conquest,
}

/// <summary>
/// Type of the package reward request.
/// </summary>
public enum eBonusType
{
	Package,
}

/// <summary>
/// Type of an ItemUseData entry in an answer.
/// </summary>
public enum eItemUseData_Type
{
	AddItem,
}

/// <summary>
/// ResCode of the play-time event reward answer; 100 is the reward taken.
/// </summary>
public static class ePlayTimeEvent_PostCode
{
	public const int PostError = 0;
	public const int Ok = 100;
}

/// <summary>
/// ResCode of the conquest match answer: 100 matched, 0 outside conquest time, 13 no target in the
/// chosen area.
/// </summary>
public enum eConquestMatchErrorCode
{
	SUCCESS = 100,
	UNKNOWN_MATCH_KEY,
	IS_NOT_CONQUEST_TIME = 0,
	NOT_FOUND_POSSIBLE_MATCH = 13,
}

/// <summary>
/// Bounds of a hero's enchant level: 0 is none, 10 the highest.
/// </summary>
public enum eHeroDataValue
{
	MIN_HeroEnchantLevel = 0,
	MAX_HeroEnchantLevel = 10,
}

/// <summary>
/// A learnt skill starts at level 1.
/// </summary>
public enum eSkillSlotLimit
{
	MIN_SLOT_LEVEL = 1,
}
