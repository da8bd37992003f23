/*
 * Builds a real-time PvP battle from SD_RealTimePvPBattleStart, turning the real-time PvP flag on
 * and enemy AI off. IsServer sets the perspective. On the server, the local deck fills the user
 * side and the opponent's heroes fill the enemy side. On a client these roles are swapped: the
 * local deck goes to the enemy lists with reversed positions, the opponent goes to the user lists,
 * and the names swap the same way. In fair mode the local heroes are rebuilt with fixed level,
 * grade, enchant and skill levels and no equipment. The map index comes straight from the session.
 */
using System;
using System.Collections.Generic;


public class scBattle_InitFromRealTimePvP :	scBattle_Initialization
{
	public override void Init(scBattle battleScene, SceneData sd = null)
	{
		// The flags are set before base.Init, so they are already in place for anything it
		// triggers.
		GameManager.Instance._isRealTimePvP = true;
		GameManager.Instance._isEnemyAI = false;
		
		if ( sd != null )
		{
			SD_RealTimePvPBattleStart battleStart = sd as SD_RealTimePvPBattleStart;
			battleScene._battleSceneInfo._strBattleKey = battleStart.battleKey;
		}

		base.Init(battleScene, sd);
	}

	protected override void SetUserName()
	{
		if (_sd != null)
		{
			SD_RealTimePvPBattleStart battleStart = _sd as SD_RealTimePvPBattleStart;
			
			// The server names itself ally and the opponent enemy; a client names the opponent
			// ally and itself enemy.
			if ( GameManager.Instance.IsServer() )
			{
				_battleScene._battleSceneInfo._userName_ally = GameInfo.Instance.User.UserName;
				_battleScene._battleSceneInfo._userName_enemy = battleStart.opponentName; // 타겟의 유저 명을 연결해 줍니다.
			}
			else
			{
				_battleScene._battleSceneInfo._userName_ally = battleStart.opponentName; // 타겟의 유저 명을 연결해 줍니다.
				_battleScene._battleSceneInfo._userName_enemy = GameInfo.Instance.User.UserName;
			}
		}
	}

	protected override void SetHeroSlotList_User()
	{
		{
			// Without session data the preset hero ID lists are used and no positions are
			// recorded.
			if( _sd == null) {
				foreach(int index in _battleScene._battleSceneInfo._userHeroList)
					_battleScene._battleSceneInfo._userSlotList.Add(new HeroSlot(index));
				return;
			}

			if ( GameManager.Instance.IsServer() )
				_battleScene._battleSceneInfo._editedPosInfoList_User = new List<Vector2_Int>();
			else
				_battleScene._battleSceneInfo._editedPosInfoList_Enemy = new List<Vector2_Int>();

			SD_RealTimePvPBattleStart battleStart = _sd as SD_RealTimePvPBattleStart;

			// Fair mode reads the ArenaFair deck; otherwise the Arena deck is used.
			InventoryDeck inventoryDeck = GameInfo.Instance.HeroDeck.GetDeck
				((battleStart.isFairMode)?eHeroDeckType.ArenaFair:eHeroDeckType.Arena);

			HeroInventory heroInventory = GameInfo.Instance.HeroInven;

			int slotCount = inventoryDeck.Count;

			InventoryDeckData slotData = null;
			HeroSlot heroSlot = null;
			
			for (int i = 0; i < slotCount; i++)
			{
				slotData = inventoryDeck.GetSlot(i);
				
				if (slotData.HeroID <= 0)
					continue;

				if (battleStart.isFairMode) // 공정 모드일 경우, 고정 능력치로 세팅해 줌
				{
					heroSlot = new HeroSlot();
					heroSlot.Set(slotData.HeroID);

					heroSlot.Level = 50;
					heroSlot.Grade = 4;
					heroSlot.EnchantLevel = 6;								// 강화

					int skillIndex = -1;

					SkillSlot skill = null;
					eNetData.Common.Skill skillSlot;

					// Slot 0 gets passive 1, slot 1 active 1, slot 2 passive 2 and slot 3 active
					// 2, each at skill level 50. A fifth slot, if Skills had one, would keep the
					// active 2 index, because no branch changes skillIndex there.
					for(int i2 = 0; i2 < heroSlot.Skills.Length; ++i2)
					{
						skill = heroSlot.Skills[i2];
						if (i2 == 0)
							skillIndex = heroSlot.SlotHeroInfo.GetPassiveSkill_1();
						if (i2 == 1)
							skillIndex = heroSlot.SlotHeroInfo.GetActiveSkill_1();
						if (i2 == 2)
							skillIndex = heroSlot.SlotHeroInfo.GetPassiveSkill_2();
						if (i2 == 3)
							skillIndex = heroSlot.SlotHeroInfo.GetActiveSkill_2();

						skillSlot = new eNetData.Common.Skill();
						skillSlot.SkillIDX = skillIndex;
						skillSlot.Level = 50;
						skill.Set(skillSlot);
					}

					// Every equipped item slot is cleared, so fair-mode heroes fight without
					// items.
					foreach (ItemSlot itemSlot in heroSlot.EquipItems)
					{
						itemSlot.Clear(); // 아이템 해제
					}
				}
				else // 강화된 모드일 경우, 그대로 사용함
					heroSlot = heroInventory.GetHero(slotData.HeroID); // 배치한 영웅 정보를 불러옴

				if ( GameManager.Instance.IsServer() )
				{
					_battleScene._battleSceneInfo._userSlotList.Add(heroSlot);
					_battleScene._battleSceneInfo._editedPosInfoList_User.Add(new Vector2_Int(slotData.PosX, slotData.PosY));
				}
				else
				{
					_battleScene._battleSceneInfo._enemySlotList.Add(heroSlot);
					// A client stores its own heroes with the slot's reversed coordinates.
					_battleScene._battleSceneInfo._editedPosInfoList_Enemy.Add(new Vector2_Int(slotData.GetReversePosX(), slotData.GetReversePosY()));
				}
			}
		}
	}
	
	protected override void SetHeroSlotList_Enemy()
	{
		{
			if( _sd == null) {
				foreach(int index in _battleScene._battleSceneInfo._enemyHeroList)
					_battleScene._battleSceneInfo._enemySlotList.Add(new HeroSlot(index));
				return;
			}
			
			if ( GameManager.Instance.IsServer() )
				_battleScene._battleSceneInfo._editedPosInfoList_Enemy = new List<Vector2_Int>();
			else
				_battleScene._battleSceneInfo._editedPosInfoList_User = new List<Vector2_Int>();

			SD_RealTimePvPBattleStart battleStart = _sd as SD_RealTimePvPBattleStart;

			int cnt = 0;
			// Heroes and positions are paired by the index cnt, so both lists must have the same
			// length.
			NSDebug.Assert(battleStart.opponentHeroList.Count == battleStart.opponentPosList.Count, string.Empty);
			foreach(HeroSlot heroSlot in battleStart.opponentHeroList)
			{
				// Positions are copied unchanged on both the server and the client; only the
				// target side differs.
				if ( GameManager.Instance.IsServer() )
				{
					_battleScene._battleSceneInfo._enemySlotList.Add(heroSlot);
					_battleScene._battleSceneInfo._editedPosInfoList_Enemy.Add
						(new Vector2_Int(battleStart.opponentPosList[cnt].x, battleStart.opponentPosList[cnt].y)); // 위치 정보 
				}
				else
				{
					_battleScene._battleSceneInfo._userSlotList.Add(heroSlot);
					_battleScene._battleSceneInfo._editedPosInfoList_User.Add
						(new Vector2_Int(battleStart.opponentPosList[cnt].x, battleStart.opponentPosList[cnt].y)); // 위치 정보 
				}
				
				++cnt;
			}
		}
	}

	protected override void SetBattleMap()
	{
		SD_RealTimePvPBattleStart battleStart = _sd as SD_RealTimePvPBattleStart;
		// Session data is required here; the map index is used as sent, without any table lookup.
		_battleScene._battleSceneInfo._tiledMapIndex = battleStart.mapIndex;
	}

	public override void Do() {
		_battleScene.OnBattleSceneInitEnd();
	}
}
