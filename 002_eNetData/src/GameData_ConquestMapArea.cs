/*
 * Holds conquest map area rows and finds them by area index or by plunder item, or lists the areas
 * that carry a plunder item. Lookups by area index go through a dictionary that the first GetData
 * call builds from _dataList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ConquestMapAreaInfo
{
	public int index;
	public int limit_level;
	public int resource_index;
	public int resource_value;
	public string description;
	public string name;
	public int safe_zone;
	public string area_icon;
	public string area_icon_territory;
	public string area_icon_attack;
	public int plunder_item_type;
	public int plunder_item_index;
	public int plunder_item_value;
	public int plunder_reward_count;
}

public class GameData_ConquestMapArea : GameData
{
	public ConquestMapAreaInfo[] _dataList;

	private Dictionary<int, ConquestMapAreaInfo> _refData;

	private bool IsCached()
	{
		return _refData != null;
	}

	private void CacheData()
	{
		// While _dataList is null the cache stays unbuilt, so a later call tries again. A built
		// cache is never rebuilt, so changes to _dataList after the first lookup are not seen.
		if (_dataList == null || _refData != null)
		{
			return;
		}

		// 맵 id(key)와 Data(value) 설정.
		_refData = new Dictionary<int, ConquestMapAreaInfo>();
		for (int cnt = 0; cnt < _dataList.Length; ++cnt)
		{
			ConquestMapAreaInfo info = _dataList[cnt];
			// Null rows and rows with a non-positive index are skipped. Dictionary.Add throws if
			// two rows share an index.
			if (info != null && info.index > 0)
			{
				_refData.Add(info.index, info);
			}
		}
	}

	public ConquestMapAreaInfo GetData(int areaIndex)
	{
		// 캐싱.
		if (IsCached() == false)
		{
			CacheData();
		}

		// 해당 데이터 구하기.
		if (_refData != null && areaIndex > 0)
		{
			ConquestMapAreaInfo info = null;
			if (_refData.TryGetValue(areaIndex, out info))
			{
				return info;
			}
		}

		return null;
	}

	public List<int> getPlunderMapIds()
	{
		// Area indexes of every row whose plunder_item_index is nonzero, in table order.
		return _dataList
			.Where(d => 0 != d.plunder_item_index)
		    .Select(d => d.index)
			.ToList();
	}

	public ConquestMapAreaInfo findDataByItemIndex(int plunderItemIndex)
	{
		// First row with that plunder item, or null when none matches.
		ConquestMapAreaInfo result = _dataList
			.Where(d => d.plunder_item_index == plunderItemIndex)
			.FirstOrDefault();
		return result;
	}
}
