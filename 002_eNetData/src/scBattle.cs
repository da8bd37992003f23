/*
 * Controls the battle scene from load to start. Awake prepares the battle UI and drains the queued
 * scene data to pick the battle mode. OnSceneBegin names BeginBattleScene as the startup
 * coroutine; it waits for every bundle to load, then builds the initializer for that mode and runs
 * it. The loading-data methods give the initializer its map and the placement of each side's
 * heroes. They read _initialization, so the Babel and adventure paths work only after
 * BeginBattleScene has created it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class scBattle : SceneBase
{
    public GameObject _singlePlayMgrPrefab;
    /// <summary>
    /// Inspector-assigned settings: battle mode, map index, hero slot lists, edited positions and
    /// the per-mode info assets. InitBattleMode overwrites the battle mode.
    /// </summary>
    public scBattleInfo _battleSceneInfo;

    /// <summary>
    /// Stays null until BeginBattleScene creates it, and stays null for any mode that
    /// CreateBattleData does not map.
    /// </summary>
    private scBattle_Initialization _initialization;
    /// <summary>
    /// Holds the last scene data popped in Awake, or null when none was queued.
    /// </summary>
    private SceneData _sd;

    public scBattle_Initialization battleInit { get { return _initialization; } }
    public SceneData sceneData { get { return _sd; } }

    public override void Awake()
    {
        BattleUI.Instance.ScreenResize();
        BattleUI.Instance._battleSceneLoadingUI.Init();
        // The battle mode is resolved before base.Awake runs.
        InitBattleMode();        
        base.Awake(); 
    }
    
    public override void OnSceneBegin() 
    { 
        // The coroutine is looked up by this string, so renaming BeginBattleScene means changing
        // this value too.
        StartUpCoroutineName = "BeginBattleScene";
    }

    public override void OnSceneReady()
    {
    }

    /// <summary>
    /// Any type not listed here falls back to CONQUEST. This conversion never produces SINGLE_PLAY.
    /// </summary>
    private BattleMode ConvertBattleMode(eSceneDataType type)
    {
        switch (type)
        {
            case eSceneDataType.TutorialStart:
                return BattleMode.SINGLE_PLAY_TUTORIAL;

            case eSceneDataType.AreaBattleStart:
                return BattleMode.CONQUEST;

            case eSceneDataType.BabelBattleStart:
                return BattleMode.SINGLE_PLAY_BABEL;

            case eSceneDataType.FriendshipBattleStart:
                return BattleMode.FRIENDSHIP_BATTLE;

            case eSceneDataType.ColosseumBattleStart:
                return BattleMode.COLOSSEUM_BATTLE;

            case eSceneDataType.GuildBattleStart:
                return BattleMode.GUILD_BATTLE;

            case eSceneDataType.AdventureBattleStart:
                return BattleMode.ADVENTURE_BATTLE;

            case eSceneDataType.RealTimePvPBattleStart:
                return BattleMode.REALTIME_PVP;
        }

        return BattleMode.CONQUEST;
    }

    private void InitBattleMode()
    {
        if (ns.Single<SceneManager>.Instance.HasSceneData(this))
        {
            SceneData tempData = null;

            // Drains the whole queue. If several entries are queued, the last one popped sets both
            // _sd and the mode.
            while ((tempData = ns.Single<SceneManager>.Instance.PopSceneData(this)) != null)
            {
                _sd = tempData;
                _battleSceneInfo._battleMode = ConvertBattleMode(tempData.DataType);
            }
        }
    }

    /// <summary>
    /// Returns null for an unmapped mode, and BeginBattleScene then skips initialization
    /// altogether.
    /// </summary>
    private scBattle_Initialization CreateBattleData(BattleMode mode)
    {
        switch (mode)
        {
            case BattleMode.CONQUEST:
                return new scBattle_InitFromConquestBattle();

            case BattleMode.SINGLE_PLAY_TUTORIAL:
                return new scBattle_InitFromTutorial();

            case BattleMode.SINGLE_PLAY:
                return new scBattle_InitFromSinglePlayMode();

            case BattleMode.SINGLE_PLAY_BABEL:
                return new scBattle_InitFromSinglePlay_Babel();

            case BattleMode.FRIENDSHIP_BATTLE:
                return new scBattle_InitFromFriendshipBattle();

            case BattleMode.COLOSSEUM_BATTLE:
                return new scBattle_InitFromColosseumBattle();

            case BattleMode.GUILD_BATTLE:
                return new scBattle_InitFromGuildBattle();

            case BattleMode.ADVENTURE_BATTLE:
                return new scBattle_InitFromAdventureBattle();

            case BattleMode.REALTIME_PVP:
                return new scBattle_InitFromRealTimePvP();
        }

        return null;
    }

    private IEnumerator BeginBattleScene()
    {
        // Polls once per frame until the bundle loader reports that every bundle has loaded.
        while (!BundleManager.Inst._bundleLoader._allBundleLoaded)
        {
            yield return null;
        }

        _initialization = CreateBattleData( _battleSceneInfo._battleMode);

        if (_initialization != null)
        {
            // Init receives null when no scene data was queued.
            if (_sd != null)
            {
                _initialization.Init(this, _sd);
            }
            else
            {
                _initialization.Init(this, null);
            }

            _initialization.Do(); // 모든 게임 오브젝트들 준비될 때까지 대기.
        }
    }

    protected override void RegisterDelegate()
    {
    }

    public void OnBattleSceneInitEnd()
    {
        GameManager.Instance.Init();	// 게임 초기화
    }

    /// =================================================================
    #region Loading Datas

    public BattleMapInfo GetBattleMapInfo()
    {
        // This database map index is used whenever no mode-specific map is chosen below.
        int mapInfoIndex = _battleSceneInfo._tiledMapIndex;
        BattleMapInfo mapInfo = null;

        // The tutorial mode always uses the map from its inspector asset.
        if (_battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
        {
            mapInfo = _battleSceneInfo._info_TutorialBattle._mapInfo;
        }
        else if (_battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL)
        {
            // The cast relies on CreateBattleData pairing the Babel mode with the Babel
            // initializer. It also relies on BeginBattleScene having run first.
            scBattle_InitFromSinglePlay_Babel init = (scBattle_InitFromSinglePlay_Babel)_initialization;
            if (init.IsTestMode() )
            {
                mapInfo = _battleSceneInfo._info_BabelAttack._mapInfo;
            }
        }
        else if (_battleSceneInfo._battleMode == BattleMode.CONQUEST ||
                _battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE ||
                _battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE ||
                _battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY
            )
        {
            if ( _battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
            {
                // The adventure test map is used only when the asset's flag and the initializer's
                // test mode are both set.
                if( _battleSceneInfo._info_AdventureBattle._use_test_map && _initialization.IsTestMode() )
                {
                    mapInfo = _battleSceneInfo._info_AdventureBattle._mapInfo;
                }
            }
            else if (_battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY)
            {
                // SINGLE_PLAY takes its map from the adventure info asset.
                mapInfo = _battleSceneInfo._info_AdventureBattle._mapInfo;
            }
        }


        // Fallback for every mode that is still without a map: the database entry at
        // _tiledMapIndex.
        if (mapInfo == null )
        {
            mapInfo = DbManager.Instance._data_battleMap._dataList[mapInfoIndex];

            // If the database entry is null in SINGLE_PLAY, the tutorial map is used instead.
            if ( mapInfo == null && _battleSceneInfo._battleMode== BattleMode.SINGLE_PLAY)
            {
                mapInfo = _battleSceneInfo._info_TutorialBattle._mapInfo;
            }
        }

        return mapInfo;
    }

    /// 서버에서 받은 정보들로 캐릭터 교체.
    public List<UnitPlacementInfo> Get_UnitPlacementInfoList(bool isEnemy)
    {
        // Builds one placement per hero slot, in slot order. Each slot takes the spawn position
        // and NPC stat at the same index.
        List<UnitPlacementInfo> list = new List<UnitPlacementInfo>();
        UnitPlacementInfo item = null;

        // The map size is used only by the fallback layout below.
        Vector2 mapSize = BattleMapLoader.Instance.GetMapSize();
        List<Vector2> createPosList = GetSpawnPositions(isEnemy);
        List<HeroSlot> heroSlots = null;

        if (!isEnemy)
        {
            heroSlots = _battleSceneInfo._userSlotList;
        }
        else
        {
            heroSlots = _battleSceneInfo._enemySlotList;
        }

        int index = 0;
        Vector2 lastPos = Vector2.zero;

        foreach (HeroSlot heroSlot in heroSlots)
        {
            item = new UnitPlacementInfo();
            item.skinAvailable = false;

            item.heroSlot = heroSlot;

            int heroID = heroSlot.HeroID;
            item.heroID = heroID;

            // When spawn positions exist, slot n takes position n directly.
            if (createPosList != null && 0 < createPosList.Count)
            {
                item.position = createPosList[index];
            }
            else
            {
                // Fallback layout for a map 10 wide: slots 0 to 2 go to x 3, 4 and 5 on the front
                // row, which is y 2 for the enemy or mapSize.y - 2 for the user. Slots 3 to 5
                // repeat x 3, 4 and 5 on the next row, y 1 or mapSize.y - 1.
                if (index < 3)
                {
                    item.position = new Vector2(mapSize.x / 2 + (index - 2), isEnemy ? 2 : mapSize.y - 2);
                }
                else if (3 <= index && index < 6)
                {
                    item.position = new Vector2(mapSize.x / 2 + (index % 3 - 2), isEnemy ? 1 : mapSize.y - 1);
                }
                else
                {
                    // Slots from 6 on continue to the right: each one sits one cell right of the
                    // previous slot's position.
                    item.position = lastPos;
                    item.position.x += 1;
                }

                // lastPos is tracked only on the fallback path, which is the only path that reads
                // it.
                lastPos =  item.position;
            }

            list.Add(item);

            // Attaches an NPC stat by slot index. For the user side this does nothing.
            SetNpcStatList(index, isEnemy, item);

            index++;
        }

        return list;
    }

    /// <summary>
    /// Tries sources in order: edited grid cells, the loader's spawn list, mode-specific data, and
    /// finally the map info's default list.
    /// </summary>
    private List<Vector2> GetSpawnPositions(bool isEnemy)
    {
        // Fetched up front, but used only by the final fallback.
        BattleMapInfo mapInfo = GetBattleMapInfo();
        List<Vector2> SpawnPositionList = null;
        List<Vector2_Int> posList = null;
        
        if (isEnemy == false)
        {
            posList = BattleMapLoader.Instance._spawnPositionList_User;//설치가능한 위치들의 리스트
            if (posList != null && 0 < posList.Count)
            {
                SpawnPositionList = new List<Vector2>();

                // Each edited position is a pair of indices into the spawn grid: x selects the row
                // list and y the cell within it. The pair is converted to that cell's coordinates.
                if (_battleSceneInfo._editedPosInfoList_User != null &&
                    0 < _battleSceneInfo._editedPosInfoList_User.Count)
                {
                    List<List<Vector2_Int>> gridUnitMap = BattleMapLoader.Instance._spawnPositionMap_User; //설치가능한 위치들이 맵형식으로 나열 되어있음.
                    NSDebug.Assert(gridUnitMap != null, string.Empty);

                    List<Vector2_Int> editPosInfoList = _battleSceneInfo._editedPosInfoList_User; //수정된 위치들

                    for (int i = 0, count = editPosInfoList.Count; i < count; i++)
                    {
                        Vector2_Int pos = editPosInfoList[i];
                        NSDebug.Assert(0 <= pos.x && pos.x < gridUnitMap.Count && 0 <= pos.y && pos.y < gridUnitMap[pos.x].Count, string.Empty);
                        SpawnPositionList.Add(new Vector2(gridUnitMap[pos.x][pos.y].x, gridUnitMap[pos.x][pos.y].y));

                    }
                }
                else
                {
                    // Without edits, the first HERO_SLOT_COUNT loader positions are taken in their
                    // listed order.
                    for (int i = 0, count = posList.Count; i < count; i++)
                    {
                        if (i < BattleCommonDefine.HERO_SLOT_COUNT)
                        {
                            SpawnPositionList.Add(new Vector2(posList[i].x, posList[i].y));
                        }
                    }
                }
            }
            else
            {
                if( BattleMode.SINGLE_PLAY_BABEL == _battleSceneInfo._battleMode)
                {
                    NSDebug.Assert(_initialization is scBattle_InitFromSinglePlay_Babel, string.Empty);
                    scBattle_InitFromSinglePlay_Babel init = (scBattle_InitFromSinglePlay_Babel)_initialization;
                    // Babel's user grid is used only when it holds exactly HERO_SLOT_COUNT
                    // entries. Otherwise the map info default applies.
                    posList = init.babelInfo.User_Hero_Grid;
                    if (posList != null && posList.Count == BattleCommonDefine.HERO_SLOT_COUNT)
                    {
                        SpawnPositionList = new List<Vector2>();

                        // Each Vector3 is converted implicitly to a Vector2 when added, which
                        // drops z.
                        SpawnPositionList.Add(new Vector3(posList[0].x, posList[0].y));
                        SpawnPositionList.Add(new Vector3(posList[1].x, posList[1].y));
                        SpawnPositionList.Add(new Vector3(posList[2].x, posList[2].y));
                        SpawnPositionList.Add(new Vector3(posList[3].x, posList[3].y));
                        SpawnPositionList.Add(new Vector3(posList[4].x, posList[4].y));
                        SpawnPositionList.Add(new Vector3(posList[5].x, posList[5].y));
                    }
                }
            }

            // Copies the map info's default list, so changes to the returned list leave the map
            // info untouched.
            if( SpawnPositionList == null )
            {
                SpawnPositionList = new List<Vector2>(mapInfo._userSpawnPosList);
            }
        }
        else
        {
            // The enemy side follows the same order as the user side but uses the loader's enemy
            // lists.
            posList = BattleMapLoader.Instance._spawnPositionList_Enemy;
            if (posList != null && 0 < posList.Count)
            {
                SpawnPositionList = new List<Vector2>();

                if (_battleSceneInfo._editedPosInfoList_Enemy != null && 0 < _battleSceneInfo._editedPosInfoList_Enemy.Count)
                {
                    List<List<Vector2_Int>> gridUnitMap = BattleMapLoader.Instance._spawnPositionMap_Enemy;
                    NSDebug.Assert(gridUnitMap != null, string.Empty);

                    List<Vector2_Int> editPosInfoList = _battleSceneInfo._editedPosInfoList_Enemy;

                    for (int i = 0, count = editPosInfoList.Count; i < count; i++)
                    {
                        Vector2_Int pos = editPosInfoList[i];
                        NSDebug.Assert(0 <= pos.x && pos.x < gridUnitMap.Count && 0 <= pos.y && pos.y < gridUnitMap[pos.x].Count, string.Empty);
                        SpawnPositionList.Add(new Vector2(gridUnitMap[pos.x][pos.y].x, gridUnitMap[pos.x][pos.y].y));

                    }
                }
                else
                {
                    for (int i = 0, count = posList.Count; i < count; i++)
                    {
                        if (i < BattleCommonDefine.HERO_SLOT_COUNT)
                        {
                            SpawnPositionList.Add(new Vector2(posList[i].x, posList[i].y));
                        }
                    }
                }
            }
            else
            {
                // Conquest adds nothing here, so it ends up with the map info's default enemy
                // positions.
                if( BattleMode.CONQUEST == _battleSceneInfo._battleMode)
                {

                }
                else if (BattleMode.SINGLE_PLAY_BABEL == _battleSceneInfo._battleMode)
                {
                    NSDebug.Assert(_initialization is scBattle_InitFromSinglePlay_Babel, string.Empty);
                    scBattle_InitFromSinglePlay_Babel babelInit = (scBattle_InitFromSinglePlay_Babel)_initialization;
                    SpawnPositionList = new List<Vector2>();

                    // Enemy positions come from entries 0 through 5 of Babel's Hero_Grid.
                    posList = babelInit.babelInfo.Hero_Grid;
                    SpawnPositionList.Add(new Vector3(posList[0].x, posList[0].y));
                    SpawnPositionList.Add(new Vector3(posList[1].x, posList[1].y));
                    SpawnPositionList.Add(new Vector3(posList[2].x, posList[2].y));
                    SpawnPositionList.Add(new Vector3(posList[3].x, posList[3].y));
                    SpawnPositionList.Add(new Vector3(posList[4].x, posList[4].y));
                    SpawnPositionList.Add(new Vector3(posList[5].x, posList[5].y));
                }
                else if (BattleMode.GUILD_BATTLE == _battleSceneInfo._battleMode)
                {
                    NSDebug.Assert(_initialization is scBattle_InitFromGuildBattle, string.Empty);
                    SpawnPositionList = new List<Vector2>();

                    // Guild battle places enemies at the positions stored in the first six heroes
                    // of the enemy deck.
                    List<eNetData.Common.DeckHero> deckList = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleStartData.getEnemyDeckList;
                    SpawnPositionList.Add(new Vector3(deckList[0].PositionX, deckList[0].PositionY));
                    SpawnPositionList.Add(new Vector3(deckList[1].PositionX, deckList[1].PositionY));
                    SpawnPositionList.Add(new Vector3(deckList[2].PositionX, deckList[2].PositionY));
                    SpawnPositionList.Add(new Vector3(deckList[3].PositionX, deckList[3].PositionY));
                    SpawnPositionList.Add(new Vector3(deckList[4].PositionX, deckList[4].PositionY));
                    SpawnPositionList.Add(new Vector3(deckList[5].PositionX, deckList[5].PositionY));
                }
            }

            // Any mode still without positions, conquest included, copies the map info's default
            // enemy list.
            if( SpawnPositionList == null )
            {
                SpawnPositionList = new List<Vector2>(mapInfo._enemySpawnPosList);
            }
        }


        return SpawnPositionList;
    }

    /// <summary>
    /// For enemies, this copies the stat at slot index i from the current mode's info asset. An
    /// index out of range, or a mode not listed here, leaves npcStat unset.
    /// </summary>
    private void SetNpcStatList(int i, bool isEnemy, UnitPlacementInfo info)
    {
        if (isEnemy == false)
        {
            return;
        }

        if (_battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL)
        {
            if (_battleSceneInfo._info_BabelAttack._npcStatList != null)
            {
                if (0 <= i && i < _battleSceneInfo._info_BabelAttack._npcStatList.Count)
                {
                    info.npcStat = _battleSceneInfo._info_BabelAttack._npcStatList[i];
                }
            }
        }

        if (_battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
            if (_battleSceneInfo._info_AdventureBattle._npcStatList != null)
            {
                if (0 <= i && i < _battleSceneInfo._info_AdventureBattle._npcStatList.Count)
                {
                    info.npcStat = _battleSceneInfo._info_AdventureBattle._npcStatList[i];
                }
            }
        }

        if (_battleSceneInfo._battleMode == BattleMode.CONQUEST)
        {
            if (_battleSceneInfo._info_ConquestBattle._npcStatList != null)
            {
                if (0 <= i && i < _battleSceneInfo._info_ConquestBattle._npcStatList.Count)
                {
                    info.npcStat = _battleSceneInfo._info_ConquestBattle._npcStatList[i];
                }
            }
        }           
    }

    /// <summary>
    /// Returns false for every input. Placements also set skinAvailable to false.
    /// </summary>
    public bool SkinAvailable(HeroInfo heroInfo, bool isEnemy, int slotNum)
    {
        return false;
    }

    #endregion

    protected override void Update()
    {       
        base.Update();
    }
}
