/*
 * Holds arena rank grades with point and ranking requirements plus weekly and grade-up rewards,
 * and works out a player's grade from score and rank. Find(score, rank) walks the rows in order
 * and keeps the last one the player qualifies for. FindGrade, FindGradeInfo and FindNextGradeInfo
 * all use that index, and the next grade is simply the following row.
 */
using System;

[System.Serializable]
public class ArenaRankRewardInfo
{
    public int arenarank_grade;
    public string arenarank_name;
    public int arenarank_type;
    public int arenagrade_type;	//not used
    public int require_arenarankpoint;
    public int require_rankingvalue_min;
    public int require_rankingvalue_max;
    public int week_rewardtype;
    public int week_rewardvalue;
    public int gradeup_rewardtype;
    public int gradeup_rewardvalue;

    public eArenaRankType GetRankType()
    {
        return (eArenaRankType)arenarank_type;
    }
}

public class GameData_ArenaRankReward : GameData
{
    public ArenaRankRewardInfo[] _dataList;

    /// <summary>
    /// Linear search by arenarank_grade; returns -1 when no row matches.
    /// </summary>
    int Find(int id)
    {
        for(int i = 0; i < _dataList.Length; ++i)
        {
            ArenaRankRewardInfo grade = _dataList[i];
            if (grade.arenarank_grade == id)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// A row with no point requirement always qualifies. A row needing more points than score ends
    /// the walk. A row with a positive ranking range also needs rank from 1 to its max, or the walk
    /// ends. Example: rows needing 0 points, 100 points, and 200 points with rank max 10. Score 250
    /// with rank 5 gives index 2; rank 20 gives index 1.
    /// </summary>
    int Find(int score, int rank)
    {
        int index = 0;
        for(int i = 0; i < _dataList.Length; ++i)
        {
            ArenaRankRewardInfo grade = _dataList[i];

            //배치 등급 제외
            if (grade.require_arenarankpoint <= 0)
            {
                index = i;
            }
            else
            {
                if (score < grade.require_arenarankpoint)
                {
                    break;
                }

                //랭킹 갱신만 하는 등급
                if (grade.require_rankingvalue_min <= 0 || grade.require_rankingvalue_max <= 0)
                {
                    index = i;
                }
                else
                {
                    if (rank <= 0 || rank > grade.require_rankingvalue_max)
                        break;

                    index = i;
                }
            }
        }

        return index;
    }

    public int FindGrade(int score, int rank)
    {
        int index = Find(score, rank);
        return index >= 0 ? _dataList[index].arenarank_grade : 1;
    }

    public ArenaRankRewardInfo FindGradeInfo(int id)
    {
        int index = Find(id);
        return index >= 0 ? _dataList[index] : null;
    }

    public ArenaRankRewardInfo FindGradeInfo(int score, int rank)
    {
        int index = Find(score, rank);
        return index >= 0 ? _dataList[index] : null;
    }

    public ArenaRankRewardInfo FindNextGradeInfo(int score, int rank)
    {
        int index = Find(score, rank);
        if (index < 0)
            return null;

        int nextIndex = index + 1;
        if (nextIndex >= _dataList.Length)
            return null;

        return _dataList[nextIndex];
    }
}
