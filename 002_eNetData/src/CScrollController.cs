/*
 * Builds and scrolls a two-row shop list and fills its cells. ReLoadCell loads the products for a
 * shop type, splits them by position into even and odd rows, instantiates up to 12 cells and lays
 * them out column by column; after that the same cells are reused through CCellController.Update
 * and InitCellInfo. Update turns the first touch into begin, move and end events. Moves drag the
 * object found as ScrollController by the touch's x delta, and release starts processCallBack,
 * which glides it on by a decaying weight table while boundCheck tweens it back inside the anchor.
 * The static counters and offsets are shared with every cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CScrollController : MonoBehaviour {

    //delegate
    private delegate void listener(Vector3 touche);

    /// <summary>
    /// Cells created per row up front; ReLoadCell makes twice this many, and recycled cells index
    /// their row list from here on.
    /// </summary>
    [HideInInspector]
    public const int _PreLoadCount = 6;

    protected GameObject _TableController;  //move Object

    Vector2 _beginPoint;        //space gap 
    int _index;                //repetition count value
    int _interpolation_index;  //interpolation step

    /// <summary>
    /// Static so that every cell of a row reads and moves the same counter; each counts how many
    /// times that row's window has shifted right, and initialze resets both.
    /// </summary>
    [HideInInspector]
    public static int _OddscrollCount;  //index for odd
    [HideInInspector]
    public static int _EvenscrollCount; //index for even

    /// <summary>
    /// Total content width from initialScrollWidth, used by boundCheck and by the cells'
    /// right-recycle test.
    /// </summary>
    [HideInInspector]
    public static float _scrollWidth;  // for limit space control
    /// <summary>
    /// X of column 0, set by AddCell for index 0; recycled cells place themselves relative to it.
    /// </summary>
    [HideInInspector]
    public static float _FixedOffset;   //for around offset

    float _deltaX;
    float _startTime, _endTime, _deltaTime;
    float _dx, _dy;
    /// <summary>
    /// Filled by makeEasyInTable with 60 weights summing to 1; _interpolation_index ends at 60 and
    /// bounds processCallBack.
    /// </summary>
    float[] _interpolation_values = null;       // table for interpolation value

    [RangeAttribute(0, 20)]
    public float horizon_Cellmagin = 10f;    //space horizontal
    [RangeAttribute(0, 20)]
    public float x_Cellmagin = 10f;    //space horizontal
    [RangeAttribute(0, 20)]
    public float y_Cellmagin = 10f;    //space vertical

    /// <summary>
    /// UI root scale times camera scale; cells divide world x by it before comparing with their
    /// margins.
    /// </summary>
    [HideInInspector]
    public float _uiScaleFactor;

    bool _bIsMouseButtonDown;    
    /// <summary>
    /// Set while a purchase popup is open; Update ignores touches then.
    /// </summary>
    [HideInInspector]
    public bool _IsPopupOpen = false;    
    
    public RectTransform _Anchor_Bound;
    public Transform _parent;

    event listener touchBegin, touchMove, touchEnd;
    
    [HideInInspector]//total number of items available
    public int _ItemCount = 0;

    RectTransform _parentRect;
    [HideInInspector]
    public RectTransform ParentRect
    {
        get { return _parentRect; }
        set { _parentRect = value; }
    }

    [HideInInspector]
    public int _OddItemCount = 0;   // item count in odd list
    [HideInInspector]
    public int _EvenItemCount = 0;  //item count in even list
    [HideInInspector]
    public CCellController _CellCon;    //cell controller
    [HideInInspector]
    public ContentShopUI _Instance; //contentShopUI instance

    //product list and cell list
    [HideInInspector]
    public List<SHOP_ContentsInfo> _productList = new List<SHOP_ContentsInfo>();
    [HideInInspector]
    public List<SHOP_ContentsInfo> _OddproductList = new List<SHOP_ContentsInfo>();
    [HideInInspector]
    public List<SHOP_ContentsInfo> _EvenproductList = new List<SHOP_ContentsInfo>();
    [HideInInspector]
    public List<GameObject> _cellList = new List<GameObject>();

    //cell rect size
    [HideInInspector]
    public RectTransform _rectCell;

    //prefab
    [HideInInspector]
    public GameObject _prefab;
    [HideInInspector]
    public GameObject _Cell;

    //contents shop type for DB
    private eNetData.Common.eContentsType _shopType;
        

    void Awake()
    {
        initialze();
    }

    /// <summary>
    /// Also resets the static counters and offsets, so every row starts at column 0 again.
    /// </summary>
    public void initialze()
    {
        //delegate generate
        touchBegin += new listener(begin);
        touchMove += new listener(moveEnd);
        touchEnd += new listener(end);

        _TableController = GameObject.Find("ScrollController");
        ParentRect = _parent.GetComponent<RectTransform>();

        _beginPoint = Vector3.zero;
        // Looks for the 2D UI root first and falls back to the plain one; if neither exists,
        // gameObj is null and GetComponent throws.
        GameObject gameObj = GameObject.Find("UI Root (2D)");
        if(gameObj == null)
        {
            gameObj = GameObject.Find("UI Root");
        }

        UIRoot uiRoot = gameObj.GetComponent<UIRoot>();    //get uiRoot component
        _uiScaleFactor = uiRoot.transform.localScale.x * UICamera.mainCamera.transform.localScale.x;    // 카메라 ui scale

        _index = 0; _interpolation_index = 0; _FixedOffset = 0f;
        _deltaX = 0f; _startTime = 0f; _endTime = 0f; _deltaTime = 0f; _dx = 0f; _dy = 0f;
        _OddscrollCount = 0; _EvenscrollCount = 0;
        _bIsMouseButtonDown = false; _IsPopupOpen = false;
        _interpolation_values = null; _ItemCount = 0;
        _OddItemCount = 0; _EvenItemCount = 0;
        _CellCon = null;

        makeEasyInTable();
    }

    public void SetAlreadyBuyItem()
    {
        // Uses the cell's ListIndex into the selling list for the current shop type; TempValue 0
        // marks the item as not buyable and shows the blocking object.
        eNetData.Common.GameItemData data = GameInfo.Instance.ContentShopDat.GetSellingList(_shopType)[_CellCon.ListIndex];

        if (data.TempValue == 0)
        {
            _CellCon._IsEnable = false;
            _CellCon._enableObj.SetActive(true);
        }
        else
        {
            _CellCon._IsEnable = true;
            _CellCon._enableObj.SetActive(false);
        }
    }

    public void initialScrollWidth()
    {
        if(_rectCell!=null)
        {
            // Columns times column pitch: 7 items, cells 200 wide and a margin of 10 give
            // ceil(3.5) * 210 = 840.
            _scrollWidth = Mathf.CeilToInt((_ItemCount / 2.0f)) * (_rectCell.sizeDelta.x + x_Cellmagin);
        }
    }

    public void ResetScrollPosition()
    {
        // Keeps the current local y and moves x back to 0.
        _TableController.transform.localPosition = new Vector3(0, _TableController.transform.localPosition.y,0);
    }

    //all destroy
    public void RemoveCellAll()
    {
        for (int i = 0; i < _cellList.Count; i++)
        {
            DestroyImmediate(_cellList[i].gameObject);
        }
        _cellList.Clear();
    }

    /// <summary>
    /// All work runs before the single yield, so StartCoroutine in ReLoadCell completes the lists
    /// before it returns. Products alternate rows by position: 0, 2 and 4 go to the even list, 1, 3
    /// and 5 to the odd one.
    /// </summary>
    public IEnumerator makeItemList(eNetData.Common.eContentsType type)
    {

        List<SHOP_ContentsInfo> productList =   GameInfo.Instance.ContentShopDat.GetList(type);

        _productList.Clear();
        _OddproductList.Clear();
        _EvenproductList.Clear();

        _ItemCount = 0;
        _OddItemCount = 0;
        _EvenItemCount = 0;

        _prefab = Resources.Load("Prefabs/NGUI_Prefabs/ContentShopCells") as GameObject;

        //정홀수와 짝수배열  
        for (int i = 0, count = 0; i < productList.Count; i++)
        {
            if (count % 2 != 0) _OddproductList.Add(productList[i]);
            else _EvenproductList.Add(productList[i]);

            ++count;
            _productList.Add(productList[i]);
        }

        //총 갯수를 개별로 셋팅
        _ItemCount = _productList.Count;
        _OddItemCount = _OddproductList.Count;
        _EvenItemCount = _EvenproductList.Count;
        yield return null;

    }

    private void AddCell(SHOP_ContentsInfo product, int index)
    {
        float pos_x = 0;
        float pos_y = 0;

        InitCellInfo(_Cell.transform, _CellCon, product, index);

        // Both branches reduce to column index / 2, so cells 4 and 5 share column 2. With a parent
        // 1400 wide, cells 200 wide and margins of 10, the shift is (1400 - 200) / 2 - 10 = 590,
        // so column 0 sits at -590 and column 2 at 420 - 590 = -170.
        pos_x = index % 2 != 0 ? (_rectCell.sizeDelta.x+horizon_Cellmagin) * (index - (index / 2) - 1)  - ((ParentRect.sizeDelta.x - _rectCell.sizeDelta.x)/2 - x_Cellmagin)
                                : (_rectCell.sizeDelta.x + horizon_Cellmagin) * (index - (index / 2)) - ((ParentRect.sizeDelta.x - _rectCell.sizeDelta.x) /2 - x_Cellmagin);
        
        // Even indexes go to the top row, odd ones to the bottom row.
        pos_y = index % 2 != 0 ? -_rectCell.sizeDelta.y / 2 : _rectCell.sizeDelta.y / 2;
        _Cell.transform.localPosition = new Vector3(pos_x, pos_y, 0);

        _Cell.transform.localScale = new Vector3(1, 1, 1);

        if(index ==0)   //when update
        {
            _FixedOffset = pos_x;
        }

    }

    public void SetInSetInstance(ContentShopUI instance)
    {
        _Instance = instance;
    }

    /// <summary>
    /// Cells are appended to _cellList; cells from an earlier call stay until RemoveCellAll.
    /// </summary>
    public void ReLoadCell(eNetData.Common.eContentsType type)
    {
        _shopType = type;
        StartCoroutine(makeItemList(type));

        // Stops early when there are fewer than 12 products.
        for (int index = 0; index < _PreLoadCount * 2; index++)
        {
            if (_productList.Count <= index) break;
            
            SHOP_ContentsInfo productInfo = null;
            _Cell = Instantiate(_prefab) as GameObject;
            _cellList.Add(_Cell);

            // _Cell and _CellCon must be set for this cell before AddCell, which reads these
            // fields instead of taking them as parameters.
            _CellCon = _Cell.GetComponent<CCellController>();
            _CellCon.SetInstance(_Instance);
            _CellCon.Initialize();

            _rectCell =_Cell.GetComponent<RectTransform>();
            _Cell.SetActive(true);
            _Cell.transform.SetParent(_parent);

            if (index % 2 != 0)
            {
                // Maps the cell to its row entry: index 5 reads odd entry 5 - 2 - 1 = 2, and index
                // 4 reads even entry 4 - 2 = 2.
                productInfo = _OddproductList[index - (index / 2) - 1];
                _CellCon.IsOdd = true;
            }
            else
            {
                productInfo = _EvenproductList[index - (index / 2)];
                _CellCon.IsOdd = false;
            }

            AddCell(productInfo, index);
        }
        
        // _rectCell now holds the last cell created, so its width sets the scroll width; if no
        // cell was ever made it is null and the width is left unchanged.
        initialScrollWidth();

    }

    public UIAtlas FindAtlas(string spName)
    {
        return DbManager.Instance._contentShop_AtlasTable.FindAtlas(spName);
    }

    public void InitCellInfo(Transform root, CCellController con, SHOP_ContentsInfo product, int index )
    {
        // A product without shop data leaves the cell as it was. Otherwise item data, amount, list
        // index and medal go to _CellCon, and the labels, icon, price and grade colour go to con.
        ContentShopData data = GameInfo.Instance.ContentShopDat.GetItem(_shopType, product);
        if (data == null) return;

        _CellCon.ItemData = GameInfo.Instance.ContentShopDat.SearchByItemTable(product.item_index);
        _CellCon.ItemAmount = data.GetInfo().item_value;      
        _CellCon.ListIndex = index;
        _CellCon.SetMedalSprite(_shopType);
        
        SetAlreadyBuyItem();

        con.SetItemData(_CellCon.ItemData);
        con._itemName.text = StringUtil.GetString(_CellCon.ItemData.name);
        con._itemCount.text = data.GetInfo().item_value.ToString();
        con._itemImage.atlas = FindAtlas(_CellCon.ItemData.icon_resouce);       // 아이템에 맞는 이미지는 db atlas에서 가져옴
        con._itemImage.spriteName = _CellCon.ItemData.icon_resouce;
        con._itemPrice.text = StringUtil.NumberText<int>(data.GetInfo().buy_itemvalue);
        con._itemGrade.color =  ItemSlotUtil.GetSlotColor(_CellCon.ItemData.grade);
    }


    #region ScrollRoller_Event
    void begin(Vector3 touche)
    {
        _beginPoint.x = touche.x;
        _beginPoint.y = touche.y;
        _index = 0;
        _dx = _dy = 0;
        _startTime = Time.time;
        
        // StopCoroutine with a string only stops coroutines started by name, which is how end
        // starts processCallBack, so a new touch halts any glide.
        StopCoroutine("processCallBack");
    }

    void moveEnd(Vector3 touche)
    {        
        // The per-move delta is kept in _dx for the glide; only x is applied.
        _dx = touche.x - _beginPoint.x;
        _dy = touche.y - _beginPoint.y;
        _beginPoint.x = touche.x;
        _beginPoint.y = touche.y;

        _TableController.transform.position = new Vector3(_TableController.transform.position.x + _dx, _TableController.transform.position.y, _TableController.transform.position.z);

    }

    void end(Vector3 touche)
    {
        _endTime = Time.time;
        // Adding one second keeps the divisor at least 1. Example: a last move of 5 during a 0.5 s
        // touch gives 5 * 10 / 1.5 ≈ 33.3 as the total glide distance.
        _deltaTime = (_endTime - _startTime) + 1f;
        _deltaX = _dx * (10.0f / _deltaTime);
       
        StartCoroutine("processCallBack");
    }

    public void OnStopScrolling()
    {
        StopCoroutine("processCallBack");
    }

    IEnumerator processCallBack()
    {        
        // Each frame checks bounds first, then adds the next weight times _deltaX, so a glide that
        // is not interrupted moves _deltaX in total over 60 frames.
        while(_index < _interpolation_index)
        {
            boundCheck();
            _TableController.transform.position = new Vector3(_TableController.transform.position.x + (_interpolation_values[_index++] * _deltaX), _TableController.transform.position.y, _TableController.transform.position.z);
            
            yield return null;
        }
        
    }
    #endregion

    #region Interpolation logic and Setting
    void makeEasyInTable()
    {
        int max = 60;
        float z = 0;
        float linear = 0.15f;
        float sumZ = 0;
       
        _interpolation_index = 0;

        _interpolation_values = new float[61];
        
        do
        {
            // z = 2^(-0.15 * (i + 1)), which halves about every 6.7 steps; the first weight before
            // normalizing is about 0.90.
            z = Mathf.Exp(-(linear * (_interpolation_index + 1)) * Mathf.Log(2.0f));
            _interpolation_values[_interpolation_index++] = z;
            sumZ += z;

        } while (_interpolation_index < max);

        for (int i=0; i<max;i++)
        {
            _interpolation_values[i] = _interpolation_values[i] / sumZ;

        }        
    }

    //bound check.
    void boundCheck()
    {        
        // Runs only from processCallBack, so a drag is not clamped. Past the start, or with
        // content narrower than the anchor, the glide stops and the list tweens back to 0 in 0.2
        // s; when the right end comes inside the anchor, it tweens so that the end lines up
        // (scroll width 2000 and anchor 1400 give x = -600).
        if (transform.localPosition.x > 0 || _scrollWidth < (_Anchor_Bound.sizeDelta.x))
        {
            StopCoroutine("processCallBack");
            TweenPosition.Begin(gameObject, 0.2f, new Vector3(0, 0, 0));
        }
        else
        {
            if (transform.localPosition.x + _scrollWidth <= (_Anchor_Bound.sizeDelta.x))
            {
                StopCoroutine("processCallBack");
                TweenPosition.Begin(gameObject, 0.2f, new Vector3(-(_scrollWidth - (_Anchor_Bound.sizeDelta.x)), 0, 0));   
            }
        }
    }
    #endregion
    void Update()
    {
        // Only the first touch is read; the Stationary and Canceled phases raise no event.
        if (Input.touchCount > 0 && !_IsPopupOpen)
        {            
            Vector2 touchPos = Input.GetTouch(0).position;
            Vector3 worldpos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0));

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (touchBegin != null) { touchBegin(worldpos); }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (touchMove != null) { touchMove(worldpos); }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (touchEnd != null) { touchEnd(worldpos); }
            }
        }
      
    }

}
