/*
 * Builds a staggered grid of conquest area tiles from GameInfo's map data and keeps it up to date.
 * Build instantiates a tile for each non-empty cell, registers it by packed column/row key and by
 * area ID, works out which unowned areas border the player's territory, and then refreshes every
 * tile. Lookups, neighbor queries, per-frame refreshes of attacked and revenge areas, and
 * single-tile selection all read those dictionaries, so they find nothing until Build has run. The
 * other classes are separate helpers. One remembers a press so a click can be told from a hold,
 * one turns pinch distances into a map scale kept in Config, one drags the map with the pointer,
 * and one moves it to a target over time with an optional callback at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ns;

/// <summary>
/// NGUI版纹章使命地图相关代码移植
/// UNO3不能用NGUI Package，因此我们需要修改为Unity UI
/// </summary>
public class ConquestAreaTileManager
{
    #region members
    private ConquestAreaTile _selectedArea = null;  // 当前选中的区域
    private bool _isValid = false;                  // 是否已构建界面
    private int _mapRow = 0;                        // 实际使用行数
    private int _mapColumn = 0;                     // 实际使用列数
    private int _lastConquestPossibleAreaId = 0;    // 上一次可占领区域点

    private Dictionary<int, ConquestAreaTile> _allTiles = new Dictionary<int, ConquestAreaTile>();      // 存放地图上所有的区域格子
    private Dictionary<int, ConquestAreaTile> _usedTiles = new Dictionary<int, ConquestAreaTile>();     // 存放地图上已使用的区域格子
    private Dictionary<int, int> _conquestNeighboringTiles = new Dictionary<int, int>();    // 存放邻近可攻占格子, key：可攻占格子的区域ID, 值：对应的已占领格子区域ID

    private bool _realtimeUpdate = true;            // 是否实时刷新

    #endregion

    #region properties

    public int lastConquestPossibleAreaId
    {
        get { return _lastConquestPossibleAreaId; }
        set { _lastConquestPossibleAreaId = value; }
    }

    public bool IsValid
    {
        get { return _isValid; }
    }

    public bool RealtimeUpdate
    {
        get { return _realtimeUpdate; }
        set { _realtimeUpdate = value; }
    }

    #endregion

    #region methods

    /// <summary>
    /// Packs the column into the upper 16 bits and the row into the lower 16, so column 3, row 5
    /// gives 3*65536+5 = 196613. Keys stay distinct while both values are non-negative and the row
    /// stays below 65536.
    /// </summary>
    private int GetTileKey(int col, int row)
    {
        // 前半部分为列，后半部分为行(都是无符号)
        return (col << 16) | (row);
    }

    /// <summary>
    /// 通过数组下标获取对应的区域组件
    /// </summary>
    /// <param name="col"></param>
    /// <param name="row"></param>
    /// <returns></returns>
    public ConquestAreaTile GetTile(int col, int row)
    {
        // Looks up by packed grid position in _allTiles and returns null for any position where
        // Build created no tile, including empty map cells.
        ConquestAreaTile tile = null;
        if (_allTiles.TryGetValue(GetTileKey(col, row), out tile))
        {
            return tile;
        }

        return null;
    }

    /// <summary>
    /// 通过区域ID获取对应的区域组件
    /// </summary>
    /// <param name="areaID"></param>
    /// <returns></returns>
    public ConquestAreaTile GetTile(int areaID)
    {
        // Looks up by area ID in _usedTiles, so only tiles built from non-empty data are found; an
        // unknown ID gives null.
        ConquestAreaTile tile = null;
        if (_usedTiles.TryGetValue(areaID, out tile))
        {
            return tile;
        }

        return null;
    }

    /// <summary>
    /// 尝试获取绑定了给定点的区域格子
    /// <param name="x">世界x坐标</param>
    /// <param name="y">世界y坐标</param>
    /// </summary>
    /// <returns></returns>
    public ConquestAreaTile GetBoundedTile(float x, float y)
    {
        Vector2 worldPos = new Vector2(x, y);
        // Returns the first tile in dictionary enumeration order whose InBound accepts the point,
        // so where bounds overlap that order decides the winner; null means no tile contains the
        // point.
        foreach (var item in _allTiles)
        {
            if (item.Value.InBound(worldPos) == true)
            {
                return item.Value;
            }
        }
        return null;
    }

    //--------------------------------------------------------------------------
    // prefab - 区域格子预制体
    // parent - 区域格子的承载体
    // row - 该格子的行
    // col - 该格子的列
    // x - 区域格子需要设置为的世界坐标x
    // y - 区域格子需要设置为的世界坐标y
    private GameObject CreateTile(ConquestAreaData data, GameObject prefab, GameObject parent,
        int col, int row, float x, float y)
    {
        // Null or empty area data yields no object, so empty map cells never get a tile and their
        // keys are absent from both dictionaries.
        if (data == null || data.IsEmpty() == true)
        {
            return null;
        }

        if (prefab == null)
        {
            return null;
        }

        var tile = GameObject.Instantiate(prefab) as GameObject;
        tile.name = string.Format("ConquestAreaTile AreaID {0}", data.AreaID);
        tile.layer = LayerMask.NameToLayer("Default");
        // The parent is set before scale and position, so both are applied in the parent's local
        // space; x and y are the parent-relative grid coordinates computed by Build.
        tile.transform.parent = parent.transform;
        tile.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        tile.transform.localPosition = new Vector3(x, y, 0.0f);

        // The prefab must carry a ConquestAreaTile; the tile gets its data and grid position
        // before its first refresh, which receives this manager.
        ConquestAreaTile tileCmpt = tile.GetComponent<ConquestAreaTile>();
        tileCmpt.SetAreaInfo(data, col, row);
        tileCmpt.RefreshUI(this);

        return tile;
    }

    private void DestroyTile(GameObject obj)
    {
        if (obj != null)
        {
            ConquestAreaTile tile = obj.GetComponent<ConquestAreaTile>();
            tile.Destroy();
        }
    }

    /// <summary>
    /// 根据预制体求出预制体创建的对象(宽，高)
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    private void GetTileSize(GameObject prefab, out float width, out float height)
    {
        // Instantiates a throwaway copy only to read its rendered sprite bounds, then destroys it;
        // width and height stay 0 when there is no SpriteRenderer or no sprite.
        GameObject tile = GameObject.Instantiate(prefab) as GameObject;
        SpriteRenderer render = tile != null ? tile.GetComponent<SpriteRenderer>() : null;
        width = 0.0f;
        height = 0.0f;

        if (render != null && render.sprite != null)
        {
            width = render.bounds.size.x;
            height = render.bounds.size.y;
        }

        DestroyTile(tile);
    }

    // 构建区域地图地表
    public void Build(ConquestMapController map, GameObject tilePrefab, GameObject root, GameObject areaLeftTopPos)
    {
        // The dictionaries are cleared first, so the early returns below leave them empty and
        // leave _isValid as it was.
        _allTiles.Clear();
        _usedTiles.Clear();

        ConquestAreaData[,] data = GameInfo.Instance.Conquest.Map.MapData;
        if (data == null)
        {
            return;
        }
                
        // The data is indexed [row, column]: dimension 0 is the row count and dimension 1 the
        // column count.
        _mapRow = data.GetLength(0);
        _mapColumn = data.GetLength(1);
        if (_mapRow <= 0 || _mapColumn <= 0)
        {
            return;
        }

        // 求出物体预制体对象(宽、高)
        float width, height;
        GetTileSize(tilePrefab, out width, out height);

        float leftX = 0.0f, leftY = 0.0f;
        if (areaLeftTopPos != null)
        {
            leftX = areaLeftTopPos.transform.localPosition.x;
            leftY = areaLeftTopPos.transform.localPosition.y;
        }
        
        float x = leftX;
        float y = leftY;
        // Tiles sit on fixed spacing: each column 1.995 to the right, each row 2.31 down, and odd
        // columns shifted down 1.155, half a row, which gives the stagger that
        // getNeighboringTileKeys assumes. For example, row 1, column 3 lands at (leftX + 5.985,
        // leftY - 3.465).
        for (int row = 0; row < _mapRow; ++row)           // 行
        {
            for (int column = 0; column < _mapColumn; ++column)  // 列
            {
                float tileY = column % 2 != 0 ? (y - 1.155f) : y;
                ConquestAreaData item = data[row, column];
                var tile = CreateTile(item, tilePrefab, root, column, row, x, tileY);
                if (tile != null)
                {
                    ConquestAreaTile tileCmpt = tile.GetComponent<ConquestAreaTile>();
                    // Dictionary.Add throws on a duplicate key, so each cell position and each
                    // AreaID may appear only once in the map data.
                    _allTiles.Add(GetTileKey(column, row), tileCmpt);
                    if (item.IsEmpty() == false)
                    {
                        _usedTiles.Add(item.AreaID, tileCmpt);
                    }
                }
                x += 1.995f;
            }
            x = leftX;
            y -= 2.31f;
        }

        // The neighbor map is built only after every tile is registered, because its lookups use
        // both dictionaries. RefreshAll then refreshes each tile a second time with the neighbor
        // map in place, for any refresh that consults this manager.
        makeConquestNeighboringTiles();

        RefreshAll();

        _isValid = true;
    }

    // 判断该区域是否是攻占的邻近区域
    public bool isNeighboringTile(int areaID)
    {
        // True when the area borders the player's territory without being owned, according to the
        // last makeConquestNeighboringTiles run.
        if (_conquestNeighboringTiles.ContainsKey(areaID))
        {
            return true;
        }
        return false;
    }

    public int getNeighboringSourceAreaID(int neightborAreaID)
    {
        int sourceAreaID;

        // Returns the owned area the neighbor was recorded against, or 0 when the area is not in
        // the neighbor map.
        if (_conquestNeighboringTiles.TryGetValue(neightborAreaID, out sourceAreaID))
        {
            return sourceAreaID;
        }

        return 0;
    }

    // 步骤 1. 모두 뽑음 모두 정리
    public List<int> makeConquestNeighboringTiles()
    {
        // For each owned area that has a tile, collects its grid neighbors that exist, carry data
        // and are not owned. The resulting map replaces _conquestNeighboringTiles at the end. The
        // returned list holds neighbors that were missing from the previous map, so on the first
        // build every attackable area is listed.
        List<int> list = new List<int>();

        Dictionary<int, int> neighboringTiles = new Dictionary<int, int>();
        HashSet<int> territoryAreaIds = GameInfo.Instance.Conquest.Territory.getTerritoryAreaIds();

        foreach (var areaId in territoryAreaIds)
        {
            ConquestAreaTile tile;
            if (_usedTiles.TryGetValue(areaId, out tile) != true)
            {
                continue;
            }

            List<int> neightbors = getNeighboringTileKeys(tile.Column, tile.Row);

            foreach (var item in neightbors)
            {
                ConquestAreaTile neighbor;
                if (_allTiles.TryGetValue(item, out neighbor) != true)
                {
                    continue;
                }

                // 보드 밖에 있는 영토
                if (neighbor.Data.IsEmpty() == true)
                {
                    continue;
                }

                int neighborAreaID = neighbor.Data.AreaID;

                // 내 땅이면 넘긴다.
                if (territoryAreaIds.Contains(neighborAreaID) == true)
                {
                    continue;
                }

                if (!_conquestNeighboringTiles.ContainsKey(neighborAreaID))
                {
                    list.Add(neighborAreaID);
                }

                // The first owned tile found for a neighbor stays as its source; later owned tiles
                // bordering the same neighbor are not recorded.
                if (!neighboringTiles.ContainsKey(neighborAreaID))
                {
                    neighboringTiles.Add(neighborAreaID, tile.Data.AreaID);     // 공격 가능 타일 ID : 공격하는 타일ID
                }
            }
        }
        _conquestNeighboringTiles = neighboringTiles;
        return list;
    }

    // 步骤 1.1. 특정 타일의 이웃들을 찾음
    private List<int> getNeighboringTileKeys(int column, int row)
    {
        // Returns packed keys for the cells above and below and for the side cells in the adjacent
        // columns. A key may point at a cell with no tile, and callers filter keys through
        // _allTiles.
        List<int> list = new List<int>();

        int upRow = row - 1;
        if (0 <= upRow)
        {
            list.Add(GetTileKey(column, upRow));
        }

        int downRow = row + 1;
        if (_mapRow >= downRow)
        {
            list.Add(GetTileKey(column, downRow));
        }

        // Even columns sit half a row higher than odd ones, so their side neighbors are at row-1
        // and row, while an odd column's side neighbors are at row and row+1. For example, column
        // 2, row 4 links to (1,3), (1,4), (3,3) and (3,4), and column 3, row 4 links to (2,4),
        // (2,5), (4,4) and (4,5).
        if (column % 2 == 0)
        {
            int preColumn = column - 1;
            if (0 <= preColumn)
            {
                int preRow;

                preRow = row - 1;
                if (0 <= preRow)
                {
                    list.Add(GetTileKey(preColumn, preRow));
                }

                preRow = row;
                list.Add(GetTileKey(preColumn, preRow));
            }

            int forColumn = column + 1;
            if (_mapColumn > forColumn)
            {
                int forRow;

                forRow = row - 1;
                if (0 <= forRow)
                {
                    list.Add(GetTileKey(forColumn, forRow));
                }

                forRow = row;
                list.Add(GetTileKey(forColumn, forRow));
            }
        }
        else
        {
            int preColumn = column - 1;
            if (0 <= preColumn)
            {
                int preRow;

                preRow = row;
                list.Add(GetTileKey(preColumn, preRow));

                preRow = row + 1;
                if (_mapRow > preRow)
                {
                    list.Add(GetTileKey(preColumn, preRow));
                }
            }

            int forColumn = column + 1;
            if (_mapColumn > forColumn)
            {
                int forRow;

                forRow = row;
                list.Add(GetTileKey(forColumn, forRow));

                forRow = row + 1;
                if (_mapRow > forRow)
                {
                    list.Add(GetTileKey(forColumn, forRow));
                }
            }
        }

        return list;
    }

    // 刷新指定区域(具体移动方法调用)
    public void Update()
    {
        // 实时攻占面板为了数据情况，区域刷新由事件处理
        if (_realtimeUpdate == false)
        {
            return;
        }

        // 刷新被攻击区域
        if (GameInfo.Instance.Conquest.LastAttackArea.HasData())
        {
            // Only the single most recent attacked area is refreshed per call, and only when
            // attack data is present and the area has a tile.
            int areaID = GameInfo.Instance.Conquest.LastAttackArea.AreaID;
            ConquestAreaTile tile = GetTile(areaID);
            if (tile != null)
            {
                tile.RefreshUI(this);
            }
        }

        // 刷新报复区域
        UpdateRevengeArea();
    }

    // 复仇区域最新化
    public void UpdateRevengeArea()
    {
        // Walks every revenge entry and refreshes its tile, skipping empty entries, entries
        // without area data and areas that have no tile.
        var list = GameInfo.Instance.Conquest.Revenge.AreaList;
        if (list != null)
        {
            foreach (KeyValuePair<int, ConquestRevengeAreaData> item in list)
            {
                if (item.Value == null || item.Value.IsEmpty())
                {
                    continue;
                }

                var areaData = item.Value.Area;
                if (areaData == null || areaData.IsEmpty())
                {
                    continue;
                }

                ConquestAreaTile tile = GetTile(areaData.AreaID);
                if (tile == null)
                {
                    continue;
                }
                tile.RefreshUI(this);
            }
        }
    }

    // 刷新整个区域图上的所有区域格子
    public void RefreshAll()
    {
        // Refreshes every built tile; tiles exist only for non-empty cells.
        foreach (var item in _allTiles)
        {
            item.Value.RefreshUI(this);
        }
    }

    public void ClearActiveTiles()
    {
        // Gives the same result as DeselectArea when a tile is selected.
        if (_selectedArea != null)
        {
            _selectedArea.Deselect();
            _selectedArea = null;
        }
    }

    public bool IsSelectedArea(ConquestAreaTile tile)
    {
        // Compares by reference with the current selection and is false when nothing is selected.
        return (_selectedArea != null && _selectedArea == tile) ? true : false;
    }

    public bool SelectArea(ConquestAreaTile tile)
    {
        // Rejects missing or empty tiles, and areas whose limit_level is above the user's level;
        // in those cases the current selection is left unchanged.
        if (tile == null || tile.Data == null || tile.Data.IsEmpty())
        {
            return false;
        }

        // 等级不足
        UserInfo user = GameInfo.Instance.User;
        if (user.Level < tile.Data.Info.limit_level)
        {
            return false;
        }

        // 再次点击了目前已经选中的区域
        bool isReSelectArea = false;
        // Clicking the selected tile again toggles it off: the selection is cleared and false is
        // returned, the same value a rejected tile gives.
        if (_selectedArea != null && _selectedArea == tile)
        {
            isReSelectArea = true;
        }

        DeselectArea();

        // 再次点击了目前已经选中的区域
        if (isReSelectArea == true)
        {
            return false;
        }

        // By this point the previous tile is already deselected; the new one is refreshed before
        // it is marked selected and stored.
        tile.RefreshUI(this);
        tile.Select();
        _selectedArea = tile;

        return true;
    }

    public void DeselectArea()
    {
        if (_selectedArea != null)
        {
            _selectedArea.Deselect();
        }
        // The field is cleared even when nothing was selected.
        _selectedArea = null;
    }

    #endregion
}

#region sub class - local use

/// <summary>
/// 按下了地图缩略图信息
/// </summary>
class PressedAreaTileInfo
{
    #region members

    /// <summary>
    /// IsExist, IsOutOfTime and GetTile all depend on this tile being non-null; Setup fills it
    /// together with the Time.fixedTime of the press.
    /// </summary>
    private ConquestAreaTile m_pressedTile = null;
    private float m_pressedTileTime = 0.0f;

    private Vector2 _mousePos = new Vector2();  // 首次点击后，当前鼠标停留的位置
    private float _clickAllowableError = 0.2f;  // 点击的判定允许误差

    #endregion

    #region methods

    public void Clear()
    {
        // _mousePos is kept here, but InBoundDistance ignores it while no tile is held.
        m_pressedTile = null;
        m_pressedTileTime = 0.0f;
    }

    //--------------------------------------------------------------------------
    // tile - 按下的区域格子
    // x, y - 按下的位置
    public void Setup(ConquestAreaTile tile, float x, float y)
    {
        _mousePos = new Vector2(x, y);
        m_pressedTile = tile;
        m_pressedTileTime = Time.fixedTime;
    }

    public bool IsExist()
    {
        return m_pressedTile != null;
    }

    /// <summary>
    /// 指定点是否在容许误差范围内
    /// <param name="x">世界x坐标</param>
    /// <param name="y">世界y坐标</param>
    /// </summary>
    public bool InBoundDistance(float x, float y)
    {
        if (m_pressedTile != null)
        {
            // Compares squared distances, so with the 0.2 tolerance the limit is 0.04. A move of
            // (0.1, 0.15) gives 0.0325 and still counts as a click, while (0.2, 0.1) gives 0.05
            // and does not.
            Vector2 sub = _mousePos - new Vector2(x, y);
            float distance = sub.sqrMagnitude;
            float allowableError = _clickAllowableError * _clickAllowableError;

            return distance <= allowableError;
        }

        return false;
    }

    public bool IsOutOfTime()
    {
        // Counts as timed out when nothing is pressed or when 2 seconds of Time.fixedTime have
        // passed since Setup.
        return IsExist() == false || ((Time.fixedTime - m_pressedTileTime) >= 2.0f);
    }

    public ConquestAreaTile GetTile()
    {
        return IsExist() ? m_pressedTile : (ConquestAreaTile)null;
    }

    #endregion
}

/// <summary>
/// 地图缩放
/// </summary>
class WorldMap_Zoom
{
    #region members

    private GameObject _map = null;
    private SpriteRenderer _mapImage = null;
    private float m_oldTouchDistance = 0.0f;

    #endregion

    #region con/de structor

    /// <summary>
    /// The constructor applies the scale stored in Config.Instance.ConquestMapScale, so a new
    /// instance starts at the last zoom level.
    /// </summary>
    public WorldMap_Zoom(GameObject map, SpriteRenderer mapImage)
    {
        _map = map;
        _mapImage = mapImage;
        SetResolutionConfig();
        SetMapScale(Config.Instance.ConquestMapScale);
    }

    #endregion

    #region methods

    public void Clear()
    {
        // Forgets the last pinch distance, so the next gesture's first distance only sets a
        // baseline; call this when a pinch ends.
        m_oldTouchDistance = 0.0f;
    }

    private void SetResolutionConfig()
    {
    }

    private void SetMapScale(float scale)
    {
        // Scales of zero or below are ignored. A valid scale is written back to Config before it
        // is applied.
        if (scale <= 0.0f || _map == null || _mapImage == null)
        {
            return;
        }

        Config.Instance.ConquestMapScale = scale;

        // orthographicSize로 하면 UI가 커지며 흐려 보여서 변경함
        float curScale = Config.Instance.ConquestMapScale;
        // Only x and y are scaled; z stays 1.
        _map.transform.localScale = new Vector3(curScale, curScale, 1.0f);
        
        // 맵의 크기가 바뀌면서 발생하는 왜곡을 조정함
        ObjectUtil.MoveDelta(_map.transform, 0.0f, 0.0f, _mapImage.bounds.size);
    }

    //--------------------------------------------------------------------------
    // delta - 변경량
    private float ScaleInEditor(float delta)
    {
        // Turns a scroll-style delta into an inverted, frame-rate-scaled change: a delta of 0.1
        // with deltaTime 0.02 gives -0.04.
        return -delta * 20.0f * Time.deltaTime;
    }
    private float ScaleInDevice(float touchDistance)
    {
        // Takes the current pinch distance, not a change. The first nonzero distance after Clear
        // only sets the baseline and returns 0. Later calls return the difference divided by
        // ConquestMapZoomSpeed, so 100 then 130 with a speed of 300 gives 0.1.
        if (touchDistance == 0.0f)
        {
            return 0.0f;
        }

        float deltaScale = 0.0f;

        if (m_oldTouchDistance != 0.0f)
        {
            float speed = Config.Instance.ConquestMapZoomSpeed;
            float diff = touchDistance - m_oldTouchDistance;
            deltaScale = diff / speed;
        }

        m_oldTouchDistance = touchDistance;

        return deltaScale;
    }

    public void Zoom(float delta)
    {
        // delta is the current touch distance, not a change; a zero distance returns here, so the
        // stored baseline is kept.
        if (delta == 0.0f || _map == null)
        {
            return;
        }

        float deltaScale = 0.0f;

        deltaScale = ScaleInDevice(delta);
        
        if (deltaScale != 0.0f)
        {
            // The new scale is the stored scale plus the change, and SetMapScale discards any
            // result of zero or below.
            float v = Config.Instance.ConquestMapScale + deltaScale;
            SetMapScale(v);
        }        
    }

    #endregion
}

/// <summary>
/// 지도를 드래그하여 이동시킨다.
/// </summary>
class WorldMap_Drag
{
    #region members

    private GameObject _map = null;
    private SpriteRenderer _mapImage = null;

    /// <summary>
    /// Drag state has two stages. BeginDragMap arms m_isDragStart, and Update switches to
    /// m_isDragging only once the mouse moves, so a press that never moves never drags.
    /// </summary>
    private bool m_isDragStart = false;
    private bool m_isDragging = false;
    private Vector3 _hotSpot = new Vector3(); 
    private Vector3 _mousePos = new Vector3();    

    #endregion

    #region con/de structor

    public WorldMap_Drag(GameObject map, SpriteRenderer mapImage)
    {
        _map = map;
        _mapImage = mapImage;
    }

    #endregion
    
    #region methods
    
    private void Clear()
    {
        m_isDragging = false;
        m_isDragStart = false;
    }

    public void Update()
    {        
        // 드래그 준비중
        if (m_isDragStart == true)
        {
            // Any nonzero mouse axis movement turns the pending press into a drag, and the drag is
            // applied in the same Update call.
            float moveHorizontal = Input.GetAxis("Mouse X");
            float moveVertical = Input.GetAxis("Mouse Y");

            if (moveHorizontal != 0.0f || moveVertical != 0.0f)
            {
                m_isDragStart = false;
                m_isDragging = true;
            }
        }

        // 드래그 수행중
        if (m_isDragging == true)
        {
            DoDragMap();
        }
    }

    // 드래그 수행중(true)
    // 이 값에 따라서 지금 누른 좌표가 어쩌구 저쩌구 받지 않겠다 하는 코드가 
    // 몇개 존재하므로 조심하자.
    public bool IsDragging()
    {
        return m_isDragging;
    }

    public void BeginDragMap()
    {
        // Ignored while already dragging, so the anchor position and press point are not
        // overwritten in the middle of a drag.
        if (m_isDragging == false)
        {
            // 월드 좌표계에서 시작
            _hotSpot = _map.transform.position;

            // 화면 좌표를 저장하고, 월드 좌표로의 변환은 드래그 중에 카메라를 통해 한다.
            _mousePos = Input.mousePosition;

            // 드래그 시도 시작
            m_isDragStart = true;
        }
    }

    public void EndDragMap()
    {
        Clear();
    }

    private void DoDragMap()
    {
        // 드래그 중이 아니거나 맵 이미지가 없으면 종료
        if (m_isDragging == false || _mapImage == null)
        {
            return;
        }

        // 카메라 화면의 이동은 픽셀 단위로 처리되므로
        // 월드는 카메라를 통해 계산을 해줌.
        Vector3 prev = Camera.main.ScreenToWorldPoint(_mousePos);
        // Both screen points are converted through the main camera each frame, so the offset
        // follows the camera's current state.
        Vector3 cur = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 sub = cur - prev;
        
        // The new position is the map's position at drag start plus the total pointer offset since
        // the press, not a per-frame delta, so steps do not add up; the image size goes along to
        // ObjectUtil.Move.
        ObjectUtil.Move(_map.transform, sub.x + _hotSpot.x, sub.y + _hotSpot.y, _mapImage.bounds.size);
    }

    #endregion
}

/// <summary>
/// 지도를 이동시키는 역할을 한다.
/// </summary>
class WorldMap_Mover
{
    #region members

    private GameObject _map = null;
    private SpriteRenderer _mapImage = null;
    private bool m_isMoving = false;

    /// <summary>
    /// Move sets these and Update reads them; Clear resets the flag, the times and the callback but
    /// leaves m_from and m_to.
    /// </summary>
    private Vector3 m_from = new Vector3();
    private Vector3 m_to = new Vector3();
    private float m_startTime = 0.0f;
    private float m_endTime = 0.0f;

    private WorldMap_Mover_Delegate m_onFinished = null;

    #endregion

    #region con/de structor

    public WorldMap_Mover(GameObject map, SpriteRenderer mapImage)
    {
        _map = map;
        _mapImage = mapImage;
    }

    #endregion

    #region properties

    public bool IsMoving
    {
        get { return m_isMoving; }
    }

    #endregion

    #region methods

    public void Clear()
    {
        m_isMoving = false;
        m_startTime = 0.0f;
        m_endTime = 0.0f;

        m_onFinished = null;
    }

    public void Update()
    {
        if (m_isMoving == false || _mapImage == null)
        {
            return;
        }

        // Uses Time.time, the same clock Move uses, so the motion follows Time.timeScale.
        float time = Time.time;
        float duration = m_endTime - m_startTime;
        float t = time - m_startTime;

        // 무엇인가 문제가 생기면 움직임을 강제로 끝낸다.
        if (duration <= 0.0f)
        {
            // A zero or negative duration ends the move without moving the map and without calling
            // the callback.
            Clear();
            return;
        }
        
        // 시간 경과에 따른 처리
        float percent = Mathf.Clamp(t / duration, 0.0f, 1.0f);
        // Progress is clamped to 0..1, so a late frame lands exactly on the target. For example,
        // moving from (0,0) to (10,4) over 2 seconds puts the map at (2.5, 1) after 0.5 seconds, a
        // percent of 0.25.
        float x = Mathf.Lerp(m_from.x, m_to.x, percent);
        float y = Mathf.Lerp(m_from.y, m_to.y, percent);

        ObjectUtil.Move(_map.transform, x, y, _mapImage.bounds.size);

        // 끝남을 통지함.
        if (time >= m_endTime)
        {
            if (m_onFinished != null)
            {
                // The callback runs before Clear, and only once the end time has been reached.
                m_onFinished();
            }
            Clear();
        }
    }

    //--------------------------------------------------------------------------
    // x - 이동하려는 x 좌표 값
    // y - 이동하려는 y 좌표 값
    // time - 이동하는 시간
    // dele - 이동이 종료됨을 통지할 함수
    public void Move(float x, float y, float time, WorldMap_Mover_Delegate dele = null)
    {
        if (_map == null)
        {
            return;
        }

        // 시작은 지금부터
        m_from = _map.transform.localPosition;
        // 종료점은 이 위치로
        m_to = new Vector3(x, y, _map.transform.localPosition.z);

        // 지금부터 이 시간동안 이동한다.
        m_startTime = Time.time;
        // time is in seconds; a value of zero or less makes the next Update end the move at once,
        // with no callback.
        m_endTime = m_startTime + time;

        // 이동이 끝났음을 통지할 함수
        m_onFinished = dele;

        // Calling Move during a move replaces the target, timing and callback, starting from the
        // map's current position.
        m_isMoving = true;
    }

    #endregion
}

#endregion
