using System.Collections.Generic;
using ns;

/// <summary>
/// List part of the equipment screen: the inventory items that fit the slot the screen was opened
/// for, or, in socket mode, the socket stones. The items are handed to the scroll view as its data.
/// </summary>
public class ItemEquipmentUI_ItemList : wUIElement
{
	public UIInfiniteScrollView _scrollView;

	private eDetailItemType _slotType = eDetailItemType.None;
	private bool _socketMode = false;
	private List<ItemSlot> _items = new List<ItemSlot>();

	public void Setup(eDetailItemType slotType)
	{
		_slotType = slotType;
		ShowItems(false);
	}

	public bool IsSocketMode()
	{
		return _socketMode;
	}

	public void RebuildItemList()
	{
		_items = Single<GameInfo>.Instance.ItemInven.GetItems_byItemType(_socketMode ? eDetailItemType.SocketStone : _slotType);
		_scrollView.SetItemData(_items);
		_scrollView.SetItemCount(_items.Count);
	}

	public void ShowEquipItems()
	{
		ShowItems(false);
	}

	public void ShowSocketItems()
	{
		ShowItems(true);
	}

	private void ShowItems(bool socketMode)
	{
		_socketMode = socketMode;
		RebuildItemList();
		SetVisible(true);
	}
}
