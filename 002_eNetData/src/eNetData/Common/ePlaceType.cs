/*
 * Names place types with fixed integer values. The numbering has gaps: 3, 6, 7 and 9 through 13
 * have no name. Casting such an integer to ePlaceType still succeeds, but it yields an unnamed
 * value.
 */
namespace eNetData.Common{
    public enum ePlaceType
    {
        /// <summary>
        /// NONE is zero, so it is the default value of any ePlaceType field that is never assigned.
        /// </summary>
        E_PLACE_TYPE_NONE               = 0,
        E_PLACE_TYPE_ADVENTURENORMAL    = 1,
        E_PLACE_TYPE_ADVENTUREHARD      = 2,
        E_PLACE_TYPE_ARENA              = 4,
        E_PLACE_TYPE_CONQUEST           = 5,
        E_PLACE_TYPE_ITEMSUMMON         = 8,
        E_PLACE_TYPE_HEROINVEN          = 14,
        E_PLACE_TYPE_SOCKETSTONE        = 15,
        E_PLACE_TYPE_SHOP               = 16,
        E_PLACE_TYPE_ITEMINVEN          = 17,
        E_PLACE_TYPE_COLOSSEUM          = 18,
        E_PLACE_TYPE_ADVTOWER           = 19,
        E_PLACE_TYPE_BARRACKS           = 20,
        E_PLACE_TYPE_GACHA              = 21,
        E_PLACE_TYPE_GUILDRAID          = 22,
        E_PLACE_TYPE_GUILDBATTLE        = 23,
        E_PLACE_TYPE_FORTRESS           = 24,
        E_PLACE_TYPE_DAILYDUNGEON       = 25,
        E_PLACE_TYPE_ALLIANCEPOST       = 26,
        E_PLACE_TYPE_MIND               = 27,
        E_PLACE_TYPE_ARENAPAIR          = 28,
    }
}
