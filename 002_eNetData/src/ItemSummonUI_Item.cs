/*
 * Runs one cell of an infinite-scroll list of summon offers. Start takes the shared Data and this
 * cell's index from the UIInfiniteScrollItem, fills labels, sprites and backgrounds from the
 * ItemSummonInfo at that index, and subscribes so a recycled cell repaints on init. Every frame,
 * Update recomputes free-summon availability and countdown text, enables the paid buttons by
 * affordability, and passes the entry to GameInfo's reset methods. Click handlers check inventory
 * space and cost, then start Req_Item, which blocks overlapping requests with _busy, records the
 * request on the parent ItemSummonUI, and routes the server reply to the success or failure path.
 * Every lookup indexes itemData.itemSummonInfoList with _itemDataIndex, so both must be set before
 * Update or any click runs.
 */
using eNetData;
using eNetData.Common;
using ns;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll-list cell for one summon offer; all its data comes from the ItemSummonInfo at
/// _itemDataIndex in the shared list.
/// </summary>
public class ItemSummonUI_Item : wUIElement
{
	/// <summary>
	/// Event codes sent through the scroll item's SendCustomEvent; the code here only ever sends
	/// ServerRes_Success.
	/// </summary>
	public enum EventType
	{
		ServerRes_Success,
		NONE
	}

	/// <summary>
	/// Button layouts used by SetBtnTab: FREE shows the free and paid groups, PAID and DIS show
	/// only the paid group.
	/// </summary>
	public enum eBtnTab
	{
		FREE,
		PAID,
		DIS
	}

	/// <summary>
	/// Payload returned by the scroll item's GetItemData; the whole list is shared and each cell
	/// picks its entry by index.
	/// </summary>
	public class Data
	{
		public List<ItemSummonInfo> itemSummonInfoList;
	}

	[HideInInspector]
	public bool isDebug;

	/// <summary>
	/// Last tab applied by SetBtnTab. It starts at FREE, the enum's default, so a first
	/// SetBtnTab(FREE) changes nothing and the buttons keep their prefab state.
	/// </summary>
	private ItemSummonUI_Item.eBtnTab _currentBtnTab;

	public UILabel _lbTitle;

	public UISprite _sprItem;

	/// <summary>
	/// Background objects indexed by ItemSummonInfo.backImage_grade; SetBackGround leaves at most
	/// one active.
	/// </summary>
	public GameObject[] _objBackGround;

	public UILabel _lbSubstance;

	public UILabel _lbSubStance2;

	/// <summary>
	/// Shared by several writers: SetFreeSummonCount puts the raw count here, then
	/// RefreshActiveButtton replaces it with remaining-count, countdown or completion text, or
	/// hides it.
	/// </summary>
	public UILabel _lbFreeSummon_Count;

	public UISprite _sprIconValue1;

	public UILabel _lbrPriceValue1;

	public UILabel _lbDescriptionValue1;

	public UISprite _sprIconValue10;

	public UILabel _lbrPriceValue10;

	public UILabel _lbDescriptionValue10;

	public UIButton _btRequireFreeItem_Value1;

	public UISprite _sprRequireFreeItem_Value1;

	public UILabel _lbDescription_RequireFreeItem;

	public UIButton _btRequireDisItem_Value1;

	public UISprite _sprRequireDisItem_Value1;

	public UILabel _lbDescription_RequireDisItem;

	public UIButton _btRequireItem_Value1;

	public UISprite _sprRequireItem_Value1;

	public UIButton _btRequireItem_Value10;

	public UISprite _sprRequireItem_Value10;

	public GameObject _objFreeBtn;

	public GameObject _objPaidBtn;

	public GameObject _objDiscountBtn;

	public UIInfiniteScrollItem _scrollItem;

	/// <summary>
	/// Set when Req_Item sends a request and cleared at the end of the server callback; while true,
	/// further requests from this cell are dropped.
	/// </summary>
	private bool _busy;

	public ItemSummonUI_Item.Data itemData;

	/// <summary>
	/// Index into itemData.itemSummonInfoList used by Update, every click handler and the success
	/// path; set in Start and in RefreshUI.
	/// </summary>
	public int _itemDataIndex;

	/// <summary>
	/// Found in Start or given through setSummonUI. RefreshUI does nothing while it is null, and
	/// Req_Item writes the pending request onto it.
	/// </summary>
	public ItemSummonUI _parents;

	public UIButton _btEventItem;

	/// <summary>
	/// Wires the cell up only when a UIInfiniteScrollItem sits on the same object; otherwise
	/// _scrollItem stays null and Update does nothing.
	/// </summary>
	private void Start()
	{
		this._scrollItem = base.GetComponent<UIInfiniteScrollItem>();
		
		if (this._scrollItem != null)
		{
			this._parents = base.GetComponentInParent<ItemSummonUI>();
			// The cast requires the scroll item to hold an ItemSummonUI_Item.Data; any other type
			// throws here.
			this.itemData = (ItemSummonUI_Item.Data)this._scrollItem.GetItemData();
			// Subscribes before the first repaint so later init notifications for a recycled cell
			// also reach RefreshUI.
			this._scrollItem.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(this.ItemNotifyCallback));
			this._itemDataIndex = this._scrollItem.itemDataIndex;
			this.RefreshUI(this._scrollItem.itemDataIndex);
		}
	}

	public void setSummonUI(ItemSummonUI itemsummonui)
	{
		this._parents = itemsummonui;
	}

	/// <summary>
	/// Polls every frame so the countdown text and button states follow server time and the user's
	/// currency without waiting for any event.
	/// </summary>
	private void Update()
	{
		if (this._scrollItem == null)
		{
			return;
		}
		this.CheckForFreeSummonItemType();
		this.CheckForPiadSummonItemCost();
		this.CheckFreeSummonCount_NextResetTime();
	}

	private void CheckForFreeSummonItemType()
	{
		this.RefreshActiveButtton(this._itemDataIndex);
	}

	/// <summary>
	/// Runs every frame with the current entry; whether a free or discount count is actually reset
	/// is decided inside GameInfo.ItemSummon.
	/// </summary>
	public void CheckFreeSummonCount_NextResetTime()
	{
		if (this.itemData == null)
		{
			return;
		}
		ItemSummonInfo itemSummonInfo = this.itemData.itemSummonInfoList[this._itemDataIndex];
		if (itemSummonInfo == null)
		{
			return;
		}
		Single<GameInfo>.Instance.ItemSummon.ResetUserFreeSummonCount(itemSummonInfo);
		Single<GameInfo>.Instance.ItemSummon.ResetUserDiscountSummonCount(itemSummonInfo);
	}

	/// <summary>
	/// Both buttons are checked against the same currency type, with requireitem_value1 and
	/// requireitem_value10 as prices. If the single price passes CheckCost and the ten-pull price
	/// fails, only the single button stays enabled.
	/// </summary>
	private void CheckForPiadSummonItemCost()
	{
		int requireitem_type = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_type;
		int requireitem_value = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value1;
		if (!Single<GameInfo>.Instance.ItemSummon.CheckCost((eDetailItemType)requireitem_type, requireitem_value))
		{
			if (this._btRequireItem_Value1 != null)
			{
				this._btRequireItem_Value1.isEnabled = false;
			}
		}
		else if (this._btRequireItem_Value1 != null)
		{
			this._btRequireItem_Value1.isEnabled = true;
		}
		requireitem_value = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value10;
		if (!Single<GameInfo>.Instance.ItemSummon.CheckCost((eDetailItemType)requireitem_type, requireitem_value))
		{
			if (this._btRequireItem_Value10 != null)
			{
				this._btRequireItem_Value10.isEnabled = false;
			}
		}
		else if (this._btRequireItem_Value10 != null)
		{
			this._btRequireItem_Value10.isEnabled = true;
		}
	}

	/// <summary>
	/// Toggles the button groups only when the tab differs from _currentBtnTab, so repeated calls
	/// with the same tab are cheap.
	/// </summary>
	private void SetBtnTab(ItemSummonUI_Item.eBtnTab tab)
	{
		if (this._currentBtnTab == tab)
		{
			return;
		}
		this._currentBtnTab = tab;
		switch (tab)
		{
		case ItemSummonUI_Item.eBtnTab.FREE:
			if (this._objFreeBtn != null)
			{
				this._objFreeBtn.SetActive(true);
			}
			if (this._objPaidBtn != null)
			{
				this._objPaidBtn.SetActive(true);
			}
			if (this._objDiscountBtn != null)
			{
				this._objDiscountBtn.SetActive(false);
			}
			break;
		case ItemSummonUI_Item.eBtnTab.PAID:
			if (this._objFreeBtn != null)
			{
				this._objFreeBtn.SetActive(false);
			}
			if (this._objPaidBtn != null)
			{
				this._objPaidBtn.SetActive(true);
			}
			if (this._objDiscountBtn != null)
			{
				this._objDiscountBtn.SetActive(false);
			}
			break;
		case ItemSummonUI_Item.eBtnTab.DIS:
			if (this._objFreeBtn != null)
			{
				this._objFreeBtn.SetActive(false);
			}
			if (this._objPaidBtn != null)
			{
				this._objPaidBtn.SetActive(true);
			}
			if (this._objDiscountBtn != null)
			{
				this._objDiscountBtn.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Notifications may arrive for other indices, so the cell's own UIInfiniteScrollItem index is
	/// compared first. Only EVENT_INIT causes a repaint.
	/// </summary>
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
	{
		UIInfiniteScrollItem component = base.GetComponent<UIInfiniteScrollItem>();
		
		if (component == null)
		{
			return;
		}
		if (component.itemDataIndex != itemDataIndex)
		{
			return;
		}
		UIInfiniteScrollItem.EventType eventType2 = eventType;
		if (eventType2 != UIInfiniteScrollView.EVENT_INIT)
		{
		}
		else
		{
			this.RefreshUI(component.itemDataIndex);
		}
	}

	/// <summary>
	/// isRetry is false here, so the full requireitem_value1 is checked and the request goes out as
	/// a one-time, paid, non-retry summon.
	/// </summary>
	public void OnClick_ReqItem_Value1()
	{
		bool isRetry = false;
		
		// A single pull needs at least one free inventory slot.
		if (!this.CheckItemInventorySlot(1, false))
		{
			return;
		}
		int requireitem_type = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_type;
		int cost;
		if (isRetry)
		{
			cost = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value1 / 2;
		}
		else
		{
			cost = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value1;
		}
		int requireitem_value = cost;
		if (!this.CheckCost((eDetailItemType)requireitem_type, requireitem_value))
		{
			return;
		}
		int summon_index = this.itemData.itemSummonInfoList[this._itemDataIndex].summon_index;
		base.StartCoroutine(this.Req_Item(summon_index, true, false, isRetry, false));
	}

	/// <summary>
	/// Wraps GameInfo's cost check; on failure it shows the shortage box and returns false, so
	/// callers just stop.
	/// </summary>
	public bool CheckCost(eDetailItemType type, int price)
	{
		if (Single<GameInfo>.Instance.ItemSummon.CheckCost(type, price))
		{
			return true;
		}
		this.ShowShortMoneyMsgBox(type);
		return false;
	}

	/// <summary>
	/// Only Cash and Gold produce a message box; any other currency type returns without telling
	/// the user.
	/// </summary>
	private void ShowShortMoneyMsgBox(eDetailItemType type)
	{
		string message = string.Empty;
		string title = string.Empty;
		bool isCurrencyType = false;
		switch (type)
		{
		case eDetailItemType.Cash:
			title = StringUtil.GetString("SummonItem_MsgTitle3");
			message = StringUtil.GetString("SummonItem_MsgText3");
			isCurrencyType = true;
			break;
		case eDetailItemType.Gold:
			title = StringUtil.GetString("SummonItem_MsgTitle2");
			message = StringUtil.GetString("SummonItem_MsgText2");
			isCurrencyType = true;
			break;
		default:
			isCurrencyType = false;
			break;
		}
		if (!isCurrencyType)
		{
			return;
		}
		// An empty message is logged and replaced by a single space before the box is opened.
		if (string.IsNullOrEmpty(message))
		{
			NSDebug.DebugLogError("string strMsg = null");
			message = " ";
		}
		UIManager.Instance.OpenMessageBox1(title, message, null);
	}

	/// <summary>
	/// The ten-pull requires at least 11 free inventory slots before the cost check runs.
	/// </summary>
	public void OnClick_ReqItem_Value10()
	{
		if (!this.CheckItemInventorySlot(11, false))
		{
			return;
		}
		int requireitem_type = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_type;
		int requireitem_value = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value10;
		if (!this.CheckCost((eDetailItemType)requireitem_type, requireitem_value))
		{
			return;
		}
		int summon_index = this.itemData.itemSummonInfoList[this._itemDataIndex].summon_index;
		base.StartCoroutine(this.Req_Item(summon_index, false, false, false, false));
	}

	/// <summary>
	/// No cost check is made for a free pull; only inventory space is tested before the request is
	/// sent.
	/// </summary>
	public void OnClick_ReqItem_Free()
	{
		if (!this.CheckItemInventorySlot(1, false))
		{
			return;
		}
		int summon_index = this.itemData.itemSummonInfoList[this._itemDataIndex].summon_index;
		NSDebug.DebugLog("summon_index : " + summon_index.ToString());
		base.StartCoroutine(this.Req_Item(summon_index, true, true, false, false));
	}

	/// <summary>
	/// Discount price is half of requireitem_value1 with integer division, so a price of 101 checks
	/// 50.
	/// </summary>
	public void OnClick_ReqItem_Discount()
	{
		if (!this.CheckItemInventorySlot(1, false))
		{
			return;
		}
		int requireitem_type = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_type;
		int requireitem_value = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value1 / 2;
		if (!this.CheckCost((eDetailItemType)requireitem_type, requireitem_value))
		{
			return;
		}
		int summon_index = this.itemData.itemSummonInfoList[this._itemDataIndex].summon_index;
		base.StartCoroutine(this.Req_Item(summon_index, true, false, true, false));
	}

	/// <summary>
	/// Coroutine that never yields after sending, so it ends once the request is issued. _busy is
	/// cleared only inside the callback, so a callback that never runs leaves the cell unable to
	/// send.
	/// </summary>
	public IEnumerator Req_Item(int SummonIndex, bool IsOneTime, bool IsFree, bool IsDiscount = false, bool IsRetry = false)
	{
		if (this._busy)
		{
			yield break;
		}
		this._busy = true;
		// Stores the summon index, data index, one-time flag and this cell on the parent. On a
		// retry, DecreaseGoldOrCash reads the parent's _itemDataIndex.
		if (!IsRetry && this._parents != null)
		{
			this._parents._summonIndex = SummonIndex;
			this._parents._itemDataIndex = this._itemDataIndex;
			this._parents._isOneTime = IsOneTime;
			this._parents._item = this;
		}
		NSDebug.DebugLog("SummonIndex: " + SummonIndex.ToString() + ", IsOneTime: " + IsOneTime.ToString() + ", IsFree: " + IsFree.ToString());
		GameServer.Instance.Request.request_SummonItem(SummonIndex, IsOneTime, IsFree, IsDiscount, IsRetry, delegate(object data, eResType state)
		{
			// A transport-level success still needs ResCode 100; any other code goes to
			// Req_Item_Fail. A reply that is not a RES_SUMMON_ITEM is only logged.
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_SUMMON_ITEM rES_SUMMON_ITEM = data as RES_SUMMON_ITEM;
				if (rES_SUMMON_ITEM != null)
				{
					int resCode = rES_SUMMON_ITEM.ResCode;
					if (resCode != 100)
					{
						this.Req_Item_Fail(rES_SUMMON_ITEM);
					}
					else
					{
						this.Req_Item_Success(rES_SUMMON_ITEM, IsFree, IsOneTime, IsDiscount, IsRetry);
					}
				}
				else
				{
					NSDebug.DebugLog("resData == null");
				}
			}
			else
			{
				// On transport failure the payload may be null or of another type; Req_Item_Fail
				// handles null.
				RES_SUMMON_ITEM data2 = data as RES_SUMMON_ITEM;
				this.Req_Item_Fail(data2);
			}
			this._busy = false;
		});
	}

	/// <summary>
	/// Applies a successful summon to local state: inventory, new-item alarms, mission counters,
	/// free or discount bookkeeping and currency. The response is forwarded to the scroll item even
	/// when AddedItemList is null.
	/// </summary>
	private void Req_Item_Success(RES_SUMMON_ITEM resData, bool IsFree, bool IsOneTime, bool isDiscount, bool IsRetry)
	{
		ItemSummonUI_Item.EventType eventType = ItemSummonUI_Item.EventType.NONE;
		eventType = ItemSummonUI_Item.EventType.ServerRes_Success;
		ItemSummonUI.ServerRes_Data serverRes_Data = new ItemSummonUI.ServerRes_Data();
		serverRes_Data.IsOneTime = IsOneTime;
		if (resData.AddedItemList != null)
		{
			bool heroItemAdded = false;
			// The new-item list is cleared first so only items from this summon end up marked as
			// new.
			Single<GameInfo>.Instance.Alarm.ClearNewItemList();
			// Both mission trackers get the number of items received, for example 10 for a
			// ten-pull that returns ten items.
			Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.ITEMSUMMON, resData.AddedItemList.Count);
			Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eGoalType.ITEMSUMMON, resData.AddedItemList.Count);
			foreach (Item current in resData.AddedItemList)
			{
				Single<GameInfo>.Instance.ItemInven.AddItem(current);
				Single<GameInfo>.Instance.Alarm.AddNewItem(current.ID);
				Single<GameInfo>.Instance.Alarm.IsNewItem();
				TerritoryUIManager.Instance.territoryUIAccountMenu.SetAlarm();
				eDetailItemType itemType = (eDetailItemType)current.ItemType;
				// Soul stones and hero enchant items change the hero inventory, which is re-sorted
				// and announced once after the loop.
				if (itemType == eDetailItemType.SoulStone || itemType == eDetailItemType.HeroEnchant)
				{
					heroItemAdded = true;
				}
			}
			// A discount pull records the offer and increments halfBuyingCount in the user's
			// summon data.
			if (isDiscount)
			{
				ItemSummonInfo itemSummonInfo = this.itemData.itemSummonInfoList[this._itemDataIndex];
				Single<GameInfo>.Instance.ItemSummon.SetUserDiscountSummonInfo(itemSummonInfo);
				Single<GameInfo>.Instance.ItemSummon.GetUserItemSummonData().halfBuyingCount++;
			}
			if (IsFree)
			{
				ItemSummonInfo itemSummonInfo2 = this.itemData.itemSummonInfoList[this._itemDataIndex];
				Single<GameInfo>.Instance.ItemSummon.SetUserFreeSummonInfo(itemSummonInfo2);
			}
			else
			{
				// Paid pulls, including discounted ones, deduct their cost from the local user
				// totals; free pulls skip this.
				this.DecreaseGoldOrCash(IsOneTime, isDiscount, IsRetry);
			}
			if (heroItemAdded)
			{
				Single<GameInfo>.Instance.HeroInven.Sort();
				Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
			}
		}
		serverRes_Data.res_summon_item = resData;
		this._scrollItem.SendCustomEvent(eventType, serverRes_Data);
	}

	/// <summary>
	/// Maps server result codes to messages: 0 shows the gold shortage box, 1 the cash shortage
	/// box, and any other code is only logged.
	/// </summary>
	private void Req_Item_Fail(RES_SUMMON_ITEM resData)
	{
		if (resData != null)
		{
			switch (resData.ResCode)
			{
			case 0:
				this.ShowShortMoneyMsgBox(eDetailItemType.Gold);
				break;

			case 1:
				this.ShowShortMoneyMsgBox(eDetailItemType.Cash);
				break;

			default:
				NSDebug.DebugLog(resData.ResCode.ToString());
				break;
			}
		}
		else
		{
			NSDebug.DebugLogWarning(" resData == null ");
		}
	}

	/// <summary>
	/// Simulates a successful reply without contacting the server. The event carries no
	/// res_summon_item, and the offer is marked as both free-used and discount-used.
	/// </summary>
	private void SetSeverRes_Debug(bool IsOneTime)
	{
		if (this.isDebug)
		{
			ItemSummonUI_Item.EventType eventType = ItemSummonUI_Item.EventType.NONE;
			eventType = ItemSummonUI_Item.EventType.ServerRes_Success;
			ItemSummonUI.ServerRes_Data serverRes_Data = new ItemSummonUI.ServerRes_Data();
			serverRes_Data.IsOneTime = IsOneTime;
			this._scrollItem.SendCustomEvent(eventType, serverRes_Data);
			ItemSummonInfo itemSummonInfo = this.itemData.itemSummonInfoList[this._itemDataIndex];
			Single<GameInfo>.Instance.ItemSummon.SetUserFreeSummonInfo(itemSummonInfo);
			Single<GameInfo>.Instance.ItemSummon.SetUserDiscountSummonInfo(itemSummonInfo);
		}
	}

	/// <summary>
	/// Chooses the cost to deduct. A one-time pull uses half of requireitem_value1 when discounted,
	/// otherwise retry_Cost_Value1 on retry, otherwise requireitem_value1. A ten-pull uses
	/// retry_Cost_Value10 or requireitem_value10. Example: a discounted single pull priced at 300
	/// gold deducts 150.
	/// </summary>
	private void DecreaseGoldOrCash(bool IsOneTime, bool IsDiscount, bool isRetry)
	{
		int costType = 0;
		// On a retry the currency type comes from the entry at the parent's recorded index;
		// otherwise it comes from this cell's own index.
		if (isRetry)
		{
			costType = this.itemData.itemSummonInfoList[this._parents._itemDataIndex].requireitem_type;
		}
		else
		{
			costType = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_type;
		}
		int cost = 0;
		if (IsOneTime)
		{
			if (IsDiscount)
			{
				cost = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value1 / 2;
			}
			else if (isRetry)
			{
				cost = this.itemData.itemSummonInfoList[this._itemDataIndex].retry_Cost_Value1;
			}
			else
			{
				cost = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value1;
			}
		}
		else if (isRetry)
		{
			cost = this.itemData.itemSummonInfoList[this._itemDataIndex].retry_Cost_Value10;
		}
		else
		{
			cost = this.itemData.itemSummonInfoList[this._itemDataIndex].requireitem_value10;
		}
		// Only Gold and Cash are deducted; any other currency type leaves the user totals
		// unchanged.
		switch ((eDetailItemType)costType)
		{
		case eDetailItemType.Gold:
			Single<GameInfo>.Instance.User.DecreaseGold(cost);
			break;
		case eDetailItemType.Cash:
			Single<GameInfo>.Instance.User.DecreaseCash(cost);
			break;
		}
	}

	/// <summary>
	/// Full repaint for a data index. It first stores the index, then stops if the entry is null or
	/// no parent is known. RefreshActiveButtton runs last so its free-summon text and visibility
	/// override what SetFreeSummonCount wrote.
	/// </summary>
	public void RefreshUI(int dataIndex)
	{
		this._scrollItem = base.GetComponent<UIInfiniteScrollItem>();
		if (this._scrollItem == null)
		{
			return;
		}
		this._itemDataIndex = dataIndex;
		// itemData must already be set here; this line reads from it without a null check.
		if (this.itemData.itemSummonInfoList[dataIndex] == null)
		{
			return;
		}
		if (this._parents == null)
		{
			return;
		}
		this.SetEventItemBt(dataIndex);
		this.SetTitle(dataIndex);
		this.SetFreeSummonDesLabel();
		this.SetItem(dataIndex);
		this.SetBackGround(dataIndex);
		this.SetSubstance(dataIndex);
		this.SetSubStance2(dataIndex);
		this.SetFreeSummonCount(dataIndex);
		this.SetReqItem_Value1(dataIndex);
		this.SetReqItem_Value10(dataIndex);
		this.RefreshActiveButtton(dataIndex);
	}

	/// <summary>
	/// event_Item_index 1 to 4 opens the matching event panel, and 0 hides the button. Values
	/// outside 0 to 4 do nothing.
	/// </summary>
	public void OnClick_EventItemBt()
	{
		if (this.itemData.itemSummonInfoList != null && this.itemData.itemSummonInfoList.Count > this._itemDataIndex)
		{
			switch (this.itemData.itemSummonInfoList[this._itemDataIndex].event_Item_index)
			{
			case 0:
				this._btEventItem.gameObject.SetActive(false);
				break;

			case 1:
				UIManager.Instance.OpenEventItem(eEventItemType.EQUIP_SUMMON);
				break;

			case 2:
				UIManager.Instance.OpenEventItem(eEventItemType.SOULSTONE_SUMMON);
				break;

			case 3:
				UIManager.Instance.OpenEventItem(eEventItemType.SOULSTONE_TRADE);
				break;
				
			case 4:
					UIManager.Instance.OpenEventItem(eEventItemType.BASIC_SUMMON);
					break;
			}
		}
	}

	/// <summary>
	/// Shows the event button for indices 1 to 4 and hides it for 0; any other value leaves its
	/// visibility as it was.
	/// </summary>
	private void SetEventItemBt(int dataIndex)
	{
		if (this._btEventItem != null && this.itemData.itemSummonInfoList != null && this.itemData.itemSummonInfoList.Count > dataIndex)
		{
			switch (this.itemData.itemSummonInfoList[dataIndex].event_Item_index)
			{
			case 0:
				this._btEventItem.gameObject.SetActive(false);
				break;

			case 1:
				this._btEventItem.gameObject.SetActive(true);
				break;

			case 2:
				this._btEventItem.gameObject.SetActive(true);
				break;

			case 3:
				this._btEventItem.gameObject.SetActive(true);
				break;
				
			case 4:
					this._btEventItem.gameObject.SetActive(true);
					break;
			}
		}
	}

	/// <summary>
	/// Decides the free-summon state. Type 0 or a free count of 0 or less means paid only. A user
	/// with no free-summon record gets the full free count. A type-1 offer whose used count has
	/// reached the limit falls back to paid. In every other case the refresh cooldown decides.
	/// </summary>
	private void RefreshActiveButtton(int dataIndex)
	{
		int freesummon_count = this.itemData.itemSummonInfoList[dataIndex].freesummon_count;
		if (this.itemData.itemSummonInfoList[dataIndex].freesummon_type == 0 || this.itemData.itemSummonInfoList[dataIndex].freesummon_count <= 0)
		{
			this.SetBtnTab(ItemSummonUI_Item.eBtnTab.PAID);
			if (this._lbFreeSummon_Count != null)
			{
				this._lbFreeSummon_Count.gameObject.SetActive(false);
			}
		}
		else
		{
			FreeSummonInfo userFreeSummonInfo_BySummonIndex = Single<GameInfo>.Instance.ItemSummon.GetUserFreeSummonInfo_BySummonIndex(this.itemData.itemSummonInfoList[dataIndex].summon_index);
			if (userFreeSummonInfo_BySummonIndex == null)
			{
				this.SetBtnTab(ItemSummonUI_Item.eBtnTab.FREE);
				this.SetText_FreeSummonItemCount(0);
			}
			else if (userFreeSummonInfo_BySummonIndex.SummonCount >= freesummon_count && this.itemData.itemSummonInfoList[dataIndex].freesummon_type == 1)
			{
				this.SetBtnTab(ItemSummonUI_Item.eBtnTab.PAID);
				if (freesummon_count == 0)
				{
					if (this._lbFreeSummon_Count != null)
					{
						this._lbFreeSummon_Count.text = string.Empty;
					}
					if (this._lbFreeSummon_Count != null)
					{
						this._lbFreeSummon_Count.gameObject.SetActive(false);
					}
				}
				else
				{
					this.SetEnable_FreeSummonItemCount(userFreeSummonInfo_BySummonIndex);
				}
			}
			else
			{
				this.SetBtnTab(ItemSummonUI_Item.eBtnTab.FREE);
				this.SetText_FreeSummonItemCount(0);
				// freesummon_refreshtime is multiplied by 60 before being compared with server
				// time. Example: last summon at 1000 with refreshtime 10 gives 1600; at server
				// time 1300, 300 remain and a countdown shows, and at 1700 the result is -100, so
				// the free pull is enabled.
				long remainedTime = userFreeSummonInfo_BySummonIndex.LastSummonTime + (long)(this.itemData.itemSummonInfoList[dataIndex].freesummon_refreshtime * 60) - GameServer.Instance.CurrentServerTime();
				if (remainedTime > 0L)
				{
					if (this._lbFreeSummon_Count != null)
					{
						this._lbFreeSummon_Count.gameObject.SetActive(true);
					}
					this.SetRemainedTime_FreeSummonItem(remainedTime);
					// While cooling down the final tab is PAID, even though FREE was applied just
					// before in the same call.
					this.SetBtnTab(ItemSummonUI_Item.eBtnTab.PAID);
				}
				else
				{
					this.SetEnable_FreeSummonItemCount(userFreeSummonInfo_BySummonIndex);
				}
			}
		}
	}

	/// <summary>
	/// Shows the localized refresh prefix followed by the formatted remaining time, and disables
	/// the free button until the cooldown ends.
	/// </summary>
	private void SetRemainedTime_FreeSummonItem(long remainedTime)
	{
		if (this._lbFreeSummon_Count != null)
		{
			this._lbFreeSummon_Count.text = StringUtil.GetString("SummonItem_RefreshTime") + " " + TimeUtil.RemainedTimeToString(remainedTime);
		}
		if (this._btRequireFreeItem_Value1 != null)
		{
			this._btRequireFreeItem_Value1.isEnabled = false;
		}
	}

	/// <summary>
	/// Type 1 shows the remaining free count; type 2 clears the label and enables the free button.
	/// Other types change nothing.
	/// </summary>
	private void SetEnable_FreeSummonItemCount(FreeSummonInfo freeSummonInfo)
	{
		if (freeSummonInfo == null)
		{
			return;
		}
		if (this.itemData.itemSummonInfoList[this._itemDataIndex].freesummon_type == 1)
		{
			this.SetText_FreeSummonItemCount(freeSummonInfo.SummonCount);
		}
		else if (this.itemData.itemSummonInfoList[this._itemDataIndex].freesummon_type == 2)
		{
			if (this._lbFreeSummon_Count != null)
			{
				this._lbFreeSummon_Count.text = string.Empty;
			}
			if (this._btRequireFreeItem_Value1 != null)
			{
				this._btRequireFreeItem_Value1.isEnabled = true;
			}
		}
	}

	/// <summary>
	/// Remaining equals freesummon_count minus used; for example 3 and 1 give "2/3". summon_index 1
	/// uses a different string key. With nothing left, the completion text is shown instead; in
	/// either case the free button is enabled and the label made visible.
	/// </summary>
	private void SetText_FreeSummonItemCount(int curUsedItemCount)
	{
		int freesummon_count = this.itemData.itemSummonInfoList[this._itemDataIndex].freesummon_count;
		if (freesummon_count - curUsedItemCount > 0)
		{
			if (this._lbFreeSummon_Count != null)
			{
				if (this.itemData.itemSummonInfoList[this._itemDataIndex].summon_index == 1)
				{
					this._lbFreeSummon_Count.text = StringUtil.GetString("SummonItem_FreeCount") + " " + (freesummon_count - curUsedItemCount) + "/" + freesummon_count;
				}
				else
				{
					this._lbFreeSummon_Count.text = StringUtil.GetString("SummonItem_FreeCount_2") + " " + (freesummon_count - curUsedItemCount) + "/" + freesummon_count;
				}
			}
		}
		else if (this._lbFreeSummon_Count != null)
		{
			this._lbFreeSummon_Count.text = StringUtil.GetString("ItemSummon_FreeSummonComplete");
		}
		if (this._btRequireFreeItem_Value1 != null)
		{
			this._btRequireFreeItem_Value1.isEnabled = true;
		}
		if (this._lbFreeSummon_Count != null)
		{
			this._lbFreeSummon_Count.gameObject.SetActive(true);
		}
	}

	private void SetTitle(int dataIndex)
	{
		if (this._lbTitle != null)
		{
			this._lbTitle.text = StringUtil.GetString(this.itemData.itemSummonInfoList[dataIndex].title_stringkey);
		}
	}

	private void SetFreeSummonDesLabel()
	{
		if (this._lbDescription_RequireFreeItem != null)
		{
			this._lbDescription_RequireFreeItem.text = StringUtil.GetString("SummonItem_BuyFree");
		}
	}

	/// <summary>
	/// The atlas is loaded from Resources by name. If loading fails the previous atlas stays, but
	/// the sprite name is still applied. An empty atlas name returns before the sprite name is set.
	/// </summary>
	private void SetItem(int dataIndex)
	{
		if (this._sprItem == null)
		{
			NSDebug.DebugLog("_sprItem == null");
			return;
		}
		string atlasName = this.itemData.itemSummonInfoList[dataIndex].image_atlasname;
		if (string.IsNullOrEmpty(atlasName))
		{
			return;
		}
		NSDebug.DebugLog(atlasName);
		UIAtlas uIAtlas = Resources.Load(atlasName, typeof(UIAtlas)) as UIAtlas;
		if (uIAtlas != null)
		{
			this._sprItem.atlas = uIAtlas;
		}
		else
		{
			NSDebug.DebugLogWarning("UIAtlas atlas == null " + atlasName);
		}
		string spriteName = this.itemData.itemSummonInfoList[dataIndex].image_spritename;
		if (string.IsNullOrEmpty(spriteName))
		{
			return;
		}
		NSDebug.DebugLog(spriteName);
		this._sprItem.spriteName = spriteName;
	}

	private void SetBackGround(int dataIndex)
	{
		if (this.itemData.itemSummonInfoList[dataIndex] == null)
		{
			return;
		}
		// backImage_grade indexes _objBackGround directly, so it must be within the array bounds.
		// Other background objects are turned off first, since scroll items are recycled.
		for (int i = 0; i < this._objBackGround.Length; i++)
		{
			if (this._objBackGround[i] != null)
			{
				this._objBackGround[i].SetActive(false);
			}
		}
		// If the grade's slot is null, every background stays inactive.
		if (this._objBackGround[this.itemData.itemSummonInfoList[dataIndex].backImage_grade] == null)
		{
			return;
		}
		this._objBackGround[this.itemData.itemSummonInfoList[dataIndex].backImage_grade].SetActive(true);
	}

	private void SetSubstance(int dataIndex)
	{
		if (this._lbSubstance != null)
		{
			this._lbSubstance.text = StringUtil.GetString(this.itemData.itemSummonInfoList[dataIndex].substance_stringkey);
		}
	}

	private void SetSubStance2(int dataindex)
	{
		if (this._lbSubStance2 != null)
		{
			this._lbSubStance2.text = StringUtil.GetString(this.itemData.itemSummonInfoList[dataindex].substance2_StringKey);
		}
	}

	/// <summary>
	/// Writes the raw free count and hides the label when the count is 0 or less; it never re-shows
	/// the label, which RefreshActiveButtton does when needed.
	/// </summary>
	private void SetFreeSummonCount(int dataIndex)
	{
		if (this._lbFreeSummon_Count == null)
		{
			return;
		}
		int freesummon_count = this.itemData.itemSummonInfoList[dataIndex].freesummon_count;
		this._lbFreeSummon_Count.text = freesummon_count.ToString();
		if (freesummon_count <= 0)
		{
			this._lbFreeSummon_Count.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Skips everything if any of the three single-pull widgets is missing. The icon comes from the
	/// money table entry for the cost type.
	/// </summary>
	private void SetReqItem_Value1(int dataIndex)
	{
		if (this._sprIconValue1 == null || this._lbrPriceValue1 == null || this._lbDescriptionValue1 == null)
		{
			return;
		}
		int requireitem_type = this.itemData.itemSummonInfoList[dataIndex].requireitem_type;
		string spriteNameByType = this.GetSpriteNameByType(requireitem_type);
		this._sprIconValue1.spriteName = spriteNameByType;
		int requireitem_value = this.itemData.itemSummonInfoList[dataIndex].requireitem_value1;
		this._lbrPriceValue1.text = requireitem_value.ToString();
		this._lbDescriptionValue1.text = StringUtil.GetString("SummonItem_Buy1");
	}

	/// <summary>
	/// Same as the single-pull setup but with requireitem_value10 and the ten-pull widgets.
	/// </summary>
	private void SetReqItem_Value10(int dataIndex)
	{
		if (this._sprIconValue10 == null || this._lbrPriceValue10 == null || this._lbDescriptionValue10 == null)
		{
			return;
		}
		int requireitem_type = this.itemData.itemSummonInfoList[dataIndex].requireitem_type;
		string spriteNameByType = this.GetSpriteNameByType(requireitem_type);
		this._sprIconValue10.spriteName = spriteNameByType;
		int requireitem_value = this.itemData.itemSummonInfoList[dataIndex].requireitem_value10;
		this._lbrPriceValue10.text = requireitem_value.ToString();
		this._lbDescriptionValue10.text = StringUtil.GetString("SummonItem_Buy10");
	}

	/// <summary>
	/// Linear scan of the money table that returns the icon of the first entry whose type matches;
	/// an unknown type gives an empty sprite name.
	/// </summary>
	public string GetSpriteNameByType(int Type_)
	{
		foreach (MoneyInfo current in DbManager.Instance._data_Money._dataList)
		{
			if (Type_ == current.type)
			{
				return current.icon;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Free slots are SlotSize minus ItemCount; for example 100 slots holding 95 items cannot take
	/// an 11-item request.
	/// </summary>
	private static bool hasItemInventorySlot(int count)
	{
		int itemCount = Single<GameInfo>.Instance.ItemInven.ItemCount;
		int slotSize = Single<GameInfo>.Instance.ItemInven.SlotSize;
		return slotSize - itemCount >= count;
	}

	/// <summary>
	/// On a shortage it shows the inventory-full box and returns false. With checkRetry, closing
	/// that box also closes the parent's result panel; every caller here passes false.
	/// </summary>
	public bool CheckItemInventorySlot(int count, bool checkRetry = false)
	{
		if (ItemSummonUI_Item.hasItemInventorySlot(count))
		{
			return true;
		}
		if (checkRetry)
		{
			ItemSummonUI componentInParent = base.GetComponentInParent<ItemSummonUI>();
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("SummonItem_MsgTitle1"), StringUtil.GetString("SummonItem_MsgText1"), delegate
			{
				componentInParent._result.OnClick_Close();
			});
			return false;
		}
		UIManager.Instance.OpenMessageBox1(StringUtil.GetString("SummonItem_MsgTitle1"), StringUtil.GetString("SummonItem_MsgText1"), delegate
		{
		});
		return false;
	}
}
