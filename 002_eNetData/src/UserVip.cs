/*
 * Holds a user's VIP values copied from a UserVipData record; Setup clears first, so a null record
 * leaves level, bonus cash, bonus count and total cash all at zero.
 */
using eNetData.Common;

public class UserVip
{
    public UserVip() { Clear(); }

    public int VipLevel
    {
        get;
        set;
    }

    public int DailyBonusCash
    {
        get;
        set;
    }

    public int DailyBonusCount
    {
        get;
        set;
    }

    public long TotalCash
    {
        get;
        set;
    }

    public void Clear()
    {
        VipLevel = 0;
        DailyBonusCash = 0;
        DailyBonusCount = 0;
        TotalCash = 0;
    }

    public void Setup(UserVipData data)
    {
        Clear();
        if (data == null)
            return;

        VipLevel = data.VipLevel;
        // DC_Value maps to the daily bonus cash and DC_GiftCount to the daily bonus count.
        DailyBonusCash = data.DC_Value;
        DailyBonusCount = data.DC_GiftCount;
        TotalCash = data.TotalCash;
    }
}
