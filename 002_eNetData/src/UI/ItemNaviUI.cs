/// <summary>
/// Item navigation popup: the item looked for and where it can be found.
/// </summary>
public class ItemNaviUI : wUIPopup
{
	public UISprite _itemIcon;
	public UILabel _itemName;
	public UILabel _itemDesc;

	private ItemInfo _itemInfo;

	public ItemNaviUI() : base(eUI.ItemNavi) {}

	public void Open(ItemInfo itemInfo, HeroInfo heroInfo)
	{
		_itemInfo = itemInfo;
		Open();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_itemInfo == null)
			return;

		UIUtils.SetSprite(_itemIcon, _itemInfo.atlas, _itemInfo.icon_resouce);
		_itemName.text = StringUtil.GetString(_itemInfo.name);
		_itemDesc.text = StringUtil.GetString(_itemInfo.description);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
