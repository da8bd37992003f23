using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One scroll row of the defense deck's hero list: a ConquestDefenseDeckUI_DefDeck_InvenItem cell for each hero of
/// the row, bound to its inventory index.
/// </summary>
public class ConquestDefenseDeckUI_DefDeck_InvenItemBag : MonoBehaviour
{
	public GameObject _itemGrid;
	public GameObject _itemPrefab;

	List<ConquestDefenseDeckUI_DefDeck_InvenItem> _bagItems = new List<ConquestDefenseDeckUI_DefDeck_InvenItem>();

	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem != null)
		{
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);
			SetupHeroItems(scrollItem);
		}
	}

	/// <summary>
	/// The list sends Start to every row when its count is set: only the row whose data index it names builds its
	/// cells again.
	/// </summary>
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem != null && scrollItem.itemDataIndex == target_itemDataIndex && event_type == UIInfiniteScrollItem.EventType.Start)
			SetupHeroItems(scrollItem);
	}

	/// <summary>
	/// "refresh" comes from the defense deck page after a hero goes in or out: each cell reads its hero and used mark
	/// again.
	/// </summary>
	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		if (param1 as string == "refresh")
			foreach (ConquestDefenseDeckUI_DefDeck_InvenItem item in _bagItems)
				item.RefreshUI();
	}

	void SetupHeroItems(UIInfiniteScrollItem scrollItem)
	{
		foreach (ConquestDefenseDeckUI_DefDeck_InvenItem item in _bagItems)
			Destroy(item.gameObject);
		_bagItems.Clear();

		// Columns past the end of the inventory get no cell, so the last row can be shorter.
		for (int i = 0; i < Mathf.Max(1, scrollItem.listPopulator.maxPerLine); ++i)
		{
			if (!scrollItem.HasRealIndex(i))
				continue;

			GameObject go = Instantiate(_itemPrefab);
			go.transform.parent = _itemGrid.transform;
			go.transform.localPosition = new Vector3(i * 120, 0, 0);
			go.transform.localScale = Vector3.one;

			ConquestDefenseDeckUI_DefDeck_InvenItem item = go.GetComponent<ConquestDefenseDeckUI_DefDeck_InvenItem>();
			item.OnInitialize();
			item.Setup(scrollItem, scrollItem.GetRealIndexForItem(i));
			_bagItems.Add(item);
		}
	}
}
