/*
 * Stores the enemy guild's stronghold roster, its name, level and supply points, and the IDs of
 * enemy members already beaten. Setters keep the caller's list objects, so the lists here and the
 * ones passed in are the same objects. isDefeated and addDefeatedEnemyGameID share the defeated-ID
 * list, which addDefeatedEnemyGameID keeps free of duplicates. GuildBattleData.SortUnits reads
 * both the roster and that list to choose targets.
 */
using System.Collections.Generic;
using eNetData.Common;

/** @brief GuildBattleEnter Data*/
public class GuildBattleEnterData
{
	#region Field
	int							_EnemyGuildLevel;					// 상대 길드 레벨
	string						_EnemyGuildName			= string.Empty;		// 상대 길드 명
	List<eNetData.Common.GuildBattleStrongHoldUnit>		_EnemyStrongHoldUnits = new List<eNetData.Common.GuildBattleStrongHoldUnit>(); // 상대 팀원 리스트
	int							_EnemyLastBattlePoint;				// 상대 남은 전장 보급선 포인터
	int							_EnemyMaxBattlePoint;				// 상대 최대 전장 보급선 포인터
	List<string>				_DefeatedEnemyGameIDs = new List<string>(); // 패배한 상대 팀원 GameId
	List<string>				_DefeatedEnemyGameIDsForClient = new List<string>(); // 클라이언트에서 의 전투 중 패배한 명단
	List<int>					_EnemySubtractionBattlePoints = new List<int>(); // 상대 보급품 감소수치
	int 						_LastUnitAttackCount; // 마지막 유닛 공격 횟수
	#endregion Field

	public GuildBattleEnterData()
	{
	}

	#region Function

	/// <summary>
	/// Empties the roster, defeated IDs and subtraction points in place, which also empties any
	/// list a setter handed in. The client defeat list, guild name, level, points and attack count
	/// keep their values.
	/// </summary>
	public void Clear()
	{
		_EnemyStrongHoldUnits.Clear();
		_DefeatedEnemyGameIDs.Clear();
		_EnemySubtractionBattlePoints.Clear();
	}

	public int getEnemyGuildLevel
	{
		get
		{
			return _EnemyGuildLevel;
		}
	}

	public string getEnemyGuildName
	{
		get
		{
			return _EnemyGuildName;
		}
	}

	public int getEnemyLastBattlePoint
	{
		get
		{
			return _EnemyLastBattlePoint;
		}
	}

	public int getEnemyMaxBattlePoint
	{
		get
		{
			return _EnemyMaxBattlePoint;
		}
	}

	public List<eNetData.Common.GuildBattleStrongHoldUnit> getEnemyStrongHoldUnits
	{
		get
		{
			return _EnemyStrongHoldUnits;
		}
	}

	public List<string> getDefeatedEnemyGameIDs
	{
		get
		{
			return _DefeatedEnemyGameIDs;
		}
	}

	public int getLastUnitAttackCount
	{
		get
		{
			return _LastUnitAttackCount;
		}
	}

	public List<string>.Enumerator getDefeatedEnemyGameIDsForClient()
	{
		return _DefeatedEnemyGameIDsForClient.GetEnumerator();
	}

	public List<int>.Enumerator getEnemySubtractionBattlePoints()
	{
		return _EnemySubtractionBattlePoints.GetEnumerator ();
	}

	/// <summary>
	/// The enumerator is a struct passed by value, so advancing it here leaves the caller's copy
	/// untouched. With a fresh enumerator, Index n returns element n-1, so Index 1 gives the first.
	/// Index 0 returns Current before any MoveNext, which is 0, and an Index past the count also
	/// ends at 0.
	/// </summary>
	public int getFindEnemySubtractionBattlePoint(int Index, List<int>.Enumerator EnemySubtractionBattlePoints)
	{
		for(int i = 0; i < Index; i++)
		{
			EnemySubtractionBattlePoints.MoveNext ();
		}

		return EnemySubtractionBattlePoints.Current;
	}

	public void setDefeatedEnemyGameIDsForClient(List<string> defeatIds)
	{
		_DefeatedEnemyGameIDsForClient = defeatIds;
	}
	#endregion Function

	#region Function Set

	public void SetEnemyGuildLevel(int EnemyGuildLevel)
	{
		_EnemyGuildLevel = EnemyGuildLevel;
	}

	public void SetEnemySubtractionBattlePoints(List<int> EnemySubtractionBattlePoints)
	{
		_EnemySubtractionBattlePoints = EnemySubtractionBattlePoints;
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

	public void SetEnemyStrongHoldUnits(List<eNetData.Common.GuildBattleStrongHoldUnit> EnemyStrongHoldUnits)
	{
		_EnemyStrongHoldUnits = EnemyStrongHoldUnits;
	}

	public void SetDefeatedEnemyGameIDs(List<string> DefeatedEnemyGameIDs)
	{
		_DefeatedEnemyGameIDs = DefeatedEnemyGameIDs;
	}

	public void SetLastUnitAttackCount(int LastUnitAttackCount)
	{
		_LastUnitAttackCount = LastUnitAttackCount;
	}

	public bool isDefeated( string gameID )
	{
		// Null or empty IDs never count as defeated, and the checks before Exists also cover a
		// list that was set to null.
		if( string.IsNullOrEmpty( gameID ) ) {
			return false;
		}

		if( null == _DefeatedEnemyGameIDs ) {
			return false;
		}

		// 1개도 없다면.
		if( _DefeatedEnemyGameIDs.Count == 0 ) {
			return false;
		}

		return _DefeatedEnemyGameIDs.Exists( x => x == gameID );
	}

	public List<eNetData.Common.GuildBattleStrongHoldUnit>.Enumerator getEnemyStrongHoldUnitEnumerator()
	{
		return _EnemyStrongHoldUnits.GetEnumerator();
	}

	public void loopEnemyStrongHoldUnits( System.Action<int/*index*/,eNetData.Common.GuildBattleStrongHoldUnit/*unit*/> callback )
	{
		for( int i=0; i<_EnemyStrongHoldUnits.Count; ++i ) {
			callback( i, _EnemyStrongHoldUnits[ i ] );
		}
	}

	/// <summary>
	/// Adding an ID that is already present does nothing, so each ID appears at most once.
	/// </summary>
	public void addDefeatedEnemyGameID( string gameID )
	{
		// 추가되어 있는지 여부.
		if( _DefeatedEnemyGameIDs.Exists( x => x == gameID ) )
		{
			return;
		}

		_DefeatedEnemyGameIDs.Add( gameID );
	}

	public string getEnemyUserName( string gameID )
	{
		// Returns the name of the first unit whose GameID matches; an unknown ID gives an empty
		// string rather than null.
		var findTarget = _EnemyStrongHoldUnits.Find( x => x.GameID == gameID );
		if( null == findTarget )
		{
			return string.Empty;
		}

		return findTarget.UserName;
	}

	#endregion Function Set
}
