/*
 * Turns string-keyed matching counts into a table of count and cost pairs, sorted by count, and
 * looks up the cost for a count; counts past the largest key reuse that key's cost.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ConquestMatchingCostData
{
	private List<System.Collections.Generic.KeyValuePair<int, int>>_costTable = new List<System.Collections.Generic.KeyValuePair<int,int>>();

	public void Clear()
	{
		_costTable.Clear();
	}

	public void Setup(Dictionary<string, int> data)
	{
		Clear();

		if (data == null || 0 >= data.Count)
			return;

		foreach (var kv in data)
		{
			var matchingCount = StringUtil.ConvertToInt32(kv.Key);
			var cost = kv.Value;

			_costTable.Add(new KeyValuePair<int, int>(matchingCount, cost));
		}

		// GetCost's fallback needs the largest count in the last entry.
		_costTable.Sort((a, b) => a.Key.CompareTo(b.Key));
	}

	public bool HasData()
	{
		return _costTable.Count > 0;
	}

	public int GetCost(int matchingCount)
	{
		if (0 >= _costTable.Count)
			return 0;

		for (int i = 0; i < _costTable.Count; i++)
		{
			if (_costTable[i].Key == matchingCount)
				return _costTable[i].Value;
		}

		var maxMatchingCount = _costTable[_costTable.Count - 1].Key;
		var maxCost = _costTable[_costTable.Count - 1].Value;

		// With keys 1 and 3 costing 10 and 30, a count of 5 gives 30 and a count of 2 gives 0.
		if (matchingCount >= maxMatchingCount)
			return maxCost;

		return 0;
	}
}
