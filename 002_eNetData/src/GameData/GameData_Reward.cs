using System;

/// <summary>
/// One item of a reward group. A group may list the same item more than once.
/// </summary>
[Serializable]
public class Reward_GroupInfo
{
	public int index;
	public int reward_index;
	public int reward_value;
}

public class GameData_Reward_Group : GameData
{
	public Reward_GroupInfo[] _dataList;
}

/// <summary>
/// One capture grade (index 1 to 5, D to S): the scores and difficulty that reach it and the rates it gives.
/// </summary>
[Serializable]
public class Reward_captureInfo
{
	public int index;
	public int scoreA;
	public int scoreB;
	public int difficulty;
	public int exp_rate;
	public int resource_rate;
}

public class GameData_Reward_capture : GameData
{
	public Reward_captureInfo[] _dataList;

	/// <summary>
	/// The last row (rows ascend by grade) whose scores both are reached; null when none is.
	/// </summary>
	public Reward_captureInfo GetInfo(int scoreA, int scoreB)
	{
		Reward_captureInfo result = null;
		foreach (Reward_captureInfo info in _dataList)
		{
			if (info.scoreA <= scoreA && info.scoreB <= scoreB)
			{
				result = info;
			}
		}
		return result;
	}

	/// <summary>
	/// The grade of the last row whose difficulty is reached; 1 (grade D) when none is.
	/// </summary>
	public int GetBattleScore(int difficulty)
	{
		int score = 1;
		foreach (Reward_captureInfo info in _dataList)
		{
			if (info.difficulty <= difficulty)
			{
				score = info.index;
			}
		}
		return score;
	}
}
