/*
 * Holds the shop product catalogue and the VIP item expiry times. ShopData.Load keeps ShopInfo
 * rows that fit the current market and user type, seeds each product's count from the billing
 * in-app purchase list, and indexes the products by table index for GetProduct. ShopVipItemData
 * stores an expiry time in seconds for each item id and reports whether an item is still valid and
 * how many days remain.
 */
using System;
using UnityEngine;
using eNetData.Common;
using System.Collections.Generic;

/// <summary>
/// Pairs a ShopInfo row with a product count; DecreaseProductCount lowers the count but never below
/// 0, and an item with a null row reports IsNull.
/// </summary>
public class ShopDataItem
{
    private ShopInfo _info = null;        
    private int _productCount = 0;
    public int _buyItemCount = 0;
    public int _buyCountForClient = 0;

    public ShopDataItem(ShopInfo info, int cnt = 0)
    {
        _info = info;                
        _productCount = cnt;
    }

    public int ProductCount
    {
        get { return _productCount; }
        set { _productCount = value; }
    }

    public ShopInfo Info
    {
        get { return _info; }
    }

    public bool IsNull()
    {
        return (_info == null);
    }

    public bool IsLimitCountProduct()
    {
        return false;
    }

    public bool IsVIPItem()
    {
        return false;
    }    

    public void ClearProductCount()
    {
        _productCount = 0;
    }

    public void DecreaseProductCount()
    {
        if (_productCount > 0)
        {
            _productCount--;
        }
    }
}

// VIPGift 정보
public class ShopVipItem
{
    public int itemID = 0; // kid
    public long expiredTime = 0; // 획득 시간 + 유효기간(일) 

    public ShopVipItem()
    {
        itemID = 0;
        expiredTime = 0;
    }

    public ShopVipItem(int id, long time)
    {
        itemID = id;
        expiredTime = time;
    }
}

public class ShopVipItemData
{
    private Dictionary<int, ShopVipItem> _itemList = new Dictionary<int, ShopVipItem>();

    #region [public method]
    public ShopVipItemData()
    {
    }

    public void Clear()
    {
        _itemList.Clear();
    }

    /// <summary>
    /// Sets the expiry to the end of the day that lies days - 1 days from now, counted in seconds
    /// from 1970-01-01 after parsing both values as local date strings. For example, days = 1 ends
    /// today at 23:59:59, and days = 3 ends two days later. An existing entry gets the new expiry
    /// rather than an extended one, and ids or days of 0 or less are ignored.
    /// </summary>
    public void Add(int itemID, int days)
    {
        if (itemID <= 0 || days <= 0)
        {
            return;
        }

        string new_date = TimeUtil.Now.AddDays(days - 1).ToString("yyyy-MM-dd 23:59:59");
        TimeSpan new_span = System.DateTime.Parse(new_date) - System.DateTime.Parse("1970-01-01");
        long t = (long)new_span.TotalSeconds;

        ShopVipItem item = null;
        if (_itemList.TryGetValue(itemID, out item))
        {
            item.expiredTime = t;
        }
        else
        {
            _itemList.Add(itemID, new ShopVipItem(itemID, t));
        }
    }

    /// <summary>
    /// An item counts as present when it has a positive expiry and GameServer's GetRemainedTime for
    /// that expiry returns more than 0; without a GameServer instance the result is false.
    /// </summary>
    public bool IsExist(int itemID)
    {
        if (itemID <= 0 || GameServer.Instance == null)
        {
            return false;
        }

        ShopVipItem item = null;
        if (!_itemList.TryGetValue(itemID, out item))
        {
            return false;
        }
        if (item == null || item.expiredTime <= 0)
        {
            return false;
        }

        long remainTime = GameServer.Instance.GetRemainedTime(item.expiredTime);
        if (remainTime <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Moves both the expiry and the current time to 23:59:59 of their own day before subtracting,
    /// so the result is a whole number of calendar days. For example, an expiry at the end of the
    /// day after tomorrow gives 2, and past expiries are clamped to 0.
    /// </summary>
    public int GetRemainedDay(int itemID)
    {
        if (itemID <= 0 || GameServer.Instance == null)
        {
            return 0;
        }

        ShopVipItem item = null;
        if (!_itemList.TryGetValue(itemID, out item))
        {
            return 0;
        }
        if (item == null || item.expiredTime <= 0)
        {
            return 0;
        }

        string tow_time = TimeUtil.ConvertServerTime(item.expiredTime).ToString("yyyy-MM-dd 23:59:59");
        string now_time = TimeUtil.Now.ToString("yyyy-MM-dd 23:59:59");
        TimeSpan elapsed_span = System.DateTime.Parse(tow_time) - System.DateTime.Parse(now_time);
        int dayCount = (int)elapsed_span.TotalDays;
        if (dayCount < 0)
        {
            dayCount = 0;
        }
        return dayCount;
    }
    #endregion 
}

public class ShopData : GameInfoEntity
{
    private List<ShopDataItem> _productList = new List<ShopDataItem>();
    private Dictionary<int, ShopDataItem> _refProduct = new Dictionary<int, ShopDataItem>();
    private ShopVipItemData _vipItemInfo = new ShopVipItemData();

    public ShopData()
    {
    }

    public List<ShopDataItem> ProductList
    {
        get { return _productList; }
    }

    public void Clear()
    {
        _productList.Clear();
        _refProduct.Clear();
        _vipItemInfo.Clear();
    }

    public void Reset()
    {
        ClearProductCount();
    }

    public void ClearProductCount()
    {
        for (int i = 0; i < _productList.Count; ++i)
        {
            _productList[i].ProductCount = 0;
        }
    }

    public ShopDataItem GetProduct(int code)
    {
        ShopDataItem item = null;
        if (_refProduct.TryGetValue(code, out item))
        {
            return item;
        }
        return null;
    }

    public void SetVipItemData(int itemID)
    {
    }

    public bool HasVipItemData(int itemData)
    {
        return _vipItemInfo.IsExist(itemData);
    }

    public int GetVipItemRemainedDay(int itemID)
    {
        return _vipItemInfo.GetRemainedDay(itemID);
    }

    /// <summary>
    /// Rows with pg_type 0 or user_type 0 pass that filter for any market or user; otherwise
    /// pg_type must equal the market's byte value and user_type must be 31. Each count comes from
    /// the billing in-app list, keyed by the index as a string, and stays 0 when the key is absent.
    /// A repeated index keeps both products in the list, but GetProduct returns the later one.
    /// </summary>
    public void Load(ePgType market)
    {
        Clear();

        ShopInfo[] infoArray = DbManager.Instance._data_Shop._dataList;
        if (infoArray == null || infoArray.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < infoArray.Length; ++i)
        {
            ShopInfo info = infoArray[i];
            if (info == null)
            {
                continue;
            }
            if (info.pg_type > 0)
            {
                if (info.pg_type != (byte)market)
                {
                    continue;
                }
            }
            if (info.user_type > 0)
            {
                if (info.user_type != 31)
                {
                    continue;
                }
            }

            int productCount = 0;
            var inapp = ns.Single<GameInfo>.Instance.Billing.GetInappBuyList();
            if (inapp != null)
            {
                inapp.TryGetValue(info.index.ToString(), out productCount);
            }
            ShopDataItem product = new ShopDataItem(info, productCount);
            _productList.Add(product);
            _refProduct[info.index] = product;
        }
    }
}
