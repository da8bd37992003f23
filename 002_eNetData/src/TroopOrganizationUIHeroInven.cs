/*
 * Builds one row of hero slot items inside an infinite scroll list and keeps that row in step with
 * the scroll item it sits on. Start finds the UIInfiniteScrollItem on the same object, subscribes
 * both callbacks and builds the row; without that component nothing is wired. The scroll item's
 * Start event rebuilds and refreshes the row, its OnDestroy event destroys the spawned items, and
 * the custom OnRefresh event re-runs setup on each child. heroItems is the list of spawned
 * children that RefreshUI, ClearHeroItems and SetupHeroItems all walk.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class TroopOrganizationUIHeroInven : MonoBehaviour
{
	public GameObject heroItemGrid;
	public GameObject heroItemPrefab;
	/// <summary>
	/// Overwritten in Start from the same GameObject, so an inspector value does not survive.
	/// </summary>
	public UIInfiniteScrollItem _scrollItem;
	/// <summary>
	/// Spawned slot items in column order; position i in this list is what gets passed to
	/// GetRealIndexForItem.
	/// </summary>
	private List<Transform> heroItems = new List<Transform>();

	public enum EventType
	{
		OnRefresh,
		OnClick,
		OnClick_LimitationHeroSlot,
		NONE
	}

	// custom message 데이터 형식
	public class OnRefresh_Hero
	{
		public int HeroId;
	}



	void Start ()
	{
		_scrollItem = GetComponent<UIInfiniteScrollItem>();
		
		if(_scrollItem != null)
		{
			// ScrollItem에 등록
			_scrollItem.AddEvent(ItemNotifyCallback);
			_scrollItem.AddCustomEvent(ItemCustomNotifyCallback);
			Setup();
		}
		else
		{
			NSDebug.DebugLog("TroopOrganizationUIHeroInven :: UIInfiniteScrollItem == null");
		}
	}

	public void ItemCustomNotifyCallback(object event_type_obj, object value_obj = null)
	{
		// The cast assumes the sender passes this class's EventType; the click values land in the
		// default branch and do nothing here.
		EventType event_type = (EventType)event_type_obj;

		if(_scrollItem == null)
		{
			return;
		}

		switch(event_type)
		{
			case EventType.OnRefresh:
			{
				RefreshUI(_scrollItem);
			}
			break;

			case EventType.NONE:
			default:
			break;
		}
	}

	// Callback
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		if(_scrollItem == null)
		{
			return;
		}

		// Events carry a data index, and only the row whose own itemDataIndex matches it reacts.
		if(_scrollItem.itemDataIndex != target_itemDataIndex)
		{
			return;
		}

		switch(event_type)
		{
			case UIInfiniteScrollItem.EventType.Start:
			{
				SetupHeroItems();
				RefreshUI(_scrollItem);
			}
			break;

			case UIInfiniteScrollItem.EventType.OnDestroy:
			{
				ClearHeroItems();
			}
			break;
		}
	}

	public void RefreshUI(UIInfiniteScrollItem scrollItem)
	{
		if(scrollItem == null)
		{
			return;
		}

		int index = 0;
		foreach(Transform targetItem in heroItems)
		{
			// Each child is re-pointed at the real data index for its column, so a reused row
			// shows new data without being respawned.
			targetItem.GetComponent<TroopOrganizationUIHeroInvenItem>().Setup(scrollItem, scrollItem.GetRealIndexForItem(index));
			++index;
		}
	}

	private void ClearHeroItems()
	{
		foreach(Transform targetItem in heroItems)
		{
			Destroy(targetItem.gameObject);
		}

		heroItems.Clear();
	}

	private InventoryDeck GetUserDeck()
	{
		InventoryDeck userDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.Adventure,0);

		if (userDeck == null)
		{	
			NSDebug.DebugLog("ImmediatelyClearResultUI :: userDeck == null");
			return null;
		}

		// 내 덱

		return userDeck;
	}

	private void SetupHeroItems()
	{
		if(_scrollItem == null)
		{
			return;
		}		

		int maxPerLine_cal = _scrollItem.listPopulator.maxPerLine;

		// A maxPerLine of 0 or less is treated as one column per row.
		if(maxPerLine_cal < 1)
		{
			maxPerLine_cal = 1;
		}

		// Clearing first keeps a repeated Start event from stacking a second set of children.
		ClearHeroItems();

		for(int i = 0; i < maxPerLine_cal; ++i)
		{
			// Columns for which HasRealIndex is false get no item, so a row can hold fewer than
			// maxPerLine children.
			if(_scrollItem.HasRealIndex(i) == true)
			{
				MakeSlotHeroItem(i);
			}
		}
	}

	public void Setup ()
	{
		SetupHeroItems();
	}

	private void MakeSlotHeroItem(int index)
	{
		GameObject targetObj = UnityEngine.Object.Instantiate(heroItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		targetObj.transform.parent = heroItemGrid.transform;
		// Items sit 120 units apart on x, so column 2 lands at x = 240.
		targetObj.transform.localPosition = new Vector3(index * 120, 0, 0);
		targetObj.transform.localScale = new Vector3(1, 1, 1); 
		heroItems.Add(targetObj.transform);

		TroopOrganizationUIHeroInvenItem item = targetObj.GetComponent<TroopOrganizationUIHeroInvenItem>();
		item.Setup(_scrollItem, _scrollItem.GetRealIndexForItem(index));
	}
}
