/*
 * Builds a conquest area battle from SD_AreaBattleStart. SetBattleData copies the battle type,
 * area and key after the base step. The user team comes from the deck the session chooses, and the
 * enemy team comes from the target's deck, optionally with NPC stats drawn from a conquest NPC
 * group. Test mode instead builds bare hero slots from preset hero ID lists. Do checks that every
 * hero on both sides has a positive ID before ending initialization.
 */
using System.Collections.Generic;

public class scBattle_InitFromConquestBattle :	scBattle_Initialization
{

	public override void SetBattleData()
	{
		base.SetBattleData();

		// The as-cast yields null both for missing session data and for another SceneData type; in
		// that case only the base step applies.
		SD_AreaBattleStart heroTransferControl = _sd as SD_AreaBattleStart;

		if( heroTransferControl == null )
			return;

		// Deck scores start at zero for each battle.
		_battleScene._battleSceneInfo._deckScore_User = 0;
		_battleScene._battleSceneInfo._deckScore_Enemy = 0;
		_battleScene._battleSceneInfo._conquestBattleType = heroTransferControl.battleType;
		_battleScene._battleSceneInfo._conquestArea = heroTransferControl.areaData;
		_battleScene._battleSceneInfo._strBattleKey = heroTransferControl.battleKey;
	}
	
	protected override void SetHeroSlotList_User()
	{
			// Test mode: each preset ID becomes a fresh HeroSlot, and no positions are recorded.
			if( IsTestMode() )
				foreach(int index in _battleScene._battleSceneInfo._userHeroList)
					_battleScene._battleSceneInfo._userSlotList.Add(new HeroSlot(index));
			else
			{
				_battleScene._battleSceneInfo._editedPosInfoList_User = new List<Vector2_Int>();

				SD_AreaBattleStart heroTransferControl = _sd as SD_AreaBattleStart;

				HeroSlot heroSlot = null;
				// myDeckIndex from the session chooses which of the player's decks fights.
				InventoryDeck heroDeck = GameInfo.Instance.HeroDeck.GetDeck(heroTransferControl.myDeckIndex);
				InventoryDeckData heroSlotData = null;
				for(int i = 0; i < heroDeck.Count; ++i) {
					heroSlot = heroDeck.GetInvenHero(i);
					// Null or empty heroes are skipped; a hero whose slot data is null is added
					// without a position.
					if ( heroSlot != null && !heroSlot.IsEmpty() ) {
						_battleScene._battleSceneInfo._userSlotList.Add(heroSlot);
						heroSlotData = heroDeck.GetSlot(i);
						if (heroSlotData != null)
							_battleScene._battleSceneInfo._editedPosInfoList_User.Add(new Vector2_Int(heroSlotData.PosX, heroSlotData.PosY));
					}
				}
			}
	}
	
	protected override void SetHeroSlotList_Enemy()
	{
			if( IsTestMode() )
				foreach(int index in _battleScene._battleSceneInfo._enemyHeroList)
					_battleScene._battleSceneInfo._enemySlotList.Add(new HeroSlot(index));
			else
			{

				SD_AreaBattleStart heroTransferControl = _sd as SD_AreaBattleStart;

				HeroSlot heroSlot = null;
				HeroDeck heroDeck = heroTransferControl.target.GetDeck();
				for(int i = 0; i < heroDeck.SlotCount; ++i)
				{
					heroSlot = heroDeck.GetHero( i );
					if ( heroSlot != null && !heroSlot.IsEmpty() ) 
						_battleScene._battleSceneInfo._enemySlotList.Add(heroSlot);
				}

				// A group index of 0 means no NPC group, so no NPC stats are built.
				if (heroTransferControl._conquestNpcGroupIndex != 0) {

					Conquest_NPC_ListInfo conquestNpcListInfo = DbManager.Instance._data_Conquest_Npc_List.getData(heroTransferControl._conquestNpcGroupIndex);

					if (conquestNpcListInfo != null) {
						// Entry i of hero_id is paired with deck slot i, not with the i-th added
						// enemy. Example: hero_id [501, 502] with no monster row for 502 yields
						// one stat, built from monster 501 and deck slot 0.
						for (int i = 0; i < conquestNpcListInfo.hero_id.Count; ++i) {
							int heroId = conquestNpcListInfo.hero_id[i];

							MonsterInfo monInfo = DbManager.Instance._data_MonsterTable.GetMonsterInfo(heroId);
							if (monInfo == null) { continue; }

							HeroSlot enemyHeroSlot = heroDeck.GetHero(i);

							SinglePlay_NPCStat simpleStat = makeNpcStat(monInfo, enemyHeroSlot);

							_battleScene._battleSceneInfo._info_ConquestBattle._npcStatList.Add(simpleStat);
						}
					}
				}
				
			}
	}


	public override void Do() {
		// An empty side counts as valid. Any slot with HeroID <= 0 on either side stops
		// initialization from ending, and an error is logged instead.
		bool datavalid = true;
		foreach(HeroSlot slo in _battleScene._battleSceneInfo._userSlotList) 
			if (slo.HeroID <=0)
				datavalid = false;
		foreach(HeroSlot slo in _battleScene._battleSceneInfo._enemySlotList) 
			if (slo.HeroID <=0)
				datavalid = false;
		if (datavalid == true)
		_battleScene.OnBattleSceneInitEnd();
		else NSDebug.DebugLogError("scBattle.OnRecvSceneData, datavalid == false");
	}

	protected override void SetBattleMap()
	{
		// The map index comes from GameInfo for conquest mode.
		_battleScene._battleSceneInfo._tiledMapIndex = GameInfo.Instance.GetMapIndex(BattleMap_BattleMode.CONQUEST);
	}
}
