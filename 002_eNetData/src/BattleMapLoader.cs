using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// Battle 맵 로드
public class BattleMapLoader : TiledMapLoader
{
    // BATTLE_MAP_LAYOUT
    protected const int MAP_LAYOUT_FORTRESS_1 = 1;
    protected const int MAP_LAYOUT_FORTRESS_2 = 2;
    protected const int MAP_LAYOUT_BORDER_1 = 3;
    protected const int MAP_LAYOUT_BORDER_2 = 4;
    protected const int MAP_LAYOUT_BORDER_NEW = 5;


    // singleton
    [HideInInspector]
    public static BattleMapLoader _instance = null;

    // 타일셋별 지형 타입
    protected LandTypeTable _landTypeTable = null;
    protected LandTypeTable _landTypeTableForMapObjectLayer = null; // 오브젝트 타일셋만 따로

    [HideInInspector]
    public BattleMapInfo _battleMapInfo = null;

    // map spawn position
    [NonSerialized] public List<Vector2_Int> _spawnPositionList_User = null;
    [NonSerialized] public List<Vector2_Int> _spawnPositionList_Enemy = null;
    [NonSerialized] public List<List<Vector2_Int>> _spawnPositionMap_User = null;
    [NonSerialized] public List<List<Vector2_Int>> _spawnPositionMap_Enemy = null;

    private delegate void InsertSpawnPos(ref List<Vector2_Int> list, ref List<List<Vector2_Int>> map, TiledObject obj);

    public static BattleMapLoader Instance
    {
        get {
            if (null == _instance)
            {
                // Lazily taken from the facade. It stays null, and is looked up again on the next
                // call, until the facade has a loader.
                _instance = BattleFacade.Inst._BattleMapLoader;
                if (null == _instance)
                {
                    NSDebug.DebugLog("Fail to get BattleMapLoader Instance");
                }
            }

            return _instance;
        }
    }

    public IEnumerator Init()
    {
        NSDebug.Log("BattleMapLaoder.Init()", LogCat.BATTLE_INIT_FLOW);

        scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;

        _mapObjectList = new List<TiledMap>();

        BattleMapInfo battleMapInfo = battleScene.GetBattleMapInfo();
        _battleMapInfo = battleMapInfo;
        
        // The environment scene must finish loading before the map is placed, because the map
        // objects and spawn data are read from it afterwards.
        yield return Application.LoadLevelAdditiveAsync("sc_" + _battleMapInfo._environmentPrefab);

        TiledMap loadedMap = LoadMap(_battleMapInfo, 0);
        
        // 맵 오브젝트 로드 (src / battle / map / objects / ...)
        MapObjectManager.Instance.Init();
        // Map objects are loaded against the main map before the border map is loaded, so they
        // attach only to the main map.
        yield return StartCoroutine(MapObjectManager.Instance.LoadMapObjects(loadedMap));

        // spawn position
        LoadSpawnPositionsFromMap();

        ////// 공성전에는 없는 보더 맵
        if(_battleMapInfo._borderMapInfo._tiledMapAsset != null) {
            LoadMap(battleMapInfo._borderMapInfo, MAP_LAYOUT_BORDER_NEW);
        }
        
        // 제일 상위 맵의 scale에 맞춤
        float scaleRatio = BattleCommonDefine.TILEMAP_POS_RATIO;
        // Scaling the parent also scales every child map, which keeps the main map and the border
        // map in line.
        _parentTransform.localScale = new Vector3(scaleRatio, scaleRatio, scaleRatio);
    }


    // spawn position 로드
    private void LoadSpawnPositionsFromMap()
    {
        // The lambda writes through ref into the lists passed in, so each "user" or "enemy" object
        // appends to its side's flat list and grid. Tile bounds are inclusive at both ends: a
        // 64-wide object at x=0 on 32-pixel tiles covers columns 0 and 1.
        InsertSpawnPos insertPosToList = (ref List<Vector2_Int> list, ref List<List<Vector2_Int>> map, TiledObject obj) => {
            int left = obj.x / _mainMapTmj.tilewidth;
            int right = (obj.x + obj.width - 1) / _mainMapTmj.tilewidth;
            int top = obj.y / _mainMapTmj.tileheight;
            int bottom = (obj.y + obj.height - 1) / _mainMapTmj.tileheight;
            for (int i = left; i <= right; ++i) {
                for (int k = top; k <= bottom; ++k) {
                    list.Add(new Vector2_Int(i, k));
                }
            }

            // The first loop adds tiles column by column with the rows inner, so reading the flat
            // list in the same order rebuilds each column. listIt starts at this object's first
            // tile in the list.
            int w = right - left + 1;
            int h = bottom - top + 1;
            int listIt = list.Count - w * h;
            int mapIt = map.Count;
            // Columns are appended after any columns already in the map, and are indexed from
            // where this object's columns begin.
            for (int i = 0; i < w; ++i) {
                map.Add(new List<Vector2_Int>());
                for (int k = 0; k < h; ++k) {
                    map[mapIt + i].Add(list[listIt]);
                    ++listIt;
                }
            }

            // Every tile added by the first loop must be consumed here, w*h in total.
            NSDebug.Assert(list.Count == listIt, string.Empty);
        };

        // init
        _spawnPositionList_User = new List<Vector2_Int>();
        _spawnPositionList_Enemy = new List<Vector2_Int>();
        _spawnPositionMap_User = new List<List<Vector2_Int>>();
        _spawnPositionMap_Enemy = new List<List<Vector2_Int>>();

        // get from map
        foreach (TiledLayer layer in _mainMapTmj.layers)
        {
            if (layer.type == "objectgroup" && layer.name == "spawn") {
                foreach (TiledObject obj in layer.objects) {
                    if (obj.name == "user") {
                        insertPosToList(ref _spawnPositionList_User, ref _spawnPositionMap_User,obj);
                    }
                    if (obj.name == "enemy") {
                        insertPosToList(ref _spawnPositionList_Enemy, ref _spawnPositionMap_Enemy, obj);
                    }
                }

                // Only the first objectgroup layer named "spawn" is read; any later ones are
                // skipped.
                break;
            }
        }
        
    }


    // 파괴 가능한 건물 로딩
    private void Generate_GuildBattle_Destructibles(scBattle battleScene)
    {

    }

    /// <summary>
    /// After the base load, the land type tables are replaced by those of this map info when it is
    /// the main map. The border map loaded later leaves the main map's tables in place.
    /// </summary>
    protected override TiledMap LoadMap(TiledMapInfo tiledMapInfo, int mapLayout)
    {
        NSDebug.Log("BattleMapLaoder LoadMap()", LogCat.BATTLE_INIT_FLOW);

        TiledMap loadedMap = base.LoadMap(tiledMapInfo, mapLayout);

        if (loadedMap != null && loadedMap._tmj == _mainMapTmj)
        {
            LoadLandTypeTable(tiledMapInfo);
        }

        return loadedMap;
    }

    protected override void SetMapPosition(TiledMapInfo tiledMapInfo, TiledMap tiledMap, int mapLayout)
    {
        TiledMapJson tiledMapJson = tiledMap._tmj;
        Vector3 pos = tiledMap.transform.localPosition;

        switch (mapLayout)
        {
            case MAP_LAYOUT_FORTRESS_1:
                // Rotating 180 degrees about Y mirrors the map, so it is shifted by width-1 tiles
                // in x and one tile in z to land back on the same grid cells.
                pos.x += tiledMapJson.tilewidth * (tiledMapJson.width- 1);
                pos.z += tiledMapJson.tileheight;
                tiledMap.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                break;
            case MAP_LAYOUT_FORTRESS_2:
                // 0 맵 보다 높이만큼 떨어진다.
                pos.z -= tiledMapJson.tileheight * _mainMapTmj.height;
                break;
            case MAP_LAYOUT_BORDER_1:
                pos.x -= tiledMapJson.tilewidth * tiledMapJson.width;
                pos.z += tiledMapJson.tilewidth * tiledMapJson.width;
                break;
            case MAP_LAYOUT_BORDER_2:
                pos.x += tiledMapJson.tilewidth * _mainMapTmj.width;
                pos.z += tiledMapJson.tilewidth * tiledMapJson.width;
                break;
            case MAP_LAYOUT_BORDER_NEW:
                // Centres the border map on the main map. With a border 40 tiles wide, a main map
                // 20 wide and 1-unit tiles, x moves by -(20-10) = -10.
                pos.x -= 0.5f * tiledMapJson.tilewidth * tiledMapJson.width - 0.5f * tiledMapJson.tilewidth * _mainMapTmj.width;
                pos.z += 0.5f * tiledMapJson.tileheight * tiledMapJson.height - 0.5f * tiledMapJson.tileheight * _mainMapTmj.height;
                // Lowered so the border map sits under the main map.
                pos.y = -0.3f; // 추가된 맵 좌표좀 내리기                
                break;
        }

        tiledMap.transform.localPosition = pos;
    }


    protected void LoadLandTypeTable(TiledMapInfo tiledMapInfo)
    {
        // 타일셋 로드
        string tileSetPathName = tiledMapInfo._materialList[0].mainTexture.name;
        
        var text = Resources.Load(_mapPath + "/img/" + tileSetPathName, typeof(TextAsset)) as TextAsset;
        var sr = new StringReader(text.text);
        var jsonStr = sr.ReadToEnd();
        _landTypeTable = NSJson.Deserialize<LandTypeTable>(jsonStr);

        // 오브젝트 타일 셋 로드
        text = Resources.Load(_mapPath + "/img/map_object_tileset", typeof(TextAsset)) as TextAsset;
        sr = new StringReader(text.text);
        jsonStr = sr.ReadToEnd();
        _landTypeTableForMapObjectLayer = NSJson.Deserialize<LandTypeTable>(jsonStr);
    }

    public LandTypeInfo GetLandTypeInfo(int col_index, int row_index)
    {
        LandTypeInfo landTypeInfo = null;
        TiledTileSet tiledTileSet = null;

        if (_mainMapTmj != null)
        {
            // 오브젝트 레이어에 타일이 있으면 오브젝트 타일셋에 미리 설정된 지형을 우선 사용한다.
            if (_mainMapTmj.mapObjectLayer != null && _mainMapTmj.mapObjectLayer.type == "tilelayer")
            {
                // Data is row-major: index = row * map width + column. Both indices must lie
                // inside the main map.
                int tile = _mainMapTmj.mapObjectLayer.data[row_index * _mainMapTmj.width + col_index];
                if (tile > 0)
                {
                    tiledTileSet = FindTileSet(_mainMapTmj, tile);
                    // The tile id is converted into an index within its tileset by subtracting
                    // that tileset's firstgid.
                    var landType = _landTypeTableForMapObjectLayer.landType[tile - tiledTileSet.firstgid];
                    landTypeInfo = DbManager.Instance._data_landType.GetData(landType);
                    // A tile on the object layer takes priority over every tile layer.
                    return landTypeInfo; // 오브젝트 타일에 미리 지형설정된것에만 적용된다.
                }
            }

            // 레이어의 역순으로 루프.
            foreach (TiledLayer tiledLayer in _mainMapTmj.layers_reverse)
            {
                if (tiledLayer.type == "tilelayer")
                {
                    int tile = tiledLayer.data[row_index * _mainMapTmj.width + col_index];
                    if (tile > 0)
                    {
                        tiledTileSet = FindTileSet(_mainMapTmj, tile);
                        var landType = _landTypeTable.landType[tile - tiledTileSet.firstgid];
                        landTypeInfo = DbManager.Instance._data_landType.GetData(landType);
                        break;
                    }
                }
            }
        }

        if (landTypeInfo == null)
        {
            // "RI" is the fallback when no layer has a tile at this position or no main map is
            // loaded.
            landTypeInfo = DbManager.Instance._data_landType.GetData("RI");
        }

        return landTypeInfo;
    }
}
