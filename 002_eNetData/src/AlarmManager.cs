/*
 * Tracks on/off alarm flags for game notifications: one bool per eAlarm value, one per
 * eBuildingAlarm value, and a list of item IDs marked as new. Each check method reads current
 * state from the GameInfo singleton or DbManager tables, works out a bool, and stores it through
 * SetAlarm or SetBuildingAlarm. The stored value is returned, so callers both refresh the flag and
 * get the answer in one call. Init clears both flag arrays and then recomputes six alarms from
 * live state. Reset clears only the general alarms. The hero checks share the soul-stone and
 * enchant rules used by IsHeroEvent.
 */
using System.Collections.Generic;


public class AlarmManager : GameInfoEntity
{
	/// <summary>
	/// Indexed by the eAlarm value cast to int; ALARM_MAX sets the size, so it must stay after the
	/// last real alarm value.
	/// </summary>
	private bool[]	_alarmState = new bool[(int)eAlarm.ALARM_MAX];
	private bool[]	_buildingAlarmState = new bool[(int)eBuildingAlarm.END];
	/// <summary>
	/// Filled only by AddNewItem and emptied only by ClearNewItemList; neither Init nor Reset
	/// touches it.
	/// </summary>
	List<long>		_newItemList = new List<long>();
	
	public void Init()
	{
		for ( int i = 0; i < _alarmState.Length; ++i )
			_alarmState[i] = false;

		for ( int i = 0; i < _buildingAlarmState.Length; ++i )
			_buildingAlarmState[i] = false;

		// These run after the arrays are cleared, so only these six alarms come back true right
		// away. Hero persuade, post, adventure stage and new-item flags stay false until their own
		// checks are called.
		IsHeroEvent();
		IsMissionReward();
		IsAchieveReward();
		IsGetFreeItem();
		HasInviteUsers();
		IsCompleteSocketCollect();
	}

	/// <summary>
	/// Building alarms and the new-item list are kept; only the general flags drop to false.
	/// </summary>
	public void Reset()
	{
		for ( int i = 0; i < _alarmState.Length; ++i )
			_alarmState[i] = false;
	}
	
	public bool GetAlarm(eAlarm alarmType)
	{
		int i = (int)alarmType;
		// An out-of-range value reads as false instead of throwing.
		if (0 <= i && i < _alarmState.Length)
			return _alarmState[i];
		return false;
	}
	
	/// <summary>
	/// Returns the value it stored, so checks can end with return SetAlarm(...). An out-of-range
	/// type stores nothing and returns false even when state is true.
	/// </summary>
	public bool SetAlarm(eAlarm alarmType, bool state)
	{
		int i = (int)alarmType;
		if (0 <= i && i < _alarmState.Length)
		{
			_alarmState[i] = state;
			return state;
		}
		return false;
	}

	public bool GetBuildingAlarm(eBuildingAlarm alarmType)
	{
		int i = (int)alarmType;
		if (0 <= i && i < _buildingAlarmState.Length)
			return _buildingAlarmState[i];
		return false;
	}
	
	public bool SetBuildingAlarm(eBuildingAlarm alarmType, bool state)
	{
		int i = (int)alarmType;
		if (0 <= i && i < _buildingAlarmState.Length)
		{
			_buildingAlarmState[i] = state;
			return state;
		}
		return false;
	}
	
	public void ClearNewItemList()
	{
		_newItemList.Clear();
		// With the list now empty, IsNewItem sets Item_NewItem to false.
		IsNewItem();
	}
	
	// Is show hero alarm?
	public bool IsShowHeroPersuade()
	{
		bool isShow = ns.Single<GameInfo>.Instance.HeroPersuade.IsShowPersuadeUI;
		return SetAlarm(eAlarm.Hero_Persuade, isShow);
	}

	// Is receivable post?
	public bool IsPostNotice()
	{
		bool isPost = ns.Single<GameInfo>.Instance.Post.HasPost();
		return SetAlarm(eAlarm.Post_IsPostItem, isPost);
	}

	// Is open new stage of adventure?
	public bool IsOpenAdventureNewStage()
	{
		// Each stored last index is compared with one rebuilt from the user's dungeon data. A
		// difference in normal, hard or day-of-week sets the flag and returns early. The
		// day-of-week index is only computed once the first two match.
		int normalLastIndex = ns.Single<GameInfo>.Instance.Adventure.GetLastDungeonIndex_ByUserDungeonData((int)eFieldType.NORMAL);
		int hardLastIndex = ns.Single<GameInfo>.Instance.Adventure.GetLastDungeonIndex_ByUserDungeonData((int)eFieldType.HARD);

		if (ns.Single<GameInfo>.Instance.Adventure.LastNormalDungeonIndex != normalLastIndex)
			return SetBuildingAlarm(eBuildingAlarm.Adventure_NewStage, true);

		if (ns.Single<GameInfo>.Instance.Adventure.LastHardDungeonIndex != hardLastIndex)
			return SetBuildingAlarm(eBuildingAlarm.Adventure_NewStage, true);

		int weekLastIndex = ns.Single<GameInfo>.Instance.Adventure.GetLastDungeonIndex_ByUserDungeonData((int)eFieldType.DAYOFWEEK);

		if (ns.Single<GameInfo>.Instance.Adventure.LastDayOfWeekDungeonIndex != weekLastIndex)
			return SetBuildingAlarm(eBuildingAlarm.Adventure_NewStage, true);

		// All three indices match, so the new-stage flag is turned off.
		return SetBuildingAlarm(eBuildingAlarm.Adventure_NewStage, false);
	}

	// Is reward of adventure?
	public bool IsAdventureReward()
	{
		bool isReward = false;

		return isReward;
	}

	// Is reward of fair?
	public bool IsColosseumReward()
	{
		bool isReward = false;

		return isReward;
	}

	// Is reward of arena?
	public bool IsArenaReward()
	{
		bool isReward = false;

		return isReward;
	}

	// Is reward of conquest?
	public bool IsConquestReward()
	{
		bool isReward = false;

		return isReward;
	}

	// Is available conquest revenge?
	public bool IsPossibleConquestRevenge()
	{
		bool isPossible = false;

		return isPossible;
	}

	// Is available week dungeon ticket?
	public bool IsAvailableWeekDungeonTicket()
	{
		bool isAvailTicket = false;

		return isAvailTicket;
	}

	// 채광 상자 생산 가능 여부
	public bool IsPossibleItemMineProduction()
	{
		bool bPossible = false;

		return bPossible;
	}

	// 채광 상자 생산 완료 여부
	public bool IsCompleteItemMineProduction()
	{
		bool bComplete = false;

		return bComplete;
	}

	// 무료 소환
	public bool IsSummonHeroToFreeInPub()
	{
		bool bFree = false;

		return bFree;
	}

	public bool IsAvailableTrainingPoint()
	{
		return false;
	}
	
	// 요새 건설 가능 여부
	public bool IsPossibleBuildFortressBuilding()
	{
		bool bPossile = false;

		return bPossile;
	}
	
	// 영웅 새 업데이트 이벤트 확인
	public bool IsHeroEvent()
	{
		HeroInventory heros = ns.Single<GameInfo>.Instance.HeroInven;
		// Goes through every hero in the full list and stops at the first that qualifies. An owned
		// hero qualifies by grade-up, enchant, skill level-up or history reward. An unowned hero
		// qualifies if it can be summoned.
		for (int i = 0, cnt = heros.AllHeroCount; i < cnt; ++i)
		{
			HeroSlot hero = heros.all_GetHeroAt(i);
			if (heros.HasHero(hero.HeroID))
			{
				if (IsPossibleGradeUp(hero) ||
					IsPossibleEnchant(hero) ||
					IsPossibleSkillLevelUp(hero) ||
					IsPossibleReadHistory(hero))

					return SetAlarm(eAlarm.Hero_NewEvent, true);
			}
			else
			{
				if (IsSummonHero(hero))
					return SetAlarm(eAlarm.Hero_NewEvent, true);
			}
		}

		// No hero qualified, so Hero_NewEvent is cleared.
		return SetAlarm(eAlarm.Hero_NewEvent, false);
	}

	// is possible summon hero?
	public bool IsSummonHero(HeroSlot slot)
	{
		long invenCount = 0;
		long needCount = 0;

		// If the piece item or grade index is 0 or less, the held or needed count stays 0, and the
		// result is false.
		if (0 < slot.SlotHeroInfo.hero_piece_item)
			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(slot.SlotHeroInfo.hero_piece_item, out invenCount);

		int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(slot.SlotHeroInfo.grade_index, slot.Grade);
		if (0 < slot.SlotHeroInfo.grade_index)
			needCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(slot.SlotHeroInfo.grade_index, nextGrade);

		// Example: the next grade needs 30 pieces. Holding 45 returns true; holding 20 returns
		// false.
		if(0 < needCount && needCount <= invenCount) 
			return true;

		return false;
	}

	// is possible equipment hero?
	public bool IsPossibleItemEquipment(HeroSlot slot)
	{
		bool bPossible = false;

		return bPossible;
	}

	// is possible grade up hero?
	public bool IsPossibleGradeUp(HeroSlot slot)
	{
		long invenCount = 0;
		long needCount = 0;

		int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(slot.SlotHeroInfo.grade_index, slot.Grade);
		if (0 < slot.SlotHeroInfo.grade_index)
			needCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(slot.SlotHeroInfo.grade_index, nextGrade);

		if (0 < slot.SlotHeroInfo.hero_piece_item)
			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(slot.SlotHeroInfo.hero_piece_item, out invenCount);

		// Uses the same soul-stone rule as IsSummonHero, but also requires the hero to be below
		// MaxGrade.
		if (slot.Grade < slot.MaxGrade && 
			0 < needCount && needCount <= invenCount) 
			return true;

		return false;
	}

	public bool IsPossibleEnchant(HeroSlot slot)
	{
		// Level 10 is treated as the cap here. Anything at or above it cannot be enchanted
		// further.
		if (slot.EnchantLevel >= 10)
			return false;

		HERO_EnchantInfo expected = DbManager.Instance._data_Hero_Enchant.GetData(slot.SlotHeroInfo.enchant_index, slot.EnchantLevel + 1);
		if (expected == null)
			return false;

		// 비용 체크.
		if (ns.Single<GameInfo>.Instance.User.HasGold(expected.require_gold) == false)
			return false;

		// 재료 체크.
		ItemInfo item1 = DbManager.Instance._data_Item_List.GetData(expected.item_id1);
		ItemInfo item2 = DbManager.Instance._data_Item_List.GetData(expected.item_id2);
		ItemInfo item3 = DbManager.Instance._data_Item_List.GetData(expected.item_id3);
		ItemInfo item4 = DbManager.Instance._data_Item_List.GetData(expected.item_id4);

		// Up to four materials are checked. A slot with no item row or a required value of 0 or
		// less is skipped, so unused slots never block the enchant.
		ItemInfo[] itemInfos = { item1, item2, item3, item4 };
		int[] itemValues = { expected.item_value1, expected.item_value2, expected.item_value3, expected.item_value4 };

		for (int i = 0; i < itemInfos.Length; ++i)
		{
			ItemInfo info = itemInfos[i];
			int value = itemValues[i];

			if (info == null || 0 >= value)
				continue;

			long invenCnt = 0;
			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(info.index, out invenCnt);

			// Example: 5 needed and 3 held returns false at once, whatever the other slots hold.
			if (invenCnt < value)
				return false;
		}

		// Reached only when the gold check passed and every used material slot is covered.
		return true;
	}

	public bool IsPossibleSkillLevelUp( HeroSlot hero )
	{
		if ( hero == null )
			return false;

		if ( !ns.Single<GameInfo>.Instance.HeroInven.HasHero( hero.HeroID ) )
			return false;

		if ( !ns.Single<GameInfo>.Instance.Skill.HasSkillPoint() )
			return false;

		// A hero with no skill array falls through to false.
		if ( hero.Skills != null )
		{
			int maxLimitLevel = DbManager.Instance._data_Hero_EnchantBase.GetMaxLimitSkillLevel();
			int limitLevel = DbManager.Instance._data_Hero_EnchantBase.GetLimitSkillLevel( hero.EnchantLevel );

			for ( int i = 0; i < hero.Skills.Length; ++i )
			{
				SkillSlot slot = hero.Skills[i];

				if ( slot == null || slot.IsEmpty() )
					continue;

				// maxLimitLevel is a global ceiling. limitLevel below depends on the hero's
				// enchant level and is applied only when the next level has a table row.
				if ( slot.Level >= maxLimitLevel )
					continue;

				SKill_LevelInfo info = DbManager.Instance._data_SkillLevel.GetData( slot.Level + 1 );

				if ( info == null )
					continue;

				// Example: with limitLevel 5, a skill at level 5 is skipped, and a skill at level
				// 4 only needs the hero's grade and enough gold for level 5.
				if ( slot.Level < limitLevel )
				{
					if ( slot.Info.Grade_Learn > 0 && hero.Grade < slot.Info.Grade_Learn )
						continue;

					// Returns at the first skill the user can afford, so later skills are not
					// examined.
					if ( ns.Single<GameInfo>.Instance.User.HasGold( info.requireGold ) )
						return true;
				}

			}
		}

		return false;
	}

	public void AddNewItem(long itemID)
	{
		// Duplicates are added as given, and the Item_NewItem flag is not refreshed until
		// IsNewItem() is called.
		_newItemList.Add(itemID);
	}

	public bool IsNewItem(long itemID)
	{
		// IDs of 0 or below are never reported as new. The search is linear over the whole list.
		if(0 < itemID)
		{
			for (int i = 0; i < _newItemList.Count; ++i)
			{
				if (_newItemList[i] == itemID)
					return true;
			}
		}

		return false;
	}

	// a new item is exist? 
	public bool IsNewItem()
	{
		bool bExist = (null != _newItemList && 0 < _newItemList.Count);
		return SetAlarm(eAlarm.Item_NewItem, bExist);
	}
	
	// 일일 퀘스트 Reward 존재여부 확인
	public bool IsMissionReward()
	{
		bool isExistReceivableDaily = ns.Single<GameInfo>.Instance.Missiont.IsAvailableDailyReward();
		return SetAlarm(eAlarm.Mission_Reward, isExistReceivableDaily);
	}
	
	public bool IsAchieveReward()
	{
		bool isAchieveReward = ns.Single<GameInfo>.Instance.MissionAchi.IsAvailableReward();
		return SetAlarm( eAlarm.Achieve_Reward, isAchieveReward );
	}
	
	public bool IsGetFreeItem()
	{
		bool isGetFreeItem = ns.Single<GameInfo>.Instance.ItemSummon.IsAbleToSummonFreeItem();
		return SetAlarm(eAlarm.Item_FreeGet , isGetFreeItem);
	}
	
	public bool HasInviteUsers()
	{
		bool hasInviteUsers = (0 < ns.Single<GameInfo>.Instance.Friend.InviteCount);
		return SetAlarm( eAlarm.HasInviteUser , hasInviteUsers );
	}

	public bool IsCompleteSocketCollect()
	{
		List<SocketGatheringData> list = ns.Single<GameInfo>.Instance.socketGathering.GetList();
		// Any single completed gathering entry is enough to set the flag.
		foreach (SocketGatheringData data in list)
		{
			if (true == data.Complete)
				return SetAlarm(eAlarm.CompleteSocketStoneCollect, true);
		}

		return SetAlarm(eAlarm.CompleteSocketStoneCollect, false);
	}

	public bool IsPossibleReadHistory(HeroSlot hero)
	{
		if (hero == null)
			return false;

		bool have = ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID);

		if (!have)
			return false;

		// Scans every history reward row. A row counts only when its index equals the hero's ID
		// and its enchant threshold is above EnchantRewardStep but not above the current
		// EnchantLevel.
		HistoryRewardInfo[] historys = DbManager.Instance._data_HistoryReward._dataList;

		foreach(HistoryRewardInfo info in historys)
		{
			if( info.HistoryReward_Index == hero.HeroID)
			{
				// Example: reward step 2 and enchant level 5 match a row at threshold 3. A row at
				// 6 does not match yet, and one at 2 is already covered.
				if(info.HistoryReward_Enchant > hero.EnchantRewardStep 
					&& info.HistoryReward_Enchant <= hero.EnchantLevel)
					return true;
			}
		}

		return false;
	}

}
