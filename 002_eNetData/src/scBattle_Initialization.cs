/*
 * Prepares a battle scene before it runs. It links the P2P and user command components, fills the
 * scene info with civilizations, user names and both hero slot lists, starts the loading UI and
 * picks the tiled map. Init fixes the order of these steps, and subclasses change single steps
 * through the virtual hooks. A null scene data object means test mode. In test mode, hero slots
 * are built from the adventure battle's hero lists and test stats instead of the player's deck and
 * the target's deck.
 */
using System;


/// <summary>
/// 현 scBattle.Init 에 있는 처리들 분리
/// </summary>
public class scBattle_Initialization {

    // -------------------------------------------------
	protected scBattle		_battleScene;
	public SceneData		_sd;

    // -------------------------------------------------
    public scBattle_Initialization() {
    }

    /// <summary>
    /// _battleScene and _sd are assigned before the Set methods, which read both. The map is chosen
    /// only after the loading UI has started.
    /// </summary>
    public virtual void Init(scBattle battleScene, SceneData sd = null) {
		if( GameManager.Instance._isRealTimePvP ) {
			GameManager.Instance._p2pNetMgr = GameGlobal.Inst._p2pNetworkMgr;
			// Realtime PvP with no scene data runs as a local test battle. It sets the network
			// manager's test flag and adds a P2PTestBattle component to the GameManager object.
			if( sd == null ) {
				GameManager.Instance._p2pNetMgr._battleTestMode = true;
				GameManager.Instance.gameObject.AddComponent<P2PTestBattle>();
			}
		}

		GameManager.Instance._facade._P2PNetworkCommunicator	= GameGlobal.Inst._p2pNetworkCom;
		GameManager.Instance._facade._UserCommandController		= GameGlobal.Inst._userCmdCtrl;

        P2PNetworkCommunicator.Inst.Init();
        UserCommandController.Inst.Init();

		_battleScene					= battleScene;
        _sd							= sd;

		SetCivilization( );
		SetBattleData_Pre( );
        SetBattleData();
		SetUserName( );


        BattleUI.Instance._battleSceneLoadingUI.StartUI(_battleScene);

        if (_battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL) {
            BattleUI.Instance._battleSceneLoadingUI.SetActive_TutorialLoadingBG(true);
        }
        else {
            BattleUI.Instance._battleSceneLoadingUI.SetActive_TutorialLoadingBG(false);
        }

        // -----------------------------------
        SetBattleMap();
    }


    public virtual void SetBattleData_Pre() {
        
    }


    public virtual void SetBattleData() {
        SetHeroSlotList_User();
        SetHeroSlotList_Enemy();
    }


	/// <summary>
	/// This does nothing in test mode. Otherwise, the user civilization is always set to Asia, and
	/// the enemy civilization is set only when a target exists.
	/// </summary>
	protected virtual void SetCivilization( ) {
		if ( _sd != null ) {
			NSDebug.Assert( _sd is SD_BattleStartBase, string.Empty );
			SD_BattleStartBase sd = _sd as SD_BattleStartBase;

			_battleScene._battleSceneInfo._userCiv		= deprecated.eCivilizationType.Asia;

			if ( sd.target != null ) {
				_battleScene._battleSceneInfo._enemeyCiv = sd.target.CivilizationType;
			}
		}
		
	}

	protected virtual void SetUserName( ) {
		if ( _sd != null ) {
			NSDebug.Assert( _sd is SD_BattleStartBase, string.Empty );
			SD_BattleStartBase sd = _sd as SD_BattleStartBase;
			
			// The ally name comes from the logged-in user, whatever the scene data holds.
			_battleScene._battleSceneInfo._userName_ally		= ns.Single<GameInfo>.Instance.User.UserName;
			
			if ( sd.target != null ) {
				_battleScene._battleSceneInfo._userName_enemy = sd.target.Name;
			}
		}
		
	}

   
    protected virtual void SetHeroSlotList_User() {

		if ( IsTestMode() ) {
			HeroSlot heroSlot									= null;
			int currIndex										= 0;
			
			AdvBattle_TestHeroInfo testHeroInfo					= null;
			foreach ( int heroIndex in _battleScene._battleSceneInfo._userHeroList ) {
				heroSlot										= new HeroSlot( heroIndex );
				
				// The test stats are looked up by position in the list, not by hero index; a null
				// result leaves the slot's defaults.
				testHeroInfo									= _battleScene._battleSceneInfo._info_AdventureBattle.GetTestHeroInfo( currIndex );
				if ( testHeroInfo != null ) {
					heroSlot.Level								= testHeroInfo._heroLevel;
					heroSlot.Grade								= testHeroInfo._heroGrade;
					heroSlot.EnchantLevel						= testHeroInfo._heroEnchantLevel;
				}

				_battleScene._battleSceneInfo._userSlotList.Add( heroSlot );

				++currIndex;
			}
		}
		else {
			// Outside test mode, _sd is expected to be an SD_BattleStartBase, and the deck is
			// picked by its myDeckIndex.
			SD_BattleStartBase sd									= ( _sd as SD_BattleStartBase );

			HeroSlot heroSlot										= null;
		    InventoryDeck deck										= ns.Single<GameInfo>.Instance.HeroDeck.GetDeck( sd.myDeckIndex, 0 );

		    for ( int index = 0; index < deck.Count; ++index ) {
				heroSlot											= deck.GetInvenHero( index );
				// Null and empty deck slots are skipped, so the slot list can be shorter than the
				// deck.
				if( heroSlot == null || heroSlot.IsEmpty() )
					continue;
			    
				_battleScene._battleSceneInfo._userSlotList.Add( heroSlot );
            }
		}
		
    }
   
    protected virtual void SetHeroSlotList_Enemy() {
		if ( IsTestMode() ) {
			HeroSlot heroSlot									= null;
			int currIndex										= 0;

			AdvBattle_TestHeroInfo testHeroInfo					= null;
			foreach ( int heroIndex in _battleScene._battleSceneInfo._enemyHeroList ) {
				heroSlot										= new HeroSlot( heroIndex );

				testHeroInfo									= _battleScene._battleSceneInfo._info_AdventureBattle.GetTestHeroInfo_Enemy( currIndex );
				if ( testHeroInfo != null ) {
					heroSlot.Level								= testHeroInfo._heroLevel;
					heroSlot.Grade								= testHeroInfo._heroGrade;
					heroSlot.EnchantLevel						= testHeroInfo._heroEnchantLevel;
				}

				_battleScene._battleSceneInfo._enemySlotList.Add( heroSlot );

				++currIndex;
			}
		}
		else {
			SD_BattleStartBase	sd										= ( _sd as SD_BattleStartBase );

			HeroSlot heroSlot										= null;

			// The enemy path needs a target in the scene data. SetCivilization and SetUserName
			// check for a null target, but this path does not.
			HeroDeck deck											= sd.target.GetDeck( );

		    for ( int index = 0; index < deck.SlotCount; ++index ) {
			    heroSlot											= deck.GetHero( index );

			    if ( heroSlot == null || heroSlot.IsEmpty() )
				    continue;

                _battleScene._battleSceneInfo._enemySlotList.Add( heroSlot );
            }
		}
	}

	protected virtual void SetBattleMap() {
        _battleScene._battleSceneInfo._tiledMapIndex = ns.Single<GameInfo>.Instance.GetMapIndex(BattleMap_BattleMode.DEFAULT);
    }

    public virtual void Do() {

	}

	/// <summary>
	/// Test mode is defined only by the absence of scene data; subclasses can override this rule.
	/// </summary>
	public virtual bool IsTestMode() {
		return ( _sd == null );
	}

	/// <summary>
	/// This copies an NPC's base values, grade, level and combat stats into a new stat object. As a
	/// side effect, it writes the hero's four skills into the slot passed in. Each skill is set
	/// from the hero info at the slot index given by the slot data, and each uses the NPC's single
	/// skill level.
	/// </summary>
	protected SinglePlay_NPCStat makeNpcStat( MonsterInfo npcInfo, HeroSlot heroSlot ) {

		SinglePlay_NPCStat result = new SinglePlay_NPCStat();

		result._baseCarisma 	= npcInfo.BaseCarisma;
		result._baseStrength 	= npcInfo.BaseStrength;

		// Every NPC built here gets these fixed type strings, whatever the monster info says.
		result._carismaType 	= "Cha_Type6";
		result._strengthType 	= "STR_Type6";

		result._grade 			= npcInfo.Hero_Grade;
		result._level 			= npcInfo.level;

		int index				= -1;
		SkillSlot[] skills 		= heroSlot.Skills;
		index					= heroSlot.Data.GetSlotIndex_Active1();
		skills[index].Set( heroSlot.SlotHeroInfo.active_skill1 );
		skills[index].Level		= npcInfo.Skill_level;
		
		index					= heroSlot.Data.GetSlotIndex_Active2();
		skills[index].Set( heroSlot.SlotHeroInfo.active_skill2 );
		skills[index].Level		= npcInfo.Skill_level;
		
		index					= heroSlot.Data.GetSlotIndex_Passive1();
		skills[index].Set( heroSlot.SlotHeroInfo.passive_skill1 );
		skills[index].Level		= npcInfo.Skill_level;
		
		index					= heroSlot.Data.GetSlotIndex_Passive2();
		skills[index].Set( heroSlot.SlotHeroInfo.passive_skill2 );
		skills[index].Level		= npcInfo.Skill_level;

		result.STAT_Physical_DMG 	= npcInfo.STAT_Physical_DMG;
		result.STAT_Physical_DEF 	= npcInfo.STAT_Physical_DEF;
		result.STAT_Magical_DMG 	= npcInfo.STAT_Magical_DMG;
		result.STAT_Magical_DEF 	= npcInfo.STAT_Magical_DEF;
		result.STAT_HP 				= npcInfo.STAT_HP;
		result.STAT_Critical 		= npcInfo.STAT_Critical;
		result.STAT_Avoid		 	= npcInfo.STAT_Avoid;
		result.STAT_Critical_DMG 	= npcInfo.STAT_CriticalDamage;

		return result;
	}
}
