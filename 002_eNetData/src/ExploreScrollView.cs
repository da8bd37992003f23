/*
 * Scroll view that builds one exploration cell per row of the exploration base table, each keyed
 * by the row's index, and passes item clicks on to the base view.
 */
using System;
using UnityEngine;

using eNetData;


//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// 탐사 스크롤 뷰.
/// </summary>
//==================================================================================================
[Serializable]
public class ExploreScrollView : CommonScrollView
{

    //==================================================================================================
    /// <summary>
    /// 생성.
    /// </summary>
    //==================================================================================================
	protected override void create()
	{
        // The base setup runs before any cell is added.
        base.create();

        int itemCount = DbManager.Instance._data_ExploreBaseTable._dataList.Length;

        // Walks the table from the last row to the first, so cells are added in reverse table
        // order; an empty table adds no cells.
        for (int i = itemCount - 1; 0 <= i; i--)
        {
			addScrollItem<ExploreScrollItem>(DbManager.Instance._data_ExploreBaseTable._dataList[i].index);
        }

    }

    //==================================================================================================
    /// <summary>
    /// 스크롤 아이템 클릭 콜백.
    /// </summary>
    //==================================================================================================
	public override void clickScrollItem(CommonScrollItem scrollItem)
	{
        // Null clicks are dropped before the base handler sees them.
        if (null == scrollItem) return;

        base.clickScrollItem(scrollItem);
	}

}
