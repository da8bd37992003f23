/*
 * Holds engage gamble rows, each with level, enchant and overflow ranges, three persuade steps of
 * probability and gold cost, and one cash cost. The table finds a row by array position, by the
 * row's own index field, or by hero.
 */
using System;

[Serializable]
public class GambleTable_EngageInfo
{
    public int index;
    public int grade;
    public int hero_index;
    public int level_min;
    public int level_max;
    public int enchant_min;
    public int enchant_max;
    public int level_overflow_min;
    public int level_overflow_max;
    public int result_probability;
    public int persuade_cashcost;
    public int persuade1_probability;
    public int persuade1_gold;
    public int persuade2_probability;
    public int persuade2_gold;
    public int persuade3_probability;
    public int persuade3_gold;

    public int GoldCost(int step)
    {
        // Steps are zero-based: 0 maps to the first persuade gold, 1 to the second and 2 to the
        // third. Any other step costs 0.
        switch (step)
        {
            case 0:
                return this.persuade1_gold;
            case 1:
                return this.persuade2_gold;
            case 2:
                return this.persuade3_gold;
            default:
                return 0;
        }
    }

    public int CashCost()
    {
        // One cash cost serves every persuade step.
        return this.persuade_cashcost;
    }
}

public class GameData_GambleTable_Engage : GameData
{
    public GambleTable_EngageInfo[] _dataList;

    public GambleTable_EngageInfo GetDataByIndex(int index)
    {
        // Uses the position in the array, not the index field. An out-of-range position gives
        // null.
        if (0 <= index && index < this._dataList.Length)
        {
            return this._dataList[index];
        }

        return null;
    }

    public GambleTable_EngageInfo GetDataByTableID(int tableID)
    {
        // Matches the index field, and the first hit wins. Null comes back when nothing matches.
        for (int cnt = 0; cnt < this._dataList.Length; ++cnt)
        {
            if (this._dataList[cnt].index == tableID)
            {
                return this._dataList[cnt];
            }
        }

        return null;
    }

    public GambleTable_EngageInfo GetDataByHeroID(int heroID)
    {
        // Hero IDs below 1 return null without scanning. Otherwise the first row for that hero is
        // returned.
        if (0 < heroID)
        {
            for (int cnt = 0; cnt < this._dataList.Length; ++cnt)
            {
                if (this._dataList[cnt].hero_index == heroID)
                {
                    return this._dataList[cnt];
                }
            }
        }

        return null;
    }
}
