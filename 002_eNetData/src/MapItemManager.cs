/*
 * Creates, tracks and removes the items on the battle map: buff items, gold items and buff
 * objects. Init picks what to spawn from the battle mode, and every spawner follows the same path.
 * It draws a random free cell, checks the cell again, creates the prefab under this manager, maps
 * the grid cell to a world position and adds the item to _mapItemList. Other code queries that
 * list through IsMapItemOnTile and InRangeOfMapItem. Items leave the list and are destroyed
 * through the Apply, Acquire and Destroy methods, which call the shared SkillEffectTrigger where a
 * skill applies.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapItemManager : MonoBehaviour
{
    [HideInInspector]
    public static MapItemManager _instance;

    public GameObject _buffItemPrefab;
    public GameObject _goldItemPrefab;
    public GameObject _buffObjectPrefab;
    public List<BuffObjectInfo> _buffObjectInfoList;

    List<MapItem> _mapItemList;

    /// <summary>
    /// This is resolved lazily from BattleFacade on first access; on failure it logs and returns
    /// null, and the next access tries again.
    /// </summary>
    public static MapItemManager Inst
	{
		get
		{
			if (null == _instance)
			{
				_instance = BattleFacade.Inst._MapItemManager;

				if (null == _instance)
				{					
					NSDebug.DebugLog("Fail to get MapItemManager Instance");
				}
			}

			return _instance;
		}
	}

    public List<MapItem> mapItemList
    {
        get { return _mapItemList; }
    }

    private SkillEffectTrigger _effTrigger;

    public void Init()
    {
        NSDebug.Log("MapItemManager.Init()", LogCat.BATTLE_INIT_FLOW);

        _mapItemList = new List<MapItem>();

        scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;

        // Tutorial battles return before _effTrigger is created and before any item spawns,
        // leaving an empty list.
        if (battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
        {
            return;
        }

        // Realtime PvP gets no random buff item but still gets the effect trigger, so buff objects
        // made later through GenerateBuffObject can still apply skills.
        if (battleScene._battleSceneInfo._battleMode != BattleMode.REALTIME_PVP)
        {
            GenerateItem();
        }

        _effTrigger = new SkillEffectTrigger();
        _effTrigger.Init();

        if (battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL)
        {
            GenerateGoldItem();
        }
    }

    private void GenerateGoldItem()
    {
        GameObject itemObj = null;
        Vector2 itemGridPos = Vector2.zero;

        itemGridPos = GetItemPostion(20);


        if (GameManager.Instance.IsSpawnAvaliablePosition(itemGridPos, true) == false)
            return;

        itemObj = (GameObject)Instantiate(_goldItemPrefab);

        GoldItem newGoldItem = itemObj.GetComponent<GoldItem>();
        newGoldItem.cachedTransform.parent = this.transform;

        float yPos = _goldItemPrefab.transform.position.y;

        // The grid X maps to world X and the grid Y maps to negative world Z. Example: cell (3,5)
        // with ratio r goes to (3r, prefab height, -5r).
        newGoldItem.cachedTransform.position = new Vector3(itemGridPos.x * BattleCommonDefine.TILE_GRID_TO_POS_RATIO,
                                                           yPos,
                                                           -1.0f * itemGridPos.y * BattleCommonDefine.TILE_GRID_TO_POS_RATIO);
        newGoldItem._gridPosition = itemGridPos;
        newGoldItem.Init();

        _mapItemList.Add(newGoldItem);
    }

    private void GenerateItem()
    {
        float yPos = 0f;
        Vector2 itemGridPos = Vector2.zero;

        GameObject itemObj = null;
        BuffItemInfo buffItemInfo = null;

        itemGridPos = GetItemPostion(20);
        

        // GetItemPostion can return a cell that failed every draw, so this second check drops the
        // spawn instead of placing an item on a blocked cell.
        if (GameManager.Instance.IsSpawnAvaliablePosition(itemGridPos, true) == false) 
            return;

        itemObj = (GameObject)Instantiate(_buffItemPrefab);

        BuffItem buffItem = itemObj.GetComponent<BuffItem>();
        buffItem.cachedTransform.parent = this.transform;

        GameData_BuffItem data_BuffItem = DbManager.Instance._data_BuffItem;
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        int randIndex = Random.Range(0, data_BuffItem._dataList.Length);
        buffItemInfo = data_BuffItem.GetBuffItem(randIndex); 
        
        yPos = _buffItemPrefab.transform.position.y;

        buffItem.cachedTransform.position = new Vector3(itemGridPos.x * BattleCommonDefine.TILE_GRID_TO_POS_RATIO, 
                                                        yPos, 
                                                        -1.0f * itemGridPos.y * BattleCommonDefine.TILE_GRID_TO_POS_RATIO);
        buffItem._gridPosition = itemGridPos;
        buffItem.Init(buffItemInfo);

        _mapItemList.Add(buffItem);
    }

    public BuffObject GenerateBuffObject(int buffObjIndex, Unit owner = null, int gridX = -1, int gridY = -1)
    {
        float yPos = 0f;
        Vector2 itemGridPos = Vector2.zero;

        GameObject itemObj = null;
        BuffObjectInfo combackBuffInfo = null;

        // Both coordinates must be -1 to ask for a random cell; any other pair is used as the cell
        // as it is.
        if (gridX == -1 && gridY == -1)
        {
            itemGridPos = GetItemPostion(20);
        }
        else
        {
            itemGridPos = new Vector2(gridX, gridY);
        }
        
        if (GameManager.Instance.IsSpawnAvaliablePosition(itemGridPos, true) == false)
            return null;

        itemObj = (GameObject)Instantiate(_buffObjectPrefab);

        BuffObject buffObject = itemObj.GetComponent<BuffObject>();
        buffObject.cachedTransform.parent = transform;

        // The index must be valid for the inspector-set _buffObjectInfoList, because this runs
        // after the object has already been instantiated.
        combackBuffInfo = _buffObjectInfoList[buffObjIndex];

        yPos = _buffObjectPrefab.transform.position.y;

        buffObject.cachedTransform.position = new Vector3(itemGridPos.x * BattleCommonDefine.TILE_GRID_TO_POS_RATIO,
                                                          yPos,
                                                          -1.0f * itemGridPos.y * BattleCommonDefine.TILE_GRID_TO_POS_RATIO);
        buffObject._gridPosition = itemGridPos;
        buffObject.Init(owner, combackBuffInfo);

        _mapItemList.Add(buffObject);

        return buffObject;
    }

    /// <summary>
    /// This makes up to tryCount random draws over the map size and stops at the first available
    /// one. If none is found, the last draw is returned anyway. The coordinates are truncated at
    /// the end. Example: map size (10,8) and a draw of (3.7,6.2) give cell (3,6).
    /// </summary>
    private Vector2 GetItemPostion(int tryCount)
    {
        Vector2 itemGridPos = Vector2.zero;
        
        int count = 0;

        do{
            Vector2 mapSize = BattleMapLoader.Instance.GetMapSize();

            itemGridPos.x = UnityEngine.Random.Range(0f, mapSize.x);
            itemGridPos.y = UnityEngine.Random.Range(0f, mapSize.y);

            count++;
        } while (GameManager.Instance.IsSpawnAvaliablePosition(itemGridPos, true) == false && count < tryCount);

        itemGridPos.x = (int)itemGridPos.x;
        itemGridPos.y = (int)itemGridPos.y;

        return itemGridPos;
    }

    public bool InRangeOfMapItem(Unit unit, Vector2 checkGridPos, out MapItem mapItem)
    {
        bool inRange = false;

        mapItem = null;
        BuffObject buffObject = null;

        if (_mapItemList != null)
        {
            foreach (MapItem item in _mapItemList)
            {
                if (item is BuffObject)
                {
                    buffObject = item as BuffObject;

                    // Only buff objects that apply immediately take part; buff items, gold items
                    // and other apply types are skipped. The first match ends the search.
                    if (buffObject._applyType == BuffObject.APP_IMMEDIATE)
                    {
                        if (buffObject.InRange(unit) == true)
                        {
                            inRange = true;
                            mapItem = item;
                            break;
                        }
                    }
                }
            }
        }
        return inRange;
    }

    public bool IsMapItemOnTile(Vector2 checkGridPos, out MapItem mapItem, bool trueWhenVisible = false)
    {
        bool isItemOnTile = false;
        mapItem = null;

        BuffItem buffItem = null;

        if (_mapItemList != null)
        {
            foreach (MapItem item in _mapItemList)
            {
                // The grid positions are compared exactly as floats, which works because every
                // spawner stores whole-number cells.
                if(item._gridPosition.x == checkGridPos.x && item._gridPosition.y == checkGridPos.y)
                {
                    // The visibility filter applies only to buff items; a hidden buff item is
                    // skipped and the search goes on to later items on the same cell.
                    if(trueWhenVisible && item is BuffItem)
                    {
                        // 아이템이 활성화 되어있는 경우만 반환한다.
                        buffItem = item as BuffItem;

                        if (buffItem._modelObj.activeSelf)
                        {
                            isItemOnTile = true;
                            mapItem = item;
                            break;
                        }
                    }
                    else
                    {
                         isItemOnTile = true;
                         mapItem = item;
                        break;   
                    }
                }
            }
        }

        return isItemOnTile;
    }

    /// <summary>
    /// 버프 오브젝트위에 Unit이 올라왔을 때 버프를 적용시켜줌 
    /// </summary>
    public void ApplyBuffObject(Unit owner, Unit appliedUnit, MapItem mapItem)
    {
        List<Unit> applyTargetList = new List<Unit>();
        applyTargetList.Add(appliedUnit);

        NSDebug.Assert(mapItem is BuffObject, "mapItem is BuffObject");
        BuffObject applyedBuffObject = mapItem as BuffObject;

        SkillInfo skillInfo = DbManager.Instance._data_skill.GetData(applyedBuffObject._buffObjectInfo.buffSkillId);

        // The trigger runs only when the skill id is found. With a null _effTrigger, as in
        // tutorial mode, this call would throw.
        if (skillInfo != null)
            _effTrigger.Trigger(applyTargetList, 
                                owner, 
                                skillInfo, 
                                skillInfo.ActionScript_TargetFaction, 
                                -1, 
                                false, 
                                null, 
                                0f);

        _mapItemList.Remove(mapItem);

        // The end effect coroutine runs on this manager rather than on the buff object, whose game
        // object is destroyed on the next line.
        StartCoroutine(applyedBuffObject.PlayEffect(applyedBuffObject._buffObjectInfo._fx_end, false, false, null));

        Destroy(mapItem.gameObject);
    }
    
    /// <summary>
    /// 버프 아이템의 효과를 획득한 유닛에게 버프효과를 부여하고 버프 아이템은 삭제함
    /// </summary>
    public void AcquireBuffItem(Unit acquireUnit, MapItem mapItem)
    {
        List<Unit> acquireTargetList = new List<Unit>();
        acquireTargetList.Add(acquireUnit);

        NSDebug.Assert(mapItem is BuffItem, "mapItem is BuffItem");
        BuffItem acquiredBuffItem = mapItem as BuffItem;

        SkillInfo skillInfo = DbManager.Instance._data_skill.GetData(acquiredBuffItem._buffItemInfo.buffSkillId);

        if (skillInfo != null)

            _effTrigger.Trigger(acquireTargetList, 
                                null, 
                                skillInfo, 
                                skillInfo.ActionScript_TargetFaction, 
                                -1, 
                                false, 
                                null, 
                                0f);    

        _mapItemList.Remove(mapItem);

        Destroy(mapItem.gameObject);
    }

    /// <summary>
    /// The unit is not used; this only removes and destroys the item, the same as DestroyItem.
    /// </summary>
    public void AcquireItem(Unit acquireUnit, MapItem mapItem)
    {
        _mapItemList.Remove(mapItem);
        Destroy(mapItem.gameObject);
    }

   
    public void DestroyItem(MapItem mapItem) 
    {
        _mapItemList.Remove(mapItem);
        Destroy(mapItem.gameObject);
    }
}
