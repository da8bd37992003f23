/*
 * Holds one player's colosseum rank fields copied from a server RankData; callers can read them
 * but not set them.
 */
using eNetData.Common;

public class UserColosseumRankData
{
	int _rank;
	int _score;
	int _win;
	int _lose;
	int _rate;
	int _titleCode;
	string _gameId;
	string _name;
	
	public UserColosseumRankData()
	{
	}
	
	public int Rank {
		get { return _rank; }
	}
	
	public int Score {
		get { return _score; }
	}

	public int Win {
		get { return _win; }
	}

	public int Lose {
		get { return _lose; }
	}

	public int Rate {
		get { return _rate; }
	}
	
	public int TitleCode {
		get { return _titleCode; }
	}

	public string GameId {
		get { return _gameId; }
	}

	public string Name {
		get { return _name; }
	}

	public void Clear() 
	{
		_rank = 0;
		_score = 0;
		_win = 0;
		_lose = 0;
		_rate = 0;
		_titleCode = 0;
		// The strings reset to null, not to empty strings, so code that reads them must handle a
		// null name and a null id.
		_gameId = null;
		_name = null;
	}
	
	/// <summary>
	/// Clears first, so a null input leaves the cleared values.
	/// </summary>
	public void Setup(RankData svrData)
	{
		Clear();
		if (svrData != null)
		{
			_rank		= (int)svrData.Rank;
			_score		= svrData.Score;
			_win		= svrData.Win;
			_lose		= svrData.Lose;
			_rate		= svrData.Rate;
			_gameId		= svrData.GameID;
			_name		= svrData.Name;
		}
	}
}
