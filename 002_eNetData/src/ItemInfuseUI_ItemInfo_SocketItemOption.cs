/*
 * Fills one item panel on the infuse screen, either comparing an enchanted item with its earlier
 * state or showing a single socket item. Each Setup overload first calls SetUI to show the panel
 * and draw the slot color, icon, enchant text and button label. It then calls a matching SetOption
 * overload, which blanks every option label before writing color-tagged option text. Any
 * serialized field left null is skipped.
 */
using UnityEngine;

public class ItemInfuseUI_ItemInfo_SocketItemOption : MonoBehaviour
{
	public UISprite _itemSlot;
	public UISprite _itemIcon;

	public UILabel _enchantLevel;
	public UILabel _option1_plus;
	public UILabel[] _options;

	public UILabel _enchantButtonText;
	public UIButton _enchantButton;

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 강화 장비 정보
	/// </summary>
	public void Setup(ItemSlot newItem, ItemSlot oldItem)
	{
		ItemInfo itemInfo = null;
		int enchant = 0;
		// A null or empty newItem leaves info null and enchant 0, so SetUI draws the slot without
		// an icon.
		if (newItem != null && newItem.IsEmpty() == false)
		{
			itemInfo = newItem.GetItemInfo();
			enchant = newItem.EnchantLevel;
		}

		SetUI(itemInfo, enchant);
		// SetOption takes the old item first, which is the reverse of Setup's parameter order.
		SetOption(oldItem, newItem);
	}

	/// <summary>
	/// 인퓨전 장비 정보
	/// </summary>
	public void Setup(SocketItemSlot item)
	{
		ItemInfo itemInfo = null;
		int enchant = 0;
		if (item != null && item.IsEmpty() == false)
		{
			itemInfo = item.Info;
			enchant = item.EnchantLevel;
		}

		SetUI(itemInfo, enchant);
		SetOption(item);
	}

	private void SetUI(ItemInfo info, int enchant)
	{
		gameObject.SetActive(true);

		bool hasItem = info != null;

		if (_itemSlot != null)
		{
			_itemSlot.gameObject.SetActive(true);
			_itemSlot.color = ItemSlotUtil.GetSlotColor(info);
		}
		if (_itemIcon != null)
		{
			if (hasItem)
			{
				_itemIcon.spriteName = (info != null) ? info.icon_resouce : "";
				// The icon is hidden when the sprite name does not resolve to a valid sprite.
				_itemIcon.gameObject.SetActive(_itemIcon.isValid);
			}
			else
			{
				_itemIcon.gameObject.SetActive(false);
			}
		}

		if (_enchantLevel != null)
		{
			_enchantLevel.text = ItemSlot.GetEnchantLevelText(info, enchant);
		}

		if (_enchantButtonText != null)
		{
			GameData_Equip_EnchantRate rateData = DbManager.Instance._data_Equip_EnchantRate;

			int maxLevel = rateData.MaxItemEnchant();
			// Reaching or passing the table maximum counts as max; with a max of 15, enchant 15
			// shows "MAX" and enchant 14 shows the localized label.
			bool max = (maxLevel <= enchant);
			_enchantButtonText.text = (max) ? "MAX" : StringUtil.GetString("Enchant");
		}

		if (_enchantButton != null)
		{
			// SetUI always hides and disables the button, whatever the item state.
			_enchantButton.gameObject.SetActive(false);
			_enchantButton.isEnabled = false;
		}
	}

	private void ClearOption()
	{
		// With no options array, _option1_plus is left uncleared as well.
		if (_options == null)
		{
			return;
		}

		if (_option1_plus != null)
		{
			_option1_plus.text = string.Empty;
		}
		for (int i = 0; i < _options.Length; ++i)
		{
			if (_options[i] != null)
			{
				_options[i].text = string.Empty;
			}
		}
	}

	private void SetOption(ItemSlot oldItem, ItemSlot newItem)
	{
		// Clearing runs before the early return, so missing items leave every label blank.
		ClearOption();

		if (_options == null
			|| oldItem == null || oldItem.IsEmpty()
			|| newItem == null || newItem.IsEmpty())
		{
			return;
		}

		// 강화 장비 첫 옵션만 특별 처리
		if (_option1_plus != null)
		{
			eItemOption optionType = newItem.GetOptionTypeAt(0);
			if (optionType != eItemOption.None)
			{
				int beforeValue = oldItem.GetOptionValueAt(0);
				int nextValue = newItem.GetOptionValueAt(0);
				string optionName = newItem.GetOptionNameAt(0);
				// Green is used only when the value strictly rises. For example, 10 to 12 shows a
				// green +12, while 12 to 12 shows a red +12.
				_option1_plus.text = (nextValue > beforeValue)
					? string.Format("[201020]{0}[-] [00FF00]+{1}[-]", optionName, nextValue)
					: string.Format("[201020]{0}[-] [FF0000]+{1}[-]", optionName, nextValue);
			}
		}
		
        // The loop is bounded by both the label count and the old item's option count, and it
        // writes the old item's values.
        for (int i = 0, count = oldItem.GetOptionCount(); i < _options.Length && i < count; ++i)
		{
			var optionLabel = _options[i];
			if (optionLabel == null)
            {
				continue;
            }

			eItemOption optionType = oldItem.GetOptionTypeAt(i);
			if (optionType == eItemOption.None)
			{
				continue;
			}

			optionLabel.text = string.Format("{0} [FF8400]+{1}[-]",
				oldItem.GetOptionNameAt(i),
				oldItem.GetOptionValueAt(i));
		}
	}

	private void SetOption(SocketItemSlot socket)
	{
		ClearOption();

		if (_options == null
			|| socket == null || socket.IsEmpty())
		{
			return;
		}

		// These length checks let the inspector supply fewer than two labels without indexing past
		// the array.
		if (_options.Length > 0)
		{
			var optionType1 = socket.GetOption1_Type();
			var option1UI = _options[0];
			if (option1UI != null && optionType1 != eItemOption.None)
			{
				option1UI.text = string.Format("{0} [FF8400]+{1}[-]",
					socket.GetOption1_Name(), socket.GetOption1_Value());
			}
		}

		if (_options.Length > 1)
		{
			var optionType2 = socket.GetOption2_Type();
			var option2UI = _options[1];
			if (option2UI != null && optionType2 != eItemOption.None)
			{
				option2UI.text = string.Format("{0} [FF8400]+{1}[-]",
					socket.GetOption2_Name(), socket.GetOption2_Value());
			}
		}
	}
}
