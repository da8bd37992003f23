/*
 * Sets up an adventure battle on top of the single-play initializer. Init reads the dungeon, field
 * and battle key from SD_AdventureBattleStart, or in test mode only a preset dungeon index, and
 * loads the dungeon row. The overrides then use that row to fill the enemy name, civilizations,
 * both hero lists and the map. Enemy heroes are built from monster-table entries listed in the
 * row, each with an NPC stat for scripts. The row is also passed to the OnAdvBattleStart script
 * once the script manager starts.
 */
using System;
using System.Collections.Generic;



public class scBattle_InitFromAdventureBattle : scBattle_InitFromSinglePlayMode
{
	/// <summary>
	/// These three values are copied only from session data and stay zero in test mode.
	/// </summary>
	public int _dungeonIndex; // 세션에서 전달받은 던전 인덱스
	public int _fieldIndex; // 세션에서 전달받은 필드 인덱스
	public int _fieldType; // 세션에서 전달받은 필드 타입
	 
	/// <summary>
	/// Set on both Init paths and read by the name, enemy, map and script steps, so Init must run
	/// before them.
	/// </summary>
	private DungeonTableInfo _dungeonInfo = null; // 던전 테이블 정보
	/// <summary>
	/// Assigned only when session data exists; only the non-test enemy step reads it.
	/// </summary>
	private GameData_MonsterTable _monsterTable = null; // 몬스터 테이블

	public DungeonTableInfo dungeonInfo { get { return _dungeonInfo; } }
	public GameData_MonsterTable monsterTable { get { return _monsterTable; } }

	public override void Init(scBattle battleScene, SceneData sd = null)
	{
		// Session path: any SceneData type other than SD_AdventureBattleStart makes the cast yield
		// null, and the reads below then throw.
		if (sd != null) // 세션 연결
		{
			SD_AdventureBattleStart sd_broken = sd as SD_AdventureBattleStart;

			_dungeonIndex = sd_broken.dungeonIndex;
			_fieldIndex = sd_broken.FieldId;
			_fieldType = sd_broken.FieldType;
			_dungeonInfo = DbManager.Instance._data_DungeonTable.GetDungeonInfo(sd_broken.dungeonIndex);
			_monsterTable = DbManager.Instance._data_MonsterTable;

			battleScene._battleSceneInfo._strBattleKey = sd_broken.battleKey;

			// The dungeon row's clear mission and value become the battle's end condition.
			battleScene._battleSceneInfo._endCondition = _dungeonInfo.Clear_Mission;
			battleScene._battleSceneInfo._endCondition_value = _dungeonInfo.Clear_Value;
		}
		else // 테스트 모드
		{
			// Test path: the dungeon index comes from the adventure info already on the scene and
			// must be at least 1.
			int testDungeonIndex = battleScene._battleSceneInfo._info_AdventureBattle._dungenIndex;
			NSDebug.Assert(testDungeonIndex >= 1, "testDungeonIndex >= 1");

			_dungeonInfo = DbManager.Instance._data_DungeonTable.GetDungeonInfo(testDungeonIndex);
		}

		// Runs after the dungeon fields are set, so anything reached through base.Init already
		// sees them.
		base.Init(battleScene, sd);
	}

	protected override void SetUserName()
	{
		base.SetUserName();
		// The enemy display name is the dungeon row's Name resolved through StringUtil.
		_battleScene._battleSceneInfo._userName_enemy = StringUtil.GetString( _dungeonInfo.Name );
	}

	public override void SetBattleData()
	{
		base.SetBattleData();
	}
	
	protected override void SetCivilization()
	{
		// Only with session data are both sides forced to Asia; otherwise the civilizations
		// already on the scene info are kept.
		if( _sd != null )
		{
			_battleScene._battleSceneInfo._userCiv = deprecated.eCivilizationType.Asia;
			_battleScene._battleSceneInfo._enemeyCiv = deprecated.eCivilizationType.Asia;
		}
	}
	
	protected override void SetHeroSlotList_User()
	{
		if( !IsTestMode() )
		{
			// The position list is recreated, but heroes are appended to the existing
			// _userSlotList; entry i of each comes from the same deck slot.
			_battleScene._battleSceneInfo._editedPosInfoList_User = new List<Vector2_Int>();

			InventoryDeck inventoryDeck = GameInfo.Instance.HeroDeck.GetDeck(eHeroDeckType.Adventure);
			HeroInventory heroInventory = GameInfo.Instance.HeroInven;

			int slotCount = inventoryDeck.Count;

			InventoryDeckData slotData = null;
			HeroSlot heroSlot = null;

			for (int i = 0; i < slotCount; i++)
			{
				slotData = inventoryDeck.GetSlot(i);

				// Empty deck slots (HeroID <= 0) are skipped together with their positions.
				if (slotData.HeroID <= 0)
					continue;

				// 배치한 영웅 정보를 불러옴
				heroSlot = heroInventory.GetHero(slotData.HeroID);
				_battleScene._battleSceneInfo._userSlotList.Add(heroSlot);
				_battleScene._battleSceneInfo._editedPosInfoList_User.Add(new Vector2_Int(slotData.PosX, slotData.PosY));
			}
		}
		else
			base.SetHeroSlotList_User();
	}

	protected override void SetHeroSlotList_Enemy()
	{
		if( !IsTestMode() )
		{
			// Cleared first so the stat list holds only this dungeon's monsters, in Hero_ID1
			// order.
			_battleScene._battleSceneInfo._info_AdventureBattle._npcStatList.Clear();

			MonsterInfo monsterInfo = null;

			foreach(int index in _dungeonInfo.Hero_ID1)
			{
				// Each Hero_ID1 entry is a monster-table key; the monster row supplies the hero
				// ID, level, grade and enchant level.
				monsterInfo = _monsterTable.GetMonsterInfo(index);
				HeroSlot heroSlot = new HeroSlot(monsterInfo.Hero_ID);

				heroSlot.Level = monsterInfo.level;
				heroSlot.Grade = monsterInfo.Hero_Grade;
				heroSlot.EnchantLevel = monsterInfo.Enchant_level;

				// heroSlot을 수정 후 _enemySlotList에 추가해줌

				_battleScene._battleSceneInfo._enemySlotList.Add(heroSlot);

				// 로컬 스크립트에서 몬스터의 스텟을 조정할 때 사용할 정보
				SinglePlay_NPCStat simpleStat = makeNpcStat(monsterInfo, heroSlot);
				_battleScene._battleSceneInfo._info_AdventureBattle._npcStatList.Add(simpleStat);
			}
		}
		else
			base.SetHeroSlotList_Enemy();
	}

	protected override void SetBattleMap()
	{
		List<BattleMapInfo> totalMapList =
			DbManager.Instance._data_battleMap.GetTotalList();

		List<BattleMapInfo> adventureMapList =
			DbManager.Instance._data_battleMap.GetDataList(BattleMap_BattleMode.ADVENTURE);

		// Map_Num is 1-based within the adventure map list, so it must lie between 1 and the
		// list's count.
		NSDebug.Assert(1 <= _dungeonInfo.Map_Num
						&& !(_dungeonInfo.Map_Num > adventureMapList.Count), string.Empty);

		//전체 맵에서 현재 던전에서 사용하는 맵을 찾아 인덱스를 가져옴
		BattleMapInfo selectedMap = adventureMapList[_dungeonInfo.Map_Num - 1];
		// Converts the adventure-list pick into a position in the full map list; e.g. Map_Num 3
		// takes adventureMapList[2], and if that map sits at position 7 of the full list,
		// _tiledMapIndex becomes 7, or -1 when no entry matches.
		int battleMapIndex = totalMapList.FindIndex(delegate(BattleMapInfo tempInfo) 
		{ 
			if (selectedMap.Equals(tempInfo))
				return true;

			return false;
		});
		
		_battleScene._battleSceneInfo._tiledMapIndex = battleMapIndex;
	}

	protected override void InitScriptManager()
	{
		base.InitScriptManager();
		// The base step initializes the script manager first, then the dungeon row is passed as
		// the argument of OnAdvBattleStart.
		SinglePlayScriptManager.Inst.RunScript(false, "OnAdvBattleStart", new object[] {_dungeonInfo});
	}
}
