/*
 * Fills an item info panel with one item's slot color, icon, enchant level and option lines, in
 * two modes. The ItemSlot overload draws the new item and compares its first option against the
 * old item, then lists the old item's options. The SocketItemSlot overload lists up to two socket
 * options. Both paths call SetUI, which also shows the panel, then a SetOption overload that first
 * clears the option labels.
 */
using UnityEngine;

public class ItemCompositeUI_ItemInfo_SocketItemOption : MonoBehaviour
{

	public UISprite		_itemSlot;
	public UISprite		_itemIcon;
	public UILabel		_enchantLevel;

	public UILabel		_option1_plus;
	public UILabel[]	_options = null;

	public UILabel		_enchantButtonText;
	public UIButton		_enchantButton;

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// A null or empty newItem leaves info null and enchant 0, so SetUI hides the icon and blanks
	/// the enchant text.
	/// </summary>
	public void Setup(ItemSlot newItem, ItemSlot oldItem)
	{
		ItemInfo info = null;
		int enchant = 0;

		if (newItem != null && !newItem.IsEmpty())
		{
			info = newItem.GetItemInfo();
			enchant = newItem.EnchantLevel;
		}

		SetUI(info, enchant);
		SetOption(oldItem, newItem);
	}

	public void Setup(SocketItemSlot item)
	{
		ItemInfo info = null;
		int enchant = 0;

		if (item != null && !item.IsEmpty())
		{
			info = item.Info;
			enchant = item.EnchantLevel;
		}

		SetUI(info, enchant);
		SetOption(item);
	}

	/// <summary>
	/// Each widget reference is optional, and a null one just skips its part.
	/// </summary>
	private void SetUI(ItemInfo info, int enchant)
	{
		gameObject.SetActive(true);

		bool isUsedItem = info != null;

		if (_itemSlot != null)
		{
			_itemSlot.gameObject.SetActive(true);
			_itemSlot.color = ItemSlotUtil.GetSlotColor(info);
		}

		if (_itemIcon != null)
		{
			if (isUsedItem)
			{
				_itemIcon.spriteName = (info != null) ? info.icon_resouce : string.Empty;
				// The icon stays visible only when the assigned sprite name is valid.
				_itemIcon.gameObject.SetActive(_itemIcon.isValid);
			}
			else
			{
				_itemIcon.gameObject.SetActive(false);
			}
		}

		if (_enchantLevel != null)
		{
			if (isUsedItem && enchant > 0)
			{
				_enchantLevel.text = string.Format("{0}", enchant);
			}
			else
			{
				_enchantLevel.text = string.Empty;
			}
		}

		if (_enchantButtonText != null)
		{
			// An empty slot has enchant 0, so it shows MAX only when the table's maximum is 0 or
			// less.
			int maxEnchant = DbManager.Instance._data_Equip_EnchantRate.MaxItemEnchant();
			if (enchant >= maxEnchant)
			{
				_enchantButtonText.text = "MAX";
			}
			else
			{
				_enchantButtonText.text = StringUtil.GetString("Enchant", null, null, null, null);
			}
		}

		if (_enchantButton != null)
		{
			// The enchant button is hidden and disabled here for every item.
			_enchantButton.gameObject.SetActive(false);
			_enchantButton.isEnabled = false;
		}
		
	}

	private void ClearOption()
	{
		if (_options == null) return;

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
		ClearOption();

		if (_options == null) return;
		// Both items must be present; otherwise the labels stay as ClearOption left them.
		if (oldItem == null || oldItem.IsEmpty()) return;
		if (newItem == null || newItem.IsEmpty()) return;

		if (_option1_plus != null)
		{
			eItemOption newOptionType = newItem.GetOptionTypeAt(0);
			if (newOptionType != eItemOption.None)
			{
				int oldOptionValue = oldItem.GetOptionValueAt(0);
				int newOptionValue = newItem.GetOptionValueAt(0);
				string optionName = newItem.GetOptionNameAt(0);
				// The text is green when the new first option is higher than the old one and red
				// otherwise, ties included. For example, old 10 and new 12 gives a green +12,
				// while old 10 and new 10 gives a red +10.
				_option1_plus.text = newOptionValue > oldOptionValue ? string.Format( "[201020]{0}[-] [00FF00]+{1}[-]", optionName, newOptionValue ) : string.Format( "[201020]{0}[-] [FF0000]+{1}[-]", optionName, newOptionValue );
			}
		}

		// The list shows the old item's options, capped by both its option count and the number of
		// labels. None entries are skipped and leave their label blank.
		int max = oldItem.GetOptionCount();
		for (int i = 0; i < _options.Length && i < max; ++i)
		{
			UILabel options = _options[i];
			if (options == null) continue;

			eItemOption optionType = oldItem.GetOptionTypeAt(i);
			if (optionType == eItemOption.None) continue;

			options.text = string.Format("{0} [FF8400]+{1}[-]", oldItem.GetOptionNameAt(i), oldItem.GetOptionValueAt(i));
		}
	}

	private void SetOption(SocketItemSlot socket)
	{
		ClearOption();

		if (_options == null) return;
		if (socket == null || socket.IsEmpty()) return;

		// Only the first two labels are used, each guarded by the array length, so a one-label
		// array shows just option 1.
		int max = _options.Length;

		if (max > 0)
		{
			eItemOption optionType = socket.GetOption1_Type();
			UILabel options = _options[0];
			if (options != null && optionType != eItemOption.None)
			{
				options.text = string.Format("{0} [FF8400]+{1}[-]", socket.GetOption1_Name(), socket.GetOption1_Value());
			}
		}

		if (max > 1)
		{
			eItemOption optionType = socket.GetOption2_Type();
			UILabel options = _options[1];
			if (options != null && optionType != eItemOption.None)
			{
				options.text = string.Format("{0} [FF8400]+{1}[-]", socket.GetOption2_Name(), socket.GetOption2_Value());
			}
		}
	}
}
