/*
 * Holds land reward rows and offers two reads. One returns the first row matching a reward type.
 * The other picks a random row and reduces it to one of its three values in a DummyRewardInfo.
 */
using UnityEngine;

public class DummyRewardInfo
{
    public int type;
    public int value;
    public string name;
}
[System.Serializable]
public class LandRewardInfo
{
    public int Reward_Type;
    public string Reward_Name;
    public int Reward_Value1;
    public int Reward_Value2;
    public int Reward_Value3;
    public int Reward_Probability;
    public string Reward_Icon;
}

public class GameData_LandReward : GameData
{
    public LandRewardInfo[] _dataList;
    
    public LandRewardInfo GetRewardInfo(int type)
    {
        LandRewardInfo rewardInfo = null;

        // Linear scan in array order; the first match wins, and null means no row has that type.
        foreach (var item in _dataList)
        {
            if(item.Reward_Type == type)
            {
                rewardInfo = item;
                break;
            }
        }

        return rewardInfo;
    }

    public DummyRewardInfo GetRandomRewardInfo()
    {
        // Both draws exclude the upper bound. randomizer can reach every row, and valueRandomizer
        // gives 0, 1 or 2, choosing Reward_Value1, 2 or 3.
        int randomizer = UnityEngine.Random.Range(0, _dataList.Length);
        int valueRandomizer = UnityEngine.Random.Range(0, 3);

        DummyRewardInfo info = new DummyRewardInfo();

        var data = _dataList[randomizer];
        info.type = data.Reward_Type;
        // The name field carries Reward_Icon, not Reward_Name.
        info.name = data.Reward_Icon;
        if(valueRandomizer == 0)
        {
            info.value = data.Reward_Value1;
        }
        else if(valueRandomizer == 1)
        {
            info.value = data.Reward_Value2;
        }
        else 
        {
            info.value = data.Reward_Value3;
        }

        return info;
    }
}
