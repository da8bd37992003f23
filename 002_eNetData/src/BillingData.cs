/*
 * Stores the platform's in-app product list and a purchase-count dictionary, both received at
 * login. It builds the product-ID array passed to the Android store. While doing so it logs every
 * shop product for the current OS that the platform list lacks. GetInappIOSInfo looks up an iOS
 * table row by product ID.
 */
using System.Collections.Generic;


public class BillingData : GameInfoEntity
{
	private _cPLATFORM_INAPP_ITEM_LIST	_inappList		= null;
	public Dictionary<string, int> _buylist;

	// 로그인 시 구매 개체 얻어옴.
	public void Setup(_cPLATFORM_INAPP_ITEM_LIST inappList_)
	{
		// Null input only logs; the previously stored list stays in place.
		if (null == inappList_)
		{
			NSDebug.DebugLog("_cPLATFORM_INAPP_ITEM_LIST inappList_ == null");
			return;
		}

		_inappList = inappList_;
	}

	public void SetupBuylist(Dictionary<string, int> buylist_)
	{
		if (null == buylist_)
		{
			NSDebug.DebugLog("Dictionary<string, int> buylist_ == null");
			return;
		}

		_buylist = buylist_;
	}

	public _cPLATFORM_INAPP_ITEM_LIST	GetInappList()	{ return _inappList; }
	public Dictionary<string, int>		GetInappBuyList(){ return _buylist; }

	// 결제 준비 완료시 이 함수 호출.
	public string[] GetSkus_ForAndroid()
	{
		// Returns null, not an empty array, when the list or its product array is missing or
		// empty, so callers must check for null.
		if (null == _inappList)
		{
			return null;
		}
		if (null == _inappList.product)
		{
			return null;
		}
		if (_inappList.product.Length < 1)
		{
			return null;
		}

		List<string> product_ids = new List<string>();

		for (int i = 0; i < _inappList.product.Length; ++i)
		{
			NSDebug.DebugLog("ObsanorOn Platform Inapp " + i + "GOOD_NO :" + _inappList.product[i].GOOD_NO);
			product_ids.Add(_inappList.product[i].GOOD_NO);
		}

		List<ShopDataItem>	shopProductList = ns.Single<GameInfo>.Instance.Shop.ProductList;

		// This cross-check only logs. Shop products whose ID is "0" or whose pg_type differs from
		// the current OS are ignored, and the returned array is never changed here.
		foreach (ShopDataItem info in shopProductList)
		{
			bool isContain = false;
			foreach (string checkStr in product_ids)
			{
				if (checkStr.Equals(info.Info.ProductID))
				{
					isContain = true;
					NSDebug.DebugLog("isContain = true");
				}
			}

			if (isContain == false && !string.Equals(info.Info.ProductID, "0"))
			{
				if ((byte)ServiceInfo.OS == info.Info.pg_type)
				{
					NSDebug.DebugLog("Hanbitcoin Plaform Inapp or  ShopTable == Error, Good_No : " + info.Info.ProductID);
				}
			}
		}

		return product_ids.ToArray();
	}

	public void Reset()
	{
	}

	public  InApp_IOSInfo GetInappIOSInfo(string product_id)
	{
		if (DbManager.Instance._data_InApp_IOS._dataList == null)
		{
			return null;
		}

		if (DbManager.Instance._data_InApp_IOS._dataList.Length <= 0)
		{
			return null;
		}

		// Returns the first row whose ProductID matches exactly, using a case-sensitive
		// comparison. It returns null when there is no match.
		for (int i = 0; i < DbManager.Instance._data_InApp_IOS._dataList.Length; ++i)
		{
			if (string.Equals(product_id, DbManager.Instance._data_InApp_IOS._dataList[i].ProductID))
			{
				return DbManager.Instance._data_InApp_IOS._dataList[i];
			}
		}

		return null;
	}
}
