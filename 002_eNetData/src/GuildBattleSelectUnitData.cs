/*
 * Remembers which enemy stronghold unit was picked, both by its position and by the unit object
 * itself.
 */
using eNetData.Common;

/** @brief Guild Battle Select Unit Data*/
public class GuildBattleSelectUnitData
{
	//------------- Field ----------------

	public int			_StrongHoldUnitIndex ;			   // 진지인덱스
	public	GuildBattleStrongHoldUnit	_StrongHoldUnit;   // 진지 정보

	//------------------------------------

	//------------- Function Get ---------
	public int GetRESStrongHoldUnitIndex
	{
		get
		{
			return _StrongHoldUnitIndex;
		}
	}

	public GuildBattleStrongHoldUnit GetStrongHoldUnit
	{
		get
		{
			return _StrongHoldUnit;
		}
	}
	//------------------------------------
	
	//------------- Function ---------
	public void Clear()
	{
		// Clear blanks the fields of the stored unit object itself, so that object changes
		// wherever else it is referenced. SetStrongHoldUnit must have run first, or this first
		// write throws.
		_StrongHoldUnit.GameID			= string.Empty;
		_StrongHoldUnit.Heros.Clear();
		_StrongHoldUnit.UserLevel		= 0;
		_StrongHoldUnit.UserName		= string.Empty;
	}

	public void SetStrongHoldUnitIndex( int	StrongHoldUnitIndex )
	{
		_StrongHoldUnitIndex = StrongHoldUnitIndex;
	}

	public void SetStrongHoldUnit( GuildBattleStrongHoldUnit StrongHoldUnit)
	{
		_StrongHoldUnit = StrongHoldUnit;
	}
	//------------------------------------
}
