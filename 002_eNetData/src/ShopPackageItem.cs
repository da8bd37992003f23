/*
 * Wraps shop rows as purchasable packages and groups them for display. ShopPackageItem pairs one
 * ShopInfo row with a buy count that ClearBuyData and Set reset to zero, and CanBuy compares that
 * count with the row's purchase cap. ShopPackageGroup holds one package-table row and the items
 * added to it, and exposes the row's link to the next group.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using eNetData.Common;

public class ShopPackageItem
{    
    private ShopInfo _packageInfo = null;    
    private string _packageName = null;

    private CrushedInt _buyCount = new CrushedInt();

    #region [public method]
    public ShopPackageItem()
    {
        _packageInfo = null;
        _buyCount.Value = 0;
        _packageName = null;
    }

    public ShopPackageItem(ShopInfo pkg)
    {
        Set(pkg);
    }

    public bool IsEmpty()
    {
        return (_packageInfo == null);
    }

    public void ClearBuyData()
    {
        _buyCount.Value = 0;
    }

    public int PackageIndex
    {
        get { return (_packageInfo != null) ? _packageInfo.index : 0; }
    }

    public string ProductCode
    {
        get { return (_packageInfo != null) ? _packageInfo.ProductID : "0"; }
    }

    public string PackageName
    {
        get { return (!string.IsNullOrEmpty(_packageName)) ? _packageName : string.Empty; }
    }

    public string PriceText
    {
        get
        {
            if (!IsEmpty())
            {
                if (ServiceInfo.Market == ePgType.IOS)
                {                	
                    return string.Format("NT${0}", _packageInfo.price_us.ToString());
                }
                else
                {                	
                    return string.Format("NT${0}", _packageInfo.price_us.ToString());
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Reads 0 for an empty item even if a value was stored, while the setter writes the value
    /// whether or not the item is empty.
    /// </summary>
    public int BuyCount
    {
        get { return (!IsEmpty()) ? _buyCount.Value : 0; }
        set { _buyCount.Value = value; }
    }

    public void IncreaseBuyCount()
    {
        _buyCount.Value++;
    }

    public bool IsPackageOnDay()
    {
        if (!IsEmpty())
        {
            return (_packageInfo.sell_type == eShopItemSellType.PackageOnDay);
        }
        return false;
    }
    
    /// <summary>
    /// An addresult_count above 0 caps purchases: with a cap of 3, counts 0 to 2 allow buying and a
    /// count of 3 blocks it. A cap of 0 or less means no limit, and empty items cannot be bought.
    /// </summary>
    public bool CanBuy()
    {
        if (IsEmpty())
        {
            return false;
        }
        if (_packageInfo.addresult_count > 0)
        {
            if (_buyCount.Value >= _packageInfo.addresult_count)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    /// <summary>
    /// The buy count restarts at 0 whenever a row is set. The name is looked up through
    /// StringUtil.GetString and stays null for a null row.
    /// </summary>
    public void Set(ShopInfo info)
    {
        _packageInfo = info;
        _buyCount.Value = 0;
        _packageName = (info != null)? StringUtil.GetString(info.name) : null;
    }       
}

public class ShopPackageGroup
{
    private Shop_PackageInfo _groupInfo = null;
    private List<ShopPackageItem> _packageList = new List<ShopPackageItem>();

    public ShopPackageGroup()
    {
        _groupInfo = null;
        _packageList.Clear();
    }

    public ShopPackageGroup(Shop_PackageInfo pkg)
    {
        _groupInfo = pkg;
        _packageList.Clear();
    }

    public bool IsEmpty()
    {
        return (_groupInfo == null);
    }

    public int Index
    {
        get { return (_groupInfo != null) ? _groupInfo.index : 0; }
    }

    /// <summary>
    /// Returns the row's page_link, which ShopPackageData.GetNextPackageGroup uses to find the
    /// following group; it is 0 when the group has no row.
    /// </summary>
    public int NextIndex
    {
        get { return (_groupInfo != null) ? _groupInfo.page_link : 0; }
    }

    public int PackageCount
    {
        get { return _packageList.Count; }
    }

    public eShopPackageShowType ShowType
    {
        get { return (_groupInfo != null) ? _groupInfo.type : eShopPackageShowType.None; }
    }

    public string PackageURL
    {
        get { return (_groupInfo != null) ? _groupInfo.url : null; }
    }

    /// <summary>
    /// Null packages are ignored, and the same item may be added more than once.
    /// </summary>
    public void AddPackage(ShopPackageItem pkg)
    {
        if (pkg != null)
        {
            _packageList.Add(pkg);
        }
    }

    public ShopPackageItem GetPackageAt(int index)
    {
        if (0 <= index && index < _packageList.Count)
        {
            return _packageList[index];
        }
        return null;
    }
}
