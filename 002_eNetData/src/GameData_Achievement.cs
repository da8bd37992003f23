/// <summary>
/// Holds achievement rows; private Find returns the first row matching a positive id by linear
/// scan, else null.
/// </summary>
public class GameData_Achievement : GameData
{
    public AchievementInfo[] _dataList;

    private AchievementInfo Find(int id)
    {
        if (id > 0)
        {
            for (int i = 0; i < _dataList.Length; ++i)
            {
                if (_dataList[i].achievement_id == id)
                {
                    return _dataList[i];
                }
            }
        }

        return null;
    }
}
