/*
 * Builds one row of the inventory scroll, with up to maxPerLine cells spaced 120 units apart. Each
 * cell maps to a global inventory index through GetRealIndexForItem. Start subscribes to the row's
 * events, then builds and fills the cells. The row's Start notification and the page's custom
 * "refresh" event both re-run RefreshUI, which reassigns each cell's index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConquestDefenseDeckUI_BanDeck_InvenItemBag : wUIElement
{
	public GameObject _itemGrid;
	public GameObject _itemPrefab;              // Unit Prefab

	private List<Transform> _bagItems = new List<Transform>();

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if (item == null)
		{
			return;
		}

		// It acts only when the notification's data index matches this row's, and only for Start.
		if (item.itemDataIndex != target_itemDataIndex)
		{
			return;
		}

		switch (event_type)
		{
			case UIInfiniteScrollItem.EventType.Start:
				RefreshUI(item);
				break;
		}
	}

	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if (item == null)
		{
			return;
		}
		string strParam1 = param1 as string;
		if (string.IsNullOrEmpty(strParam1))
		{
			return;
		}

		// Only the string "refresh" is handled; any other parameter is ignored.
		if (strParam1 == "refresh")
		{
			RefreshUI(item);
		}
	}

	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem != null)
		{
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			SetupHeroItems();
			RefreshUI(scrollItem);
		}
	}

	public void RefreshUI(UIInfiniteScrollItem scrollItem)
	{
		if (scrollItem == null)
		{
			return;
		}

		// A row first built as the partly filled last row gains cells once it is recycled to a fuller row.
		int maxPerLine = Mathf.Max(1, scrollItem.listPopulator.maxPerLine);
		// The loop starts at the current cell count, so cells are only added here, never removed.
		// It stops at the first position without a real index. For example, with maxPerLine 5, a
		// 3-cell row reused for a full row gains cells 3 and 4.
		for (int i = _bagItems.Count; i < maxPerLine && scrollItem.HasRealIndex(i); ++i)
		{
			MakeSlotHeroItem(i);
		}

		// id is the cell's position within the row, so each cell's global index is recomputed from
		// the row's current data.
		int id = 0;
		foreach (Transform tf in _bagItems)
		{
			ConquestDefenseDeckUI_BanDeck_InvenItem hItem = tf.GetComponent<ConquestDefenseDeckUI_BanDeck_InvenItem>();
			hItem.Setup(scrollItem, scrollItem.GetRealIndexForItem(id));
			++id;
		}
	}

	/// <summary>
	/// Called once from Start. It destroys any existing cells before creating one per position that
	/// has a real index.
	/// </summary>
	private void SetupHeroItems()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem == null)
		{
			return;
		}

		int maxPerLine = scrollItem.listPopulator.maxPerLine;
		if (maxPerLine < 1)
		{
			maxPerLine = 1;
		}

		ClearItems();

		for (int i = 0; i < maxPerLine; ++i)
		{
			if (scrollItem.HasRealIndex(i))
			{
				MakeSlotHeroItem(i);
			}
		}
	}

	private void ClearItems()
	{
		foreach (Transform tf in _bagItems)
		{
			GameObject.Destroy(tf.gameObject);
		}
		_bagItems.Clear();
	}

	private void MakeSlotHeroItem(int index)
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem == null)
		{
			return;
		}

		GameObject go = Object.Instantiate(_itemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		go.transform.parent = _itemGrid.transform;
		// Cells sit at x = index × 120, so index 2 goes to 240.
		go.transform.localPosition = new Vector3(index * 120, 0f, 0f);
		go.transform.localScale = new Vector3(1, 1, 1);
		_bagItems.Add(go.transform);

		ConquestDefenseDeckUI_BanDeck_InvenItem hItem = go.GetComponent<ConquestDefenseDeckUI_BanDeck_InvenItem>();
		if (hItem != null)
		{
			hItem.Setup(scrollItem, scrollItem.GetRealIndexForItem(index));
		}
	}
}
