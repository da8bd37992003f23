/// <summary>
/// Option lines of an item, or of one socket stone set in it, on the equipment screen: icon,
/// enchant level and up to one line per option label.
/// </summary>
public class ItemEquipmentUI_ItemInfo_Option : wUIElement
{
	public UISprite _itemIcon;
	public UILabel _enchantLevel;
	public UILabel[] _options;

	public void SetupItem(ItemSlot item)
	{
		bool empty = item == null || item.IsEmpty();
		SetUI(empty ? null : item.GetItemInfo(), empty ? 0 : item.EnchantLevel);
		if (empty)
			return;

		for (int i = 0; i < _options.Length && i < item.GetOptionCount(); ++i)
		{
			if (item.GetOptionTypeAt(i) != eItemOption.None)
				_options[i].text = string.Format("{0} [FF8400]+{1}[-]", item.GetOptionNameAt(i), item.GetOptionValueAt(i));
		}
	}

	/// <summary>
	/// An empty socket is shown blank when showEmpty is set, and hidden otherwise.
	/// </summary>
	public void SetupSocket(SocketItemSlot socket, bool showEmpty)
	{
		bool empty = socket == null || socket.IsEmpty();
		if (empty && showEmpty == false)
		{
			SetVisible(false);
			return;
		}

		SetUI(empty ? null : socket.Info, empty ? 0 : socket.EnchantLevel);
		if (empty)
			return;

		if (_options.Length > 0 && socket.GetOption1_Type() != eItemOption.None)
			_options[0].text = string.Format("{0} [FF8400]+{1}[-]", socket.GetOption1_Name(), socket.GetOption1_Value());
		if (_options.Length > 1 && socket.GetOption2_Type() != eItemOption.None)
			_options[1].text = string.Format("{0} [FF8400]+{1}[-]", socket.GetOption2_Name(), socket.GetOption2_Value());
	}

	private void SetUI(ItemInfo info, int enchant)
	{
		SetVisible(true);

		_itemIcon.gameObject.SetActive(info != null);
		if (info != null)
			_itemIcon.spriteName = info.icon_resouce;
		_enchantLevel.text = ItemSlot.GetEnchantLevelText(info, enchant);

		for (int i = 0; i < _options.Length; ++i)
			_options[i].text = string.Empty;
	}
}
