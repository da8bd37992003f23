using System;
using UnityEngine;

[Serializable]
public class LoseHelpInfo
{
    public int Page_Number;
    public string page_Name;
    public int Require_Lv;
}
public class GameData_LoseHelp : GameData
{
    public LoseHelpInfo[] _dataList;
    
    /// <summary>
    /// Redraws until a row with Require_Lv at or below userLevel comes up; null when no row has one.
    /// </summary>
    public LoseHelpInfo GetRandomInfo(int userLevel)
    {
        LoseHelpInfo info = null;
        if (!Array.Exists(_dataList, row => row.Require_Lv <= userLevel))
        {
            return null;
        }
        int randomizer = UnityEngine.Random.Range(0, _dataList.Length);

        info = _dataList[randomizer];

        if(info.Require_Lv > userLevel)
        {
            // A qualifying row exists, so a later draw will find one.
            return GetRandomInfo(userLevel);
        }
        return info;
    }
}
