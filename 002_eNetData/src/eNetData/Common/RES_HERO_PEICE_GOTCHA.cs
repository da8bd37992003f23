/*
 * Plain response data holding the gacha result, added items, a count and remaining cash.
 */
using System.Collections.Generic;

namespace eNetData.Common
{
    // 히어로 조각 가챠
    public class RES_HERO_PEICE_GOTCHA
    {
        public HeroPieceGotcha Gotcha = null;
        public List<Item> AddedItemList = null;
        public int AddedCount = 0;
        public int RemainCash = 0;
    }
}
