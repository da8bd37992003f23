/*
 * One row of the infinite scroll list of star rewards. Start takes the shared Data and data index
 * from its UIInfiniteScrollItem, registers ItemNotifyCallback and draws the row; the callback
 * redraws on Start events for this row's index. RefreshUI stores the index and fills the icon,
 * amount, required stars, title, item name and blind. Every setter reads the entry through
 * GetStarGetRewardInfo and skips its work when that returns null.
 */
using UnityEngine;
using System.Collections.Generic; // List

public class SelectAdventureUI_EpisodeRewardList_Item : MonoBehaviour
{
    private UIInfiniteScrollItem _scrollItem = null;
    /// <summary>
    /// Index into the shared reward list; set in Start and on every RefreshUI.
    /// </summary>
    private int                     _itemDataIndex = 0;

    public class Data
    {
        public List<StarGetRewardInfo> starGetRewardInfoList;
    }
    public Data _itemData;
    public UISprite     _itemIcon;
    public UISprite     _itemSlot;
    public UILabel      _itemAmount;
    public UILabel      _starCount;
    public UILabel      _itemNameLabel;
    public UILabel      _titleLabel;
    public GameObject   _blindImage;

    /// <summary>
    /// Returns null when there is no scroll item, no shared data or a null entry. The index must be
    /// within the list, since it is used directly.
    /// </summary>
    private StarGetRewardInfo GetStarGetRewardInfo ()
    {
        if(_scrollItem == null)
        {
            return null;
        }

        if (_itemData == null)
        {
            return null;
        }

        if (_itemData.starGetRewardInfoList[_itemDataIndex] == null)
        {
            return null;

        }
        return _itemData.starGetRewardInfoList[_itemDataIndex];
    }

    private void Start()
    {
        _scrollItem = GetComponent<UIInfiniteScrollItem>();
        if(_scrollItem != null)
        {
            _itemData = _scrollItem.GetItemData() as Data;
            _scrollItem.AddEvent(ItemNotifyCallback);
            _itemDataIndex = _scrollItem.itemDataIndex;
            RefreshUI(_scrollItem.itemDataIndex);
        }
        
    }

    /// <summary>
    /// Ignores notifications whose index differs from this row's current data index, and reacts
    /// only to Start events.
    /// </summary>
    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
    {
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if(scrollItem == null)
        {
            return;
        }
        if(scrollItem.itemDataIndex != itemDataIndex)
        {
            return;
        }

        switch (eventType)
        {
            case UIInfiniteScrollItem.EventType.Start:
                RefreshUI(scrollItem.itemDataIndex);
                break;
        }
    }

    /// <summary>
    /// Draws nothing unless the row sits under a SelectAdventureUI_EpisodeRewardList.
    /// </summary>
    public void RefreshUI(int dataIndex)
    {
        _scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (_scrollItem == null)
        {
            return;
        }

        SelectAdventureUI_EpisodeRewardList parentComponent = GetComponentInParent<SelectAdventureUI_EpisodeRewardList>();
        if (parentComponent == null)
        {
            return;
        }

        _itemDataIndex = dataIndex;

        SetRewardItem();
        SetStarCount();
        SetTitleLabel();
        SetItemNameLabel();
        SetBlindImage();
    }

    void SetRewardItem()
    {
        if (GetStarGetRewardInfo() == null)
            return;
        // A rewarditem_index of 0 means the entry has no item, so the icon, amount and slot colour
        // are left as they are.
        if (GetStarGetRewardInfo().rewarditem_index == 0)
            return;

        ItemInfo item = DbManager.Instance._data_Item_List.GetData(GetStarGetRewardInfo().rewarditem_index);
        if (item == null)
        {
            return;
        }

        if (_itemAmount != null)
        {
            _itemAmount.text = StringUtil.NumberText(GetStarGetRewardInfo().rewarditem_count);
        }
        if (_itemSlot != null)
        {
            _itemSlot.color = ItemSlotUtil.GetSlotColor(item);
        }

        // The atlas is set before the sprite name, so the name resolves in the item's atlas.
        setAtlas(item.atlas);
        setIcon(item.icon_resouce);
        
    }

    void SetStarCount()
    {
        if (GetStarGetRewardInfo() == null)
            return;
        if (_starCount == null)
            return;

        _starCount.text = GetStarGetRewardInfo().require_star.ToString();
    }

    void SetTitleLabel()
    {
        if (GetStarGetRewardInfo() == null)
            return;
        if (_titleLabel == null)
            return;

        
        // The title comes from the entry's string key, looked up through StringUtil.
        _titleLabel.text = StringUtil.GetString(GetStarGetRewardInfo().title_stringkey); 
    }
    void SetItemNameLabel()
    {
        if (GetStarGetRewardInfo() == null)
            return;
        if (_itemNameLabel == null)
            return;
        if (GetStarGetRewardInfo().rewarditem_index == 0)
            return;
        ItemInfo item = DbManager.Instance._data_Item_List.GetData(GetStarGetRewardInfo().rewarditem_index);
        // The item's name field is a string key, looked up through StringUtil.
        _itemNameLabel.text = StringUtil.GetString(item.name);
    }

    void SetBlindImage()
    {
        if (GetStarGetRewardInfo() == null)
            return;
        if (_blindImage == null)
            return;

        // Entries whose index is at or below the current step are blinded; at step 3, entries 1 to
        // 3 are blinded.
        if(ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep() >= GetStarGetRewardInfo().index)
        {
           _blindImage.gameObject.SetActive(true);
        }
        else
        {
            _blindImage.gameObject.SetActive(false);
        }

    }

    public void setAtlas(string value)
    {
        if (_itemIcon == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return;
        }

        // Loads the atlas from Resources by path. If the load fails, a warning is logged and the
        // current atlas is kept.
        UIAtlas itemAtlas = Resources.Load (value, typeof(UIAtlas)) as UIAtlas;
        if(itemAtlas != null)
        {
            _itemIcon.atlas = itemAtlas;
        }
        else
        {
            NSDebug.DebugLogWarning("UIAtlas atlas == null " + value);
        }
    }

    public void setIcon(string value)
    {
        if (_itemIcon == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return;
        }
        _itemIcon.spriteName = value;
        
    }

    public void setAmount(string value)
    {
        if (_itemAmount == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
        }
        _itemAmount.text = value;
        
    }

    public string getAmount()
    {
        if (_itemAmount == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return string.Empty;
        }
        return _itemAmount.text;
    }

    public void SetVisible_Amount(bool value)
    {
        if (_itemAmount == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return;
        }
        _itemAmount.gameObject.SetActive(value);
        

    }

    public void OnPress_Item()
    {
        if (GetStarGetRewardInfo() == null)
            return;
        if (GetStarGetRewardInfo().rewarditem_index == 0)
            return;
     
        ItemInfo item = DbManager.Instance._data_Item_List.GetData(GetStarGetRewardInfo().rewarditem_index);
        if (item == null)
        {
            return;
        }

        // The tooltip is anchored at this row's slot sprite, using its position and size.
        UIManager.Instance.ShowItemTooltip(item, _itemSlot.transform.position, _itemSlot.localSize);

    }
}
