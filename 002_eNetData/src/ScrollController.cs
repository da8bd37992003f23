/*
 * Builds a two-row, horizontally scrolling grid of shop cells for the current cash-shop tab and
 * moves it with single-finger drags followed by an easing fling. Awake wires the private touch
 * events to begin, moveEnd and end. Start loads the cell prefab, reads the UI scale, builds the
 * easing table and calls ReloadCell. ReloadCell filters products through makeItemList into even
 * and odd lists, creates up to twelve cells, places them with AddCell and sizes the scroll width.
 * Update feeds the first touch to the events, and end starts processCallBack, which steps the
 * fling while boundCheck snaps the grid back inside _Anchor_Bound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;
using System.Xml.Serialization;
using System.Linq;

using eNetData;
using eNetData.Common;

public class ScrollController : MonoBehaviour
{
    private delegate void listener(Vector3 touche);
    private event listener touchBegin;
    private event listener touchMove;
    private event listener touchEnd;
    
    [Range(0, 20)]
    public float horizon_Cellmagin = 10;
    [Range(0, 20)]
    public float x_Cellmagin = 10;
    [Range(0, 20)]
    public float y_Cellmagin = 10;

    public const int _PreLoadCount = 6;
    public GameObject _TableController;
    private Vector2 _beginPoint;
    /// <summary>
    /// These fields are static, as are _scrollWidth and _FixedOffset, so every ScrollController
    /// instance shares them and any instance's initialze or ReloadCell resets them for all.
    /// </summary>
    public static int _scrollCount;
    public static int _OddscrollCount;
    public static int _EvenscrollCount;
    public int _ItemCount;
    public int _OddItemCount;
    public int _EvenItemCount;
    /// <summary>
    /// _index is the next easing weight that processCallBack will apply. _interpolation_index
    /// counts the valid weights, which is 60 after makeEasyInTable.
    /// </summary>
    private int _index;
    private int _interpolation_index;
    public static float _scrollWidth;
    public static float _FixedOffset;
    private float _deltaX;
    private float _startTime;
    private float _endTime;
    private float _deltaTime;
    private float _dx;
    private float _dy;
    private float[] _interpolation_values;

    public List<GameObject> _itemList = new List<GameObject>();
    public List<ShopDataItem> _productList = new List<ShopDataItem>();
    public List<ShopDataItem> _OddproductList = new List<ShopDataItem>();
    public List<ShopDataItem> _EvenproductList = new List<ShopDataItem>();

    public float _scaleFactor;
    public float _uiScaleFactor;
    private bool _bIsMouseButtonDown;
    public bool _IsInitiateComplete;
	public bool _IsPopupOpen;
    private RectTransform _rectCell;
    public RectTransform _Anchor_Bound;
    public Transform _parent;
    private GameObject _prefab;
    private GameObject _Cell;
    private CellController _CellCon;
    
    public CashShopUI _Instance_CashShopUI;

    private RectTransform _parentRect;
    public RectTransform ParentRect
    {
        get { return _parentRect; }
        set { _parentRect = value; }
    }

    void Awake()
    {
        initialze();
    }

    void initialze()
    {
        touchBegin += begin;
        touchMove += moveEnd;
        touchEnd += end;

        ParentRect = _parent.GetComponent<RectTransform>();
        _beginPoint = Vector3.zero;
        // 690 pixels of screen height count as 1.0, so a 1380-pixel-tall screen gives 2.
        _scaleFactor = Screen.height / 690f;
        _scrollCount = 0;
        _OddscrollCount = 0;
        _EvenscrollCount = 0;
        _index = 0;
        _interpolation_index = 0;
        _FixedOffset = 0.0f;
        _deltaX = 0.0f;
        _startTime = 0.0f;
        _endTime = 0.0f;
        _deltaTime = 0.0f;
        _dx = 0.0f;
        _dy = 0.0f;
        _IsInitiateComplete = false;     
        _bIsMouseButtonDown = false;
		_IsPopupOpen = false;
        _interpolation_values = null;
        _prefab = null;
        _Cell = null;
        _CellCon = null;
    }

    /// <summary>
    /// Content width is one column per two items, rounded up, with each column the cell width plus
    /// x_Cellmagin. For example, 7 items with 200-wide cells and a margin of 10 give ceil(3.5) = 4
    /// columns and 4 * 210 = 840. It reads the last created cell's _rectCell, so it is 0 until
    /// ReloadCell has made a cell.
    /// </summary>
    void initialScrollWidth()
    {
        if (_rectCell != null)
        {
            _scrollWidth = (Mathf.CeilToInt((_ItemCount / 2.0f))) * (_rectCell.sizeDelta.x + x_Cellmagin);
        }
        else
        {
            _scrollWidth = 0;
        }
    }

    void Start()
    {
		// The prefab must be loaded before ReloadCell instantiates it, and the easing table must
		// exist before any fling, hence this order.
		_prefab = Resources.Load ("Prefabs/NGUI_Prefabs/Cells") as GameObject;

        // The scene must contain one of these two root objects, because the result is used without
        // a null check.
        GameObject rootUI2D = GameObject.Find("UI Root (2D)");
		if(rootUI2D == null)
		{
			rootUI2D = GameObject.Find("UI Root");
		}

		UIRoot root = rootUI2D.GetComponent<UIRoot>();
		_uiScaleFactor = root.transform.localScale.x * UICamera.mainCamera.transform.localScale.x;
		makeEasyInTable();
		ReloadCell ();
    }
	
	/// <summary>
	/// Rebuilds the grid from scratch for the tab that CashShopUI reports. The product lists are
	/// rebuilt first. The old cells are then destroyed immediately, not at frame end, so the new
	/// cells replace them within the same frame.
	/// </summary>
	public void ReloadCell()
	{
		_OddscrollCount = 0;
		_EvenscrollCount = 0;
		
		makeItemList(_Instance_CashShopUI.GetTabType());
        
        for (int i = 0; i < _itemList.Count; i++)
        {
            DestroyImmediate(_itemList[i]);
        }  

        _itemList.Clear();

        // At most 12 cells are made, six columns of two, and the loop stops early when fewer
        // products pass the filter.
        for (int j = 0; j < 12; j++)
        {
            if (_productList.Count <= j)
                break;

            ShopDataItem product = null;
            
            _Cell = (GameObject)Instantiate(_prefab);
            _CellCon = _Cell.GetComponent<CellController>();
            _CellCon.SetInstance(_Instance_CashShopUI);
            _CellCon.Initialize();
            _itemList.Add(_Cell);

            // _rectCell is overwritten for each cell, and AddCell and initialScrollWidth read it
            // on the assumption that all cells share one size.
            _rectCell = _Cell.GetComponent<RectTransform>();
            _Cell.SetActive(true);
            _Cell.transform.SetParent(_parent);
            // Odd j fill the bottom row from _OddproductList and even j fill the top row from
            // _EvenproductList. j - j/2 - 1 maps 1, 3, 5 to 0, 1, 2, and j - j/2 maps 0, 2, 4 to
            // 0, 1, 2. Because makeItemList splits products by the same parity, j <
            // _productList.Count keeps both indexes in range.
            if (j % 2 != 0)
            {
                product = _OddproductList[j - (j / 2) - 1];                
                _CellCon.IsOdd = true;
            }
            else
            {
                product = _EvenproductList[j - (j / 2)];
                _CellCon.IsOdd = false;
            }
            
            // AddCell reads _Cell, _CellCon and _rectCell, so all three must be set for this cell
            // before the call.
            AddCell(product, j);
        }
		
		_IsInitiateComplete = true;
        initialScrollWidth();
	}
    
	/// <summary>
	/// Rewrites only the price labels of existing cells, using each cell's _itemData as set by
	/// InitCellInfo.
	/// </summary>
	public void RefreshCell()
	{
		for(int i = 0; i < _itemList.Count; i++)
		{
			CellController cell = _itemList[i].GetComponent<CellController>();
			// Uses the same three price cases as the end of InitCellInfo.
			if(!ns.Single<GameInfo>.Instance.User.HasCash(cell._itemData.Info.buy_itemvalue) && cell._itemData.Info.buy_item_type == eDetailItemType.Cash)
			{
				string text = StringUtil.NumberText<int>(cell._itemData.Info.buy_itemvalue, "[ff5050]");
				cell._priceLabel.text = text;
			}
			else if(cell._itemData.Info.buy_item_type == eDetailItemType.None)
			{
				if(ServiceInfo.Market == ePgType.IOS)
				{
                    string text = string.Format("{1}NT${0}[-]", cell._itemData.Info.price_us, "[CCD101]");
					cell._priceLabel.text = text;
				}
				else
				{
                    string text = string.Format("{1}NT${0}[-]", cell._itemData.Info.price_us, "[CCD101]");
					cell._priceLabel.text = text;
				}
			}
			else
			{
                string text = StringUtil.NumberText<int>(cell._itemData.Info.buy_itemvalue, "[CCD101]");
				cell._priceLabel.text = text;
			}
		}
	}
    
    /// <summary>
    /// Column is index/2 (odd: index - index/2 - 1, even: index - index/2), spaced by cell width
    /// plus horizon_Cellmagin and shifted left by (parent width - cell width)/2 - x_Cellmagin. For
    /// example, with parent 800, cell 200 and both margins 10, the shift is 290. Index 0 then lands
    /// at x -290, and index 3 (column 1) lands at 210 - 290 = -80.
    /// </summary>
    private void AddCell(ShopDataItem product, int index)
    {
        float xPos = 0;
        float yPos = 0;
        
        InitCellInfo(_Cell.transform, _CellCon, product);

        if (index % 2 != 0)
        {
            xPos = (_rectCell.sizeDelta.x + horizon_Cellmagin) * (index - (index / 2) - 1) - (((ParentRect.sizeDelta.x - _rectCell.sizeDelta.x)/2) - x_Cellmagin);
        }
        else
        {
            xPos = (_rectCell.sizeDelta.x + horizon_Cellmagin) * (index - (index / 2)) - (((ParentRect.sizeDelta.x - _rectCell.sizeDelta.x) / 2) - x_Cellmagin);
        }

        // Even indexes sit half a cell height above the centre line and odd indexes half a cell
        // below, forming the two rows.
        if (index % 2 != 0) 
        {
            yPos = - (_rectCell.sizeDelta.y / 2);
        }
        else
        {
            yPos = (_rectCell.sizeDelta.y / 2);
        }

        _Cell.transform.localPosition = new Vector3(xPos, yPos, 0);
        _Cell.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        if (index == 0)
        {
            _FixedOffset = xPos;
        }
    }

    /// <summary>
    /// SetItemData runs first because the price block at the end reads con._itemData.
    /// </summary>
    public void InitCellInfo(Transform root, CellController con, ShopDataItem product)
    {
        con.SetItemData(product);

        con._TitleLabel.text = StringUtil.GetString(product.Info.name);
        con._item_icon.spriteName = product.Info.item_icon;

		// Unknown buy types get an empty sprite name.
		switch (product.Info.buy_item_type)
		{
		    case eDetailItemType.Cash:
				con._currency_icon.spriteName = "img_top_003";
				break;
		    case eDetailItemType.Gold:
				con._currency_icon.spriteName = "img_top_002";
				break;
            case eDetailItemType.None:
				con._currency_icon.spriteName = "36";
				break;
			default:
				con._currency_icon.spriteName = string.Empty;
				break;
		}

		con._firstbuy_icon.gameObject.SetActive(false);
		// The first-buy icon ends up visible only when result_type_count is 2 and both
		// _buyItemCount and _buyCountForClient are at most addresult_count. Every other path hides
		// it.
		if (product._buyItemCount <= product.Info.addresult_count && product.Info.result_type_count == 2)
		{

			con._firstbuy_icon.gameObject.SetActive(true);
			
			if (product._buyCountForClient <= product.Info.addresult_count)
			{
				con._firstbuy_icon.gameObject.SetActive(true);
			}
			else
			{
                con._firstbuy_icon.gameObject.SetActive(false);
		                
			}
		}	 
		else	
		{
			 con._firstbuy_icon.gameObject.SetActive(false);
		}                                                                  

		con._buyInfoLabel.gameObject.SetActive(false);
		// The "Shop_BuyCount" text, showing bought count and limit, appears whenever
		// addresult_count is positive, for example 1 and 3.
		if (product.Info.addresult_count > 0)
		{
			con._buyInfoLabel.gameObject.SetActive(true);
			con._buyInfoLabel.text = StringUtil.GetString("Shop_BuyCount", 
												StringUtil.NumberText<int>(product._buyItemCount),
												StringUtil.NumberText<int>(product.Info.addresult_count));
		}

		con._subTitleLabel.text = StringUtil.GetString(product.Info.description_info);
		
		
		// Cash-priced items the user cannot afford get the [ff5050] tag. Buy type None shows
		// price_us with the NT$ prefix inside the [CCD101] tag. All other items show buy_itemvalue
		// in [CCD101].
		if(!ns.Single<GameInfo>.Instance.User.HasCash(con._itemData.Info.buy_itemvalue) && con._itemData.Info.buy_item_type == eDetailItemType.Cash)
		{
			string text = StringUtil.NumberText<int>(con._itemData.Info.buy_itemvalue, "[ff5050]");
			con._priceLabel.text = text;
		}
		else if(con._itemData.Info.buy_item_type == eDetailItemType.None)
		{
			if(ServiceInfo.Market == ePgType.IOS)
			{
                string text = string.Format("{1}NT${0}[-]", con._itemData.Info.price_us, "[CCD101]");
				con._priceLabel.text = text;
			}
			else
			{
                string text = string.Format("{1}NT${0}[-]", con._itemData.Info.price_us, "[CCD101]");
				con._priceLabel.text = text;
			}
		}
		else
		{
			string text = StringUtil.NumberText<int>(con._itemData.Info.buy_itemvalue, "[CCD101]");
			con._priceLabel.text = text;
		}
    }

    /// <summary>
    /// Filtered products alternate between the even and odd lists by their position among kept
    /// products. For example, 5 kept products put positions 0, 2, 4 in the even list and 1, 3 in
    /// the odd list.
    /// </summary>
    public void makeItemList(eCashShopTab shopTyp)
    {
        List<ShopDataItem> lShopInfo = ns.Single<GameInfo>.Instance.Shop.ProductList;

		Dictionary<string, int> buyInappList = ns.Single<GameInfo>.Instance.Billing.GetInappBuyList();

        _productList.Clear();
        _OddproductList.Clear();
        _EvenproductList.Clear();

        _ItemCount = 0;
        _OddItemCount = 0;
        _EvenItemCount = 0;

        for (int i = 0, index = 0; i < lShopInfo.Count; i++)
        {
            if (!FilterProduct(lShopInfo[i].Info, shopTyp))
            {
                continue;
            }
            
            // Writes purchase counts into the shared ShopDataItem objects, keyed by product index
            // as a string. TryGetValue sets _buyItemCount to 0 when the key is absent. When the
            // billing list is null, earlier counts stay.
            if (buyInappList != null)
            {
                buyInappList.TryGetValue(lShopInfo[i].Info.index.ToString(), out lShopInfo[i]._buyItemCount);		
            }

            if (index % 2 != 0)
            {
                _OddproductList.Add(lShopInfo[i]);
            }
            else
            {
                _EvenproductList.Add(lShopInfo[i]);
            }

            index++;
            _productList.Add(lShopInfo[i]);
        }

        _ItemCount = _productList.Count;
        _OddItemCount = _OddproductList.Count;
        _EvenItemCount = _EvenproductList.Count;
    }

    /// <summary>
    /// Keeps a product only if it is non-null, its pg_type is 0 or below or equals the current
    /// market, and its sort matches the tab.
    /// </summary>
    bool FilterProduct(ShopInfo product, eCashShopTab shopType)
    {
		if(product != null)
		{
			if (product.pg_type > 0 && (ePgType)product.pg_type != ServiceInfo.Market)
			{
				return false;
			}

			if (product.sort == shopType)
			{
				return true;
			}
		}

        return false;
    }

    /// <summary>
    /// Rewinds _index so the next fling starts at the first weight. _startTime feeds the speed
    /// calculation in end.
    /// </summary>
    void begin(Vector3 touche)
    {
        _beginPoint.x = touche.x;
        _beginPoint.y = touche.y;
        _index = 0;
        _dx = _dy = 0.0f;
        _startTime = Time.time;

        // String-based StopCoroutine stops only coroutines started by name, which is how end
        // starts this one.
        StopCoroutine("processCallBack");
    }

    void moveEnd(Vector3 touche)
    {
        // _dx and _dy measure the change since the previous touch event, not since the gesture
        // began, and the table follows the finger in world x at once.
        _dx = touche.x - _beginPoint.x;
        _dy = touche.y - _beginPoint.y;
        _beginPoint.x = touche.x;
        _beginPoint.y = touche.y;

        _TableController.transform.position = new Vector3(_TableController.transform.position.x + _dx, _TableController.transform.position.y, _TableController.transform.position.z);
    }

    void end(Vector3 touche)
    {
        _endTime = Time.time;
        // Adding 1 keeps the divisor at least 1 second, so the multiplier is at most 10 and
        // shrinks for slow gestures. For example, a last step of 0.05 over a 0.5 s gesture gives
        // 0.05 * 10 / 1.5 ≈ 0.33, which is the total fling distance because the weights sum to 1.
        _deltaTime = _endTime - _startTime + 1;
        _deltaX = _dx * (10 / _deltaTime);

        StartCoroutine("processCallBack");
    }

    public void OnStopScrolling()
    {
        StopCoroutine("processCallBack");
    }
    
    IEnumerator processCallBack()
    {
        while (_index < _interpolation_index)
        {
            // boundCheck runs before each step and may stop the fling and start a snap-back tween.
            boundCheck();
            _TableController.transform.position = new Vector3(_TableController.transform.position.x + _interpolation_values[_index++] * _deltaX, _TableController.transform.position.y, _TableController.transform.position.z);
            yield return null;
        }
    }

    /// <summary>
    /// Weights are 2^(-0.15(k+1)) for k = 0..59, which halves about every 6.7 steps. They are then
    /// divided by their sum, about 9.1, so they total 1. The first step is about 9.9% of the fling
    /// and the last about 0.02%.
    /// </summary>
    void makeEasyInTable()
    {
        int size = 60;
        float value = 0.0f;
        float decay = 0.15f;
        float sum = 0.0f;
        _interpolation_index = 0;
        _interpolation_values = new float[61];
        do
        {
            value = Mathf.Exp(-(decay * (_interpolation_index + 1)) * Mathf.Log(2.0f));
            _interpolation_values[_interpolation_index++] = value;
            sum += value;
        } while (_interpolation_index < size);

        for (int i = 0; i < size; i++)
        {
            _interpolation_values[i] = _interpolation_values[i] / sum;
        }
    }

    /// <summary>
    /// Reads this object's local x. If it is past 0, or the content is narrower than the bound, the
    /// grid snaps to 0 over 0.2 s. If the content's right end is inside the bound, it snaps to
    /// -(scrollWidth - bound width); for example, 840 and 600 give -240.
    /// </summary>
    void boundCheck()
    {
        if (this.transform.localPosition.x > 0 || _scrollWidth < _Anchor_Bound.sizeDelta.x)
        {
            StopCoroutine("processCallBack");
            TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(0, 0, 0));
        }
        else if (this.transform.localPosition.x + _scrollWidth <= _Anchor_Bound.sizeDelta.x)
        {
            StopCoroutine("processCallBack");
            TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(-(_scrollWidth - _Anchor_Bound.sizeDelta.x), 0, 0));
        }
    }

    void Update()
    {
        // Only the first touch is read, and nothing at all while _IsPopupOpen. The point goes
        // through the UI camera, so deltas are in world units.
        if (Input.touchCount > 0 && !_IsPopupOpen)
        {   
            Vector2 vec = Input.GetTouch(0).position;
			Vector3 touches = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(vec.x, vec.y, 0));

            if (Input.GetTouch(0).phase == TouchPhase.Began && touchBegin != null)
            {
                touchBegin(touches);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved && touchMove != null)
            {
                touchMove(touches);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended && touchEnd != null)
            {
                touchEnd(touches);
            }
        }
    }
}
