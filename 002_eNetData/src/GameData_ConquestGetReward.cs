/*
 * Tracks conquest rewards unlocked by the total number of conquered areas.
 */
using System;
using System.Linq;

[Serializable]
public class ConquestGetRewardInfo
{
	public int index;
	public int require_totalarea;
	public int rewarditem_type;
	public int rewarditem_index;
	public int rewarditem_count;
}
public class GameData_ConquestGetReward : GameData
{
	public ConquestGetRewardInfo[] _dataList;

    public bool existRecvRewardItems(int recvFirstRewardAreaCount, int conquestAreaCount)
    {
        // Tests each count from one past the last claimed count up to the current count. With
        // claimed 3 and current 5, it checks 4 and 5 and is true if any row needs either.
        for (int iCount = recvFirstRewardAreaCount + 1; iCount <= conquestAreaCount; iCount++)
        {
            foreach (ConquestGetRewardInfo iter in _dataList)
            {
                if (iter.require_totalarea == iCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int getNextRecvRewardItemAreaCount(int recvfFirstRewardAreaCount)
    {
        // Gives the smallest require_totalarea above the given count. When none is larger the
        // result is 0, because FirstOrDefault on ints yields 0.
        int result = _dataList.Where(d => d.require_totalarea > recvfFirstRewardAreaCount)
            .OrderBy(d => d.require_totalarea)
            .Select(d => d.require_totalarea)
            .FirstOrDefault();
        return result;
    }
}
