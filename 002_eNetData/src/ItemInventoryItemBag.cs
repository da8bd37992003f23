/*
 * Builds one row of an infinite scroll inventory list as a set of slot objects. On Start it
 * subscribes to the row's scroll notifications and custom events, then builds its slots. A Start
 * notification for this row rebuilds the slots, a destroy notification removes them, and a
 * "refresh" custom event refreshes each slot in place. Slots are made from a prefab under the grid
 * and tracked in _bagItems, which ClearItems empties after destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInventoryItemBag : wUIElement
{
	public GameObject _itemGrid = null;
	public GameObject _itemPrefab = null;
	
	private List<Transform> _bagItems = new List<Transform>(); // 임시 슬롯들

	#region Infinite Scroll View Callback

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		UIInfiniteScrollItem infiniteScrollItem = GetComponent<UIInfiniteScrollItem>();
		if (infiniteScrollItem == null)
			return;
		
		// Notifications aimed at another data index are ignored, so only the row they target
		// rebuilds.
		if (infiniteScrollItem.itemDataIndex != target_itemDataIndex)
			return;
		
		switch (event_type)
		{
		case UIInfiniteScrollItem.EventType.Start:
			SetupHeroItems();
			RefreshUI(infiniteScrollItem.itemDataIndex);
			break;
			
		case UIInfiniteScrollItem.EventType.OnDestroy:
			ClearItems();
			break;
			
		case UIInfiniteScrollItem.EventType.OnClick:
			// 클릭 이벤트
			break;
		}
	}
	
	// 커스텀 이벤트
	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem infiniteScrollItem = GetComponent<UIInfiniteScrollItem>();
		if (infiniteScrollItem == null)
			return;
		
		string type = param1 as string;
		if (string.IsNullOrEmpty(type))
			return;
		
		// Refreshes the existing slots without recreating them, unlike the Start notification.
		if (type == "refresh")
		{
			RefreshUI(infiniteScrollItem.itemDataIndex);
			foreach (Transform tr in _bagItems)
			{
				ItemInventoryItemUI item = tr.GetComponent<ItemInventoryItemUI>();
				item.RefreshUI();
			}
		}
	}
	#endregion

	#region Event

	/// <summary>
	/// Registers for later notifications and builds the slots once right away.
	/// </summary>
	void Start()
	{
		UIInfiniteScrollItem infiniteScrollItem = GetComponent<UIInfiniteScrollItem>();
		if (infiniteScrollItem != null)
		{
			infiniteScrollItem.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(ItemNotifyCallback));
			infiniteScrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			SetupHeroItems();
			RefreshUI(infiniteScrollItem.itemDataIndex);
		}
	}
	#endregion

	#region item slot

	public void RefreshUI(int heroIndex)
	{

	}

	/// <summary>
	/// Creates one slot per column up to maxPerLine, with at least one. It clears the old slots
	/// first so recycled rows don't pile up, and skips columns without a real data index.
	/// </summary>
	private void SetupHeroItems()
	{
		UIInfiniteScrollItem infiniteScrollItem = GetComponent<UIInfiniteScrollItem>();
		if (infiniteScrollItem == null)
			return;
		
		int slotMaxCount = infiniteScrollItem.listPopulator.maxPerLine;
		if (slotMaxCount < 1)
		{
			slotMaxCount = 1;
		}
		
		ClearItems();
		for (int i = 0; i < slotMaxCount; ++i)
		{
			if (!infiniteScrollItem.HasRealIndex(i))
				continue;
			
			MakeSlotHeroItem(i);
		}
	}
	
	private void ClearItems()
	{
		foreach (Transform tr in _bagItems)
		{
			Destroy(tr.gameObject);
		}
		_bagItems.Clear();
	}
	
	private void MakeSlotHeroItem(int index)
	{
		UIInfiniteScrollItem infiniteScrollItem = GetComponent<UIInfiniteScrollItem>();
		if (infiniteScrollItem == null)
			return;
		
		GameObject obj = Instantiate(_itemPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
		obj.transform.parent = _itemGrid.transform;
		// Slots are spaced 110 units apart along x; for example, column 2 sits at x = 220.
		obj.transform.localPosition = new Vector3(index * 110.0f, 0.0f, 0.0f);
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		_bagItems.Add(obj.transform);
		
		ItemInventoryItemUI script = obj.GetComponent<ItemInventoryItemUI>();
		if (script != null)
		{
			script.Setup(infiniteScrollItem, infiniteScrollItem.GetRealIndexForItem(index));
			// The new-item alarm is a single global flag, so while it is set every slot created
			// here gets the alarm mark.
			bool newAlarm = ns.Single<GameInfo>.Instance.Alarm.GetAlarm(eAlarm.Item_NewItem);
			if(newAlarm)
			{
				script.SetAlarm();
			}
		}
	}

	#endregion
}
