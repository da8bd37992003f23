using UnityEngine;

/// <summary>
/// Cash shop cell: the widgets ScrollController fills for one product, and the buy button that asks
/// the shop to buy it for the player.
/// </summary>
public class CellController : MonoBehaviour
{
	public UILabel _TitleLabel;
	public UILabel _subTitleLabel;
	public UILabel _priceLabel;
	public UILabel _buyInfoLabel;
	public UISprite _item_icon;
	public UISprite _currency_icon;
	public UISprite _firstbuy_icon;

	[HideInInspector]
	public ShopDataItem _itemData;

	private CashShopUI _instance;
	private bool _isOdd;

	public bool IsOdd
	{
		get { return _isOdd; }
		set { _isOdd = value; }
	}

	public void SetInstance(CashShopUI instance)
	{
		_instance = instance;
	}

	/// <summary>
	/// Starts the cell with no product until SetItemData runs.
	/// </summary>
	public void Initialize()
	{
		_itemData = null;
	}

	public void SetItemData(ShopDataItem item)
	{
		_itemData = item;
	}

	public void OnClick_Buy()
	{
		if (_instance != null)
			_instance.OnRequestBuyItem(this, ns.Single<GameInfo>.Instance.User.UserName);
	}
}
