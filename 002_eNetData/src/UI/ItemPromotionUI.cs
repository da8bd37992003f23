using eNetData.Common;
using ns;

/// <summary>
/// Promotion screen for the item given as the first open parameter (worn by the hero given as the
/// second, or in the bag). An item at its highest enchant and experience is promoted to the item
/// its promotion row names, for that row's material and the grade's price in gold.
/// </summary>
public class ItemPromotionUI : wUIPopup
{
	public ItemInfuseUI_ItemInfo _itemInfo;
	public UILabel _material;
	public UILabel _cost;

	private ItemSlot _item;
	private HeroSlot _hero;

	public ItemPromotionUI() : base(eUI.PromotionItem) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		Single<GameInfo>.Instance.IGrade.Initialize();
		Single<GameInfo>.Instance.IMix.Initialize();
		_item = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
		_hero = parameters.Length > 1 ? parameters[1] as HeroSlot : null;
		_itemInfo.ShowItemInfo(_item, _item, false);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		Item_MIXInfo mix = Mix(_item, eItemEnchantType.ITEM_PROMOTION);
		ItemInfo material = mix != null ? DbManager.Instance._data_Item_List.GetData(mix.mix_item_index) : null;
		_material.text = material != null ? string.Format("{0} x{1}", StringUtil.GetString(material.name), mix.mix_item_value) : string.Empty;
		_cost.text = _item != null ? StringUtil.NumberText(_item.GetCostPromotion()) : string.Empty;
	}

	public override void OnClose()
	{
		base.OnClose();

		ItemInventoryUI.ShowAfterItemScreen(_item);
	}

	/// <summary>
	/// The item's row of the mix table for that kind of enchant, or null.
	/// </summary>
	public static Item_MIXInfo Mix(ItemSlot item, eItemEnchantType type)
	{
		ItemMixData data = (item != null && !item.IsEmpty()) ? Single<GameInfo>.Instance.IMix.GetData(item.ItemIndex, (int)type) : null;
		return data != null ? data.GetInfo() : null;
	}

	/// <summary>
	/// The held item becomes the mix row's result: the same item, of the result's index and grade,
	/// back at enchant level 1 with no experience; the screen's copy follows it.
	/// </summary>
	public static void ChangeToResult(ItemSlot held, ItemSlot shown, Item_MIXInfo mix)
	{
		Item data = held.CloneServerData();
		data.ItemIDX = mix.result_item_index1;
		data.Grade = (int)DbManager.Instance._data_Item_List.GetData(mix.result_item_index1).grade;
		data.EnchantLevel = 1;
		data.EnchantExp = 0;
		held.Set(data);
		if (shown != held)
			shown.Copy(held);
	}

	public void OnClick_Promotion()
	{
		if (_item == null || _item.IsEmpty())
			return;

		Item_MIXInfo mix = Mix(_item, eItemEnchantType.ITEM_PROMOTION);
		string err = null;
		if (mix == null)
			err = "ItemPromotion_NoPromotion";
		else if (!_item.GetIsMAXExp())
			err = "ItemPromotion_NotMaxExp";
		else if (!Single<GameInfo>.Instance.ItemInven.IsEnoughAmount(mix.mix_item_index, mix.mix_item_value))
			err = "ItemPromotion_NoMaterial";
		else if (!Single<GameInfo>.Instance.User.HasGold(_item.GetCostPromotion()))
			err = "NoGold";
		if (err != null)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString(err));
			return;
		}

		long heroKey = (_hero != null) ? _hero.HeroKey : 0;
		GameServer.Instance.Request.request_ItemUpgrade(_item.ItemID, heroKey, delegate(object data, eResType state)
		{
			ItemSlot held = ItemInfuseUI.HeldItem(_hero, _item.ItemID);
			if (state != eResType.ERROR_SUCCESS || held == null)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemPromotion_Fail"));
				return;
			}

			ChangeToResult(held, _item, mix);
			_itemInfo.ShowItemInfo(_item, _item, false);
			UIManager.Instance.LineMessage(StringUtil.GetString("ItemPromotion_Success"));
		});
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
