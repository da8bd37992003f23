using System;

/// <summary>
/// One cash shop product: its market, price, what it costs in game money, and its purchase limits.
/// </summary>
[Serializable]
public class ShopInfo
{
	public int index;
	public string name;
	public string description_info;
	public string item_icon;
	public string ProductID;
	public int price_us;
	public eCashShopTab sort;
	public eShopItemSellType sell_type;
	public int pg_type;
	public int user_type;
	public eDetailItemType buy_item_type;
	public int buy_itemvalue;
	public int result_type_count;
	public int addresult_count;

	/// <summary>
	/// Products with no game-money price are bought with real money.
	/// </summary>
	public bool PayType_Money()
	{
		return buy_item_type == eDetailItemType.None;
	}
}

public class GameData_Shop : GameData
{
	public ShopInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the index.
	/// </summary>
	public ShopInfo GetData(int index)
	{
		foreach (ShopInfo info in _dataList)
		{
			if (info.index == index)
			{
				return info;
			}
		}
		return null;
	}
}

[Serializable]
public class ShopListInfo
{
	public int index;
}

public class GameData_ShopList : GameData
{
	public ShopListInfo[] _dataList;
}

/// <summary>
/// One package group: the shop products it shows (package1 to package5) and how it is shown.
/// </summary>
[Serializable]
public class Shop_PackageInfo
{
	public int index;
	public int use;
	public int pg_type;
	public int user_type;
	public int page_link;
	public eShopPackageShowType type;
	public string url;
	public int package1;
	public int package2;
	public int package3;
	public int package4;
	public int package5;

	public int GetMaxPackageCount()
	{
		return 5;
	}

	/// <summary>
	/// The shop index in the given slot (0 to 4), 0 for an empty or unknown slot.
	/// </summary>
	public int GetPackage(int index)
	{
		switch (index)
		{
			case 0: return package1;
			case 1: return package2;
			case 2: return package3;
			case 3: return package4;
			case 4: return package5;
		}
		return 0;
	}
}

public class GameData_Shop_Package : GameData
{
	public Shop_PackageInfo[] _dataList;
}

/// <summary>
/// One item a content shop can sell and what it costs.
/// </summary>
[Serializable]
public class SHOP_ContentsInfo
{
	public int index;
	public int contents_type;
	public int item_type;
	public int item_index;
	public int item_value;
	public int chance;
	public int buy_itemvalue;
}

public class GameData_SHOP_Contents : GameData
{
	public SHOP_ContentsInfo[] _dataList;
}
