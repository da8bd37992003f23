/*
 * Lore page that shows three localized info strings for the hero and a scrolling list of that
 * hero's history reward rows. GetHeroStoryList rebuilds _storyList on Initialize and on every
 * refresh and pushes it to the scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInfoUI_HistoryPage : HeroInfoUI_Page
{
	public UILabel _info1;
	public UILabel _info2;
	public UILabel _info3;

    public UIInfiniteScrollView _scrollView;

    public List<HistoryRewardInfo> _storyList = new List<HistoryRewardInfo>();

    public override void Initialize()
    {
        base.Initialize();

        GetHeroStoryList();
    }

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

        GetHeroStoryList();

		string info1 = string.Empty;
		string info2 = string.Empty;
		string info3 = string.Empty;

		if (_heroSlot != null && !_heroSlot.IsEmpty())
		{
			info1 = StringUtil.GetString(_heroSlot.SlotHeroInfo.info1);
			info2 = StringUtil.GetString(_heroSlot.SlotHeroInfo.info2);
			info3 = StringUtil.GetString(_heroSlot.SlotHeroInfo.info3);
		}
		if (_info1 != null)	_info1.text = info1;
		if (_info2 != null)	_info2.text = info2;
		if (_info3 != null)	_info3.text = info3;
	}

    /// <summary>
    /// Ascending integer comparer: returns 1, -1 or 0.
    /// </summary>
    public int SortStoryListByEnchant(int a, int b)
    {
        if (a > b) return 1;
        if (a < b) return -1;
        return 0;
    }

    /// <summary>
    /// Clears the list first, then keeps only table rows whose HistoryReward_Index equals the
    /// hero's ID, and only when the player owns the hero. A hero the player does not own therefore
    /// pushes an empty list to the scroll view. The early returns for an empty slot or an empty
    /// table skip the scroll view update.
    /// </summary>
    public void GetHeroStoryList()
    {
        if (_storyList != null)
        {
            _storyList.Clear();
        }

        if (_heroSlot == null || _heroSlot.IsEmpty())
            return;

		bool hasHero = ns.Single<GameInfo>.Instance.HeroInven.HasHero(_heroSlot.HeroID);

        HistoryRewardInfo[] histories = DbManager.Instance._data_HistoryReward._dataList;
        if (histories==null || histories.Length<=0)
        { 
            return;
        }
      
		if (hasHero)
		{
			foreach (HistoryRewardInfo info in histories)
			{
				HistoryRewardInfo slot = info;
				if (slot.HistoryReward_Index == _heroSlot.HeroID)
				{
					_storyList.Add(slot);
				}
			}
		}
        if (_scrollView != null && _storyList != null)
        {
            _scrollView.SetItemData(_storyList);
            _scrollView.SetItemCount(_storyList.Count);
            _scrollView.Reposition_ResetPosition();
        }
    }
}
