/*
 * Wraps one item grade table row, which may be null.
 */
using UnityEngine;
using eNetData;

public class ItemGradeData
{
	Item_GradeInfo _info;
	public ItemGradeData(Item_GradeInfo info)
	{
		_info = info;
	}
	public Item_GradeInfo GetInfo()
	{
		return _info;
	}

	public bool IsNull()
	{
		return _info == null;
	}
}
