/*
 * Serves event item rows grouped by event item type and indexed within each group in table order.
 * Each group is filtered out of _dataList on first use and stored in _sortedDatas, and later calls
 * for that type reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eNetData.Common;

[Serializable]
public class Event_Item_ListInfo
{
	public int type;
	public int item_type;
	public int item_index;
}

public class GameData_Event_Item_List : GameData
{
	public Event_Item_ListInfo[] _dataList;

	private Dictionary<eEventItemType, List<Event_Item_ListInfo>> _sortedDatas = new Dictionary<eEventItemType, List<Event_Item_ListInfo>>();

	public Event_Item_ListInfo getItem(eEventItemType eventItemType, int index)
	{
		// Negative and past-the-end indexes return null.
		if (0 > index)
		{
			return null;
		}

		List<Event_Item_ListInfo> dataList = getDataList(eventItemType);
		if (index >= dataList.Count)
		{
			return null;
		}

		return dataList[index];
	}

	public int getItemCount(eEventItemType eventItemType)
	{
		List<Event_Item_ListInfo> dataList = getDataList(eventItemType);
		return dataList.Count;
	}

	private List<Event_Item_ListInfo> getDataList(eEventItemType eventItemType)
	{
		List<Event_Item_ListInfo> dataList = null;
		if (false == _sortedDatas.TryGetValue(eventItemType, out dataList))
		{
			// The stored list is never refreshed, so it reflects _dataList at first access. An
			// empty group is stored too, so the filter runs only once per type.
			dataList = _dataList.Where((info) => info.type == (int)eventItemType).ToList();
			_sortedDatas.Add(eventItemType, dataList);
		}

		return dataList;
	}
}
