/*
 * Shows the daily conquest reward. It totals the resources of every held territory area into
 * per-item amounts, lays them into a fixed set of slots, and shows a claim button only while a
 * daily reward exists and has not been taken. Claiming runs a coroutine that sends one request at
 * a time, guarded by _waitingResponse, and refreshes the panel when the server answers with code
 * 100.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using eNetData.Common;

public class ConquestReviewUIReward : ConquestReviewUISubBase
{
    public List<DailyRewardItem> _dailyRewardItems = new List<DailyRewardItem>();

    public GameObject _getReward;
    /// <summary>
    /// True while a daily reward request is in flight; OnClickGetReward ignores clicks until it
    /// clears.
    /// </summary>
    private bool _waitingResponse;

    /// <summary>
    /// One display slot for a reward item; Serializable so the slot list can be filled in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class DailyRewardItem
    {
        public GameObject _gameObject;
        public UISprite _icon;
        public UILabel _count;
    }

    #region override

    public override void initialize()
    {
    }

    public override void finalize()
    {
        StopAllCoroutines();
    }

    public override void refresh()
    {
        base.refresh();

        setDailyRewardItems();
        checkActiveGetRewardButton();
    }

    private void checkActiveGetRewardButton()
    {
        // Hidden first, so every refresh ends in a definite state.
        _getReward.SetActive(false);

        ConquestRewardData reward = ns.Single<GameInfo>.Instance.Conquest.Reward;
        if (reward.daily_HasReward && !reward.daily_GetReward)
        {
            _getReward.SetActive(true);
        }
    }

    private void setDailyRewardItems()
    {
        int count = 0;

        Dictionary<ItemInfo, int> rewardItems = collectDailyRewardItems();
        // Slots are filled in the dictionary's enumeration order; items beyond the slot count are
        // not shown.
        foreach (KeyValuePair<ItemInfo, int> item in rewardItems)
        {
            if (count >= _dailyRewardItems.Count)
            {
                break;
            }

            DailyRewardItem dailyItem = _dailyRewardItems[count];
            dailyItem._gameObject.SetActive(true);
            dailyItem._icon.spriteName = item.Key.icon_resouce;
            dailyItem._count.text = StringUtil.GetString("Conquest_RewardCount", StringUtil.NumberText<int>(item.Value));

            ++count;
        }

        // disable
        for (int disable = count; disable < _dailyRewardItems.Count; disable++)
        {
            // Leftover slots, for example slots 3 to 5 when only three items were collected, are
            // hidden so items from an earlier refresh do not stay visible.
            _dailyRewardItems[disable]._gameObject.SetActive(false);
        }
    }

    private Dictionary<ItemInfo, int> collectDailyRewardItems()
    {
        Dictionary<ItemInfo, int> retDictionary = new Dictionary<ItemInfo, int>();

        HashSet<int> territoryIdSet = ns.Single<GameInfo>.Instance.Conquest.Territory.getTerritoryAreaIds();
        foreach (int areaId in territoryIdSet)
        {
            ConquestMapAreaInfo areaData = DbManager.Instance._data_ConquestArea.GetData(areaId);
            // Areas missing from the area table or with resource_index 0 give no reward.
            if (null == areaData || 0 == areaData.resource_index)
            {
                continue;
            }

            ItemInfo itemData = DbManager.Instance._data_Item_List.GetData(areaData.resource_index);
            if (null == itemData)
            {
                continue;
            }

            // Amounts under the same item key add up: two areas giving 5 and 3 of one item become
            // one entry of 8.
            if (retDictionary.ContainsKey(itemData))
                retDictionary[itemData] += areaData.resource_value;
            else
                retDictionary.Add(itemData, areaData.resource_value);
        }

        return retDictionary;
    }
    #endregion override
    public void OnClickGetReward()
    {
        if (_waitingResponse)
            return;

        StartCoroutine(RequestGetDailyReward());
    }

    private IEnumerator RequestGetDailyReward()
    {
        _waitingResponse = true;
        // The callback clears the flag whatever the result, so the wait loop below ends and clicks
        // are accepted again.
        GameServer.Instance.Request.request_ConquestDailyReward((data, state) =>
        {
            RES_CONQUEST_DAILY_ITEM res = data as RES_CONQUEST_DAILY_ITEM;
            if (null != res)
            {
                if (state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    // Code 100 refreshes this panel and flags new post; 99 and 0 show their own
                    // message keys; any other code, a failed state or a null response shows
                    // nothing.
                    if (res.ResCode == 100)
                    {
                        refresh();
                        ns.Single<GameInfo>.Instance.Post.SetNewPost();
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
                                    StringUtil.GetString("Post_GetConquestDailyReward"), null);
                    }
                    else if (res.ResCode == 99)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
                            StringUtil.GetString("Conquest_IsNotRewardTime"), null);
                    }
                    else if (res.ResCode == 0)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
                            StringUtil.GetString("Conquest_NoReward"), null);
                    }
                }
            }

            _waitingResponse = false;
        });

        while (_waitingResponse)
            yield return null;
    }
}
