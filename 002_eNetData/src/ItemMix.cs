/*
 * Loads the item mix table from DbManager once into ItemMixData wrappers and finds a recipe by
 * item index and mix type.
 */
using System.Collections.Generic;
using UnityEngine;


#region ---> ItemMixData
public class ItemMixData
{
	private Item_MIXInfo _info;
	
	public ItemMixData( Item_MIXInfo info )
	{
		_info = info;
	}
	
	public Item_MIXInfo	GetInfo()	{ return _info; }

	public bool IsNull() 			{ return (_info == null); }
}
#endregion ---><--- ItemMixData

public class ItemMix : GameInfoEntity
{
	private bool	_loaded = false;
	
	private List<ItemMixData> _data = new List<ItemMixData>();
	
	public ItemMix()
	{

	}
	
	public void Initialize()
	{
		// After a load, further calls do nothing. A missing table leaves _loaded false, so a later
		// call tries again.
		if( _loaded )
			return ;
		if( null == DbManager.Instance._data_Item_Mix )
			return;
		Item_MIXInfo[] info = DbManager.Instance._data_Item_Mix._dataList;
		for( int i = 0; i < info.Length; ++i )
		{
			ItemMixData data = new ItemMixData( info[i] );
			_data.Add( data );
		}
		_loaded = true;
	}
	
	public void Reset()
	{
	}
	
	public List<ItemMixData> GetList ()
	{
		return _data;
	}

	/// <summary>
	/// Linear search that returns the first entry matching both index and mix_type, or null when
	/// none does.
	/// </summary>
	public ItemMixData GetData( int itemIndex, int mixType )
	{
		ItemMixData data = null;
		for (int i = 0; i < _data.Count; ++i)
		{
			if (_data[i].GetInfo().index == itemIndex && _data[i].GetInfo().mix_type == mixType)
			{
				data = _data[i];
				break;
			}
		}
		return data;
	}

}
