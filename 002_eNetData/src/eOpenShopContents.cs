/// <summary>
/// Shop contents, from NONE at 0 through LEVEL_UP_HERO at 8.
/// </summary>
public enum eOpenShopContents
{
    NONE = 0,
    CASH,
    OCCUP_POINT,
    GOLD,
    RESOURCE,
    MISC,
    HERO_SKIN,
    GET_HERO,
    LEVEL_UP_HERO,
}
