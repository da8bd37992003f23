/*
 * Holds score-based class tiers and looks them up by classType or by score, or takes the first row
 * as the lowest class.
 */
using System;

[System.Serializable]
public class ClassDataInfo
{
	public int classType;
	public int score;
	public int nextSeasonScore;
	public int rank;
	public int rankingPersent;
	public string name;
	public string icon;
}

public class GameData_ClassData : GameData
{
    public ClassDataInfo[] _dataList;

	public ClassDataInfo GetData (int classType)
	{
        if(_dataList != null && classType > 0)
        {
            for(int i = 0; i < _dataList.Length; ++i)
            {
                ClassDataInfo info = _dataList[i];
                if (info != null && info.classType == classType)
                    return info;
            }
        }

        return null;
	}

    public ClassDataInfo GetLowestClass()
    {
        if(_dataList != null && _dataList.Length > 0)
        {
            return _dataList[0];
        }

        return null;
    }

    /// <summary>
    /// 점수에 맞는 클래스 정보 리턴
    /// </summary>
    public ClassDataInfo GetClassDataInfo(int score)
    {
        // Relies on rows sorted by ascending score: it keeps the last row whose score the input
        // reaches and stops at the first row it does not reach. Example: thresholds 0, 100 and 300
        // with score 150 give the 100 row; a score below the first threshold gives null.
        ClassDataInfo retInfo = null;
        foreach(ClassDataInfo info in _dataList)
        {
            if(score >=  info.score)
            {
                retInfo = info;
            }
            else
            {
                break;
            }
        }

        return retInfo;
    }

    /// <summary>
    /// Returns the first row, in array order, whose classType is at most score, or null.
    /// </summary>
    public ClassDataInfo GetNewClassDataInfo(int score)
    {
        ClassDataInfo retInfo = null;
        foreach (ClassDataInfo info in _dataList)
        {
            if (score >= info.classType)
            {
                retInfo = info;
                break;
            }
        }

        return retInfo;
    }
}
