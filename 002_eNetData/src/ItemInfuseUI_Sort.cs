/*
 * Sort popup for the infuse screen. A click on ascending or descending passes the choice to the
 * parent ItemInfuseUI and closes the popup, and a click on the backdrop only closes it.
 */
using UnityEngine;
using eNetData.Common;

public class ItemInfuseUI_Sort : wUIElement
{	
	public GameObject _sortDialog = null;
	
	private ItemInfuseUI GetParent()
	{
		ItemInfuseUI parent = GetComponentInParent<ItemInfuseUI>();
		return parent;
	}
	
	public void CloseMe()
	{
		SetVisible(false);
	}
	
	public void OpenSort()
	{
		SetVisible(true);
		if (_sortDialog != null)
		{
			_sortDialog.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Closes only after the parent took the request; with no ItemInfuseUI parent the popup stays
	/// open.
	/// </summary>
	private void RequestInfuseSort(eItemSortType sort)
	{
		ItemInfuseUI parent = GetParent();
		if (parent != null)
		{
			parent.OnSort(sort);
			CloseMe();
		}
	}
	
	#region Event

	public void OnClick_AscendingSort()
	{
		// 오름차순 정렬
		RequestInfuseSort(eItemSortType.Ascending);
	}

	public void OnClick_DescendingSort()
	{
		// 내림차순 정렬
		RequestInfuseSort(eItemSortType.Descending);
	}

	public void OnClick_Blind()
	{
		CloseMe();
	}
	
	#endregion
}
