/*
 * Shows the player's soul stone items as a scrolling grid and keeps it in step with the item
 * inventory. setupScrollView builds one TradeHeroScrollViewItem per inventory slot and records
 * each in _items. refreshScrollView reconciles _items with the inventory: it destroys entries
 * whose stock is gone, updates the rest, then adds new items. Selection marks come from the open
 * trade popup when there is one. A click on an entry flows from the entry's callback into
 * clickScrollItemCallBack and on to the window callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TradeCommonScrollView : CommonSelectScrollView
{
	public UIScrollView _scrollView;
	public UIGrid _grid;
	public TradeHeroScrollViewItem _scrollViewItemPrefab;
	
	/// <summary>
	/// Holds every entry created under the grid, each tagged with its item id; the refresh methods
	/// search and prune this list instead of the grid's children.
	/// </summary>
	List<TradeHeroScrollViewItem> _items = new List<TradeHeroScrollViewItem>();
		
	public override void setupScrollView()
	{
		List<ItemSlot> items = ns.Single<GameInfo>.Instance.ItemInven.GetItems_byItemType(eDetailItemType.SoulStone);
		foreach (var item in items)
		{
			addScrollViewItem(item);
		}
		
		// The grid is laid out only after all children exist, and the view then snaps back to its
		// start.
		_grid.Reposition();
		_scrollView.ResetPosition();
	}

	public override void refreshScrollView()
	{
		TradeUI tradeUI = UIManager.Instance.FindPopup<TradeUI>(eUI.Trade);

		// Walks backwards so that RemoveAt never shifts an entry not yet visited: with four
		// entries, removing index 2 leaves indices 0 and 1 untouched for the next steps.
		for (int index = _items.Count - 1; index >= 0; --index)
		{
			TradeHeroScrollViewItem item = _items[index];
			
			ItemSlot slot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemIndex(item.itemId);
			if (null == slot || 0 == slot.Amount)
			{// delete item
				// Unity destroys objects at the end of the frame, so the entry is hidden first to
				// take it off screen at once.
				item.gameObject.SetActive(false);
				GameObject.DestroyObject(item.gameObject);
				_items.RemoveAt(index);
			}
			else
			{
				item.setIcon(slot.ItemIcon);
				item.setSoulStoneCount(slot.Amount);
			    
				// With no trade popup open, selection marks keep whatever state they had.
				if (null != tradeUI)
				{
					item.setSelect(tradeUI.isSelectedSlot(item.itemId));
				}
			}
		}
		
		List<ItemSlot> items = ns.Single<GameInfo>.Instance.ItemInven.GetItems_byItemType(eDetailItemType.SoulStone);
		foreach (var item in items)
		{
			// Only inventory items with no entry yet are added, so a refresh never creates
			// duplicates; these new entries start unselected.
			if (!_items.Exists(x => (x.itemId == item.ItemIndex)))
			{// add new item
				addScrollViewItem(item);
			}
		}
		
		_grid.Reposition();
		_scrollView.ResetPosition();
	}
	
	/// <summary>
	/// Updates a single existing entry in place and never adds or removes one; with a zero id,
	/// empty stock or no matching entry it does nothing, so a depleted entry keeps its old display
	/// until refreshScrollView runs.
	/// </summary>
	public override void refreshScrollItem(int itemId)
	{
		if (itemId == 0)
		{
			return;
		}
		
		ItemSlot slot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemIndex(itemId);
		if (null == slot || 0 == slot.Amount)
		{
			return;
		}
		
		TradeHeroScrollViewItem item = _items.Find(x => x.itemId == itemId);
		if (null == item)
		{
			return;
		}
		
		item.setIcon(slot.ItemIcon);
		item.setSoulStoneCount(slot.Amount);
		
		TradeUI tradeUI = UIManager.Instance.FindPopup<TradeUI>(eUI.Trade);
		if (null != tradeUI)
		{
			item.setSelect(tradeUI.isSelectedSlot(item.itemId));
		}
	}
	
	void addScrollViewItem(ItemSlot item)
	{
		GameObject itemObject = NGUITools.AddChild(_grid.gameObject, _scrollViewItemPrefab.gameObject);
		NSDebug.Assert(itemObject != null, "setupScrollView() - Failed NGUITools.AddChild()");
		
		TradeHeroScrollViewItem heroScrollViewItem = itemObject.GetComponent<TradeHeroScrollViewItem>();
		NSDebug.Assert(heroScrollViewItem != null, "setupScrollView() - TradeCommonSlot component is null");
		heroScrollViewItem.itemId = item.ItemIndex;
		// Clicks on the new entry come back through clickScrollItemCallBack below.
		heroScrollViewItem.clickScrollViewCallBack = clickScrollItemCallBack;
		
		heroScrollViewItem.setIcon(item.ItemIcon);
		heroScrollViewItem.setSoulStoneCount(item.Amount);
		heroScrollViewItem.setSelect(false);
		
		_items.Add(heroScrollViewItem);
	}
	
	void clickScrollItemCallBack(int itemId)
	{
		// A zero id is treated as no item and is not passed on.
		if (itemId == 0)
		{
			return;
		}
		
		if (null != _clickItemWindowCallBack)
		{
			_clickItemWindowCallBack(itemId);
		}
	}
}
