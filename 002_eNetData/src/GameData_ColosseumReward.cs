/*
 * Holds colosseum reward rows, each with up to three reward slots and an inclusive min–max band.
 * HasReward decides whether a row applies to a player: rank_type 1 tests the band against the
 * absolute rank, rank_type 2 against the rank rate, and any other type never applies.
 */
using System;
using UnityEngine;

[Serializable]
public class ColosseumRewardInfo
{
    public int rank_type;
    public int min;
    public int max;
    public int reward_type1;
    public int reward_index1;
    public int reward_value1;
    public int reward_type2;
    public int reward_index2;
    public int reward_value2;
    public int reward_type3;
    public int reward_index3;
    public int reward_value3;

    public bool HasReward(int rank, int rankRate)
    {
		// A slot counts only when both its type and value are positive, so a row with all three
		// slots empty never applies.
		var hasReward = (this.reward_type1 > 0 && this.reward_value1 > 0) ||
						(this.reward_type2 > 0 && this.reward_value2 > 0) ||
						(this.reward_type3 > 0 && this.reward_value3 > 0);

        if (this.rank_type == 1)
        {
            return hasReward &&
                rank >= this.min &&
                rank <= this.max;
        }
        else if (this.rank_type == 2)
        {
            return hasReward &&
               rankRate >= this.min &&
               rankRate <= this.max;
        }
        return false;
    }
}

public class GameData_ColosseumReward : GameData
{
    public ColosseumRewardInfo[] _dataList;

    public ColosseumRewardInfo[] GetRewardList()
    {
        return this._dataList;
    }
}
