/*
 * Builds a guild battle from SD_GuildBattleStart. SetBattleData sets the key, guild mode and an
 * all-kill end condition before the base step. The user team comes from the deck the session
 * chooses, and the enemy team comes from the target's deck. Test mode uses preset hero IDs, the
 * map is the one GameInfo gives for conquest mode, and Do ends initialization at once.
 */
using System.Collections.Generic;

public class scBattle_InitFromGuildBattle :	scBattle_Initialization
{

	public override void SetBattleData()
	{
		// Values are written before base.SetBattleData runs, whereas the conquest initializer
		// writes after it.
		if(_sd != null)
		{
			SD_GuildBattleStart gbs = _sd as SD_GuildBattleStart;

			_battleScene._battleSceneInfo._strBattleKey = gbs.battleKey;
			_battleScene._battleSceneInfo._battleMode		= BattleMode.GUILD_BATTLE;
			_battleScene._battleSceneInfo._endCondition		= BattleEndCondition.ALL_KILL;
		}
		base.SetBattleData();
	}
	
	protected override void SetHeroSlotList_User()
	{
		if( IsTestMode() )
		{
			foreach(int index in _battleScene._battleSceneInfo._userHeroList)
				_battleScene._battleSceneInfo._userSlotList.Add(new HeroSlot(index));
		}else{
			_battleScene._battleSceneInfo._editedPosInfoList_User = new List<Vector2_Int>();
			
			SD_GuildBattleStart gbs = _sd as SD_GuildBattleStart;
			
			HeroSlot heroSlot = null;
			InventoryDeck heroDeck = GameInfo.Instance.HeroDeck.GetDeck(gbs.myDeckIndex);
			InventoryDeckData heroSlotData = null;
			for(int i = 0; i < heroDeck.Count; ++i)
			{
				 heroSlot = heroDeck.GetInvenHero(i);
				// Null or empty heroes are skipped; a hero with null slot data gets no position
				// entry.
				if ( heroSlot != null && !heroSlot.IsEmpty() ) {
					_battleScene._battleSceneInfo._userSlotList.Add(heroSlot);

					heroSlotData = heroDeck.GetSlot(i);
					if(heroSlotData != null)
						_battleScene._battleSceneInfo._editedPosInfoList_User.Add(new Vector2_Int(heroSlotData.PosX, heroSlotData.PosY));
				}
			}
		}
	}
	
	protected override void SetHeroSlotList_Enemy()
	{
		if( IsTestMode() )
		{
			foreach(int index in _battleScene._battleSceneInfo._enemyHeroList)
				_battleScene._battleSceneInfo._enemySlotList.Add(new HeroSlot(index));
		}else{
			SD_GuildBattleStart gbs = _sd as SD_GuildBattleStart;

			HeroSlot heroSlot = null;
			HeroDeck heroDeck = gbs.target.GetDeck();
			
			for(int i = 0; i < heroDeck.SlotCount; ++i)
			{
				heroSlot = heroDeck.GetHero( i );
				if ( heroSlot != null && !heroSlot.IsEmpty() ) 
					_battleScene._battleSceneInfo._enemySlotList.Add(heroSlot);
			}
		}
	}

	protected override void SetBattleMap()
	{
		// Guild battles reuse the conquest-mode map.
		_battleScene._battleSceneInfo._tiledMapIndex = GameInfo.Instance.GetMapIndex(BattleMap_BattleMode.CONQUEST);
	}

	public override void Do() {
		_battleScene.OnBattleSceneInitEnd();
	}
}
