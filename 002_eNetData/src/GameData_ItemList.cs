/*
 * Holds the item table and answers lookups by item index or by detail type. Both GetData methods
 * build two dictionaries from _dataList on first use, and later calls reuse them. GetRandomData
 * reads the array directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ItemInfo{
	public int				index				;
	public string			name				;
	public eDetailItemType	type				;
	public eItemCategory	sortType			;
	public eItemGrade		grade				;
	public int				level				;
	public int				limit_stack			;
	public int				limit_enchant		;
	public int				limit_socket		;
	public int				sell_type			;
	public int				sell_price			;
	public eItemUseType		use_function_type	;
	public int				use_function_value	;
	public eItemOption		option1_type		;
	public int				option1_value		;
	public int				option1_gradeValue	;
	public int				option1_enchantValue;
	public eItemOption		option2_type		;
	public int				option2_value		;
	public int				option2_gradeValue	;
	public int				option2_enchantValue;
	public int				stat_sub1			;
	public int				stat_sub2			;
	public int				stat_sub3			;
	public int				enchat_rate			;
	public int				get_stageInfo1		;
	public int				get_stageInfo2		;
	public int				get_stageInfo3		;
	public int				get_item_plunder	;
	public int				get_item_persuade	;
	public int				get_item_summon		;
	public string			get_item_text		;
	public string			icon_resouce		;
	public string			description			;
	public string			atlas				;

    // 포인트 여부 판별
    public bool IsPointItem()
    {
        // The seven listed types return true; every other type, None included, returns false.
        switch (type) {
            case eDetailItemType.Gold:
            case eDetailItemType.Cash:
            case eDetailItemType.Stamina:
            case eDetailItemType.ConquestTicket:
            case eDetailItemType.ChallengeTicket:
            case eDetailItemType.GuildBattleTicket:
            case eDetailItemType.GuildRaidTicket:
                    return true;



            default:
                return false;
        }
    }

    // 인벤토리 아이템 여부 판별
    public bool IsInvenItem()
    {
        return !IsPointItem();
    }
}

public class GameData_ItemList : GameData
{
	public ItemInfo[] _dataList;

	/// <summary>
	/// Maps item index to row. It is filled once by LoadReferenceData, so row indices must be
	/// unique.
	/// </summary>
	private Dictionary <int, ItemInfo>				_ref			= new Dictionary<int, ItemInfo>();
	/// <summary>
	/// Holds the first row seen for each detail type, in array order; later rows of that type are
	/// not reachable here.
	/// </summary>
	private Dictionary <eDetailItemType, ItemInfo>	_refItemTypes	= new Dictionary<eDetailItemType, ItemInfo>();

	private void LoadReferenceData()
	{
		if( _dataList == null )
			return;

		// A filled index map means loading already ran, so repeat calls add nothing.
		if( _ref.Count > 0 )
			return;

		for(int i=0; i<_dataList.Length; ++i){
			ItemInfo	info = _dataList[i];
			
			// Dictionary.Add throws on a repeated index.
			_ref.Add(info.index, info);

			if( _refItemTypes.ContainsKey(info.type) == false ){
				_refItemTypes.Add(info.type, info);
			}
		}
	}

	public ItemInfo GetData(int itemID)
	{
		if(_ref.Count <= 0)
		{
			LoadReferenceData();
		}
		
		// Zero and negative IDs return null without a lookup.
		if(itemID > 0)
		{
			ItemInfo tempItem = null;
			if(_ref.TryGetValue(itemID, out tempItem))
			{
				return tempItem;
			}
		}
		return null;
	}

	public ItemInfo GetData_byType(eDetailItemType type)
	{
		if( _ref.Count <= 0 ){
			LoadReferenceData();
		}
		
		// Example: if rows 3 and 8 are both Gold, Gold gives row 3. None returns null.
		if( _refItemTypes.Count > 0 ){
			if( type != eDetailItemType.None ){
				ItemInfo		itemInfo = null;
				
				if( _refItemTypes.TryGetValue(type, out itemInfo) ){
					return itemInfo;
				}
			}
		}
		
		return null;
	}

    public ItemInfo GetRandomData()
    {
        // The int overload of Random.Range excludes its upper bound, so any row from 0 to Length-1
        // can come up; the list needs at least one row.
        int randNum = UnityEngine.Random.Range(0, _dataList.Length);

        return _dataList[randNum];
    }
}
