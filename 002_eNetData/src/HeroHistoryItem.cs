/*
 * Draws one row of an infinite scroll list of enchant history rewards and lets the player claim
 * it. The scroll item supplies a List<HistoryRewardInfo> and this row's data index. Start
 * subscribes to its events and draws at once, and the Start event or a "refresh" custom event
 * redraws the row. SetButton compares the hero's claimed reward step and enchant level with this
 * row to label it not ready, ready or done. It enables the claim button only on the next unclaimed
 * row the hero has reached. A successful claim request updates local state and refreshes the hero
 * info UI.
 */
using UnityEngine;
using System.Collections.Generic;


public class HeroHistoryItem : MonoBehaviour
{
    public enum HistoryBtntxtType
    {
        NotReady = 0,
        Ready,
        Done,
    }

    public UISprite _rewardType;
    public UILabel _rewardCount;
    public UIButton _rewardBt;
    public UILabel _enchantValue;

    private HistoryRewardInfo _info = null;

    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
    {
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null)
            return;

        // Events reach every row, so only the row whose data index matches reacts.
        if (scrollItem.itemDataIndex != targetItemDataIndex)
            return;

        switch (eventType)
        {
            case UIInfiniteScrollItem.EventType.Start:
                RefreshUI(scrollItem, scrollItem.itemDataIndex);
                break;

            // Clicks on the row itself do nothing; claiming goes through the button handler.
            case UIInfiniteScrollItem.EventType.OnClick:
                break;
        }
    }

    public void ItemCustomNotifyCallback(object param1, object param2 = null)
    {
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null)
            return;

        string strEvent = param1 as string;
        if (string.IsNullOrEmpty(strEvent))
            return;

        if (strEvent == "refresh")
        {
            RefreshUI(scrollItem, scrollItem.itemDataIndex);
        }
    }

    void Awake()
    {
        // Before any data arrives the row shows the not-ready label with the button disabled.
        setRecvLabelText(HistoryBtntxtType.NotReady);
        _rewardBt.isEnabled = false;
    }

    void Start ()
    {
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem != null)
        {
            scrollItem.AddEvent(ItemNotifyCallback);
            scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

            RefreshUI(scrollItem, scrollItem.itemDataIndex);
        }
    }

    private void SetItem(HistoryRewardInfo info)
    {
        if (info == null)
            return;
        _info = info;

        ItemInfo item_info = null;
        // HistoryReward_Index is used here as an item table key, and in SetButton and the claim
        // request as the hero id.
        if (info.HistoryReward_Index > 0)
        {
            item_info = DbManager.Instance._data_Item_List.GetData(info.HistoryReward_Index);
        }            
        // With no positive index, or no matching item, the icon falls back to the item registered
        // for the reward type.
        if (item_info == null)
            item_info = DbManager.Instance._data_Item_List.GetData_byType((eDetailItemType)info.HistoryReward_Reward_Type);
        
        _rewardType.spriteName = item_info.icon_resouce;
        _rewardCount.text = info.HistoryReward_Value.ToString();
        _enchantValue.text = _info.HistoryReward_Enchant.ToString();

        SetButton();
    }

    public void SetButton()
    {
        // The button is disabled first, so every early return below leaves it disabled.
        _rewardBt.isEnabled = false;

        if (_info == null)
            return;

        HeroInventory inven = ns.Single<GameInfo>.Instance.HeroInven;
        HeroSlot slot = inven.GetHero(_info.HistoryReward_Index);
        if (slot == null)
            return;

        // Rows at or below the last claimed enchant step are shown as done.
        if (slot.EnchantRewardStep >= _info.HistoryReward_Enchant)
        {
            setRecvLabelText(HistoryBtntxtType.Done);
            return;
        }

        // Only the reward right after the claimed step can be claimed, so claims happen in order.
        // For example, with step 3 and rows at 3, 5 and 7, row 3 is done. The row returned here
        // can turn ready once the enchant level reaches it, and other rows stay not ready.
        HistoryRewardInfo reward = DbManager._instance._data_HistoryReward.getNextData(slot.HeroID, slot.EnchantRewardStep);
        if (reward == null)
            return;

        if (reward.HistoryReward_Enchant != _info.HistoryReward_Enchant)
            return;

        if (slot.EnchantLevel >= reward.HistoryReward_Enchant)
        {
            setRecvLabelText(HistoryBtntxtType.Ready);
            _rewardBt.isEnabled = true;
            return;
        }
    }

    private void RefreshUI(UIInfiniteScrollItem scrollItem, int index)
    {
        var items = (List<HistoryRewardInfo>)scrollItem.GetItemData();
        // The scroll item's data is cast to the list type this row expects, and a null entry
        // leaves the row unchanged.
        if (items != null && items[index] != null)
        {
            SetItem(items[index]);
        }
    }


    public void OnClick_OpenStoryMode() 
    {
        // The hero id and the row's enchant level identify the reward on the server.
        GameServer.Instance.Request.request_HeroWakeupReward(_info.HistoryReward_Index, _info.HistoryReward_Enchant,
        delegate(object data, eNetData.Common.eResType state)
        {
            SetButton();

            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                // Removes this reward's entry, keyed by story number, from the user's pending
                // list.
                ns.Single<GameInfo>.Instance.User.HistoryRewardList.Remove(_info.Story_Num);

                HeroInventory inven = ns.Single<GameInfo>.Instance.HeroInven;

                HeroSlot slot = null;
                if (inven != null)
                {
                    slot = inven.GetHero(_info.HistoryReward_Index);
                }

                if (slot != null)
                {
                    // The claimed step is updated locally so later SetButton calls mark this row
                    // as done.
                    slot.EnchantRewardStep = _info.HistoryReward_Enchant;
                }

                // The hero info screen is refreshed so it reflects the claimed reward.
                UIManager.Instance.RefreshUI(eUI.HeroInfo);
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("OK"), StringUtil.GetString("Post_GetReward"), null);
            }
        });
    }

    /// <summary>
    /// The button text lives on a child object named "Label" under the button.
    /// </summary>
    private void setRecvLabelText(HistoryBtntxtType type)
    {
        switch (type)
        {
            case HistoryBtntxtType.NotReady:
                _rewardBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = StringUtil.GetString("History_Reward_NotReady");
                break;

            case HistoryBtntxtType.Ready:
                _rewardBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = StringUtil.GetString("History_Reward_Ready");
                break;

            case HistoryBtntxtType.Done:
                _rewardBt.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = StringUtil.GetString("History_Reward_Done");
                break;
        }
    }
}
