using eNetData.Common;
using ns;

/// <summary>
/// Item summon popup: one ItemSummonUI_Item row per summon the player may use, and the result view.
/// A row reports a finished summon through the list's custom event; the popup then shows the
/// result. The row, entry and draw size of the last request stay here for the result's retry.
/// </summary>
public class ItemSummonUI : wUIPopup
{
	/// <summary>
	/// What a row sends with ItemSummonUI_Item.EventType.ServerRes_Success.
	/// </summary>
	public class ServerRes_Data
	{
		public bool IsOneTime;
		public RES_SUMMON_ITEM res_summon_item;
	}

	public UIInfiniteScrollView _scrollView;
	public ItemSummonUI_Result _result;

	public int _summonIndex;
	public int _itemDataIndex;
	public bool _isOneTime;
	public ItemSummonUI_Item _item;

	private ItemSummonUI_Item.Data _itemData = new ItemSummonUI_Item.Data();

	public ItemSummonUI() : base(eUI.ItemSummon) {}

	public override void OnInitialize()
	{
		base.OnInitialize();

		_scrollView.AddCustomEvent(ItemCustomNotifyCallback);
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_result.SetVisible(false);
		_itemData.itemSummonInfoList = Single<GameInfo>.Instance.ItemSummon.GetItemSummonInfoList();
		_scrollView.SetItemData(_itemData);
		_scrollView.SetItemCount(_itemData.itemSummonInfoList.Count);
	}

	private void ItemCustomNotifyCallback(object eventType, object value)
	{
		ServerRes_Data res = value as ServerRes_Data;
		if (!(eventType is ItemSummonUI_Item.EventType) || (ItemSummonUI_Item.EventType)eventType != ItemSummonUI_Item.EventType.ServerRes_Success || res == null)
			return;

		_result.Open();
		_result.Setup(res.IsOneTime, res.res_summon_item);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
