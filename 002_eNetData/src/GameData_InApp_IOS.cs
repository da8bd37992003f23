/*
 * Purchase rows linking a ProductID to a shop type, a string index and an order key.
 */
using System;

[Serializable]
public class InApp_IOSInfo{
	public string		ProductID	;
	public eInappOrderType		shop_type	;
	public string		index	;
	public string		order_key	;
}

public class GameData_InApp_IOS : GameData
{
	public InApp_IOSInfo[] _dataList;

}
