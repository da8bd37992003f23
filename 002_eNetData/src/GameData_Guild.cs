/*
 * Holds guild rows with an emblem icon name, looked up by array position.
 */
using System;
using UnityEngine;

[Serializable]
public class GuildInfo
{
    public int index;
    public string emblem_icon;
}

public class GameData_Guild : GameData
{
    public GuildInfo[] _dataList;

    public GuildInfo GetData(int index)
    {
        // Uses the array position, not the index field. A null table or an out-of-range position
        // gives null.
        if(this._dataList != null &&
           0 <= index && index < this._dataList.Length)
        {
            return this._dataList[index];
        }

        return null;
    }
}
