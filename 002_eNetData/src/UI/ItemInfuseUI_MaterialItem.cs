using UnityEngine;

/// <summary>
/// One material cell of the infuse screen: the item the screen lists at its index. A click
/// chooses it or takes it back; the selection mark follows the choice.
/// </summary>
public class ItemInfuseUI_MaterialItem : ItemInventoryItemUI
{
	private ItemInfuseUI _infuse;

	private ItemInfuseUI Infuse
	{
		get
		{
			if (_infuse == null)
				_infuse = GetComponentInParent<ItemInfuseUI>();
			return _infuse;
		}
	}

	public override void RefreshUI()
	{
		ItemSlot slot = Infuse != null ? Infuse.GetMaterialAt(_itemIndex) : null;
		if (slot == null || slot.IsEmpty())
			return;

		UIUtils.SetSprite(_itemImage, slot.GetItemInfo().atlas, slot.ItemIcon);
		_slotImage.color = slot.GetSlotColor();
		_amountLabel.text = slot.EnchantLevelText;
	}

	protected override void Update()
	{
		if (_selectMark != null && Infuse != null)
			_selectMark.SetActive(Infuse.IsSelected(Infuse.GetMaterialAt(_itemIndex)));
	}

	public void OnClick_Material()
	{
		if (Infuse != null)
			Infuse.SelectMaterial(Infuse.GetMaterialAt(_itemIndex));
	}
}
