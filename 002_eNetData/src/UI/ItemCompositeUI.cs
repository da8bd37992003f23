using eNetData.Common;
using ns;

/// <summary>
/// Composite screen for the item given as the first open parameter (worn by the hero given as the
/// second, or in the bag). An item at its highest enchant and experience is combined with the bag
/// item its composite row names into that row's result, for the grade's price in gold.
/// </summary>
public class ItemCompositeUI : wUIPopup
{
	public ItemCompositeUI_ItemInfo _itemInfo;
	public UILabel _material;
	public UILabel _cost;

	private ItemSlot _item;
	private HeroSlot _hero;

	public ItemCompositeUI() : base(eUI.CompositeItem) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		Single<GameInfo>.Instance.IGrade.Initialize();
		Single<GameInfo>.Instance.IMix.Initialize();
		_item = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
		_hero = parameters.Length > 1 ? parameters[1] as HeroSlot : null;
		_itemInfo.ShowItemInfo(_item, _item);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		ItemSlot material = Material();
		_material.text = material != null ? material.ItemName : string.Empty;
		_cost.text = _item != null ? StringUtil.NumberText(_item.GetCostComposite()) : string.Empty;
	}

	public override void OnClose()
	{
		base.OnClose();

		ItemInventoryUI.ShowAfterItemScreen(_item);
	}

	/// <summary>
	/// The first bag item, other than the item itself, that the composite row asks for.
	/// </summary>
	private ItemSlot Material()
	{
		Item_MIXInfo mix = ItemPromotionUI.Mix(_item, eItemEnchantType.ITEM_COMPOSITE);
		return mix != null ? Single<GameInfo>.Instance.ItemInven.GetAllItem_byItemIndex(mix.mix_item_index).Find(item => item.ItemID != _item.ItemID) : null;
	}

	public void OnClick_Composite()
	{
		if (_item == null || _item.IsEmpty())
			return;

		Item_MIXInfo mix = ItemPromotionUI.Mix(_item, eItemEnchantType.ITEM_COMPOSITE);
		ItemSlot material = Material();
		int cost = _item.GetCostComposite();
		string err = null;
		if (mix == null)
			err = "ItemComposite_NoComposite";
		else if (!_item.GetIsMAXExp())
			err = "ItemComposite_NotMaxExp";
		else if (material == null)
			err = "ItemComposite_NoMaterial";
		else if (!Single<GameInfo>.Instance.User.HasGold(cost))
			err = "NoGold";
		if (err != null)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString(err));
			return;
		}

		long heroKey = (_hero != null) ? _hero.HeroKey : 0;
		GameServer.Instance.Request.request_ItemCombine(_item.ItemID, material.ItemID, heroKey, delegate(object data, eResType state)
		{
			ItemSlot held = ItemInfuseUI.HeldItem(_hero, _item.ItemID);
			if (state != eResType.ERROR_SUCCESS || held == null)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemComposite_Fail"));
				return;
			}

			// The answer carries no gold: the price and the material are taken here.
			Single<GameInfo>.Instance.User.DecreaseGold(cost);
			Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(material.ItemID);
			ItemPromotionUI.ChangeToResult(held, _item, mix);
			_itemInfo.ShowItemInfo(_item, _item);
			RefreshUI();
			UIManager.Instance.LineMessage(StringUtil.GetString("ItemComposite_Success"));
		});
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
