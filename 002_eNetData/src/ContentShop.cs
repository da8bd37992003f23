/*
 * Two thin wrappers, each holding one table row (a buy-cost row or a content-shop row) that is set
 * at construction and never replaced.
 */
using UnityEngine;

//------------------------------------------------------------------------------

public class ContentShopBuyCostData
{
	private BuyCount_CostInfo _info = null;

	public ContentShopBuyCostData ( BuyCount_CostInfo info )
	{
		_info = info;
	}

	public BuyCount_CostInfo GetInfo ()
	{
		return _info;
	}

	/// <summary>
	/// Reports whether this wrapper was constructed with a null row.
	/// </summary>
	public bool IsNull ()
	{
		return ( null == _info );
	}
}

//------------------------------------------------------------------------------

public class ContentShopData
{
	private SHOP_ContentsInfo _info = null;

	public ContentShopData ( SHOP_ContentsInfo info )
	{
		_info = info;
	}

	public SHOP_ContentsInfo GetInfo ()
	{
		return _info;
	}

	public bool IsNull ()
	{
		return ( null == _info );
	}
}

//------------------------------------------------------------------------------
