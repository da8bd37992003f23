/*
 * Holds the player's conquest rank fields copied from a server ConquestData; Score, Win and Lose
 * can also be set directly.
 */
using eNetData.Common;

public class MyConquestRankData
{
	int _rank;
	int _score;
	int _win;
	int _lose;
	int _rate;

	int _grade;
	int _gradeRank;

	string _gameId = string.Empty;
	string _name = string.Empty;

	public MyConquestRankData()
	{
	}

	public int Rank { get { return _rank; } }
	public int Score
	{
		get { return _score; }
		set { _score = value; }
	}
	public int Win
	{
		get { return _win; }
		set { _win = value; }
	}
	public int Lose
	{
		get { return _lose; }
		set { _lose = value; }
	}
	public int Rate { get { return _rate; } }

	public string GameId { get { return _gameId; } }
	public string Name { get { return _name; } }

	public int Grade { get { return _grade; } }
	public int GradeRank { get { return _gradeRank; } }

	public void Clear()
	{
		_rank = 0;
		_score = 0;
		_win = 0;
		_lose = 0;
		_rate = 0;

		_gameId = string.Empty;
		_name = string.Empty;

		_grade = 0;
		_gradeRank = 0;
	}

	/// <summary>
	/// Clears first, so a null input leaves zeros and empty strings rather than the old values.
	/// </summary>
	public void Setup(ConquestData svrData)
	{
		Clear();
		if ( null == svrData )
		{
			return;
		}

		_rank	= (int)svrData.Rank;
		_score	= svrData.Score;
		_win	= svrData.Win;
		_lose	= svrData.Lose;
		_rate	= svrData.Rate;

		_gameId	= svrData.GameID;
		_name	= svrData.Name;

		_grade	= svrData.Grade;
		_gradeRank = svrData.GradeRank;
	}

	/// <summary>
	/// Returns false when either id is null or empty, so two missing ids never count as a match.
	/// </summary>
	public bool ItsMe(string gameID)
	{
		return !string.IsNullOrEmpty(_gameId) && !string.IsNullOrEmpty(gameID) && _gameId.Equals(gameID);
	}
}
