/*
 * Popup for picking how many of one soul stone item to add to the trade. initialize must be called
 * after the popup opens. It reads the owned amount and caps the maximum at the smallest of 10, the
 * amount owned and the room TradeUI still has. It then sets the current count and the portrait.
 * The step buttons all go through setCurrentSoulStoneCount, which clamps the count and hides the
 * buttons that could no longer change it. OK hands the item and count to TradeUI.selectSlot and
 * closes.
 */
using UnityEngine;

public class TradeSelectSoulStoneUI : wUIPopup
{
	public UISprite _heroPortrait;
	public UILabel _hasSoulStoneCountLabel;
	public UILabel _curSoulStoneCountLabel;
	public UIButton _incSoulStoneButton;
	public UIButton _decSoulStoneButton;
	public UIButton _maxSoulStoneButton;
	
	
	int _itemId;
	long _minSoulStoneCount;
	long _maxSoulStoneCount;
	long _curSoulStoneCount;
	long _hasSoulStoneCount;
	
	
	public TradeSelectSoulStoneUI()
		: base(eUI.TradeSelectSoulStone)
	{
	}
	
	public void initialize(int itemId)
	{
		_itemId = itemId;
		_hasSoulStoneCount = getHasSoulStoneCount(itemId);
		// The smallest pick is one stone; TradeUI.selectSlot also ignores a zero count.
		_minSoulStoneCount = 1;
		_maxSoulStoneCount = getMaxSoulStoneCount(_hasSoulStoneCount);
		_curSoulStoneCount = 0;
		
		setDefaultCurSoulStoneCount();
		setHeroPortraitAndSoulStoneCount();
	}
	
	long getHasSoulStoneCount(int itemId)
	{
		long count = 0;
		ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(itemId, out count);
		return count;
	}
	
	long getMaxSoulStoneCount(long hasSoulStoneCount)
	{
		// Example: owning 25 with 6 already selected gives Min(10, 25) = 10 and then Min(4, 10) =
		// 4.
		long maxSoulStoneCount = Mathf.Min(10, (int)hasSoulStoneCount);
		TradeUI tradeUI = UIManager.Instance.FindPopup<TradeUI>(eUI.Trade);
		if (null != tradeUI)
		{
			maxSoulStoneCount = Mathf.Min(tradeUI.getLastSoulStoneCount(), (int)maxSoulStoneCount);
		}
		return maxSoulStoneCount;
	}
	
	void setDefaultCurSoulStoneCount()
	{
		// The maximum never exceeds 10, so the default is the maximum itself.
		long count = (10 <= _maxSoulStoneCount) ? 10 : _maxSoulStoneCount;
		setCurrentSoulStoneCount(count);
	}

	void setHeroPortraitAndSoulStoneCount()
	{
		_heroPortrait.gameObject.SetActive(false);
		_hasSoulStoneCountLabel.gameObject.SetActive(false);

		// The portrait and owned label stay hidden when the id is zero or the item table has no
		// entry for it.
		if (0 == _itemId)
		{
			return;
		}

		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(_itemId);
		if (null == itemInfo)
		{
			return;
		}

		_heroPortrait.spriteName = itemInfo.icon_resouce;
		// The portrait appears only if isValid reports that the sprite name resolved.
		_heroPortrait.gameObject.SetActive(_heroPortrait.isValid);

		_hasSoulStoneCountLabel.gameObject.SetActive(true);
		_hasSoulStoneCountLabel.text = StringUtil.NumberText(_hasSoulStoneCount);
	}
	
	public void OnClick_IncSoulStone()
	{
		setCurrentSoulStoneCount(_curSoulStoneCount + 1);
	}
	
	public void OnClick_DecSoulStone()
	{
		setCurrentSoulStoneCount(_curSoulStoneCount - 1);
	}
		
	public void OnClick_MaxSoulStone()
	{
		setCurrentSoulStoneCount(_maxSoulStoneCount);
	}
	
	public void OnClick_Ok()
	{
		TradeUI tradeUI = UIManager.Instance.FindPopup<TradeUI>(eUI.Trade);
		if (null != tradeUI)
		{
			// If the trade popup has closed, nothing is recorded, but this popup still closes.
			tradeUI.selectSlot(_itemId, _curSoulStoneCount);
		}

		OnClick_Cancel();
	}
	
	public void OnClick_Cancel()
	{
		UIManager.Instance.ClosePopup(this);
	}
	
	/// <summary>
	/// Clamps into [min, max]. Example with max 4: a request for 5 becomes 4, and a request for 0
	/// becomes 1.
	/// </summary>
	void setCurrentSoulStoneCount(long count)
	{
		if (count < _minSoulStoneCount)
		{
			count = _minSoulStoneCount;
		}
		else if (count > _maxSoulStoneCount)
		{
			count = _maxSoulStoneCount;
		}

		_curSoulStoneCount = count;
		_curSoulStoneCountLabel.text = StringUtil.NumberText(_curSoulStoneCount);

		syncContolButtonStatus();
	}

	void syncContolButtonStatus()
	{
		bool incEnabled = true;
		bool decEnabled = true;
		bool maxEnabled = true;

		// When min and max are equal, for example both 1, no change is possible, so all three
		// buttons are hidden.
		if (_curSoulStoneCount == _minSoulStoneCount && _curSoulStoneCount == _maxSoulStoneCount)
		{
			incEnabled = false;
			decEnabled = false;
			maxEnabled = false;
		}
		else if (_curSoulStoneCount == _minSoulStoneCount)
		{
			decEnabled = false;
		}
		else if (_curSoulStoneCount == _maxSoulStoneCount)
		{
			incEnabled = false;
			maxEnabled = false;
		}

		_incSoulStoneButton.gameObject.SetActive(incEnabled);
		_decSoulStoneButton.gameObject.SetActive(decEnabled);
		_maxSoulStoneButton.gameObject.SetActive(maxEnabled);
	}
}
