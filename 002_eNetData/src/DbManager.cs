/*
 * Keeps the game's loaded data tables in one scene component that is reached through a lazily
 * found singleton. Init fills the asset table, two atlas tables and a long run of GameData-derived
 * tables. For each table it asks the bundle loader for an asset named after the table's type, then
 * casts with as, so a mismatch leaves the field null instead of throwing. Callers then read the
 * public fields directly, or fetch assets through GetAsset, which delegates to the asset table.
 * Init must run before any field is read or GetAsset is called; until then the fields hold null or
 * whatever was assigned before.
 */
using UnityEngine;

/// <summary>
/// Being a MonoBehaviour lets Instance locate it with FindObjectOfType. In Unity that only returns
/// active objects in loaded scenes, so an inactive or absent component leaves Instance null.
/// </summary>
public class DbManager : MonoBehaviour 
{
    // 싱글톤 객체
    [HideInInspector]
    public static DbManager _instance = null;

    // 에셋 데이터 테이블
    public AssetTable _assetTable = null;
    /// <summary>
    /// Init loads this from the literal asset name "AtlasTable_HeroFace". The asset and atlas
    /// tables are requested by fixed strings and their own types, unlike the GameData tables below.
    /// </summary>
    public AtlasTable _hero_FaceAtlasTable = null;
    public AtlasTable _hero_IllustAtlasTable = null;
    /// <summary>
    /// Loaded in Init from "AtlasTable_ContentShop", straight after the face atlas.
    /// </summary>
    public AtlasTable _contentShop_AtlasTable = null;

    // 게임 데이터
    public GameData_Unit                    _data_unitInfo          = null;     // 유닛 ID 테이블
    public GameData_UnitJob                 _data_unitJob           = null;     // 직업 ID 테이블
    /// <summary>
    /// First of the hero block in Init. The group, skin, level-cap, stat and star-up tables next to
    /// it load right after as separate assets, with no links between them enforced in this class.
    /// </summary>
    public GameData_Hero                    _data_hero              = null;     // 영웅 기본 정보 테이블 (이미지, 이름, 기본 프로필, 초기 스킬, 추월 스킬, 세트 스킬)
    public GameData_HeroGroup               _data_heroGroup         = null;     // 영웅 소속 그룹
    public GameData_Hero_Skin               _data_heroSkin          = null;     // 영웅 스킨
    public GameData_Hero_LevelMaxUP         _data_heroLevelMaxUp    = null;     // 병종 레벨업 영웅 Max 레벨 상승치
    public GameData_Hero_StatTable          _data_heroStat          = null;     // 영웅 스탯 테이블
    public GameData_Hero_StarUp             _data_starUp            = null;     // 영웅 승급
    /// <summary>
    /// The asset name comes from GameData_Default_Resource, which does not match this field's name.
    /// </summary>
    public GameData_Default_Resource        _data_defaultMaxResource = null;    // 기본 리소스 최대치
	/// <summary>
	/// Init loads this first, then Engage_C, then Engage_S, reversing the declared order of the
	/// last two. No load reads another field, so the order only changes the sequence of log lines.
	/// </summary>
	public GameData_GambleTable_Engage		_data_Gamble_Engage		= null;		// 설정값 테이블
	public GameData_GambleTable_Engage_S	_data_Gamble_Engage_S	= null;		// 상점 가챠 테이블
	public GameData_GambleTable_Engage_C	_data_Gamble_Engage_C	= null;		// 컨텐츠 가챠 테이블
    public GameData_LandType                _data_landType          = null;     // 땅 타입
    public GameData_Building                _data_building          = null;     // 건설물
    public GameData_Civilization            _data_civilization      = null;     // 문명 (단계별 레벨 최대치 정보, 문명별 건설물)
    public GameData_CivilizationLevel       _data_civilizationLevel = null;     // 문명별 레벨 증가 비용
    public GameData_Achievement             _data_achievement       = null;     // 업적
    // 단일-컨텐츠
    public GameData_ArenaRankReward         _data_arenaRankReward   = null;     // 아레나 랭킹 보상
    public GameData_ColosseumGrade          _data_colosseumGrade    = null;     // 콜로세움 등급
    public GameData_ColosseumReward         _data_colosseumReward   = null;     // 콜로세움 보상
    public GameData_Collection_Hero         _data_collectionHero    = null;     // 컬렉션 영웅 (싱글&멀티)
    public GameData_Collection_Set          _data_collectionSet     = null;     // 컬렉션 세트
    public GameData_AreaBot                 _data_areaBot           = null;     // 멀티 땅
    public GameData_AreaBot                 _data_dungeonBot        = null;     // 멀티 던전
    /// <summary>
    /// Both single-play tables are separate types, and Init loads them one after the other right
    /// after _data_areaBot.
    /// </summary>
    public GameData_SinglePlayNPC           _data_singlePlayNPC     = null;     // 멀티 스테이지 - 랜덤 대상을 위한 테이블
    public GameData_SinglePlay_Reward       _data_singlePlayReward  = null;     // 단일 - 멀티 스테이지 출전(캠페인), 여명(서바이벌) 테이블
    public GameData_BanWord                 _data_banWord           = null;     // 금지단어
    public GameData_BattleMap               _data_battleMap         = null;     // 전장 테이블
    public GameData_Skill                   _data_skill             = null;     // 스킬 테이블
    public GameData_HERO_Set_Skill          _data_setSkill          = null;     // 세트 스킬 테이블
    public GameData_String                  _data_String            = null;     // 문구 테이블
    public GameData_MapObject               _data_MapObject         = null;     // 오브젝트
    public GameData_BuffItem                _data_BuffItem          = null;     // 버프 테이블
    public GameData_BattleMap_Buff          _data_BattleMap_Buff    = null;     // 전장 버프 테이블
    public GameData_Army                    _data_Army              = null;     // 병사 연결 테이블
    public GameData_UnitType                _data_UnitType          = null;     // 병종 테이블
    /// <summary>
    /// Field name and type name differ; the asset loaded for it is the one named after
    /// GameData_Reward_capture.
    /// </summary>
    public GameData_Reward_capture          _data_RewardCapture     = null;     // 콜로세움 점령 보상 테이블
    public GameData_Shop                    _data_Shop              = null;     // 상점 테이블
    public GameData_ShopList                _data_ShopList          = null;     // 상점 교환품 리스트
    /// <summary>
    /// Requested as GameData_TerritoryMarket, so searching bundles for the field name would not
    /// find its asset.
    /// </summary>
    public GameData_TerritoryMarket         _data_Market            = null;     // 영토 노점 테이블
    public GameData_LandMap                 _data_LandMap           = null;     // 영토 전장 테이블
    public GameData_LandReward              _data_LandReward        = null;     // 영토 보상 테이블
    public GameData_AttendanceEvent         _data_Attendance        = null;     // 출석 이벤트
    /// <summary>
    /// The bot, difficulty and time invasion tables load back to back in Init.
    /// </summary>
    public GameData_InvasionBot             _data_BotInvasion       = null;     // 침공 NPC
    public GameData_InvasionDifficulty      _data_BotInvasionDifficulty = null; // 침공 난이도 테이블
    public GameData_InvasionTime            _data_BotInvasionTime       = null; // 침공 시간 테이블
    public GameData_SinglePlay_Babel        _data_singlePlay_Babel  = null;     // 멀티 스테이지 - 갤러그 테이블
    public GameData_SinglePlay_NPC_Babel    _data_singlePlay_NPC_Babel = null;  // 갤러그 전용 npc 테이블
    public GameData_Formation               _data_Formatiom         = null;     // 진형 테이블
    // 던전 관련
    public GameData_NPCSkill                _data_NpcSkill          = null;     // 횃불 스킬 테이블
    /// <summary>
    /// The dungeon group, from the NPC skill table through the monster table, loads in Init in the
    /// same order as declared here.
    /// </summary>
    public GameData_Atlantis                _data_Atlantis          = null;     // 던전 지도
    public GameData_AtlantisTile            _data_AtlantisTile      = null;     // 던전 타일
    public GameData_TerritoryG              _data_TerritoryG        = null;     // 지도그룹
    public GameData_DungeonTable            _data_DungeonTable      = null;     // 던전 국지점령
    public GameData_FieldTable              _data_FieldTable        = null;     // 미니필드
    public GameData_MonsterTable            _data_MonsterTable      = null;     // 몬스터
    // 아레나
    public GameData_ArenaReward             _data_ArenaReward       = null;     // 아레나 순위 보상 테이블
    /// <summary>
    /// The three arena timing tables are distinct types and therefore distinct assets, each loaded
    /// by its own type name.
    /// </summary>
    public GameData_Arena_Time_Table        _data_ArenaTime         = null;     // 아레나 - 시즌 시간 테이블
    public GameData_ArenaFair_Time_Table    _data_ArenaFairTime     = null;     // 아레나 - 시즌 시간 테이블(승점제)
    public GameData_Arena_TimeControlTable  _data_ArenaTimeControl  = null;     // 아레나 - 공통 제어 테이블
    // 장비
    public GameData_Equip_GradeRate         _data_Equip_GradeRate   = null;     // 가중치 - 장비 '등급' 부여
    /// <summary>
    /// Its asset is named after GameData_Equip_SOptionRate, not after the longer field name.
    /// </summary>
    public GameData_Equip_SOptionRate       _data_Equip_SpecializeOptionRate = null; // 가중치 - 영웅 및 클래스 별 '특화' 옵션 적용 비율
    public GameData_Equip_SocketRate        _data_Equip_SocketRate  = null;         // 가중치 - 장비 '소켓' 부여
    public GameData_Equip_EnchantRate       _data_Equip_EnchantRate = null;         // 가중치 - 아이템 '마법부여' 옵션 부여
    public GameData_HERO_Level              _data_Hero_Level        = null;         // 영웅 레벨
    public GameData_Hero_Grade              _data_Hero_Grade        = null;         // 영웅 등급
    public GameData_HERO_ArmyType           _data_Hero_ArmyType     = null;         // 영웅 병종
    public GameData_HERO_Enchant            _data_Hero_Enchant      = null;         // 영웅 마법부여
	public GameData_HERO_Enchant_Base		_data_Hero_EnchantBase	= null;			// 마법 부여 Base
    public GameData_ItemList                _data_Item_List         = null;         // 아이템 리스트
    public GameData_Item_Grade              _data_Item_Grade        = null;         // 아이템 등급
    public GameData_Item_MIX                _data_Item_Mix          = null;         // 아이템 조합 테이블
    public GameData_Item_STAT               _data_Item_Stat         = null;         // 아이템 스탯 테이블
    /// <summary>
    /// Loaded from the asset named after GameData_LordLevel, not after the field name.
    /// </summary>
    public GameData_LordLevel               _data_UserLevel         = null;         // 유저 군주 레벨 테이블
    public GameData_Map_Group               _data_MapGroup          = null;         // 전장 - 그룹 맵 (연속 된 전장)
    public GameData_Reward_Group            _data_RewardGroup       = null;         // 보상 그룹
    public GameData_SKill_Level             _data_SkillLevel        = null;         // 스킬 레벨
    public GameData_Single_Fortress_Table   _data_SingleFortress    = null;         // 싱글 요새 테이블
    public GameData_ClearMissionTable       _data_ClearMissionTable = null;         // 컨텐츠 클리어 테이블
    public GameData_Vip_Table               _data_Vip_Table         = null;         // VIP 테이블
    // 미션
    public GameData_MissionAchieve          _data_MissionAchieve    = null;         // 물품으로 해결하는 미션
    public GameData_MissionTime             _data_MissionTime       = null;         // 물품으로 해결하는 - 시간에 따라 해결하는 미션
    public GameData_MissionEvent            _data_MissionEvent      = null;         // 이벤트로 해결하는 미션
    public GameData_Money                   _data_Money             = null;         // 재화
    // 땅 점령 컨텐츠
    public GameData_ConquestMapArea         _data_ConquestArea      = null;         // 점령전 지도 위치
    /// <summary>
    /// Loaded by the type name GameData_ConquestMapDeployment, while _data_ConquestArea uses
    /// GameData_ConquestMapArea; the two are distinct assets.
    /// </summary>
    public GameData_ConquestMapDeployment   _data_ConquestMap       = null;         // 점령전 지도
    public GameData_ConquestReward          _data_ConquestReward    = null;         // 점령전 보상
    /// <summary>
    /// Its asset name comes from the type, GameData_ConquestVen, not from the field name.
    /// </summary>
    public GameData_ConquestVen             _data_ConquestBan       = null;         // 점령전 금지
	public GameData_Conquest_NPC_List       _data_Conquest_Npc_List = null;         // 점령전 npc 등장 확률
    public GameData_Conquest_NPC_Match      _data_Conquest_Npc_Match = null;        // 점령전 npc 트레잇 조합
    public GameData_ConquestGetReward       _data_ConquestGetReward = null;        // 점령전 요새 승리 보상 확률
    // 튜토리얼
    public GameData_ClassData               _data_ClassData         = null;         // 전체 클래스 데이터
    public GameData_Socket_Type             _data_SocketType        = null;         // 소켓 타입
    public GameData_Socket_Amount           _data_SocketAmount      = null;         // 소켓 개수
    public GameData_Socket_Combine          _data_SocketCombine     = null;         // 소켓 결합
    public GameData_Tutorial                _data_Tutorial          = null;         // 튜토리얼
    public GameData_Tutorial_Action         _data_Tutorial_Action   = null;         // 튜토리얼 연출
    public GameData_Tutorial_Dialogue       _data_Tutorial_Dialogue = null;         // 튜토리얼 대사
    public GameData_Tutorial_Touch          _data_Tutorial_Touch    = null;         // 튜토리얼 터치
    public GameData_BuyCount_Cost           _data_BuyCountCost      = null;         // 횟수 구매 비용
    public GameData_BuyCount_Limit          _data_BuyCountLimit     = null;         // 횟수 구매 횟수
    public GameData_SHOP_Contents           _data_SHOP_Contents     = null;         // 상점 분류 및 컨텐츠 테이블(클라 추가)
    // story
    public GameData_SingleStory             _data_SingleStory       = null;         // 싱글 스토리 테이블(클라 추가)
    /// <summary>
    /// Declared here but loaded near the end of Init, after _data_InApp_IOS. A field's position in
    /// this list has no bearing on load order.
    /// </summary>
    public GameData_ArenaFairHeroList       _data_ArenaFairHeroList = null;         // 승점제 아레나 영웅 리스트
    public GameData_ConquestBuff            _data_ConquestBuff      = null;         // 전략 보상 테이블
    public GameData_Tip                     _data_Tip               = null;         // 팁
    public GameData_HistoryReward           _data_HistoryReward     = null;         // 영웅담 테이블
    /// <summary>
    /// Shares its comment with _data_HistoryReward but is a separate type, GameData_HistoryStory,
    /// loaded as a separate asset.
    /// </summary>
    public GameData_HistoryStory            _data_HistoryStory      = null;         // 영웅담 테이블
    //타이틀
    public GameData_Title                   _data_Title             = null;         // 타이틀 테이블
    // 길드 컨텐츠
    public GameData_GuildEmblem             _data_Emblem            = null;         // 길드 엠블렘
    /// <summary>
    /// Typed GameData_Guild, distinct from _data_GuildLevel's GameData_Guild_Level, so the two load
    /// different assets even though their comments match.
    /// </summary>
    public GameData_Guild                   _data_Gulid             = null;         // 길드 레벨
    public GameData_Guild_Buff				_data_GuildBuff			= null;			// 길드 버프
    public GameData_Guild_Create            _data_GuildCreate       = null;         // 길드 생성
    public GameData_Guild_Level             _data_GuildLevel        = null;         // 길드 레벨
    public GameData_Guild_Point             _data_GuildPoint        = null;         // 길드 포인트
    public GameData_Guild_Raid              _data_GuildRaid         = null;         // 길드 레이드
    public GameData_Guild_Reward            _data_GuildReward       = null;         // 길드 보상 테이블
    public GameData_Guild_Battle_Info       _data_GuildBattleInfo   = null;         // 길드전 지도 개수
    /// <summary>
    /// The last guild table Init loads; the item summon tables follow it immediately.
    /// </summary>
    public GameData_Guild_Battle_Time       _data_GuildBattleTime   = null;         // 길드전 시간

    public GameData_ItemSummon              _data_ItemSummon        = null;         // 상자
    public GameData_ItemSummon_RewardGroup  _data_ItemSummon_RewardGroup = null;    // 상자 보상그룹
    /// <summary>
    /// Loaded by its type name GameData_InviteReward; the field name plays no part in finding the
    /// asset.
    /// </summary>
    public GameData_InviteReward            _data_KakaoReward = null;               // Invite
    public GameData_LoginRewards            _data_LoginReward = null;               // 장기간 미접속자 보상
    /// <summary>
    /// The package tables load in declaration order: shop, daily, level-up and its reward, then the
    /// star reward table.
    /// </summary>
    public GameData_Shop_Package            _data_shopPackage = null;               // 패키지 판매 목록
    public GameData_DailyPackage            _data_dailyPackage = null;              // 일일패키지 판매 목록
    public GameData_LevelUpPackage          _data_levelUpPackage = null;            // 레벨업 패키지
    public GameData_LevelUpPackage_Reward   _data_levelUpPackageReward = null;      // 레벨업 패키지 보상
    public GameData_StarGetReward           _data_StarGetReward = null;             // 신의축복 확률

    public GameData_ContentsGambleTable_D   _data_ContentsGambleDungeon = null;     // 컨텐츠 사용권 던전
    public GameData_ContentsGambleTable_C   _data_ContentsGambleConquest= null;     // 컨텐츠 사용권 점령
    public GameData_ContentsGambleTable_A   _data_ContentsGambleArena   = null;     // 컨텐츠 사용권 아레나
    public GameData_ContentsGambleTable_T   _data_ContentsGambleArenaFair = null;   // 컨텐츠 사용권 승점제 아레나

    public GameData_HeropersuadeGroup       _data_HeroPersuadeGroup = null;         // 멀티 설득 그룹
    public GameData_LoseHelp                _data_LoseHelp = null;                  // 패배시 도움
    /// <summary>
    /// Init loads this with no platform check, so it is filled on every platform where Init runs.
    /// </summary>
    public GameData_InApp_IOS               _data_InApp_IOS = null; // 인앱 상품 

    /// <summary>
    /// These explore tables, and the trade and event item tables after them, are the final loads in
    /// Init, in the order declared here.
    /// </summary>
    public GameData_WeekFieldTable          _data_WeekFieldTable = null;            // 주간 미니 필드
    public GameData_Explore_Base            _data_ExploreBaseTable = null;          // 탐색 마을별 기간 데이터
    public GameData_Explore_Hero            _data_ExploreHeroTable = null;          // 탐색 직업별 영웅 확률 데이터
    public GameData_Explore_Reward          _data_ExploreRewardTable = null;        // 탐색 희귀도별 아이템 확률 데이터

    public GameData_Trade                   _data_TradeTable = null;                // 시장 직업별 확률
    public GameData_Trade_Reward            _data_TradeRewardTable = null;          // 시장 보상

    public GameData_Event_Item_List         _data_EventItemListTable = null;        // 이벤트 상점 판매 목록

    
    /// <summary>
    /// Get Manager Instance
    /// </summary>
    public static DbManager Instance
    {
        // Resolves the singleton lazily. An access with no cached instance searches the loaded
        // scenes, and later accesses return the cached reference without searching.
        get
        {
            // UnityEngine.Object overloads ==, so a destroyed DbManager also compares equal to
            // null here and triggers a fresh search.
            if( null == _instance )
            {
                // 기존 객체 찾기
                _instance = FindObjectOfType( typeof( DbManager )) as DbManager;

                // Nothing is created when the search fails. The field stays null, the getter
                // returns null, and the next access searches again, so callers must handle a null
                // result.
                if( null == _instance )
                {
                    // Reports the failure only through the debug log; no exception is raised.
                    NSDebug.DebugLog("Fail to get Manager Instance");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Populates the tables from bundled assets in one synchronous pass. It must run before any
    /// table field is read or GetAsset is called, and calling it again reloads and reassigns each
    /// field it sets.
    /// </summary>
    public void Init()
    {
        // Loaded first because GetAsset dereferences _assetTable. If Load yields nothing of type
        // AssetTable, the as cast leaves it null and any later GetAsset throws
        // NullReferenceException.
        _assetTable = BundleManager.Inst.Load("AssetTable", typeof(AssetTable)) as AssetTable;
        _hero_FaceAtlasTable = BundleManager.Inst.Load("AtlasTable_HeroFace", typeof(AtlasTable)) as AtlasTable;
        _contentShop_AtlasTable = BundleManager.Inst.Load("AtlasTable_ContentShop", typeof(AtlasTable)) as AtlasTable;

        // LoadGameData returns a UnityEngine.Object, and the as cast narrows it to the field's
        // type. An asset of another type is therefore stored as null rather than throwing.
        _data_unitInfo  = LoadGameData(typeof(GameData_Unit)) as GameData_Unit;
        _data_unitJob   = LoadGameData(typeof(GameData_UnitJob)) as GameData_UnitJob;

        // Each line repeats one pattern: the type passed to LoadGameData must match the type in
        // the as cast, or the field ends up null.
        _data_hero = LoadGameData(typeof(GameData_Hero)) as GameData_Hero;
        _data_heroGroup = LoadGameData(typeof(GameData_HeroGroup)) as GameData_HeroGroup;
        _data_heroSkin = LoadGameData(typeof(GameData_Hero_Skin)) as GameData_Hero_Skin;
        _data_heroLevelMaxUp = LoadGameData(typeof(GameData_Hero_LevelMaxUP)) as GameData_Hero_LevelMaxUP;
        _data_heroStat = LoadGameData(typeof(GameData_Hero_StatTable)) as GameData_Hero_StatTable;
        _data_starUp = LoadGameData(typeof(GameData_Hero_StarUp)) as GameData_Hero_StarUp;
        _data_defaultMaxResource = LoadGameData(typeof(GameData_Default_Resource)) as GameData_Default_Resource;
        _data_Gamble_Engage = LoadGameData (typeof(GameData_GambleTable_Engage)) as GameData_GambleTable_Engage;
        _data_Gamble_Engage_C = LoadGameData (typeof(GameData_GambleTable_Engage_C)) as GameData_GambleTable_Engage_C;
        _data_Gamble_Engage_S = LoadGameData (typeof(GameData_GambleTable_Engage_S)) as GameData_GambleTable_Engage_S;

        // From here the remaining tables load one at a time in source order. Each is followed by a
        // profiling log line and profiler print from LoadGameData, so Init's logging grows with
        // the number of tables.
        _data_landType = LoadGameData(typeof(GameData_LandType)) as GameData_LandType;
        _data_building = LoadGameData(typeof(GameData_Building)) as GameData_Building;
        _data_civilization = LoadGameData(typeof(GameData_Civilization)) as GameData_Civilization;
        _data_civilizationLevel = LoadGameData(typeof(GameData_CivilizationLevel)) as GameData_CivilizationLevel;
        _data_achievement = LoadGameData(typeof(GameData_Achievement)) as GameData_Achievement;
        _data_arenaRankReward   = LoadGameData(typeof(GameData_ArenaRankReward)) as GameData_ArenaRankReward;
        _data_colosseumGrade    = LoadGameData(typeof(GameData_ColosseumGrade)) as GameData_ColosseumGrade;
        _data_colosseumReward   = LoadGameData(typeof(GameData_ColosseumReward)) as GameData_ColosseumReward;
        _data_collectionHero    = LoadGameData(typeof(GameData_Collection_Hero)) as GameData_Collection_Hero;
        _data_collectionSet     = LoadGameData(typeof(GameData_Collection_Set)) as GameData_Collection_Set;
        _data_areaBot           = LoadGameData(typeof(GameData_AreaBot)) as GameData_AreaBot;
        _data_singlePlayNPC     = LoadGameData(typeof(GameData_SinglePlayNPC)) as GameData_SinglePlayNPC;
        _data_singlePlayReward  = LoadGameData(typeof(GameData_SinglePlay_Reward)) as GameData_SinglePlay_Reward;
        _data_banWord           = LoadGameData(typeof(GameData_BanWord)) as GameData_BanWord;
        _data_battleMap         = LoadGameData(typeof(GameData_BattleMap)) as GameData_BattleMap;
        _data_skill = LoadGameData(typeof(GameData_Skill)) as GameData_Skill;
        _data_setSkill = LoadGameData(typeof(GameData_HERO_Set_Skill)) as GameData_HERO_Set_Skill;
        _data_MapObject = LoadGameData(typeof(GameData_MapObject)) as GameData_MapObject;
        _data_BuffItem = LoadGameData(typeof(GameData_BuffItem)) as GameData_BuffItem;
        _data_BattleMap_Buff = LoadGameData(typeof(GameData_BattleMap_Buff)) as GameData_BattleMap_Buff;
        _data_Army              = LoadGameData(typeof(GameData_Army)) as GameData_Army;
        _data_UnitType          = LoadGameData(typeof(GameData_UnitType)) as GameData_UnitType;
        _data_RewardCapture = LoadGameData(typeof(GameData_Reward_capture)) as GameData_Reward_capture;
        // The string table loads after _data_RewardCapture, not at its declared position. No load
        // in Init reads it, so its place in the sequence is free.
        _data_String = LoadGameData(typeof(GameData_String)) as GameData_String;
        _data_Shop = LoadGameData(typeof(GameData_Shop)) as GameData_Shop;
        _data_ShopList = LoadGameData(typeof(GameData_ShopList)) as GameData_ShopList;
        _data_Market = LoadGameData(typeof(GameData_TerritoryMarket)) as GameData_TerritoryMarket;
        _data_LandMap = LoadGameData(typeof(GameData_LandMap)) as GameData_LandMap;
        _data_LandReward = LoadGameData(typeof(GameData_LandReward)) as GameData_LandReward;
        _data_Attendance = LoadGameData(typeof(GameData_AttendanceEvent)) as GameData_AttendanceEvent;
        _data_BotInvasion = LoadGameData(typeof(GameData_InvasionBot)) as GameData_InvasionBot;
        _data_BotInvasionDifficulty = LoadGameData(typeof(GameData_InvasionDifficulty)) as GameData_InvasionDifficulty;
        _data_BotInvasionTime = LoadGameData(typeof(GameData_InvasionTime)) as GameData_InvasionTime;
        _data_singlePlay_Babel = LoadGameData(typeof(GameData_SinglePlay_Babel)) as GameData_SinglePlay_Babel;
        _data_singlePlay_NPC_Babel = LoadGameData(typeof(GameData_SinglePlay_NPC_Babel)) as GameData_SinglePlay_NPC_Babel;
        _data_NpcSkill = LoadGameData(typeof(GameData_NPCSkill)) as GameData_NPCSkill;
        _data_Atlantis = LoadGameData(typeof(GameData_Atlantis)) as GameData_Atlantis;
        _data_AtlantisTile = LoadGameData(typeof(GameData_AtlantisTile)) as GameData_AtlantisTile;
        _data_TerritoryG = LoadGameData(typeof(GameData_TerritoryG)) as GameData_TerritoryG;
        _data_DungeonTable = LoadGameData(typeof(GameData_DungeonTable)) as GameData_DungeonTable;
        _data_FieldTable = LoadGameData(typeof(GameData_FieldTable)) as GameData_FieldTable;
        _data_MonsterTable = LoadGameData(typeof(GameData_MonsterTable)) as GameData_MonsterTable;
        _data_ArenaReward = LoadGameData(typeof(GameData_ArenaReward)) as GameData_ArenaReward;
        _data_ArenaTime = LoadGameData(typeof(GameData_Arena_Time_Table)) as GameData_Arena_Time_Table;
        _data_ArenaFairTime = LoadGameData(typeof(GameData_ArenaFair_Time_Table)) as GameData_ArenaFair_Time_Table;
        _data_ArenaTimeControl = LoadGameData(typeof(GameData_Arena_TimeControlTable)) as GameData_Arena_TimeControlTable;
        // The four equipment weight tables load consecutively, each requested by its own type
        // name.
        _data_Equip_GradeRate = LoadGameData(typeof(GameData_Equip_GradeRate)) as GameData_Equip_GradeRate;
        _data_Equip_SpecializeOptionRate = LoadGameData(typeof(GameData_Equip_SOptionRate)) as GameData_Equip_SOptionRate;
        _data_Equip_SocketRate = LoadGameData(typeof(GameData_Equip_SocketRate)) as GameData_Equip_SocketRate;
        _data_Equip_EnchantRate = LoadGameData(typeof(GameData_Equip_EnchantRate)) as GameData_Equip_EnchantRate;
        _data_Hero_Level = LoadGameData(typeof(GameData_HERO_Level)) as GameData_HERO_Level;
        _data_Hero_Grade = LoadGameData(typeof(GameData_Hero_Grade)) as GameData_Hero_Grade;
        _data_Hero_ArmyType = LoadGameData(typeof(GameData_HERO_ArmyType)) as GameData_HERO_ArmyType;
        _data_Hero_Enchant = LoadGameData(typeof(GameData_HERO_Enchant)) as GameData_HERO_Enchant;
		_data_Hero_EnchantBase = LoadGameData(typeof(GameData_HERO_Enchant_Base)) as GameData_HERO_Enchant_Base;
		_data_Item_List = LoadGameData(typeof(GameData_ItemList)) as GameData_ItemList;
        _data_Item_Grade = LoadGameData(typeof(GameData_Item_Grade)) as GameData_Item_Grade;
        _data_Item_Mix = LoadGameData(typeof(GameData_Item_MIX)) as GameData_Item_MIX;
        _data_Item_Stat = LoadGameData(typeof(GameData_Item_STAT)) as GameData_Item_STAT;
        _data_UserLevel = LoadGameData(typeof(GameData_LordLevel)) as GameData_LordLevel;
        _data_MapGroup = LoadGameData(typeof(GameData_Map_Group)) as GameData_Map_Group;
        _data_RewardGroup = LoadGameData(typeof(GameData_Reward_Group)) as GameData_Reward_Group;
        _data_SkillLevel = LoadGameData(typeof(GameData_SKill_Level)) as GameData_SKill_Level;
        _data_SingleFortress = LoadGameData(typeof(GameData_Single_Fortress_Table)) as GameData_Single_Fortress_Table;
        _data_ClearMissionTable = LoadGameData(typeof(GameData_ClearMissionTable)) as GameData_ClearMissionTable;
        _data_Vip_Table = LoadGameData(typeof(GameData_Vip_Table)) as GameData_Vip_Table;
        _data_MissionAchieve = LoadGameData(typeof(GameData_MissionAchieve)) as GameData_MissionAchieve;
        _data_MissionTime = LoadGameData(typeof(GameData_MissionTime)) as GameData_MissionTime;
        _data_MissionEvent = LoadGameData(typeof(GameData_MissionEvent)) as GameData_MissionEvent;
        _data_Money = LoadGameData(typeof(GameData_Money)) as GameData_Money;
        _data_ConquestArea = LoadGameData(typeof(GameData_ConquestMapArea)) as GameData_ConquestMapArea;
        _data_ConquestMap = LoadGameData(typeof(GameData_ConquestMapDeployment)) as GameData_ConquestMapDeployment;
        _data_ConquestReward = LoadGameData(typeof(GameData_ConquestReward)) as GameData_ConquestReward;
        _data_ConquestBan = LoadGameData(typeof(GameData_ConquestVen)) as GameData_ConquestVen;
		_data_Conquest_Npc_List = LoadGameData(typeof(GameData_Conquest_NPC_List)) as GameData_Conquest_NPC_List;
        _data_Conquest_Npc_Match = LoadGameData(typeof(GameData_Conquest_NPC_Match)) as GameData_Conquest_NPC_Match;
        _data_ConquestGetReward = LoadGameData(typeof(GameData_ConquestGetReward)) as GameData_ConquestGetReward;
        _data_ClassData = LoadGameData(typeof(GameData_ClassData)) as GameData_ClassData;
        _data_SocketType = LoadGameData(typeof(GameData_Socket_Type)) as GameData_Socket_Type;
        _data_SocketAmount = LoadGameData(typeof(GameData_Socket_Amount)) as GameData_Socket_Amount;
        _data_SocketCombine = LoadGameData(typeof(GameData_Socket_Combine)) as GameData_Socket_Combine;
        _data_Tutorial = LoadGameData(typeof(GameData_Tutorial)) as GameData_Tutorial;
        _data_Tutorial_Action = LoadGameData(typeof(GameData_Tutorial_Action)) as GameData_Tutorial_Action;
        _data_Tutorial_Dialogue = LoadGameData(typeof(GameData_Tutorial_Dialogue)) as GameData_Tutorial_Dialogue;
        _data_Tutorial_Touch = LoadGameData(typeof(GameData_Tutorial_Touch)) as GameData_Tutorial_Touch;
        _data_Tutorial_Touch = LoadGameData(typeof(GameData_Tutorial_Touch)) as GameData_Tutorial_Touch;
        _data_BuyCountCost = LoadGameData(typeof(GameData_BuyCount_Cost)) as GameData_BuyCount_Cost;
        _data_BuyCountLimit= LoadGameData(typeof(GameData_BuyCount_Limit)) as GameData_BuyCount_Limit;
        _data_SHOP_Contents = LoadGameData(typeof(GameData_SHOP_Contents)) as GameData_SHOP_Contents;
        _data_SingleStory = LoadGameData(typeof(GameData_SingleStory)) as GameData_SingleStory;
        _data_ConquestBuff = LoadGameData(typeof(GameData_ConquestBuff)) as GameData_ConquestBuff;
        _data_Tip = LoadGameData(typeof(GameData_Tip)) as GameData_Tip;
        _data_HistoryReward = LoadGameData(typeof(GameData_HistoryReward)) as GameData_HistoryReward;
        _data_HistoryStory = LoadGameData(typeof(GameData_HistoryStory)) as GameData_HistoryStory;
        // Guild tables load as one block, starting with the emblem table.
        _data_Emblem = LoadGameData(typeof(GameData_GuildEmblem)) as GameData_GuildEmblem;
        _data_Gulid = LoadGameData(typeof(GameData_Guild)) as GameData_Guild;
		_data_GuildBuff = LoadGameData(typeof(GameData_Guild_Buff)) as GameData_Guild_Buff;
        _data_GuildCreate = LoadGameData(typeof(GameData_Guild_Create)) as GameData_Guild_Create;
        _data_GuildLevel = LoadGameData(typeof(GameData_Guild_Level)) as GameData_Guild_Level;
        _data_GuildPoint = LoadGameData(typeof(GameData_Guild_Point)) as GameData_Guild_Point;
        _data_GuildRaid = LoadGameData(typeof(GameData_Guild_Raid)) as GameData_Guild_Raid;
        _data_GuildReward = LoadGameData(typeof(GameData_Guild_Reward)) as GameData_Guild_Reward;
        _data_GuildBattleInfo = LoadGameData(typeof(GameData_Guild_Battle_Info)) as GameData_Guild_Battle_Info;
        _data_GuildBattleTime = LoadGameData(typeof(GameData_Guild_Battle_Time)) as GameData_Guild_Battle_Time;
		_data_ItemSummon = LoadGameData(typeof(GameData_ItemSummon)) as GameData_ItemSummon;
        _data_ItemSummon_RewardGroup = LoadGameData(typeof(GameData_ItemSummon_RewardGroup)) as GameData_ItemSummon_RewardGroup;
        _data_KakaoReward = LoadGameData(typeof(GameData_InviteReward)) as GameData_InviteReward;
        _data_LoginReward = LoadGameData(typeof(GameData_LoginRewards)) as GameData_LoginRewards;
        _data_shopPackage = LoadGameData(typeof(GameData_Shop_Package)) as GameData_Shop_Package;
        _data_dailyPackage = LoadGameData(typeof(GameData_DailyPackage)) as GameData_DailyPackage;
        _data_levelUpPackage = LoadGameData(typeof(GameData_LevelUpPackage)) as GameData_LevelUpPackage;
        _data_levelUpPackageReward = LoadGameData(typeof(GameData_LevelUpPackage_Reward)) as GameData_LevelUpPackage_Reward;
        _data_StarGetReward = LoadGameData(typeof(GameData_StarGetReward)) as GameData_StarGetReward;
        // Four content-ticket tables, one per suffixed type D, C, A and T, each a distinct asset.
        _data_ContentsGambleDungeon = LoadGameData(typeof(GameData_ContentsGambleTable_D)) as GameData_ContentsGambleTable_D;
        _data_ContentsGambleConquest = LoadGameData(typeof(GameData_ContentsGambleTable_C)) as GameData_ContentsGambleTable_C;
        _data_ContentsGambleArena = LoadGameData(typeof(GameData_ContentsGambleTable_A)) as GameData_ContentsGambleTable_A;
        _data_ContentsGambleArenaFair = LoadGameData(typeof(GameData_ContentsGambleTable_T)) as GameData_ContentsGambleTable_T;
        _data_HeroPersuadeGroup = LoadGameData(typeof(GameData_HeropersuadeGroup)) as GameData_HeropersuadeGroup;
        _data_LoseHelp = LoadGameData(typeof(GameData_LoseHelp)) as GameData_LoseHelp;
        _data_InApp_IOS = LoadGameData(typeof(GameData_InApp_IOS)) as GameData_InApp_IOS; 
        _data_ArenaFairHeroList = LoadGameData(typeof(GameData_ArenaFairHeroList)) as GameData_ArenaFairHeroList;
        _data_WeekFieldTable = LoadGameData(typeof(GameData_WeekFieldTable)) as GameData_WeekFieldTable;
        _data_ExploreBaseTable = LoadGameData(typeof(GameData_Explore_Base)) as GameData_Explore_Base;
        _data_ExploreHeroTable = LoadGameData(typeof(GameData_Explore_Hero)) as GameData_Explore_Hero;
        _data_ExploreRewardTable = LoadGameData(typeof(GameData_Explore_Reward)) as GameData_Explore_Reward;
        _data_TradeTable = LoadGameData(typeof(GameData_Trade)) as GameData_Trade;
        _data_TradeRewardTable = LoadGameData(typeof(GameData_Trade_Reward)) as GameData_Trade_Reward;
        // The last load. After this line, each field Init assigns holds either the loaded table or
        // null from a failed cast.
        _data_EventItemListTable = LoadGameData(typeof(GameData_Event_Item_List)) as GameData_Event_Item_List;
    }

    // 게임 데이터 로드
    private Object LoadGameData(System.Type type)
    {
        // Requests the asset by the type's full name, with the base type GameData. For
        // GameData_Achievement, declared without a namespace, type.ToString() gives
        // "GameData_Achievement"; the concrete type is checked only by the caller's cast.
        Object asset = BundleManager.Inst.Load(type.ToString(), typeof(GameData));
        // Logs each table's type name under the PROFILING category, one line per call.
        NSDebug.Log("--- [MEMORY CHECK] GameData Loaded, " + type.ToString() + "---", LogCat.PROFILING);
        // Called after every load, so a full Init triggers one profiler print per table.
        NSDebug.PrintProfiler(false);
        // Returned without a null check; callers see a missing asset only as a null field after
        // their cast.
        return asset;
    }

    /// <summary>
    /// Delegates the lookup to _assetTable by id and asset type and returns the stored asset.
    /// _assetTable must already be loaded by Init, or this throws NullReferenceException.
    /// </summary>
    public UnityEngine.Object GetAsset(string assetId, CustomAssetType assetType){
        AssetInfo assetInfo = _assetTable.GetAssetInfo(assetId, assetType);
        if(assetInfo != null){
            return assetInfo.asset;
        }
        // Reached when GetAssetInfo finds no entry for the given id and type.
        return null;
    }

}
