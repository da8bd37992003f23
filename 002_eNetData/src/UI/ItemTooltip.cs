/*
 * Each Open overload turns its source (a table row with or without a count, a bag slot, or a mail
 * attachment) into an item info and an amount text. Show then fills whichever widgets are
 * assigned, moves the tooltip and opens it.
 */
using UnityEngine;

/// <summary>
/// Tooltip with an item's icon, name, amount and description, shown just above the slot whose
/// position and size are given.
/// </summary>
public class ItemTooltip : wUITooltip
{
	public UISprite _icon;
	public UILabel _name;
	public UILabel _amount;
	public UILabel _desc;

	public void Open(ItemInfo info, Vector3 pos, Vector2 size)
	{
		Show(info, string.Empty, pos, size);
	}

	public void Open(ItemInfo info, int amount, Vector3 pos, Vector2 size)
	{
		Show(info, ItemSlot.GetAmountText(info, amount), pos, size);
	}

	public void Open(ItemSlot item, Vector3 pos, Vector2 size)
	{
		Show(item.GetItemInfo(), item.AmountText, pos, size);
	}

	public void Open(AttachedPostItem item, Vector3 pos, Vector2 size)
	{
		Show(item.GetItemInfo(), StringUtil.NumberText(item.Amount), pos, size);
	}

	private void Show(ItemInfo info, string amount, Vector3 pos, Vector2 size)
	{
		if (_icon != null)
			UIUtils.SetSprite(_icon, info.atlas, info.icon_resouce);
		if (_name != null)
			_name.text = StringUtil.GetString(info.name);
		if (_amount != null)
			_amount.text = amount;
		if (_desc != null)
			_desc.text = StringUtil.GetString(info.description);

		transform.position = pos;
		// This offset is added after the world position is set, and it is in local units: for a
		// slot 80 high, the tooltip rises 40 above the given point.
		transform.localPosition += new Vector3(0f, size.y * 0.5f, 0f);
		Open();
	}
}
