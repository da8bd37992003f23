/*
 * Builds one scroll-view line of guild battle deck entries. It creates a
 * GuildBattleFightDeckItemUI_Inven from _itemPrefab for each slot position, up to the populator's
 * maxPerLine, that has a real data index. It lays these entries out 120 units apart under
 * _itemGrid and points each at its data index. Start and the Start notification rebuild the
 * entries, while the "refresh" command only re-runs Setup on the existing ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleFightDeckItemUI_InvenBag : MonoBehaviour
{
	public GameObject _itemGrid;
	public GameObject _itemPrefab;
	private List<Transform> _bagItems = new List<Transform>();
	
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		UIInfiniteScrollItem scrollItem = this.GetComponent<UIInfiniteScrollItem>();
		if(scrollItem == null)
		{
			return;
		}
		// Ignores notifications meant for other data indices.
		if(scrollItem.itemDataIndex != target_itemDataIndex)
		{
			return;
		}
		switch(event_type)
		{
		case UIInfiniteScrollItem.EventType.Start :
			//scrollItem.listPopulator.maxPerLine 값대로 생성
			SetupHeroItems();
			RefreshUI(scrollItem);
			break;
		}
	}
	
	public void ItemCustomNotifyCallback(System.Object param1, System.Object param2 = null)
	{
		UIInfiniteScrollItem scrollItem = this.GetComponent<UIInfiniteScrollItem>();
		if(scrollItem == null)
		{
			return;
		}
		string cmd = param1 as string;
		if(string.IsNullOrEmpty(cmd))
		{
			return;
		}
		if(cmd == "refresh")
		{
			//어차피 list가 1개 인 것이라서  item의 동적생성 갯수 변경은 고려 안함.
			RefreshUI(scrollItem);
		}
	}
	
	void Start()
	{
		UIInfiniteScrollItem scrollItem = this.GetComponent<UIInfiniteScrollItem>();
		if(scrollItem != null)
		{
			scrollItem.AddEvent(this.ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(this.ItemCustomNotifyCallback);
			
			SetupHeroItems();
			this.RefreshUI(scrollItem);
		}
	}
	
	
	/// <summary>
	/// Each entry is re-indexed by its position in _bagItems, which MakeSlotHeroItem fills in slot
	/// order.
	/// </summary>
	public void RefreshUI(UIInfiniteScrollItem scrollItem)
	{
		if(scrollItem == null)
		{
			return;
		}
		int i = 0;
		foreach(Transform deck in _bagItems)
		{
			deck.GetComponent<GuildBattleFightDeckItemUI_Inven>().Setup(scrollItem, scrollItem.GetRealIndexForItem(i));
			++i;
		}
	}
	

	private void SetupHeroItems()
	{
		UIInfiniteScrollItem scrollItem = this.GetComponent<UIInfiniteScrollItem>();
		if(scrollItem == null)
		{
			return;
		}
		int maxPerLine = scrollItem.listPopulator.maxPerLine;
		
		// A maxPerLine of zero or less still yields one slot.
		if(maxPerLine < 1)
		{
			maxPerLine = 1;
		}
		
		//  기존 _bagItems는  skin값이 바뀔 때마다 삭제해야만 한다  (한번이라도 skin을 바꿀 경우)  
		ClearItems();
		// Slots for which HasRealIndex is false get no entry.
		for(int i = 0; i < maxPerLine; ++i)
		{
			if(scrollItem.HasRealIndex(i))
			{
				MakeSlotHeroItem(i);
			}
		}
	}
	
	
	/// <summary>
	/// Destroys the old entries so that repeated setups do not stack copies under _itemGrid.
	/// </summary>
	private void ClearItems()
	{
		foreach(Transform item in _bagItems)
		{
			Destroy(item.gameObject);
		}
		_bagItems.Clear();
	}
	
	private void MakeSlotHeroItem(int index)
	{
		UIInfiniteScrollItem scrollItem = this.GetComponent<UIInfiniteScrollItem>();
		if(scrollItem == null)
		{
			return;
		}
		
		GameObject item = Instantiate(_itemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		item.transform.parent = _itemGrid.transform;
		// The grid offset is reset each time an entry is created. With a spacing of 120, slot 0
		// sits at x 0 and slot 2 at x 240 inside a grid shifted to x -272.
		_itemGrid.transform.localPosition = new Vector3(-272, 0, 0);
		item.transform.localPosition = new Vector3(index * (120), 0, 0);
		item.transform.localScale = new Vector3(1, 1, 1);
		_bagItems.Add(item.transform);
		
		GuildBattleFightDeckItemUI_Inven GuildBattleFightDeckItemUI_Inven = item.GetComponent<GuildBattleFightDeckItemUI_Inven>();
		if(GuildBattleFightDeckItemUI_Inven != null)
		{
			// OnInitialize hides all hero slots before Setup fills them.
			GuildBattleFightDeckItemUI_Inven.OnInitialize();
			
			GuildBattleFightDeckItemUI_Inven.Setup(scrollItem, scrollItem.GetRealIndexForItem(index));
		}
	}
}
