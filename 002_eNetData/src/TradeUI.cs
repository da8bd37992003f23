using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;
using eEventItemType = eNetData.Common.eEventItemType;

/// <summary>
/// Trade screen where soul stones are placed into select slots until they total exactly 10, then
/// traded for a reward. Costs and reward range come from the trade table, and the boost toggle
/// widens that range. A click on a list item either releases its selection or opens
/// TradeSelectSoulStoneUI, which reports back through selectSlot with a count. Starting a trade
/// sends the selection to the server. On success the handler applies the reward, the used stones
/// and the new gold, then clears the slots and refreshes.
/// </summary>
public class TradeUI : CommonSelectSlotScrollViewUI<TradeCommonSlot, TradeCommonScrollView>
{
	public UISprite _boostMark;
	public UILabel _rewardCount;
	public UILabel _cashCost;
	public UILabel _goldCost;
	public UIButton _startButton;

	/// <summary>
	/// Sent with the trade request, and adds the boost range to the displayed reward count.
	/// </summary>
	bool _isBoost;

	public TradeUI()
		: base(eUI.Trade)
	{
	}

	public override void Initialize()
	{
		base.Initialize();

		// The boost flag is set first because setRewardCount reads it.
		setBoost(false);
		setRewardCount();
		setCashCost();
		setGoldCost();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		checkEnoughGold();
	}

	protected override void pressSelectSlotCallBack(int itemId)
	{
		if (itemId == 0)
		{
			return;
		}

		base.pressSelectSlotCallBack(itemId);

		removeEmptySlot();
	}

	public void OnClick_Boost()
	{
		setBoost(!_isBoost);
		setRewardCount();
	}

	void setBoost(bool isBoost)
	{
		_isBoost = isBoost;
		_boostMark.enabled = isBoost;
	}

	void setRewardCount()
	{
		TradeInfo tradeInfo = DbManager.Instance._data_TradeTable.getData();
		// Example: a range of 1 to 3 with boost 1 and 2 displays 2 to 4 when boosted.
		int countMin = tradeInfo.reward_count_min;
		int countMax = tradeInfo.reward_count_max;
		if (_isBoost)
		{
			countMin += tradeInfo.boost_min;
			countMax += tradeInfo.boost_max;
		}

		_rewardCount.text = StringUtil.GetString("Trade_UI_Diplay_MinMAX", countMin.ToString(), countMax.ToString());
	}

	void setCashCost()
	{
		_cashCost.text = StringUtil.NumberText(DbManager.Instance._data_TradeTable.getData().cash_cost);
	}

	void setGoldCost()
	{
		_goldCost.text = StringUtil.NumberText(DbManager.Instance._data_TradeTable.getData().gold_cost);
	}

	void checkEnoughGold()
	{
		int needCost = DbManager.Instance._data_TradeTable.getData().gold_cost;
		// Start is enabled and the gold label is white only when gold covers the cost: a cost of
		// 5000 with 4999 gold gives a disabled button and a red label.
		bool statisfy = needCost <= ns.Single<GameInfo>.Instance.User.Gold ? true : false;
		_startButton.isEnabled = statisfy;		
		_goldCost.color = statisfy ? Color.white : Color.red;
	}
	
	protected override void clickScrollItemCallBack(int itemId)
	{
		if (itemId == 0)
		{
			return;
		}
		
		// A click toggles: a selected item is released and its entry redrawn, and an unselected
		// one opens the count picker.
		if (isSelectedSlot(itemId))
		{// select slot release
			releaseSelectSlot(itemId);
			_scrollView.refreshScrollItem(itemId);
		}
		else
		{
			// No room is left once the selected stones reach 10.
			if (isMaxSounStoneCount())
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Trade_UI_Alert_Overcount"));
			}
			else
			{
				TradeSelectSoulStoneUI tradeSelectSoulStoneUI = UIManager.Instance.OpenPopup<TradeSelectSoulStoneUI>(eUI.TradeSelectSoulStone, false);
				if (null != tradeSelectSoulStoneUI)
				{
					tradeSelectSoulStoneUI.initialize(itemId);
				}
			}
		}
	}

	public void OnClick_ShowProbabilityIncHeroUI()
	{
		UIManager.Instance.OpenEventItem(eEventItemType.SOULSTONE_TRADE);
	}

	public void OnClick_StartTrade()
	{
		REQ_START_TRADE sendData = new REQ_START_TRADE();
		sendData.IsBoost = _isBoost;
		sendData.Datas = new List<REQ_START_TRADE_DATA>();
		foreach (var slot in _selectSlots)
		{
			int itemId = slot.id;
			// Empty slots are left out of the request.
			if (itemId == 0)
			{
				continue;
			}

			REQ_START_TRADE_DATA tradeData = new REQ_START_TRADE_DATA();
			tradeData.ItemId = itemId;
			tradeData.TradeCount = (int)slot.soulStoneCount;

			sendData.Datas.Add(tradeData);
		}

		// The request is sent only when the total is exactly 10; otherwise the built data is
		// discarded and an alert is shown.
		if (!isStatisfyTradeSoulStoneCount())
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Trade_UI_Alert_Lack_Piece"));
			return;
		}

		GameServer.Instance.Request.request_StartTrade(sendData, (data, state) =>
		{
			// On a failed response nothing changes and the selection is kept.
			if (state != eResType.ERROR_SUCCESS)
			{
				return;
			}

			RES_START_TRADE recvData = data as RES_START_TRADE;

			// The local inventory and gold are brought in line with the server's result before the
			// reward is shown.
			ns.Single<GameInfo>.Instance.ItemInven.AddItem(recvData.RewardItem);
			ns.Single<GameInfo>.Instance.ItemInven.UseItem(recvData.SourceItemDatas);
			ns.Single<GameInfo>.Instance.User.Gold = recvData.LastGold;

			ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(recvData.RewardItem.ItemIDX);
			UIManager.Instance.OpenAcquiredItemNotification(itemInfo, recvData.RewardItemCount, true);
			// The traded stones are spent, so their selection goes too.
			_selectSlots.ForEach(slot => slot.release());
			RefreshUI();
		});
	}

	public void selectSlot(int itemId, long soulStoneCount)
	{
		if (itemId == 0 || soulStoneCount == 0)
		{
			return;
		}

		selectSlot(itemId);

		// The entry is redrawn after selection so its marker appears; the count is then stored on
		// the matching slot.
		_scrollView.refreshScrollItem(itemId);
		
		TradeCommonSlot selectedSlot = findSlot(itemId);
		if (null != selectedSlot)
		{
			selectedSlot.soulStoneCount = soulStoneCount;
		}
	}
	
	long getTotalSelectSoulStoneCount()
	{
		return _selectSlots.Sum(x => x.soulStoneCount);
	}
	
	public int getLastSoulStoneCount()
	{
		long totalSelectCount = getTotalSelectSoulStoneCount();
		// Remaining room out of 10: with 7 stones selected this gives 3.
		return 10 - (int)totalSelectCount;
	}
	
	bool isMaxSounStoneCount()
	{
		int lastStoneCount = getLastSoulStoneCount();
		if (lastStoneCount <= 0)
		{
			return true;
		}
		
		return false;
	}
	
	bool isStatisfyTradeSoulStoneCount()
	{
		long totalSelectCount = getTotalSelectSoulStoneCount();
		// Only an exact total of 10 allows a trade, not fewer or more.
		return totalSelectCount == 10 ? true : false;
	}
}
