/*
 * Names VIP levels 0 through 5, with MAX set to 6.
 */
namespace eNetData.Common
{
    public enum eVipLevel : int
    {
        LEVEL0 = 0,
        LEVEL1 = 1,
        LEVEL2 = 2,
        LEVEL3 = 3,
        LEVEL4 = 4,
        LEVEL5 = 5,
        MAX = 6,
    }
}
