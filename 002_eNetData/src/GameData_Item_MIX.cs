/*
 * Mix rows: one input item as type, index and value, two result item slots in that layout, plus
 * mix_type and result_count.
 */
using System;

[Serializable]
public class Item_MIXInfo{
	public int		index				;
	public int		mix_type			;
	public int		result_count		;
	public int		result_itemtype1	;
	public int		result_item_index1	;
	public int		result_item_value1	;
	public int		result_itemtype2	;
	public int		result_item_index2	;
	public int		result_item_value2	;
	public int		mix_item_type		;
	public int		mix_item_index		;
	public int		mix_item_value		;
}

public class GameData_Item_MIX : GameData
{
	public Item_MIXInfo[] _dataList;

}
