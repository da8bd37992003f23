/// <summary>
/// ArenaRankData keeps one week's arena record, and its grade comes from the rank reward table
/// using both score and rank. SetRank and AddScore refresh the grade after each change. Assigning
/// the Rank or Score properties directly does not, so Grade can go stale. ArenaRanking pairs this
/// week's and last week's records with a reward flag, and ExistReward asks the same table whether a
/// score and rank earn a weekly reward.
/// </summary>
public class ArenaRankData
{
	public int Rank	{ get; set; }
	public int Score { get; set; }
	public int Grade { get; set; }

	public int Win { get; set; }
	public int Lose { get; set; }
	/// <summary>
	/// Derived on each read, so it always equals Win plus Lose.
	/// </summary>
	public int Play { get { return Win + Lose; } }

	public void Clear()
	{
		Rank = 0;
		Score = 0;
		Grade = 0;
		Win = 0;
		Lose = 0;
	}

	public void SetRank(int rank)
	{
		Rank = rank;
		UpdateGrade();
	}

	public void AddScore(int score)
	{
		Score += score;
		UpdateGrade();
	}

	/// <summary>
	/// Wins and losses do not affect the grade, so no UpdateGrade call follows.
	/// </summary>
	public void AddWin(int cnt)
	{
		Win += cnt;
	}

	public void AddLose(int cnt)
	{
		Lose += cnt;
	}

	public void UpdateGrade()
	{
		Grade = DbManager.Instance._data_arenaRankReward.FindGrade(Score, Rank);
	}
};

public class ArenaRanking : GameInfoEntity
{
	private ArenaRankData _thisWeekData = new ArenaRankData();
	private ArenaRankData _lastWeekData = new ArenaRankData();
	private bool _hasReward = false;

	public ArenaRankData ThisWeek	{ get { return _thisWeekData; } }
	public ArenaRankData LastWeek	{ get { return _lastWeekData; } }
	public bool HasReward
	{
		get { return _hasReward; }
		set { _hasReward = value; }
	}

	public void Clear()
	{
		_thisWeekData.Clear();
		_lastWeekData.Clear();
		_hasReward = false;
	}

	public void Reset()
	{
	}
	
	/// <summary>
	/// True only when a table row is found and both its weekly reward type and reward value are
	/// positive.
	/// </summary>
	public bool ExistReward(int score, int rank)
	{
		ArenaRankRewardInfo rewardInfo = DbManager.Instance._data_arenaRankReward.FindGradeInfo(score, rank);
		return null != rewardInfo && 0 < rewardInfo.week_rewardtype && 0 < rewardInfo.week_rewardvalue;
	}
}
