/*
 * Fills an info panel for either an inventory item or a socket item: slot colour, icon, enchant
 * level, enchant button caption and option labels. Each Setup overload reduces its input to an
 * ItemInfo and enchant level, which are null and 0 when the slot is empty. It then calls SetUI,
 * which also reactivates the panel that Hide turns off, and the matching SetOption overload.
 */
using UnityEngine;

public class ItemInventoryUI_ItemInfo_SocketItemOption : MonoBehaviour
{
	public UISprite _itemSlot;

	public UISprite _itemIcon;

	public UILabel _enchantLevel;

	public UILabel[] _options;

	public UILabel _enchantButtonText;

	public UIButton _enchantButton;

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void Setup(ItemSlot item)
	{
		ItemInfo itemInfo = null;
		int enchant = 0;
		if (item != null && !item.IsEmpty())
		{
			itemInfo = item.GetItemInfo();
			enchant = item.EnchantLevel;
		}
		this.SetUI(itemInfo, enchant);
		this.SetOption(item);
	}

	public void Setup(SocketItemSlot item)
	{
		ItemInfo itemInfo = null;
		int enchant = 0;
		if (item != null && !item.IsEmpty())
		{
			itemInfo = item.Info;
			enchant = item.EnchantLevel;
		}
		this.SetUI(itemInfo, enchant);
		this.SetOption(item);
	}

	private void SetUI(ItemInfo info, int enchant)
	{
		this.gameObject.SetActive(true);
		bool hasItem = info != null;
		if (this._itemSlot != null)
		{
			this._itemSlot.gameObject.SetActive(true);
			// GetSlotColor is called even when info is null, so empty slots still get a colour.
			this._itemSlot.color = ItemSlotUtil.GetSlotColor(info);
		}
		if (this._itemIcon != null)
		{
			if (hasItem)
			{
				this._itemIcon.spriteName = info.icon_resouce;
				// The sprite name is assigned first, and the icon is shown only if the sprite then
				// reports valid.
				this._itemIcon.gameObject.SetActive(this._itemIcon.isValid);
			}
			else
			{
				this._itemIcon.gameObject.SetActive(false);
			}
		}
		if (this._enchantLevel != null)
		{
			this._enchantLevel.text = ItemSlot.GetEnchantLevelText(info, enchant);
		}
		if (this._enchantButtonText != null)
		{
			int maxEnchant = DbManager.Instance._data_Equip_EnchantRate.MaxItemEnchant();
			// An empty item has enchant 0, so it shows "MAX" only if the table's maximum is 0 or
			// less.
			if (enchant >= maxEnchant)
			{
				this._enchantButtonText.text = "MAX";
			}
			else
			{
				this._enchantButtonText.text = StringUtil.GetString("Enchant", null);
			}
		}
		if (this._enchantButton != null)
		{
			// The button is hidden and disabled whatever item is shown.
			this._enchantButton.gameObject.SetActive(false);
			this._enchantButton.isEnabled = false;
		}
	}

	private void ClearOption()
	{
		if (this._options == null)
		{
			return;
		}
		for (int i = 0; i < this._options.Length; i++)
		{
			if (this._options[i] != null)
			{
				this._options[i].text = string.Empty;
			}
		}
	}

	private void SetOption(ItemSlot item)
	{
		// Clearing first blanks labels left over from an earlier item. With 3 labels and 2
		// options, the third label stays empty.
		this.ClearOption();
		if (this._options == null || item == null || item.IsEmpty())
		{
			return;
		}
		int optionCount = item.GetOptionCount();
		for (int i = 0; i < this._options.Length && i < optionCount; i++)
		{
			UILabel uilabel = this._options[i];
			if (!(uilabel == null))
			{
				eItemOption optionTypeAt = item.GetOptionTypeAt(i);
				// A None option leaves its label blank but keeps its index, so label i always
				// matches option i.
				if (optionTypeAt != eItemOption.None)
				{
					// NGUI markup colours the value orange, and [-] ends the colour.
					uilabel.text = string.Format("{0} [FF8400]+{1}[-]", item.GetOptionNameAt(i), item.GetOptionValueAt(i));
				}
			}
		}
	}

	private void SetOption(SocketItemSlot socket)
	{
		this.ClearOption();
		if (this._options == null || socket == null || socket.IsEmpty())
		{
			return;
		}
		// A socket has two fixed options, and each one is written only if a label exists at its
		// index.
		if (this._options.Length > 0)
		{
			eItemOption option1_Type = socket.GetOption1_Type();
			UILabel uilabel = this._options[0];
			if (uilabel != null && option1_Type != eItemOption.None)
			{
				uilabel.text = string.Format("{0} [FF8400]+{1}[-]", socket.GetOption1_Name(), socket.GetOption1_Value());
			}
		}
		if (this._options.Length > 1)
		{
			eItemOption option2_Type = socket.GetOption2_Type();
			UILabel uilabel2 = this._options[1];
			if (uilabel2 != null && option2_Type != eItemOption.None)
			{
				uilabel2.text = string.Format("{0} [FF8400]+{1}[-]", socket.GetOption2_Name(), socket.GetOption2_Value());
			}
		}
	}
}
