/*
 * Builds a Babel single-play battle. Init takes the level, floor and a Babel key from
 * SD_BabelBattleStart when present. It then uses the floor to pick a row of the Babel table, which
 * drives the end condition, enemy civilization, enemy heroes and map. Enemy heroes come from Babel
 * NPC rows, all at the battle's level, with a matching NPC stat for scripts. Test mode requires a
 * test-deck flag, debug on and no session, and then falls back to the base behavior.
 */
using System;
using System.Collections.Generic;



public class scBattle_InitFromSinglePlay_Babel : scBattle_InitFromSinglePlayMode
{

	private GameData_SinglePlay_Babel _data_singlePlay_Babel = null;
	private GameData_SinglePlay_NPC_Babel _data_singlePlay_NPC_Babel = null;

	// 밖에서 읽기 전용으로만 사용
	private string _babelBattleKey = null;

	private SinglePlay_BabelInfo _babelInfo = null;

	/// <summary>
	/// Stays null unless Init received session data.
	/// </summary>
	public string babelBattleKey{get{return _babelBattleKey;}}
	public SinglePlay_BabelInfo babelInfo{get{return _babelInfo;}}

	public override void Init (scBattle battleScene, SceneData sd = null)
	{
		if ( sd != null)
		{
			SD_BabelBattleStart sd_broken = sd as SD_BabelBattleStart;

			battleScene._battleSceneInfo._info_BabelAttack._babel_level = sd_broken.level;
			battleScene._battleSceneInfo._info_BabelAttack._babel_floor = sd_broken.floor;
			_babelBattleKey = sd_broken.babelKey;
		}

		_data_singlePlay_Babel = DbManager.Instance._data_singlePlay_Babel;
		_data_singlePlay_NPC_Babel = DbManager.Instance._data_singlePlay_NPC_Babel;

		// 여기서 바벨에서 사용 될 데이터 다 갖고 있기

		int index = battleScene._battleSceneInfo._info_BabelAttack._babel_floor - 1;

		// The floor is 1-based but table rows are 0-based, so floor 3 reads GetInfo(2). Without
		// session data, the floor already on the scene info is used.
		_babelInfo = _data_singlePlay_Babel.GetInfo(index);

		// The Babel row's clear mission and value become the end condition.
		battleScene._battleSceneInfo._endCondition = _babelInfo.Clear_Mission;
		battleScene._battleSceneInfo._endCondition_value = _babelInfo.Clear_Value;

		base.Init(battleScene, sd);
	}

	public override bool IsTestMode()
	{
		// All three conditions must hold, so with session data this never reports test mode.
		return _battleScene._battleSceneInfo._info_BabelAttack._use_test_deck
			&& BattleDebugSetting.Instance.IsDebugOn() // 디버그 세팅도 켜줌.
			&& _sd == null; // 세션도 없어줌.
	}


	protected override void SetUserName()
	{
		if( !IsTestMode() )
		{
			_battleScene._battleSceneInfo._userName_ally = GameInfo.Instance.User.UserName;
			// The enemy label is fixed text joined with the floor and level; in test mode no names
			// are set at all.
			_battleScene._battleSceneInfo._userName_enemy = "정복탑 " 
				+ _battleScene._battleSceneInfo._info_BabelAttack._babel_floor
				+ "층, 레벨"
				+ _battleScene._battleSceneInfo._info_BabelAttack._babel_level;
		}
	}

	protected override void SetCivilization() // 전투에 사용될 문명 전달
	{
		if( !IsTestMode() )
		{
			_battleScene._battleSceneInfo._userCiv = deprecated.eCivilizationType.Asia;
			// The user side is always Asia, while the enemy's civilization comes from the Babel
			// row.
			_battleScene._battleSceneInfo._enemeyCiv = _babelInfo.civilization;
		}

	}

	protected override void SetHeroSlotList_Enemy()
	{
		if( !IsTestMode() )
		{
			// Every enemy uses the battle's level; only the grade comes from each NPC row.
			int level = _battleScene._battleSceneInfo._info_BabelAttack._babel_level;

			SinglePlay_NPC_BabelInfo npcInfo = null; // 바벨 NPC 정보

			foreach (int i in _babelInfo.hero_id)
			{
				npcInfo = _data_singlePlay_NPC_Babel.Get_NPC_Data(i);

				HeroSlot enemyHeroSlot = new HeroSlot(npcInfo.hero_id);

				enemyHeroSlot.Level = level;
				enemyHeroSlot.Grade = npcInfo.hero_grade;
				

				_battleScene._battleSceneInfo._enemySlotList.Add(enemyHeroSlot);
				
				// Stat values are copied straight from the NPC row. _npcStatList is not cleared
				// here, so entries are appended to whatever it already holds.
				SinglePlay_NPCStat simpleStat = new SinglePlay_NPCStat();

				simpleStat._baseCarisma = npcInfo.basecarisma;
				simpleStat._baseStrength = npcInfo.basestrength;
				simpleStat._carismaType = npcInfo.carismatype;
				simpleStat._strengthType = npcInfo.strengthtype;
				simpleStat._grade = npcInfo.hero_grade;
				simpleStat._level = level;

				_battleScene._battleSceneInfo._info_BabelAttack._npcStatList.Add(simpleStat); 
			}
		}
		else
			base.SetHeroSlotList_Enemy();
	}

	
	protected override void SetBattleMap()
	{
		List<BattleMapInfo> totalMapList =
			DbManager.Instance._data_battleMap.GetTotalList();

		List<BattleMapInfo> babelMapList =
			DbManager.Instance._data_battleMap.GetDataList(BattleMap_BattleMode.BABEL);

		// Map_index is 1-based within the Babel map list. For example, 2 picks babelMapList[1],
		// and that map's position in the full list becomes _tiledMapIndex, or -1 if FindIndex
		// finds no match.
		NSDebug.Assert(1 <= _babelInfo.Map_index 
						&& !(_babelInfo.Map_index > babelMapList.Count), string.Empty);

		//전체 맵에서 현재 바벨에서 사용하는 맵을 찾아 인덱스를 가져옴
		BattleMapInfo selectedMap = babelMapList[_babelInfo.Map_index - 1];
		int battleMapIndex = totalMapList.FindIndex(delegate(BattleMapInfo tempInfo) 
													{ 
														if (selectedMap.Equals(tempInfo))
															return true;		
														
														return false;
													});
	
		_battleScene._battleSceneInfo._tiledMapIndex = battleMapIndex;
	}


	public SinglePlay_NPC_BabelInfo GetRandomBabelNpc()
	{
		// The integer overload of Range excludes its upper bound, so any hero_id entry can be
		// picked; hero_id must not be empty.
		int ui_idx = UnityEngine.Random.Range(0, _babelInfo.hero_id.Count);
		int npc_idx = _babelInfo.hero_id[ui_idx];

		return _data_singlePlay_NPC_Babel.Get_NPC_Data(npc_idx);
	}
}
