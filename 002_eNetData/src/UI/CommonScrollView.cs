using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of CommonScrollItem entries under a grid. A subclass adds its entries in create, which runs
/// on the first refresh; every refresh then redraws all entries and lays out the grid.
/// </summary>
[Serializable]
public class CommonScrollView
{
	public UIScrollView _scrollView;
	public UIGrid _grid;
	public GameObject _itemPrefab;

	private List<CommonScrollItem> _items = new List<CommonScrollItem>();
	private bool _created = false;

	protected virtual void create()
	{
	}

	protected T addScrollItem<T>(int id) where T : CommonScrollItem
	{
		GameObject obj = NGUITools.AddChild(_grid.gameObject, _itemPrefab);
		T item = obj.GetComponent<T>();
		item.setup(this, id);
		_items.Add(item);
		return item;
	}

	/// <summary>
	/// Waits a frame after the redraw so the grid lays out the entries at their new sizes.
	/// </summary>
	public IEnumerator coRefresh(bool resetPosition)
	{
		if (_created == false)
		{
			_created = true;
			create();
		}

		for (int i = 0; i < _items.Count; ++i)
			_items[i].refresh();

		yield return null;

		_grid.Reposition();
		if (resetPosition)
			_scrollView.ResetPosition();
	}

	public virtual void clickScrollItem(CommonScrollItem scrollItem)
	{
	}
}
