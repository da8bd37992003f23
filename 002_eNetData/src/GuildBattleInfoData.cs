/*
 * Holds our guild's battle status: the current step, whether the application is done, the
 * win/lose/draw record, supply points for both sides and a hero index per stronghold slot. The
 * slot list is read in groups of three. getFormationCount counts slots with a positive value,
 * IsAtLeastOneUnitInStrongHold checks that every group has a nonzero slot, and
 * setStrongHoldHeroIndex writes one slot.
 */
using System.Collections.Generic;
using eNetData.Common;
using System.Linq;

/** @brief GuildBattle Info Data*/
public class GuildBattleInfoData
{
	#region Field
	int						_GuildBattleStep;						// 길드전 단계(참가신청단계, 수시전투단계, 결과단계)
	bool					_IsApplyCompleted;						// 길드전 신청완료
	List<int>				_StrongHoldHeroIndexes	= new List<int>();	// 요새 유닛값
	List<string>			_joinBattleGameId		= new List<string>();// 참가 신청 길드원 아이디값
	string					_EnemyGuildName			= string.Empty;		// 상대 길드명
	int						_OurLastBattlePoint;					// 아군 남은 보급품
	int						_OurMaxBattlePoint;						// 아군 최대 보급품
	int						_EnemyLastBattlePoint;					// 상대 남은 보급품
	int						_EnemyMaxBattlePoint;					// 상대 최대 보급품
	int						_Win;									// 승 
	int						_Lose;									// 패
	int						_Draw;									// 무승부
	bool					_IsReward;								// 보상받았나
	bool					_IsHourInterval;						// 공격리셋시간이 됐나
	#endregion Field

	#region Field Get
	public int	getGuildBattleStep{
		get{
			return _GuildBattleStep;
		}
	}
	public bool getisApplyCompleted{
		get{
			return _IsApplyCompleted;
		}
	}
	public List<int>	getStrongHoldHeroIndexes
	{
		get
		{
			return _StrongHoldHeroIndexes;
		}
	}
	public List<string>	getjoinBattleGameIdEnumer
	{
		get
		{
			return _joinBattleGameId;
		}
	}
	public int	getOurLastBattlePoint
	{
		get
		{
			return _OurLastBattlePoint;
		}
	}
	public int	getOurMaxBattlePoint
	{
		get
		{
			return _OurMaxBattlePoint;
		}
	}
	public string getEnemyGuildName
	{
		get
		{
			return _EnemyGuildName;
		}
	}
	public int	getEnemyLastBattlePoint
	{
		get
		{
			return _EnemyLastBattlePoint;
		}
	}
	public int	getEnemyMaxBattlePoint
	{
		get
		{
			return _EnemyMaxBattlePoint;
		}
	}
	public int win
	{
		get
		{
			return _Win;
		}
		set
		{
			_Win = value;
		}
	}
	public int lose
	{
		get
		{
			return _Lose;
		}
		set
		{
			_Lose = value;
		}
	}
	public int draw
	{
		get
		{
			return _Draw;
		}
		set
		{
			_Draw = value;
		}
	}
	public bool isReward{
		get{
			return _IsReward;
		}
		set{
			_IsReward = value;
		}
	}
	public bool isHourInterval{
		get{
			return _IsHourInterval;
		}
		set{
			_IsHourInterval = value;
		}
	}
	#endregion Field Get

	#region Function
	/// <summary>
	/// Only the stronghold slot list is emptied; every other field keeps its value.
	/// </summary>
	public void Clear()
	{
		_StrongHoldHeroIndexes.Clear();
	}
	
	public void SetjoinBattleGameId(List<string> joinBattleGameId)
	{
		_joinBattleGameId = joinBattleGameId;
	}
	public void SetGuildBattleStep(int GuildBattleStep)
	{
		_GuildBattleStep = GuildBattleStep;
	}
	public void SetIsApplyCompleted(bool isApplyCompleted)
	{
		_IsApplyCompleted = isApplyCompleted;
	}
	/// <summary>
	/// The caller's list is kept, not copied, so later setStrongHoldHeroIndex writes show up in
	/// that list too.
	/// </summary>
	public void SetStrongHoldHeroIndexes(List<int> StrongHoldHeroIndexes)
	{
		_StrongHoldHeroIndexes = StrongHoldHeroIndexes;
	}
	public void SetOurLastBattlePoint(int OurLastBattlePoint)
	{
		_OurLastBattlePoint = OurLastBattlePoint;
	}
	public void SetOurMaxBattlePoint(int OurMaxBattlePoint)
	{
		_OurMaxBattlePoint = OurMaxBattlePoint;
	}
	public void SetEnemyGuildName(string EnemyGuildName)
	{
		_EnemyGuildName = EnemyGuildName;
	}
	public void SetEnemyLastBattlePoint(int EnemyLastBattlePoint)
	{
		_EnemyLastBattlePoint = EnemyLastBattlePoint;
	}
	public void SetEnemyMaxBattlePoint(int EnemyMaxBattlePoint)
	{
		_EnemyMaxBattlePoint = EnemyMaxBattlePoint;
	}

	public int getFormationCount()
	{
		NSDebug.Assert( null != _StrongHoldHeroIndexes, "_StrongHoldHeroIndexes is null" );

		// Only positive entries count. Example: slots 3,0,7,-1 give 2.
		return _StrongHoldHeroIndexes.Where( d => d > 0 ).ToList().Count;
	}
	public int getTotalStrongHoldCount()
	{
		return _StrongHoldHeroIndexes.Count;
	}

	public bool IsAtLeastOneUnitInStrongHold()
	{
		// The slot count must be a multiple of three, or the last partial group makes srcIndex + z
		// run past the end and the indexer throws. An empty list returns true. Example:
		// 5,0,0,0,0,0 returns false because the second group is all zero.
		const int SRC_ARRAY_SLOT_COUNT = 3;

		int srcIndex = 0;
		while( srcIndex < _StrongHoldHeroIndexes.Count )
		{
			bool isAtLeastOneUnit = false;

			for( int z=0; z<SRC_ARRAY_SLOT_COUNT; ++z )
			{
				if( _StrongHoldHeroIndexes[ srcIndex + z ] != 0 )
				{
					isAtLeastOneUnit = true;
					break;
				}
			}

			if( !isAtLeastOneUnit )
			{
				return false;
			}

			srcIndex += SRC_ARRAY_SLOT_COUNT;
		}

		return true;
	}

	public void setStrongHoldHeroIndex( int strongHoldIndex, int heroIndex )
	{
		if( null == _StrongHoldHeroIndexes )
		{
			return;
		}

		if( 0 > strongHoldIndex )
		{
			return;
		}

		// Indexes outside 0 to Count-1 are ignored rather than growing the list, so a slot can
		// only be filled after SetStrongHoldHeroIndexes has supplied enough entries.
		if( _StrongHoldHeroIndexes.Count <= strongHoldIndex )
		{
			// strong hold 값은 동일하며, server 에서 hero key 값을　갱신하지 못한것으로 추정됨.
			return;
		}

		_StrongHoldHeroIndexes[ strongHoldIndex ] = heroIndex;
	}
	#endregion Function
}
