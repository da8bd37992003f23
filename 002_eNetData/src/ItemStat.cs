/*
 * Wraps each row of DbManager's item stat table in a cItemStatData and exposes the list through
 * GetList; a missing table leaves the list empty.
 */
using System.Collections.Generic;
using UnityEngine;


#region ---> cItemStatData
public class cItemStatData
{
	private Item_STATInfo _info;
	
	public cItemStatData( Item_STATInfo info )
	{
		_info = info;
	}
	
	public Item_STATInfo	GetInfo()	{ return _info; }

	public bool IsNull() 			{ return (_info == null); }
}
#endregion ---><--- cItemStatData

public class ItemStat : GameInfoEntity
{
	private bool	_loaded = false;

	private List<cItemStatData> _data = new List<cItemStatData>();

	public ItemStat()
	{

	}

	public void Initialize()
	{
		if( _loaded )
			return ;
		if( null == DbManager.Instance._data_Item_Stat )
			return;
		Item_STATInfo[] info = DbManager.Instance._data_Item_Stat._dataList;
		for( int i = 0; i < info.Length; ++i )
		{
			cItemStatData data = new cItemStatData( info[i] );
			_data.Add( data );
		}
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<cItemStatData> GetList ()
	{
		return _data;
	}
}
