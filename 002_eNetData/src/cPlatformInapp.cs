/*
 * Plain field-only shapes for a platform in-app product catalogue, a status-plus-products list,
 * and a string-to-count purchase map.
 */
using System.Collections.Generic;

public class _cPLATFORM_INAPP_PRODUCT
{
	public string GAME_NO;

	public string GAME_NAME;

	public string GOOD_NO;

	public string GOOD_NAME;

	public string BILL_AMT;
}

public class _cPLATFORM_INAPP_BUY_ITEM_LIST
{
	public Dictionary<string, int> _buylist;
}

public class _cPLATFORM_INAPP_ITEM_LIST
{
	public int status;

	public _cPLATFORM_INAPP_PRODUCT[] product;
}
