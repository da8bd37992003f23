/// <summary>
/// Holds the arena reward rows as a plain array, with no lookup.
/// </summary>
public class GameData_ArenaReward : GameData
{
    public ArenaRewardInfo[] _dataList;
}
