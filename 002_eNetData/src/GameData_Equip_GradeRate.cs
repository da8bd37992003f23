/*
 * Holds equipment grade rows. It resolves a grade to its rate or icon name, and both go through
 * the one lookup, GetData.
 */
using System;

[Serializable]
public class Equip_GradeRateInfo
{
	public int grade;
	public int grade_rate;
	public string icon_resource;
}

public class GameData_Equip_GradeRate : GameData
{
	public Equip_GradeRateInfo[] _dataList;

    public Equip_GradeRateInfo GetData(int grade)
    {
        // Grades below 1 and a null table return null without scanning. Otherwise the first row
        // with a matching grade wins.
        if(0 < grade && _dataList != null)
        {
            for (int cnt = 0; cnt < _dataList.Length; ++cnt)
            {
                if (_dataList[cnt].grade == grade)
                {
                    return _dataList[cnt];
                }
            }
        }

        return null;
    }

    public int GetGradeRate(int grade)
    {
        Equip_GradeRateInfo info = GetData(grade);
        if(info != null)
        {
            return info.grade_rate;
        }

        // A grade with no row gives a rate of 0.
        return 0;
    }

    public string GetGradeIcon(int grade)
    {
        Equip_GradeRateInfo info = GetData(grade);
        if(info != null)
        {
            return info.icon_resource;
        }

        // A grade with no row gives an empty icon name rather than null.
        return System.String.Empty;
    }

}
