/// <summary>
/// Two holders for one player's arena ranking, copied from server objects. MyAreneRankData is
/// filled from ArenaData and adds a successive-win count and a writable Score. UserArenaRankData is
/// filled from RankData for ranking list entries. Both Setup methods call Clear first, so a null
/// server object leaves every field at 0 or null instead of keeping old values.
/// </summary>
public class MyAreneRankData
{
	// 서버에서 따로 알려줌.
	private int _rank = 0;
	private int _score = 0;
	private int _win = 0;
	private int _lose = 0;

	private int _rate = 0;
	private int _titleCode = 0;

	// 10승 이상 -> 10승이 아닐때 부여.
	private int _successiveWin = 0;

	private string _gameId = null;
	private string _name = null;

	public int	Rank		{ get { return _rank; } }
	public int	Score
	{
		get { return _score; }
		// The only field that can be changed from outside without going through Setup or Clear.
		set { _score = value; }
	}
	public int	Win			{ get { return _win; } }
	public int	Lose		{ get { return _lose; } }
	public int	Rate		{ get { return _rate; } }

	public int	TitleCode	{ get { return _titleCode; } }
	public int	SuccessiveWin	{ get { return _successiveWin; } }

	public string GameId	{ get { return _gameId; } }
	public string Name		{ get { return _name; } }

	public void Clear()
	{
		_rank = 0;
		_score = 0;
		_win = 0;
		_lose = 0;

		_rate = 0;
		_titleCode = 0;

		// 10승 이상 -> 10승이 아닐때 부여.
		_successiveWin = 0;

		_gameId = null;
		_name = null;
	}

	public void Setup(eNetData.Common.ArenaData svrData)
	{
		Clear();

		if (null == svrData)
			return;

		// Rank is cast explicitly to int from the server's type.
		_rank = (int)svrData.Rank;
		_score = svrData.Score;
		_win = svrData.Win;
		_lose = svrData.Lose;
		_rate = svrData.Rate;

		_gameId = svrData.GameID;
		_name = svrData.Name;

		_successiveWin = svrData.SuccessiveWin;
		_titleCode = svrData.TitleCode;
	}
}

/// <summary>
/// Mirrors MyAreneRankData without the successive-win count, and all its fields are read-only from
/// outside.
/// </summary>
public class UserArenaRankData
{
	// 서버에서 따로 알려줌.
	private int _rank = 0;
	private int _score = 0;
	private int _win = 0;
	private int _lose = 0;

	private int _rate = 0;
	private int _titleCode = 0;

	private string _gameId = null;
	private string _name = null;

	public int Rank { get { return _rank; } }
	public int Score { get { return _score; } }
	public int Win { get { return _win; } }
	public int Lose { get { return _lose; } }
	public int Rate { get { return _rate; } }

	public int TitleCode { get { return _titleCode; } }

	public string GameId { get { return _gameId; } }
	public string Name { get { return _name; } }

	public void Clear()
	{
		_rank = 0;
		_score = 0;
		_win = 0;
		_lose = 0;

		_rate = 0;
		_titleCode = 0;

		_gameId = null;
		_name = null;
	}

	public void Setup(eNetData.Common.RankData svrData)
	{
		Clear();

		if (null == svrData)
			return;

		_rank = (int)svrData.Rank;
		_score = svrData.Score;
		_win = svrData.Win;
		_lose = svrData.Lose;
		_rate = svrData.Rate;

		_gameId = svrData.GameID;
		_name = svrData.Name;
	}
}
