/*
 * Names four stat kinds, BASE through ENCHANT, numbered 0 to 3.
 */
namespace eNetData.Common
{
    public enum eStatType
    {
        BASE = 0,
        LEVEL = 1,
        GRADE = 2,
        ENCHANT = 3,
    }
}
