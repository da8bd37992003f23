/// <summary>
///   인벤토리 슬롯 하나하나의 핸들러.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the inventory scroll list. It creates up to maxPerLine hero slot objects under
/// _itemGrid and binds each one to the inventory index that the scroll item maps its column to. The
/// row is rebuilt on the scroll Start event and rebound on the "refresh" custom event that
/// ConquestAttackDeckUI sends.
/// </summary>
public class ConquestAttackDeckItemUI_InvenBag : MonoBehaviour
{
	public GameObject			_itemGrid = null;
	public GameObject			_itemPrefab = null;

	// you should cache this value because this is over heads.
	List<Transform>				_bagItems	= new List<Transform>();		// item geometry pool
		
    #region Scroll View과 연동됨.
	//----------------------------------------------------------
	/// <summary>
	/// 리스트가 해당 리스트아이템에 노티를 함.
	/// </summary>
	/// <param name="eventType"></param>
	/// <param name="targetItemDataIndex"></param>
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		// Events are broadcast to every row, so only the row whose itemDataIndex matches the
		// target reacts.
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if ( scrollItem == null ) return;

		if (scrollItem.itemDataIndex != target_itemDataIndex) return;

		switch (event_type)
		{
		case UIInfiniteScrollItem.EventType.Start :
			// A Start event rebuilds the slots before binding them, because the columns with real
			// data can differ from the last binding.
			SetupHeroItems();
			RefreshUI(scrollItem);
			break;
		case UIInfiniteScrollItem.EventType.OnClick :
			break;
		}
	}

	/// <summary>
	/// 뷰가 리스트아이템에 커스텀 메세지를 보냄.
	/// 현재 par1에 전달할 string을 넣으시면 됩니다.
	/// </summary>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if ( scrollItem == null ) return;

		string message = param1 as string;
		if ( string.IsNullOrEmpty(message) ) return;

		// Only the "refresh" message is handled. It rebinds the existing slots without rebuilding
		// them, which is how used marks update after a deck change.
		if ( message == "refresh" )
		{
			RefreshUI(scrollItem);
		}
	}
    //----------------------------------------------------------
    #endregion

	void Start()
	{
		//ScrollView에 Notify를 등록한다.
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if ( scrollItem != null )
		{
			// Registering both callbacks here lets later scroll events and "refresh" messages
			// reach this row.
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);
			SetupHeroItems();
			RefreshUI(scrollItem);
		}
	}

	// list item virtual
	public void RefreshUI(UIInfiniteScrollItem scrollItem)
	{
		if ( null == scrollItem )	return;

		int slot_index = 0;
		foreach ( Transform slot in _bagItems)
		{
			ConquestAttackDeckItemUI_Inven item = slot.gameObject.GetComponent<ConquestAttackDeckItemUI_Inven>();
			// slot_index is the slot's position in _bagItems, and GetRealIndexForItem turns it
			// into the inventory index for that column.
			item.Setup(scrollItem, scrollItem.GetRealIndexForItem(slot_index));
			slot_index++;
		}
	}

	void SetupHeroItems()
	{
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if ( scrollItem == null ) return;

		// The column count per row comes from the populator and is raised to at least 1, so a zero
		// or negative setting still gives one slot.
		int MAX_VISIBLE_COUNT = scrollItem.listPopulator.maxPerLine;
		if (MAX_VISIBLE_COUNT < 1) MAX_VISIBLE_COUNT = 1;

		ClearItems();

		for (int i = 0; i < MAX_VISIBLE_COUNT; ++i)
		{
			// Columns for which the scroll item reports no real index get no slot object.
			bool hasRealIndex = scrollItem.HasRealIndex(i);
			if (!hasRealIndex)								continue;

			MakeSlotHeroItem(i);
		}
	}
	/// <summary>
	/// Destroys every slot object and empties the pool, so a rebuild never stacks new slots over
	/// old ones.
	/// </summary>
	void ClearItems()
	{
		foreach (Transform item in _bagItems)
		{
			Destroy(item.gameObject);
		}
		_bagItems.Clear();
	}

	// Bag Management (Item slot creation)
	void MakeSlotHeroItem(int index)
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if ( scrollItem == null ) return;

		GameObject item = (GameObject)Instantiate(_itemPrefab, new Vector3(0,0,0), Quaternion.identity);
		//포지션 할에 넣지말고 속도를 위해서 해준다.
		item.transform.parent = _itemGrid.transform;
		// Slots are placed directly at 120 units per column, so column 2 sits at x = 240.
		item.transform.localPosition = new Vector3(index * 120, 0, 0);
		item.transform.localScale = new Vector3(1f, 1f, 1f);

		_bagItems.Add( item.transform );

		ConquestAttackDeckItemUI_Inven itemUI = item.GetComponent<ConquestAttackDeckItemUI_Inven>();
		if (itemUI != null)
		{
			// OnInitialize runs before Setup, so the slot starts hidden with its HP gauge off
			// before the first refresh.
			itemUI.OnInitialize();
			itemUI.Setup(scrollItem, scrollItem.GetRealIndexForItem(index));
		}
	}

    //////////////////////////////////////////////////
}
