/*
 * Holds the client-side guild battle state as six sub-objects: info, selected unit, stronghold
 * entry, attack deck, start and end. Each is created once with this object and handed out through
 * read-only properties, so callers change them in place. SortUnits first stamps each enemy
 * stronghold unit with a step, index, name and reward taken from the guild battle table. It then
 * picks the still-standing units of a single step. needBattleInfoRequest and
 * updateBattleInfoRequestTime together limit server requests to one per ten seconds of game time.
 */
using System.Collections.Generic;
using UnityEngine;
using eNetData.Common;
using System.Linq;
using ns;

/** @brief GuildBattle Data*/
public class GuildBattleData : GameInfoEntity
{
	//------------- Field ----------------

	private float _BattleInfoRequestTime = 0f;

	public int SelectIndex = 0;

	GuildBattleInfoData			_guildBattleInfoData			= new GuildBattleInfoData();			// 길드전 인포
	GuildBattleSelectUnitData	_guildBattleSelectUnitData		= new GuildBattleSelectUnitData();		// 선택된 보병
	GuildBattleEnterData		_guildBattleEnterData			= new GuildBattleEnterData();			// 진지정보
	GuildBattleAttackDeckData	_guildBatteAttackDeck			= new GuildBattleAttackDeckData();		// 출격정보
	GuildBattleStartData		_guildBattleStartData			= new GuildBattleStartData();			// 인게임 시작
	GuildBattleEndData			_guildBattleEndData				= new GuildBattleEndData();				// 인게임 종료

	public int GuardStep = 1;

	//------------- Function -------------
	public void Reset(){}

	//------------------------------------
	
	//------------- Function Get ---------
	public GuildBattleInfoData GuildBattleInfoData
	{
		get
		{
			return _guildBattleInfoData;
		}
	}
	public GuildBattleSelectUnitData GuildBattleSelectUnitData
	{
		get
		{
			return _guildBattleSelectUnitData;
		}
	}

	public GuildBattleEnterData GuildBattleEnterData
	{
		get
		{
			return _guildBattleEnterData;
		}
	}

	public GuildBattleAttackDeckData GuildBattleAttackDeckData
	{
		get
		{
			return _guildBatteAttackDeck;
		}
	}
	public GuildBattleStartData GuildBattleStartData
	{
		get
		{
			return _guildBattleStartData;
		}
	}
	public GuildBattleEndData GuildBattleEndData
	{
		get
		{
			return _guildBattleEndData;
		}
	}
	//------------------------------------

	//------------- Function -------------
	
	public List<eNetData.Common.GuildBattleStrongHoldUnit> SortUnits()
	{
		// Both this method and setUnitsStepAndIndex reach the enemy list through the GameInfo
		// singleton, so they act on the GuildBattle instance that GameInfo created, whichever
		// object they are called on.
		List<eNetData.Common.GuildBattleStrongHoldUnit> EnemyGuildBattleInfo = Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData.getEnemyStrongHoldUnits;
		List<eNetData.Common.GuildBattleStrongHoldUnit> ProcessList = new List<eNetData.Common.GuildBattleStrongHoldUnit>();
		List<int> EnemyUnitsStrep = new List<int>();
		int stepIndex = 0;
		int MaxStrep = 0;
		bool trueOrFalse = false;
	    
		//설정 Unit Unit 각각의 Step 과 Index 를 해줌.
		setUnitsStepAndIndex();
		// The table values are stamped first because the steps read below come from them. MaxStrep
		// is taken from the last unit in list order, and the step search below only accepts steps
		// from 1 up to that value.
		if(null != EnemyGuildBattleInfo && EnemyGuildBattleInfo.Count > 0)
		{
			MaxStrep = EnemyGuildBattleInfo.Last().step;
		}
		//최대 스탭수 리스트에 넣기
		for(int i = 1; i <= MaxStrep; i++)
		{
			EnemyUnitsStrep.Add(i);
		}

		//적들이 가진 Step 에 따른 처리
		for(int EnemiesCount = 0; EnemiesCount < EnemyGuildBattleInfo.Count; EnemiesCount++)
		{
			// The target step is the step of the first unit, in list order, that has a GameID, is
			// not defeated and has a step between 1 and MaxStrep. After that, only units with that
			// same step and a nonzero UserLevel are collected. Example: with steps 1,1,2,2,3 and
			// both step-1 units defeated, the step-2 units are returned.
			bool isDefeated = Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData.isDefeated( EnemyGuildBattleInfo[EnemiesCount].GameID );
			//적단위 이름 있으면 생성
			if(null != EnemyGuildBattleInfo[EnemiesCount].GameID && !isDefeated)
			{
				// trueOrFalse locks the target step after the first match, so later units cannot
				// change it.
				if(!trueOrFalse)
				{
					for(int i = 1; i <= EnemyUnitsStrep.Count; i++)
					{
						if(EnemyGuildBattleInfo[EnemiesCount].step == i)
						{
							stepIndex = i;
							trueOrFalse = true;
						}
					}
				}
				if(stepIndex == EnemyGuildBattleInfo[EnemiesCount].step)
				{
					if(0 != EnemyGuildBattleInfo[EnemiesCount].UserLevel)
						ProcessList.Add(EnemyGuildBattleInfo[EnemiesCount]);
				}
			}
		}
		trueOrFalse = false;

		return ProcessList;
	}

	private void setUnitsStepAndIndex()
	{
		int Step = 0;
		int Index = 0;
		int reward_battle_point = 0;

		List<eNetData.Common.GuildBattleStrongHoldUnit> EnemyGuildBattleInfo = Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData.getEnemyStrongHoldUnits;

		for(int EnemiesCount = 0; EnemiesCount < EnemyGuildBattleInfo.Count; EnemiesCount++)
		{
			// Row i of the guild battle table is paired with enemy unit i by position, so the
			// table needs at least as many rows as there are units. A field that fails to parse
			// becomes 0, since int.TryParse writes 0 on failure.
			int.TryParse( DbManager.Instance._data_GuildBattleInfo._dataList[EnemiesCount].step , out Step);
			int.TryParse( DbManager.Instance._data_GuildBattleInfo._dataList[EnemiesCount].index , out Index);
			int.TryParse( DbManager.Instance._data_GuildBattleInfo._dataList[EnemiesCount].reawrd_battle_point , out reward_battle_point);
			EnemyGuildBattleInfo[EnemiesCount].step = Step;
			EnemyGuildBattleInfo[EnemiesCount].index = Index;
			EnemyGuildBattleInfo[EnemiesCount].strName = DbManager.Instance._data_GuildBattleInfo._dataList[EnemiesCount].name;
			EnemyGuildBattleInfo[EnemiesCount].rewardbattlepoint = reward_battle_point;
		}
	}

	/** @brief 서버에 정보 요청해야 하는지 여부. */
	public bool needBattleInfoRequest()
	{
		float time = Time.time;
		// Example: if the last update was at 100.0 s, a call at 105 returns false and one at 110
		// returns true. While the stamp is still 0, calls in the first 10 s of play also return
		// false.
		if( time - _BattleInfoRequestTime < 10f ) {
			return false;
		}
		return true;
	}

	/** @brief 전투 정보 요청 시간 갱신 */
	public void updateBattleInfoRequestTime()
	{
		// Call this after sending the request, so the next ten-second window starts from now.
		_BattleInfoRequestTime = Time.time;
	}
	//------------------------------------
}
