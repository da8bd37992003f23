/*
 * Holds one interval, CHARGE_SKILL_POINT, as the int 120.
 */
namespace eNetData.Common
{
    public enum eTimeInterval : int
    {
        CHARGE_SKILL_POINT = 120,
    }
}
