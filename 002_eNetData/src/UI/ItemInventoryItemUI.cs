using UnityEngine;

/// <summary>
/// One slot of the item inventory list, showing the item the inventory lists at its index. A click shows
/// the item's details in the inventory; the selection mark follows the inventory's choice every
/// frame.
/// </summary>
public class ItemInventoryItemUI : MonoBehaviour
{
	public UISprite _itemImage;
	public UISprite _slotImage;
	public UILabel _amountLabel;
	public GameObject _selectMark;
	public GameObject _newAlarm;

	protected int _itemIndex = -1;
	private ItemInventoryUI _inventory;

	public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
	{
		_itemIndex = itemIndex;
		if (_newAlarm != null)
			_newAlarm.SetActive(false);
		RefreshUI();
	}

	public void SetAlarm()
	{
		if (_newAlarm != null)
			_newAlarm.SetActive(true);
	}

	public virtual void RefreshUI()
	{
		ItemSlot slot = Inventory != null ? Inventory.GetItemAt(_itemIndex) : null;
		if (slot == null || slot.IsEmpty())
			return;

		ItemInfo info = slot.GetItemInfo();
		UIUtils.SetSprite(_itemImage, info.atlas, info.icon_resouce);
		if (_slotImage != null)
			_slotImage.color = ItemSlotUtil.GetSlotColor(info);
		if (_amountLabel != null)
			_amountLabel.text = slot.AmountText;
	}

	protected virtual void Update()
	{
		if (_selectMark != null && Inventory != null)
			_selectMark.SetActive(Inventory.SelectedIndex == _itemIndex);
	}

	public void OnClick_Item()
	{
		if (Inventory != null)
			Inventory.ShowItemInfo(Inventory.GetItemAt(_itemIndex));
	}

	private ItemInventoryUI Inventory
	{
		get
		{
			if (_inventory == null)
				_inventory = GetComponentInParent<ItemInventoryUI>();
			return _inventory;
		}
	}
}
