/*
 * Drives one shop cell in a two-row horizontal list and recycles it as the list scrolls. Start or
 * Initialize reads the item count, anchor and UI scale from the CScrollController and turns them
 * into left and right x limits in UI units. Each frame, Update converts the cell's world x into
 * those units. A cell past the left limit jumps one window ahead and loads the next product of its
 * row, and one past the right limit jumps back and loads the previous one. Rows keep their place
 * through static counters on CScrollController that every cell of the row shares, and
 * CScrollController.InitCellInfo fills the content.
 */
using UnityEngine;

public class CCellController : MonoBehaviour {

    private RectTransform rect;
    public UILabel _itemName;
    public UILabel _itemCount;
    public UILabel _itemPrice;
    public UISprite _itemImage;
    public UISprite _currrencyIcon;
    public UISprite _itemGrade;


    [HideInInspector]
    public  CScrollController _tableController; // listener controller
    public UISprite _image;

    /// <summary>
    /// Number of columns the recycled window spans: 6 once there are more than 12 items, otherwise
    /// half the item count rounded up, so 7 items give 4.
    /// </summary>
    int _offsetCount;                  //size

    /// <summary>
    /// Hidden whenever the cell is recycled and shown again only if its row has a product at the
    /// new index, so a cell moved past the end of the list stays blank.
    /// </summary>
    public Transform _lObj;
    /// <summary>
    /// Shown together with _IsEnable set false when the item's selling entry has TempValue 0;
    /// ContentShopCellController ignores clicks while _IsEnable is false.
    /// </summary>
    public GameObject _enableObj;      //stop messageBox
    public bool _IsEnable = true;

    float _leftMargin;  //left margin
    float _rightMargin; //right margin

    [HideInInspector]
    public ContentShopUI _instance;

    int _listIndex;
    public int ListIndex
    {
        get { return _listIndex; }
        set { _listIndex = value; }
    }

    ItemInfo _itemData;
    public ItemInfo ItemData
    {
        get { return _itemData; }
        set { _itemData = value; }
    }

    int _itemAmount;
    public int ItemAmount
    {
        get { return _itemAmount; }
        set { _itemAmount = value; }
    }

    /// <summary>
    /// Chooses the row: true uses the odd product list and _OddscrollCount, false uses the even
    /// list and _EvenscrollCount.
    /// </summary>
    bool _isOdd;
    public bool IsOdd
    {
        get { return _isOdd; }
        set { _isOdd = value; }
    }

    public UISprite _medalSprite;

    /// <summary>
    /// Runs before the cell's first Update, also for cells built by ReLoadCell, and recomputes the
    /// same limits as Initialize from the GameObject named ScrollController; without that object
    /// com is null and GetComponent throws.
    /// </summary>
    void Start () {    
        
        rect = GetComponent<RectTransform>();
        GameObject com = GameObject.Find("ScrollController");
        _tableController = com.GetComponent<CScrollController>();

        if (_tableController._ItemCount > 12)
        {
            _offsetCount = 6;
        }
        else
        {
            _offsetCount = Mathf.CeilToInt(_tableController._ItemCount / 2.0f);
        }
        
        // Example: an anchor x of 0 after scaling and a cell 200 wide give a left limit of 0 - 704
        // - (100 + 10) = -814 and a right limit of +814.
        _leftMargin = (_tableController._Anchor_Bound.transform.position.x / _tableController._uiScaleFactor) - 704f - ((rect.sizeDelta.x / 2.0f) + 10f);
        _rightMargin = (_tableController._Anchor_Bound.transform.position.x / _tableController._uiScaleFactor) + 704f + ((rect.sizeDelta.x / 2.0f) + 10f);
    }

    /// <summary>
    /// ReLoadCell calls this right after SetInstance, so _instance must already be set.
    /// </summary>
    public void Initialize()
    {
        rect = GetComponent<RectTransform>();
        _tableController = _instance._scrollcontroller;

        if (_tableController._ItemCount > 12)
        {
            _offsetCount = 6;
        }
        else
        {
            _offsetCount = Mathf.CeilToInt(_tableController._ItemCount / 2.0f);
        }

        _leftMargin = (_tableController._Anchor_Bound.transform.position.x / _tableController._uiScaleFactor) - 704f - ((rect.sizeDelta.x / 2.0f) + 10f);
        _rightMargin = (_tableController._Anchor_Bound.transform.position.x / _tableController._uiScaleFactor) + 704f + ((rect.sizeDelta.x / 2.0f) + 10f);
    }

    public void SetInstance(ContentShopUI instance)
    {
        _instance = instance;
    }

    public void SetItemData(ItemInfo item)
    {
        _itemData = item;
    }

    /// <summary>
    /// The same name serves as atlas key and sprite name; other shop types leave the sprite
    /// unchanged.
    /// </summary>
    public void SetMedalSprite(eNetData.Common.eContentsType shopType)
    {
        switch (shopType)
        {
            case eNetData.Common.eContentsType.ArenaShop:
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_03");
                _medalSprite.spriteName = "img_G_03";
                break;
            case eNetData.Common.eContentsType.ConquestShop:
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_02");
                _medalSprite.spriteName = "img_G_02";
                break;
            case eNetData.Common.eContentsType.AllianceShop:
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_06");
                _medalSprite.spriteName = "img_G_06";
                break;
            case eNetData.Common.eContentsType.GuildShop:
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_07");
                _medalSprite.spriteName = "img_G_07";
                break;
        }
    }

    void Update ()
    {
        float x = transform.position.x / _tableController._uiScaleFactor;

        if (x< _leftMargin)
        {
            // Recycles to the right only while the content's right end still reaches the anchor
            // width, so nothing jumps once the list is at its end.
            if (_tableController.transform.localPosition.x + CScrollController._scrollWidth >= _tableController._Anchor_Bound.sizeDelta.x)
            {	
                int index =0;
                float pos = 0;                

                _lObj.gameObject.SetActive(false);                

                if(IsOdd)
                {
                    // The counter holds how many cells of this row have already wrapped, and the
                    // new slot lies that many past the 6 preloaded per row. Example: counter 0,
                    // cell 200 wide, FixedOffset -590, _offsetCount 6 give index 6 and x = -590 +
                    // 210 * 6 = 670, and the counter becomes 1.
                    index = CScrollController._OddscrollCount + CScrollController._PreLoadCount;
                    pos = CScrollController._FixedOffset + (rect.sizeDelta.x + 10f) * (_offsetCount + CScrollController._OddscrollCount);
                    ++CScrollController._OddscrollCount;

                    if (_tableController._OddproductList.Count > index)
                    {
                        _lObj.gameObject.SetActive(true);
                        _tableController.InitCellInfo(transform,  GetComponent<CCellController>(), _tableController._OddproductList[index], index);
                    }
                }
                else
                {
                    index = CScrollController._EvenscrollCount + CScrollController._PreLoadCount;
                    pos = CScrollController._FixedOffset + (rect.sizeDelta.x + 10f) * (_offsetCount + CScrollController._EvenscrollCount);
                    ++CScrollController._EvenscrollCount;   

                    if (_tableController._EvenproductList.Count > index)
                    {                        
                        _lObj.gameObject.SetActive(true);
                        _tableController.InitCellInfo(transform, GetComponent<CCellController>(), _tableController._EvenproductList[index], index);
                    }
                }

                // The cell moves even when no product exists for the index; only its content stays
                // hidden.
                transform.localPosition = new Vector3(pos, transform.localPosition.y, 0);
            }
        }
        if(x> _rightMargin)
        {
            // The guard checks this row's own count, which is decremented only after this test.
            if((IsOdd ? CScrollController._OddscrollCount : CScrollController._EvenscrollCount) > 0)
            {                
                int index = 0;
                float pos = 0;

                _lObj.gameObject.SetActive(false);

                if (IsOdd)
                {
                    // Decrementing first makes the counter the index of the slot just left of the
                    // window. Example: counter 1 becomes 0, so the cell loads product 0 and sits
                    // at FixedOffset.
                    CScrollController._OddscrollCount--;

                    index = CScrollController._OddscrollCount;
                    pos = CScrollController._FixedOffset + (rect.sizeDelta.x + 10f) * CScrollController._OddscrollCount;
                    if (_tableController._OddproductList.Count > index)
                    {
                        _lObj.gameObject.SetActive(true);
                        _tableController.InitCellInfo(transform, GetComponent<CCellController>(), _tableController._OddproductList[index], index);
                    }
                }
                else
                {
                    CScrollController._EvenscrollCount--;

                    index = CScrollController._EvenscrollCount;
                    pos = CScrollController._FixedOffset + (rect.sizeDelta.x + 10f) * CScrollController._EvenscrollCount;
                    if (_tableController._EvenproductList.Count > index)
                    {
                        _lObj.gameObject.SetActive(true);
                        _tableController.InitCellInfo(transform, GetComponent<CCellController>(), _tableController._EvenproductList[index], index);
                    }
                }

                transform.localPosition = new Vector3(pos, transform.localPosition.y, 0);             

            }
        }
      
    }

}
