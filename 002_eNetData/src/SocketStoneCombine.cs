/*
 * Loads the socket combine table from DbManager into SocketCombineData wrappers on the first
 * successful Initialize and returns the list unfiltered through GetList.
 */
using System.Collections.Generic;
using UnityEngine;


#region ---> SocketCombineData
public class SocketCombineData
{
	private Socket_CombineInfo _info;

	public SocketCombineData(Socket_CombineInfo info)
	{
		_info = info;
	}

	public Socket_CombineInfo GetInfo() { return _info; }

	public bool IsNull() { return (_info == null); }
}
#endregion ---><--- SocketCombineData

public class SocketStoneCombine : GameInfoEntity
{
	private bool	_loaded = false;

	private List<SocketCombineData> _data = new List<SocketCombineData>();

	public SocketStoneCombine()
	{

	}

	public void Initialize()
	{
		// A missing table returns before _loaded is set, so a later call loads it once the table
		// exists.
		if( _loaded )
			return ;
		if( null == DbManager.Instance._data_SocketCombine )
			return;
		Socket_CombineInfo[] list = DbManager.Instance._data_SocketCombine._dataList;
		for( int i = 0; i < list.Length; ++i )
		{
			SocketCombineData data = new SocketCombineData( list[i] );
			_data.Add( data );
		}
		_loaded = true;
	}

	public void Reset()
	{
	}

	public List<SocketCombineData> GetList ()
	{
		return _data;
	}
}
