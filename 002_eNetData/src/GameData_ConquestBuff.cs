/*
 * Looks up conquest buff rows by array position or by the number of territories held.
 */
using System;

public class GameData_ConquestBuff : GameData
{
    public BuffInfo[] _dataList;

    public BuffInfo[] GetBuffList()
    {
        return this._dataList;
    }

    public BuffInfo GetBuffToIndex(int Index)
    {
        if (this._dataList.Length <= Index)
        {
            return null;
        }
        return this._dataList[Index];
    }

    /// <summary>
    /// Walks rows in order: a count below a row's Require_Area returns null at once, and the first
    /// row whose max covers the count wins. A count above every max falls back to the last row.
    /// With rows 1–3 and 4–6, count 5 returns the second row.
    /// </summary>
    public BuffInfo GetBuffToTerritoryCount(int count)
    {
        foreach (var buffInfo in this._dataList)
        {
            if (count < buffInfo.Require_Area)
            {
                return null;
            }

            if (count > buffInfo.Require_Area_Max)
            {
                continue;
            }
            return buffInfo;
        }
        return this._dataList[this._dataList.Length - 1];
    }
}
