/*
 * Holds colosseum grades with score ranges and reads them either by grade number (grade n is slot
 * n - 1) or by rank and score.
 */
using System;

[System.Serializable]
public class ColosseumGradeInfo
{
	public int grade;
	public int rate_type;
	public int min;
	public int max;
	public string grade_name;
}

public class GameData_ColosseumGrade : GameData
{
	public ColosseumGradeInfo[] _dataList;


	public ColosseumGradeInfo[] GetGradeList ()
	{
		return _dataList;
	}

	public ColosseumGradeInfo GetGradeInfo (int grade)
	{
		int index = grade - 1;
		if (0 <= index && index < _dataList.Length) {
			return _dataList [index];
		}

		return null;
	}

	/// <summary>
	/// Rank 1 always gets the first row. Otherwise the scan starts at slot 1 and returns the first
	/// row whose min the score reaches, or null. Example: with mins 0, 500 and 200, score 300
	/// returns the 200 row.
	/// </summary>
	public ColosseumGradeInfo GetGradeInfo (int rank, int score)
	{
        if(rank == 1)
        {
            return _dataList[0];
        }

        for (int i = 1; i < _dataList.Length; i++)
        {
            ColosseumGradeInfo info = _dataList[i];
            if (score >= info.min)
            {
                return info;
            }
        }

		return null;
	}
}
