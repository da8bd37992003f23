/*
 * Builds and refreshes one row of equip-item slots inside an infinite-scroll list. Start registers
 * this row's two callbacks with its UIInfiniteScrollItem, creates one slot per real index up to
 * the row width, and fills them. After that, a Start event for this row's data index or a
 * "refresh" command fills the slots again. The slots are kept in _bagItems, which RefreshUI can
 * add to but only SetupHeroItems clears.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ItemInventoryUI_SelectHero_EquipItemBag : wUIElement
{
    public GameObject _itemGrid;
    public GameObject _itemPrefab;
	/// <summary>
	/// Slot transforms in column order, so list position i is passed to GetRealIndexForItem(i).
	/// </summary>
	private List<Transform> _bagItems = new List<Transform>();

    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
        //=====================================================
        // common
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null) return;
        // Events reach every row, but only the row bound to this data index reacts.
        if (scrollItem.itemDataIndex != target_itemDataIndex) return;

        //=====================================================
		switch (event_type) {
		case UIInfiniteScrollItem.EventType.Start:
			RefreshUI(scrollItem);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:
			break;
		}
	}

	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
        //=====================================================
        // common
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null) return;

        //=====================================================
		string command = param1 as string;
		if (String.IsNullOrEmpty(command))
			return;
		if (command == "refresh") {	// 요청에 의해 항상 리프레쉬~
			RefreshUI(scrollItem);
		}
	}

	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem != null) {
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			SetupHeroItems();
			RefreshUI(scrollItem);
		}
	}

	public void RefreshUI(UIInfiniteScrollItem scrollItem)
	{
		if (scrollItem == null) return;

		// A row first built as the partly filled last row gains slots once it shows a fuller row.
		int maxPerLine = Mathf.Max(1, scrollItem.listPopulator.maxPerLine);
		// Starts from the current slot count so existing slots are kept, and stops at the first
		// column that has no real index.
		for (int i = _bagItems.Count; i < maxPerLine && scrollItem.HasRealIndex(i); ++i)
			MakeSlotHeroItem(i);

		int iIndex = 0;
		foreach(var slot_item in _bagItems) {
			// Each slot is bound again to whatever data its column maps to now.
			slot_item.GetComponent<ItemInventoryUI_SelectHero_EquipItem>().Setup( scrollItem, scrollItem.GetRealIndexForItem(iIndex) );
			iIndex += 1;
		}
	}
	
    private void SetupHeroItems()
	{
		// 좌표설정 + 활성화
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null) return;

		int maxPerLine = scrollItem.listPopulator.maxPerLine;	// 가로 갯수
		if (maxPerLine < 1)
			maxPerLine = 1;

		// Destroys any earlier slots so a rebuild does not stack duplicates.
		ClearItems();

		for(int i = 0 ; i < maxPerLine ; i++) {
			if (scrollItem.HasRealIndex(i))	// 0보다 작으면 설정 안한다
				MakeSlotHeroItem(i);
		}
	}

	private void ClearItems()
	{
		foreach(var slot_item in _bagItems) {
			Destroy( slot_item.gameObject );
		}
		_bagItems.Clear();
	}

	private void MakeSlotHeroItem(int index)
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null) return;

		GameObject slot_item = (GameObject)Instantiate(_itemPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		slot_item.transform.parent 			= _itemGrid.transform;
		// Slots step 135 units down per index, so index 2 sits at y = -270.
		slot_item.transform.localPosition 	= new Vector3(0, -(index * 135), 0);
		slot_item.transform.localScale 		= new Vector3(1, 1, 1);

		_bagItems.Add(slot_item.transform);

		ItemInventoryUI_SelectHero_EquipItem item_class = slot_item.GetComponent<ItemInventoryUI_SelectHero_EquipItem>();
		if (item_class != null) {
			item_class.Setup( scrollItem, scrollItem.GetRealIndexForItem(index) );
		}
	}
}
