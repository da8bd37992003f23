/*
 * Holds lord level rows, where the row for level n sits at position n-1. It reads a row by level
 * or reports the highest level.
 */
using System;

[Serializable]
public class LordLevelInfo{
	public int 			level					;
	public int 			requireExp				;
	public int 			maxStamina				;
	public int 			bonusStamina			;
	public int 			limit_heroLevel			;
	public int 			limit_skillPoint		;
	public int 			limit_buildingPoint		;
	public int 			limitBuild_objectTower			;
	public int 			limitBuild_attackTower			;
	public int 			limitBuild_buffTower			;
	public int 			get_trainingPoint		;
	public string 		levelUpInfo				;
}

public class GameData_LordLevel : GameData
{
	public LordLevelInfo[] _dataList;

    /// <summary>
    /// 유저 레벨에 해당하는 LordLevelInfo 반환
    /// </summary>
    /// <param name="lv"></param>
    /// <returns>유저 레벨 데이터. 없으면 maxLevel의 데이터가 반환됩니다.</returns>
    public LordLevelInfo GetData(int lv)
    {
        // Example: lv 1 reads element 0. With 60 rows, lv 0 or lv 75 falls outside 0..59 and gets
        // the last row, so the fallback needs at least one row.
        int index = lv - 1;

        if (_dataList != null &&
            0 <= index && index < _dataList.Length)
        {
            return _dataList[index];
        }

        return _dataList[_dataList.Length - 1];
    }

    /// <summary>
    /// 최대 유저 레벨 반환
    /// </summary>
    /// <returns></returns>
    public int GetMaxUserLevel()
    {
        if (_dataList != null && _dataList.Length > 0)
        {
            // Returns the last row's level field, not the row count, so rows must be sorted by
            // level. It gives 0 when the list is null or empty or its last entry is null.
            LordLevelInfo info = _dataList[_dataList.Length - 1];

            if (info != null)
            {
                return info.level;
            }
        }

        return 0;
    }
}
