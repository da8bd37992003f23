/// <summary>
/// Item navigation popup: the item looked for and the places where it can be found.
/// </summary>
public class ItemNaviUI : wUIPopup
{
	public UISprite _itemIcon;
	public UILabel _itemName;
	public UILabel _itemDesc;
	public ItemNaviScrollView _scrollView = new ItemNaviScrollView();

	private ItemInfo _itemInfo;

	public ItemNaviUI() : base(eUI.ItemNavi) {}

	public void Open(ItemInfo itemInfo, HeroInfo heroInfo)
	{
		_itemInfo = itemInfo;
		_scrollView.setItem(itemInfo);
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
		StartCoroutine(_scrollView.coRefresh(true));
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
