/// <summary>
/// Mirrors eOpenShopContents without NONE, so each value is one lower; MAX is 8.
/// </summary>
public enum eShopTabType
{	
    CASH = 0,
    OCCUP_POINT,
    GOLD,
	RESOURCE,
	MISC,
    HERO_SKIN,
    GET_HERO,
    LEVEL_UP_HERO,

    // 수량 표현 
    MAX,
}
