/*
 * Same load-once pattern for the socket type table: Initialize wraps each Socket_TypeInfo row in a
 * SocketTypeData. GetList returns that list itself, so changes callers make to it affect this
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;


#region ---> SocketTypeData
public class SocketTypeData
{
	private Socket_TypeInfo _info;

	public SocketTypeData(Socket_TypeInfo info)
	{
		_info = info;
	}

	public Socket_TypeInfo GetInfo() { return _info; }

	public bool IsNull() { return (_info == null); }
}
#endregion ---><--- SocketTypeData

public class SocketStoneType : GameInfoEntity
{
	private bool _loaded = false;

	private List<SocketTypeData> _data = new List<SocketTypeData>();

	public SocketStoneType()
	{

	}

	public void Initialize()
	{
		if (_loaded)
			return;
		if (null == DbManager.Instance._data_SocketType)
			return;
		Socket_TypeInfo[] list = DbManager.Instance._data_SocketType._dataList;
		for (int i = 0; i < list.Length; ++i)
		{
			SocketTypeData data = new SocketTypeData(list[i]);
			_data.Add(data);
		}
		_loaded = true;
	}

	public void Reset()
	{
	}

	public List<SocketTypeData> GetList()
	{
		return _data;
	}
}
