using ns;

/** @brief GameInfo */
public class GameInfo : ISingleton
{
	public UserInfo User;										// 사용자 정보.
	public cConquestData Conquest;								// 정복 정보.
	public ItemInventory ItemInven;								// 아이템 목록
	public HeroInventory HeroInven;								// 영웅 목록
	public InventoryDeckList HeroDeck;							// 영웅 덱
	public SkillData Skill;										// 스킬 정보
	public CPostData Post;										// 우편 목록
	public Achievement Achi;									// 업적
	public HeroPersuadeData HeroPersuade;						// 영웅 소환 정보
	public ArenaRanking ArenaRank;								// 투기장 랭킹
	public ShopData Shop;										// 상점 목록
	public ShopPackageData ShopPackage;							// 상점 패키지
	public LevelUpPackageData LevelUpPackage;					// 레벨업 패캐지
	public LoadingData Loading;									// 로딩시 받은 데이터
	public ChatData Chat;										// 채팅
	public MiscData Misc;										// 기타 정보.
	public AdventureData Adventure;								// 모험 정보
	public ArenaGData Arena;									// 투기장 정보
	public MissionTime Missiont;								// 시간제 미션 정보
	public MissionAchieve MissionAchi;							// 업적 미션 정보
	public MissionEvent MissionEv;								// 이벤트 미션 정보
	public ItemGrade IGrade;									// 아이템 등급업 정보
	public ItemMix IMix;										// 아이템 재료 정보
	public ItemStat IStat;										// 아이템 스탯 정보
	public SocketStoneType SocketType;							// 소켓 종류 정보
	public SocketStoneCombine SocketCombine;					// 소켓 석 조합 정보
	public SocketStoneAmount SocketAmount;						// 소켓 석 합성 주문서 정보
	public SocketGathering socketGathering;						// 소켓 겸사 정보
	public AlarmManager Alarm;									// 알람 정보
	public TutorialData Tutor;									// 튜토리얼
	public ContentData ContentShopDat;							// 컨텐츠 데이터 정보
	public GuildRankingData GuildRanking;						// 길드 랭킹 리스트
	public MyGuildData MyGuild;									// 가입한 길드정보
	public GuildRaidInfo GuildRaid;								// 길드 레이드 정보
	public GuildBattleData GuildBattle;							// 길드 배틀
	public cFriendData Friend;									// 친구 정보
	public cItemSummonData ItemSummon;							// 아이템 감정/해체 정보
	public BillingData Billing;									// 과금 정보
	public ColosseumData Colosseum;                             // 콜로세움 정보
    public ExploreData Explore;                                 // 출정 정보
    public PopUpManager Popup;                                  // Pop Up 메니저
    
	#region Singleton
	bool _canUpdate = false;

	public static GameInfo Instance { get { return Single<GameInfo>.Instance; } }

    private static System.Collections.Generic.List<GameInfoEntity> _elems = new System.Collections.Generic.List<GameInfoEntity>();

    /// <summary>
    /// Every entity made here is also recorded in the shared list, so Reset reaches it; modules
    /// built any other way are skipped by Reset.
    /// </summary>
    public T Create<T>() where T : class, GameInfoEntity, new()
    {
        T obj = new T();
        if( obj != null )
        {
            _elems.Add(obj);
        }

        return obj;
    }

    // 생성자.
    public override void OnCreate()
    {
		_canUpdate = false;
		// The list is static, so clearing it first keeps a second OnCreate from leaving stale
		// entities behind.
		_elems.Clear();

		User			= Create<UserInfo>				();
		Conquest		= Create<cConquestData>			();
		ItemInven		= Create<ItemInventory>			();
		HeroInven		= Create<HeroInventory>			();
		HeroDeck		= Create<InventoryDeckList>		();
		Skill			= Create<SkillData>				();
		Post			= Create<CPostData>				();
		Achi			= Create<Achievement>			();
		HeroPersuade	= Create<HeroPersuadeData>		();
		ArenaRank		= Create<ArenaRanking>			();
		Shop			= Create<ShopData>				();
		ShopPackage		= Create<ShopPackageData>		();
		LevelUpPackage	= Create<LevelUpPackageData>	();
		Loading			= Create<LoadingData>			();
		Chat			= Create<ChatData>				();
		Misc			= Create<MiscData>				();
		Adventure		= Create<AdventureData>			();
		Arena			= Create<ArenaGData>			();
		Missiont		= Create<MissionTime>			();
		MissionAchi		= Create<MissionAchieve>		();
		MissionEv		= Create<MissionEvent>			();
		IGrade			= Create<ItemGrade>				();
		IMix			= Create<ItemMix>				();
		IStat			= Create<ItemStat>				();
		SocketType		= Create<SocketStoneType>		();
		SocketCombine	= Create<SocketStoneCombine>	();
		SocketAmount	= Create<SocketStoneAmount>		();
		socketGathering	= Create<SocketGathering>		();
		Tutor			= Create<TutorialData>			();
		Alarm			= Create<AlarmManager>			();
		ContentShopDat	= Create<ContentData>			();
		GuildRanking	= Create<GuildRankingData>		();
		MyGuild			= Create<MyGuildData>			();
		GuildRaid		= Create<GuildRaidInfo>			();
		GuildBattle		= Create<GuildBattleData>		();
		Friend			= Create<cFriendData>			();
		ItemSummon		= Create<cItemSummonData>		();
		Billing			= Create<BillingData>			();
        Colosseum       = Create<ColosseumData>         ();
        Explore         = Create<ExploreData>           ();
		Popup			= Create<PopUpManager>			();

		// 여려 정보에 대해 사전 작업이 필요한부분.
		HeroInven.Initialize( ItemInven, HeroDeck );
		// This wiring runs only after every module exists, because each Initialize call receives
		// other modules as arguments.
		HeroDeck.Initialize( HeroInven );
		User.Initialize( Achi, Conquest );
		Skill.Initialize( User );
		Adventure.Initialize( User );
		Missiont.Init( Alarm );
		MissionAchi.Init( Alarm );
		Conquest.Initialize( User, HeroDeck );
		socketGathering.Initialize();
		LevelUpPackage.Initialize( User );
		HeroPersuade.Initialize( User );
		GuildRaid.Initialize();
        Colosseum.Initialize( HeroDeck );
	}

    /// <summary>
    /// Update is turned off first; it stays off until AvailableUpdate is called again.
    /// </summary>
    public void Reset()
	{
        // 리셋중에...
		_canUpdate = false;

        for (int index = 0; index < _elems.Count; ++index )
        {
            _elems[index].Reset();
        }
	}

    // 업데이트 가능.
    public void AvailableUpdate()
    {
		_canUpdate = true;
    }
    public void Update()
    {
		// Until AvailableUpdate is called, Update does nothing, so User and Conquest are never
		// ticked while data is loading or resetting.
		if( _canUpdate == false )
		{
			return;
		}

		if( User != null ) User.Update();
		if( Conquest != null ) Conquest.Update();
    }
	#endregion Singleton

	#region HeroDeckData

	/** @brief 영웅 덱 정보 문자열로 얻기 */
	public string GetHeroDeckDataString( bool isHost, int randomMapIndex=-1, eHeroDeckType deckType = eHeroDeckType.ArenaFair )
	{
		bool boolType;
		// ArenaFair builds a fair deck: heroes come from their IDs only, with fixed level, grade,
		// enchant and skill values and no items, guild buff or territory.
		if( deckType == eHeroDeckType.ArenaFair ) {
			boolType = true;
		} else {
			boolType = false;
		}

		// 덱 영웅 데이터
		InventoryDeck heroDeck = HeroDeck.GetDeck( (int)deckType, 0 );		// 기본덱만 넣는다.
		InventoryDeckData deck = null;
		HeroSlot heroInfo = null;

		// 덱정보
		P2P_ArenaData info = new P2P_ArenaData();

		// 랜덤맵 인덱스 넣기.
		info._randomMapIndex = randomMapIndex;

		// 영웅정보 만들기
		info._heros = new System.Collections.Generic.List<P2P_HeroData>();

		// guild buff, territory count추가
        if (!boolType)
        {
            // Guild buff and territory count stay unset in the fair arena deck.
            info._guildBuff = Single<GameInfo>.Instance.MyGuild.BuffList;
            info._territoryCount = Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        }

		P2P_HeroData heroData = null;

		// 덱의 영웅정보를 수집하여 만든다.
		for( int i=0; i<heroDeck.Count; ++i )
		{
			deck = heroDeck.GetSlot( i );

			if( boolType ) {
				heroInfo = new HeroSlot();
				heroInfo.Set( deck.HeroID );
			} else {
				// 영웅 정보.
				heroInfo = HeroInven.GetHero( deck.HeroID );
			}
			// Slots whose hero cannot be resolved, or whose HeroID is 0, are left out, so the hero
			// list can be shorter than the deck.
			if( heroInfo == null ||
				heroInfo.HeroID == 0 ) {
				continue;
			}

			heroData = new P2P_HeroData();

			// 영웅 정보 수집.
			heroData.heroId						= heroInfo.HeroID;
			heroData._key						= heroInfo.Data.HeroKey;
			heroData._exp						= heroInfo.Data.Exp;
			// Fair decks use fixed stats: level 50, grade 4, enchant 6, and skill level 50.
			heroData._level						= boolType?50:heroInfo.Data.Level;
			heroData._grade						= boolType?4:heroInfo.Data.Grade;
			heroData._enchantLevel				= boolType?6:heroInfo.Data.EnchantLevel;
			heroData._gradeUpAddRate			= heroInfo.Data.GradeUpAddRate;

			// 스킬 정보 수집.
			heroData._skills = new System.Collections.Generic.List<P2P_SkillData>();
			P2P_SkillData skillData = null;
			SkillSlot skillInfo = null;

			for( int j=0; j<heroInfo.Skills.Length; ++j )
			{
				skillInfo = heroInfo.Skills[j];
				skillData = new P2P_SkillData();

				if (!boolType)
				{
					skillData._id = skillInfo.SkillIndex;
				}
				else
				{
					// In a fair deck the skill IDs come from the hero table in slot order passive
					// 1, active 1, passive 2, active 2; any slot beyond 3 keeps the default ID.
					if(j == 0)
					{
						skillData._id = heroInfo.SlotHeroInfo.GetPassiveSkill_1();
					}
					if(j == 1)
					{
						skillData._id = heroInfo.SlotHeroInfo.GetActiveSkill_1();
					}
					if(j == 2)
					{
						skillData._id = heroInfo.SlotHeroInfo.GetPassiveSkill_2();
					}
					if(j == 3)
					{
						skillData._id = heroInfo.SlotHeroInfo.GetActiveSkill_2();
					}
				}

				skillData._level = boolType?50:skillInfo.Level;

				heroData._skills.Add( skillData );
			}

			// 아이템 정보 수집.
			heroData._items = new System.Collections.Generic.List<P2P_ItemData>();
			P2P_ItemData itemData = null;
			P2P_ItemOptionData itemOptionData = null;
			P2P_ItemSocketData itemSocketData = null;
			if (!boolType) {
				foreach( ItemSlot itemInfo in heroInfo.EquipItems )
				{
					itemData = new P2P_ItemData();
					itemData._id_server		= itemInfo.ItemID;
					itemData._id			= itemInfo.ItemIndex;
					itemData._grade			= itemInfo.Grade;
					itemData._enchantLevel	= itemInfo.EnchantLevel;
					itemData._options = new System.Collections.Generic.List<P2P_ItemOptionData>();
					if( itemInfo.Options != null )
					{
						foreach( ItemOptionData itemOptionInfo in itemInfo.Options )
						{
							// Main options are not sent; only sub-options are serialized.
							if( itemOptionInfo != null && itemOptionInfo.IsMainOption == false )
							{
								itemOptionData = new P2P_ItemOptionData();

								itemOptionData._optionType	= itemOptionInfo.OptionType;
								itemOptionData._optionValue	= itemOptionInfo.OptionValue;
								itemOptionData._enchantValue= itemOptionInfo.EnchantValue;

								itemData._options.Add( itemOptionData );
							}
						}
					}

					itemData._sockets = new System.Collections.Generic.List<P2P_ItemSocketData>();
					if( itemInfo.SocketItems != null )
					{
						foreach( SocketItemSlot itemSocketInfo in itemInfo.SocketItems )
						{
							if( itemSocketInfo != null	&&
								itemSocketInfo.Info != null )
							{
								itemSocketData = new P2P_ItemSocketData();

								itemSocketData._socketItemId	= itemSocketInfo.Info.index;
								itemSocketData._enchantLevel	= itemSocketInfo.EnchantLevel;

								itemData._sockets.Add( itemSocketData );
							}
						}
					}

					heroData._items.Add( itemData );
				}
			}

			// The guest sends mirrored positions, so both peers place the decks on the same shared
			// board.
			if( isHost ) {
				heroData._posx = deck.PosX;
				heroData._posy = deck.PosY;
			} else {
				heroData._posx = deck.GetReversePosX();
				heroData._posy = deck.GetReversePosY();
			}

			info._heros.Add( heroData );
		}

		return NSJson.Serialize( info );
	}

	#endregion // HeroDeckData

	#region 인덱스 얻기

	/** @brief 맵 인덱스 얻기 */
	public int GetMapIndex( BattleMap_BattleMode mapMode = BattleMap_BattleMode.DEFAULT )
	{
		// 맵 정보 리스트를 가져온다.
		System.Collections.Generic.List<BattleMapInfo> mapInfoList = DbManager.Instance._data_battleMap.GetTotalList();

		// 현재 맵 모드에 해당하는 맵의 리스트를 가져온다.
		System.Collections.Generic.List<BattleMapInfo> filterList = DbManager.Instance._data_battleMap.GetDataList( mapMode );

		// 리스트의 수만큼 난수 생성 : 현재 맵 모드에 해당하는 각 맵의 서버 타입 행에 -1을 제외한 숫자를 입력한다.
		int currentMapModeMaxCount = filterList.Count;

		// 생성된 난수를 맵 인덱스로 컨버트 시킨다.
		int randomMapIndex = 0;

			// An empty filter list gives Range(0,0) = 0, and the next line then throws on the
			// index.
			randomMapIndex = UnityEngine.Random.Range( 0, currentMapModeMaxCount );

		BattleMapInfo selectedMap = filterList[randomMapIndex];

		// 기존의 맵정보 테이블에서 몇번째인지 인덱스를 찾아서 리턴 : 서버에서 전송된 숫자는 결국 전체 맵 리스트에서 해당 아이디를 찾을수 있게 된다.
		return mapInfoList.FindIndex( delegate( BattleMapInfo tempInfo )
		{
			// 단순하게 id만 비교 : mapid가 0번일 경우는 의도된 상황

			if( selectedMap.Equals( tempInfo ) == true )
				return true;
			return false;
		});
	}

	#endregion // 인덱스 얻기
}
