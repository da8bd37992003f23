/*
 * Loads the socket amount table once and reports the range of stone amounts for a hero of a given
 * level on a gathering run of a given length.
 */
using System.Collections.Generic;
using UnityEngine;


#region ---> SocketAmountData
public class SocketAmountData
{
	private Socket_AmountInfo _info;

	public SocketAmountData(Socket_AmountInfo info)
	{
		_info = info;
	}

	public Socket_AmountInfo GetInfo() { return _info; }

	public bool IsNull() { return (_info == null); }
}
#endregion ---><--- SocketAmountData

public class SocketStoneAmount : GameInfoEntity
{
	private bool	_loaded = false;

	private List<SocketAmountData> _data = new List<SocketAmountData>();

	public SocketStoneAmount()
	{

	}

	public void Initialize()
	{
		if( _loaded )
			return ;
		if( null == DbManager.Instance._data_SocketAmount )
			return;
		Socket_AmountInfo[] list = DbManager.Instance._data_SocketAmount._dataList;
		for( int i = 0; i < list.Length; ++i )
		{
			SocketAmountData data = new SocketAmountData( list[i] );
			_data.Add( data );
		}
		_loaded = true;
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Considers only rows whose time equals gatheringHour and whose level range includes
	/// heroLevel, and reports their smallest and largest socket_item_amount. For example, matching
	/// rows of 2 and 5 give a minimum of 2 and a maximum of 5. With no matching row both outs stay
	/// 0, and 0 also marks the minimum as not yet set.
	/// </summary>
	public void GetAmountNumByHero(int gatheringHour, int heroLevel, out int amountNum_MIN, out int amountNum_MAX)
	{
		amountNum_MIN = 0;
		amountNum_MAX = 0;

		for (int i = 0; i < _data.Count; ++i)
        {
			Socket_AmountInfo info = _data[i].GetInfo();
            if (info.time == gatheringHour &&
                heroLevel >= info.heros_level_min &&
                heroLevel <= info.heros_level_max)
            {
                if (amountNum_MIN > info.socket_item_amount ||
					amountNum_MIN == 0)
                {
                    amountNum_MIN = info.socket_item_amount;
                }
                if (amountNum_MAX < info.socket_item_amount)
                {
                    amountNum_MAX = info.socket_item_amount;
                }
            }
		}
 
	}

	public List<SocketAmountData> GetList ()
	{
		return _data;
	}
}
