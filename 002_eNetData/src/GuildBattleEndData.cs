/** @brief GuildBattleEndData*/
using System.Collections.Generic;
using eNetData.Common;

public class GuildBattleEndData
{
	//------------- Field ----------------
	bool	_IsEnemyDefeated;						// 해당진지의 상대원 다 죽었나.
	/// <summary>
	/// Each field holds the outcome of one finished stronghold fight; values are set and read
	/// through the plain properties below, and nothing here is derived from other fields.
	/// </summary>
	string	_EnemyGameID			= string.Empty;	// 해당 진지의 상대원 의 게임키.
	int		_OldEnemyBattlePoint;					// 이전 상대 전투완료한 챔피언 진지의 보급품양.
	int		_NewEnemyBattlePoint;					// 전투완료된 후 상대 해당진지의 보급품양.
	int		_WinBattlePoint;						// 전투승리에 대에 보상 보급품.
	int		_OurHeroDeadPoint;						// 죽은 아군수에 대한 보급품.

	int		_OurHeroDeadCount;						// 죽은 아군영웅 수.

	/// <summary>
	/// Both lists are replaced wholesale by setReward and setItemdata, which keep the caller's list
	/// object rather than copying it.
	/// </summary>
	List<eNetData.Common.Item>	_Reward		= new List<eNetData.Common.Item>();		// 보상
	List<eNetData.Common.GameItemData>		_ItemData		= new List<eNetData.Common.GameItemData>();		// 보상

	//------------------------------------

	//------------- Function Get ---------
	public bool	isEnemyDefeated
	{
		get
		{
			return _IsEnemyDefeated;
		}

		set
		{
			_IsEnemyDefeated = value;
		}
	}

	public string enemyGameID
	{
		get
		{
			return _EnemyGameID;
		}

		set
		{
			_EnemyGameID = value;
		}
	}

	public int oldEnemyBattlePoint
	{
		get
		{
			return _OldEnemyBattlePoint;
		}

		set
		{
			_OldEnemyBattlePoint = value;
		}
	}

	public int	newEnemyBattlePoint
	{
		get
		{
			return _NewEnemyBattlePoint;
		}

		set
		{
			_NewEnemyBattlePoint = value;
		}
	}

	public int winBattlePoint
	{
		get
		{
			return _WinBattlePoint;
		}

		set
		{
			_WinBattlePoint = value;
		}
	}

	public int ourHeroDeadPoint
	{
		get
		{
			return _OurHeroDeadPoint;
		}

		set
		{
			_OurHeroDeadPoint = value;
		}
	}

	public int ourHeroDeadCount
	{
		get
		{
			return _OurHeroDeadCount;
		}

		set
		{
			_OurHeroDeadCount = value;
		}
	}

	//------------------------------------

	//------------- Function Get ---------

	public List<eNetData.Common.Item>.Enumerator getReward()
	{
		// Returns a List enumerator struct: call MoveNext before reading Current. Changing the
		// list while walking it makes MoveNext throw.
		return _Reward.GetEnumerator();
	}

	public List<eNetData.Common.GameItemData>.Enumerator getItemData()
	{
		return _ItemData.GetEnumerator();
	}

//////////////////////////////////////////////////////////////////////////
	///Function Set/////////////////////
	
	public void setItemdata(List<eNetData.Common.GameItemData> ListItemData)
	{
		// Pass a non-null list, because getItemData calls GetEnumerator on whatever is stored
		// here.
		_ItemData = ListItemData;
	}

	public void setReward(List<eNetData.Common.Item> Reward)
	{
		_Reward = Reward;
	}
	//////////////////////////////////////////////////////////////////////////
}
