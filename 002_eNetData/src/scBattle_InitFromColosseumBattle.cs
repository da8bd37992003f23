/*
 * Builds a colosseum battle from SD_ColosseumBattleStart session data. Init records the battle key
 * and an all-kill end condition. Names come from the local user and the target, and the map index
 * comes from GameInfo for colosseum mode. Up to two of the player's decks and the deck of each
 * target are turned into teams: the first team fills the flat slot and position lists, and each
 * later team is added as its own list pair. Do ends initialization right away.
 */
using System.Collections.Generic;

public class scBattle_InitFromColosseumBattle :  scBattle_Initialization
{
	public override void Init(scBattle battleScene, SceneData sd = null)
	{
		if( sd != null ) // 세션 연결
		{
			SD_ColosseumBattleStart battleStart = sd as SD_ColosseumBattleStart;
			battleScene._battleSceneInfo._strBattleKey = battleStart.battleKey;
			battleScene._battleSceneInfo._endCondition = BattleEndCondition.ALL_KILL;
		}

		base.Init(battleScene, sd);
	}

	protected override void SetBattleMap()
	{
		_battleScene._battleSceneInfo._tiledMapIndex = GameInfo.Instance.GetMapIndex(BattleMap_BattleMode.COLOSSEUM);
	}

	protected override void SetUserName()
	{
		// Without session data neither name is changed.
		if (_sd != null)
		{
			SD_ColosseumBattleStart battleStart = _sd as SD_ColosseumBattleStart;
			_battleScene._battleSceneInfo._userName_ally = GameInfo.Instance.User.UserName;
			_battleScene._battleSceneInfo._userName_enemy = battleStart.targetName; // 타겟의 유저 명을 연결해 줍니다.
		}
	}

	public override void SetBattleData()
	{
		base.SetBattleData();
	}
	
	protected override void SetHeroSlotList_User()
	{
		// Only the position list is recreated; heroes are appended to the existing _userSlotList.
		_battleScene._battleSceneInfo._editedPosInfoList_User = new List<Vector2_Int>();

		List<HeroSlot> teamList = null;
		List<Vector2_Int> teamPosList = null;
		
		HeroSlot heroSlot = null;
		HeroInventory heroInven = GameInfo.Instance.HeroInven;
		
		InventoryDeckData slotData = null;
		InventoryDeck deck = null;
		// deckCnt 0 and 1 select the first and second colosseum deck. A missing deck is skipped,
		// so if deck 0 is missing, the flat lists get no team at all.
		for (int deckCnt=0; deckCnt<2; ++deckCnt)
		{
			teamList = new List<HeroSlot>();
			teamPosList = new List<Vector2_Int>();

			deck = GameInfo.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum, deckCnt); // 1팀 이상일 경우, 2팀의 경우 두번째 데크가 인덱스

			if (deck == null) // 데크가 없을 경우,
				continue;

			for (int heroCnt=0; heroCnt<deck.Count; ++heroCnt)
			{
				slotData = deck.GetSlot(heroCnt);

				if (slotData.HeroID <= 0)
					continue;
				
				// 배치한 영웅 정보를 불러옴
				heroSlot = heroInven.GetHero(slotData.HeroID);

				teamList.Add(heroSlot);
				teamPosList.Add(new Vector2_Int(slotData.PosX, slotData.PosY));
			}


			// 유저 정보에 넣어줌.
			if (deckCnt == 0)
			{
				// Example: deck 0 with three heroes and deck 1 with two gives three flat entries
				// plus one extra team list of two.
				_battleScene._battleSceneInfo._userSlotList.AddRange(teamList);
				_battleScene._battleSceneInfo._editedPosInfoList_User.AddRange(teamPosList);
			}
			// 2팀 이상일 경우, 데크를 넣어줌
			else
			{
				_battleScene._battleSceneInfo._userSlotLists.Add(teamList);
				_battleScene._battleSceneInfo._editedPosInfoLists_User.Add(teamPosList);
			}
		}
	}


	protected override void SetHeroSlotList_Enemy()
	{
		_battleScene._battleSceneInfo._editedPosInfoList_Enemy = new List<Vector2_Int>();

		// No test-mode branch exists here, so _sd must be an SD_ColosseumBattleStart.
		SD_ColosseumBattleStart battleStart = _sd as SD_ColosseumBattleStart;

		List<HeroSlot> teamList = null;
		List<Vector2_Int> teamPosList = null;

		HeroDeck colosseumDeck = null;
		HeroDeckData slotData = null;

		// Each target contributes one team: target 0 goes to the flat enemy lists, and targets 1
		// and up become separate team lists.
		for (int enemyCnt=0; enemyCnt<battleStart.targetList.Count; ++enemyCnt)
		{
			teamList = new List<HeroSlot>();
			teamPosList = new List<Vector2_Int>();

			colosseumDeck = battleStart.targetList[enemyCnt].GetDeck();
			for (int deckCnt=0; deckCnt<colosseumDeck.SlotCount; ++deckCnt)
			{
				slotData = colosseumDeck.GetSlot(deckCnt);

				// Heroes are taken straight from the target's deck slots; empty slots (HeroID <=
				// 0) are skipped with their positions.
				if (slotData.Hero.HeroID <= 0)
					continue;

				teamList.Add(slotData.Hero);
				teamPosList.Add(new Vector2_Int(slotData.PosX, slotData.PosY));
			}

			// 상대 정보에 넣어줌.
			if (enemyCnt == 0)
			{
				_battleScene._battleSceneInfo._enemySlotList.AddRange(teamList);
				_battleScene._battleSceneInfo._editedPosInfoList_Enemy.AddRange(teamPosList);
			}
			// 2팀 이상일 경우, 데크를 넣어줌
			else
			{
				_battleScene._battleSceneInfo._enemySlotLists.Add(teamList);
				_battleScene._battleSceneInfo._editedPosInfoLists_Enemy.Add(teamPosList);
			}
		}
	}

	public override void Do() {
		// Initialization ends as soon as Do runs, with no check or wait.
		_battleScene.OnBattleSceneInitEnd();
	}
}
