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
    /// Redraws until a row with Require_Lv at or below userLevel comes up.
    /// </summary>
    public LoseHelpInfo GetRandomInfo(int userLevel)
    {
        LoseHelpInfo info = null;
        int randomizer = UnityEngine.Random.Range(0, _dataList.Length);

        info = _dataList[randomizer];

        if(info.Require_Lv > userLevel)
        {
            // With no row that qualifies, this recursion never ends and overflows the stack.
            return GetRandomInfo(userLevel);
        }
        return info;
    }
}
