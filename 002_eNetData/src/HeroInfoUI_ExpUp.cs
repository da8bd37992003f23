/*
 * Drives the hero experience-scroll panel. It shows how many of each configured exp item the
 * player holds, enables the use-one and use-ten buttons from those counts, and sends item-use
 * requests to the game server for the hero given to SetHero. SetHero must be called before
 * opening, since the checks and requests read _heroSlot. Each button starts UseExpItems, which
 * validates the hero and the item and clamps ten-item uses with CheckItemCount. It then holds
 * _isBusy until the server answers, refreshes this panel and the hero screens, and plays one
 * shared effect moved onto the used item's image.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using eNetData.Common;

//========================================
// 영웅 경험치증가 스크롤 UI
//========================================
public class HeroInfoUI_ExpUp : wUIElement
{
    /// <summary>
    /// Hero that receives the experience; it stays null until SetHero is called.
    /// </summary>
    protected HeroSlot _heroSlot = null;
    /// <summary>
    /// _lbItemCount, _itemIndex, _itemAmount, _useItemBt, _useTenItemBt and _itemImage are read at
    /// the same index per slot, so they are kept parallel; an item index of 0 marks an unused slot.
    /// </summary>
    public UILabel[] _lbItemCount = null;
    public int[] _itemIndex = null;
    public long[] _itemAmount = null;
    public UIButton[] _useItemBt;
    public UIButton[] _useTenItemBt;

    public GameObject[] _itemImage = null;
    /// <summary>
    /// Single effect instance, created once in OnInitialize and re-parented to whichever item slot
    /// was last used.
    /// </summary>
    GameObject _fxExpUp = null;

    /// <summary>
    /// True from a passed validation until the server callback runs, so further clicks are ignored
    /// meanwhile.
    /// </summary>
    bool _isBusy = false;

    //---------------------------------------------------
    public override void OnInitialize()
    {
        base.OnInitialize();

        // The null checks keep a repeated initialise from creating a second effect instance.
        if(_fxExpUp == null)
        {
            GameObject prefab = BundleManager.Inst.Load("bd_effect.unity3d", "Item_Action_Use", typeof(GameObject)) as GameObject;
            if(prefab != null && _fxExpUp == null)
            {
                _fxExpUp = GameObject.Instantiate(prefab) as GameObject;
            }
        }
    }

    //---------------------------------------------------
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
        // Counts are re-read from the inventory on every refresh, including the one run after each
        // successful use.
        SetItemAmount();
    }
    //---------------------------------------------------
    public int CheckItemCount(int slotNum, int itemCount)
    {
        // Returns how many of itemCount items from slotNum can be used before the hero reaches the
        // level cap set by the user's level. It returns 0 for an unset slot, an unknown item or a
        // missing exp table.
        if (_itemIndex == null || _itemIndex[slotNum] == 0)
            return 0;

        int HeroLv = _heroSlot.Level;
        ItemInfo itemData = DbManager.Instance._data_Item_List.GetData(_itemIndex[slotNum]);
        if(itemData == null)
        {
            return 0;
        }
        int expValue = itemData.use_function_value;
        int needExp = expValue * itemCount;
        int retItemCount = itemCount;
        HeroInfo _heroInfo = _heroSlot.SlotHeroInfo;
        GameData_Hero_StatTable _herostatDB = DbManager.Instance._data_heroStat;
        int[] expData = _herostatDB.GetExpList(_heroInfo.expType);
        if (expData == null)
            return 0;
        int userLv = GameInfo.Instance.User.Level;
        int heroLvLimit = DbManager.Instance._data_UserLevel.GetData(userLv).limit_heroLevel;

        // chkLv tracks the level the hero would reach; _exp starts as the items' exp plus the exp
        // the hero already holds.
        int chkLv = expData.Length + 1;
        int _exp = needExp + (int)_heroSlot.Exp;
        int expToMax = 0;
        // expData[i - 1] is taken as the exp needed to pass level i, and each step spends it from
        // _exp. Example: level 3, table 100,200,300,400, 10 items of 50 exp and 20 held exp give
        // _exp 520. Level 3 costs 300, leaving 220 and chkLv 4. With a cap of 5, level 4 costs
        // 400, _exp goes negative and all 10 items are allowed.
        for (int i = HeroLv; i <= expData.Length; i++)
        {
            expToMax = expData[i - 1];
            if (expToMax <= _exp) chkLv = i + 1;
            _exp = _exp - expToMax;
            if(_exp <= 0)
            {
                retItemCount = itemCount;
                break;
            }
            if (chkLv >= heroLvLimit)
            {
                // Once the cap is reached, the leftover exp is turned back into whole items. With
                // a cap of 4 in the example, 220 over 50 spares 4 items, so 10 - 4 = 6 are used.
                retItemCount = itemCount - _exp / expValue;
                break;
            }
        }

        // If the loop never runs or never breaks, retItemCount stays itemCount; the result is
        // clamped to 0..itemCount.
        if(retItemCount < 0)
            return 0;
        if (retItemCount > itemCount)
            return itemCount;
        return retItemCount;
    }
    /// <summary>
    /// Reports whether the panel may open: the hero must be set, non-empty and still owned, and at
    /// least one slot must hold a positive count. On failure, err gets a localised message.
    /// </summary>
    public bool IsAvaliableOpen(out string err)
    {
        err = string.Empty;
        bool isVaild = true;

        if(_heroSlot == null || _heroSlot.IsEmpty() || GameInfo.Instance.HeroInven.HasHero(_heroSlot.HeroID) == false)
        {
            err = StringUtil.GetString("HeroExpUp_InvalidHero");
            return false;
        }
        
        // _itemAmount must already be filled by SetItemAmount, so this depends on an earlier
        // refresh.
        isVaild = false;
        foreach (var item in _itemAmount)
        {
            if (item > 0)
                isVaild = true;
        }   

        if(isVaild == false)
        {
            err = StringUtil.GetString("HeroExpUp_NoItem");
            return false;
        }

        return isVaild;
    }
    //---------------------------------------------------
    //---------------------------------------------------
    public void OpenUI()
    {
        // The effect is hidden before the refresh so a previous use's effect does not reappear on
        // reopening.
        HideExpUpEffect();
        RefreshUI();

        gameObject.SetActive(true);
    }
    //---------------------------------------------------
    //---------------------------------------------------
    public void CloseUI()
    {
        gameObject.SetActive(false);
    }
    //---------------------------------------------------
    public void SetItemAmount()
    {
        if (_lbItemCount == null || _itemIndex == null || _useItemBt == null)
            return;

        // Slots with item index 0 or no button are skipped and keep their previous label state.
        for (int i = 0; i < _lbItemCount.Length; i++)
        {
            if (_itemIndex[i] == 0 || _useItemBt[i] == null || _useTenItemBt == null)
                continue;

            // Writes the held amount straight into _itemAmount[i], which IsAvaliableOpen later
            // reads.
            GameInfo.Instance.ItemInven.GetAmount_ByItemIndex(_itemIndex[i], out _itemAmount[i]);
            if (_itemAmount[i] == 0)
                _lbItemCount[i].transform.gameObject.SetActive(false);
            else
                _lbItemCount[i].transform.gameObject.SetActive(true);

            _lbItemCount[i].text = _itemAmount[i].ToString();
            if (_itemAmount[i] <= 0)        //---------------- 증가시킬 아이템이 없을 시
                _useItemBt[i].isEnabled = false;
            else
                _useItemBt[i].isEnabled = true;
            // The ten-use button needs at least 10 items held, though UseExpItems may still use
            // fewer after CheckItemCount.
            if(_itemAmount[i] < 10)
                _useTenItemBt[i].isEnabled = false;
            else
                _useTenItemBt[i].isEnabled = true;
        }
    }
    //---------------------------------------------------------------------------------------------
    public void AddHeroExp(HeroSlot hero, int exp)
    {
        if (hero == null)
            return;
        hero.AddExp(exp);
    }
    //---------------------------------------------------------------------------------------------
    public void SetHero(HeroSlot slot)
    {
        _heroSlot = slot;
    }
    /// <summary>
    /// Checks run in this order: hero validity, item presence, item level against user level, then
    /// hero level against the cap from the user level table. Only the missing-item case sets
    /// isMoveShop, so the caller offers the cash shop.
    /// </summary>
    public bool IsAvaliableUse(ItemSlot slot,out string err,out bool isMoveShop)
    {
        err = null;

        int curUserLevel = GameInfo.Instance.User.Level;
        if (_heroSlot == null || _heroSlot.IsEmpty() || GameInfo.Instance.HeroInven.HasHero(_heroSlot.HeroID) == false)
        {
            err = StringUtil.GetString("HeroExpUp_InvalidHero");
            isMoveShop = false;
            return false;
        }

        if (slot == null || slot.IsEmpty())
        {
            err = StringUtil.GetString("HeroExpUp_NoItemInfo");
            isMoveShop = true;
            return false;
        }


        if(slot.Level > curUserLevel)
        {
            err = StringUtil.GetString("HeroExpUp_LowUserLevel");
            isMoveShop = false;
            return false;
        }


        int heroLvLimit = DbManager.Instance._data_UserLevel.GetData(curUserLevel).limit_heroLevel;
        int curHeroLevel = _heroSlot.Level;
        if (curHeroLevel >= heroLvLimit)
        {
            err = StringUtil.GetString("HeroExpUp_LimitHeroLevel");
            isMoveShop = false;
            return false;
        }


        isMoveShop = false;
        return true;

    }

    /// <summary>
    /// Button handlers map the three slots to indexes 0 to 2, using either one item or ten.
    /// </summary>
    public void OnClick_UseItem1()
    {
        StartCoroutine(UseExpItems(0, 1));
    }
    public void OnClick_UseItem2()
    {
        StartCoroutine(UseExpItems(1, 1));
    }
    public void OnClick_UseItem3()
    {
        StartCoroutine(UseExpItems(2, 1));
    }
    public void OnClick_UseItemTen1()
    {
        StartCoroutine(UseExpItems(0, 10));
    }
    public void OnClick_UseItemTen2()
    {
        StartCoroutine(UseExpItems(1, 10));
    }
    public void OnClick_UseItemTen3()
    {
        StartCoroutine(UseExpItems(2, 10));
    }
    public void SetFxPos(int slotNum)
    {
        // Re-parenting with local position zero and scale one centres the effect on the slot
        // image; it stays hidden until ShowExpEffect.
        if (_fxExpUp != null && _itemImage[slotNum] != null)
        {
            _fxExpUp.transform.parent = _itemImage[slotNum].transform;
            _fxExpUp.transform.localPosition = Vector3.zero;
            _fxExpUp.transform.localScale = Vector3.one;
            _fxExpUp.SetActive(false);
        }
    }
    public void ShowExpEffect()
    {
        if(_fxExpUp!=null)
        {
            // Turning the object off and back on restarts it even when it is still active from an
            // earlier use.
            _fxExpUp.SetActive(false);
            _fxExpUp.SetActive(true);
            UIUtils.ChangeLayersRecursively(_fxExpUp.transform, "GUI");
            UIUtils.ChangeSortingOrder(_fxExpUp, 71);
        }
    }
    public void HideExpUpEffect()
    {
        if (_fxExpUp != null)
        {
            _fxExpUp.SetActive(false);
        }
    }

    public override void OnShow()
    {
        HideExpUpEffect();
    }

    public IEnumerator UseExpItems(int slotNum, int amount)
    {
        // Returns early while a request is pending or when slotNum has no configured item.
        if (_isBusy)
            yield break;
        else if (_itemIndex.Length <= slotNum)
            yield break;

        ItemSlot slot = GameInfo.Instance.ItemInven.GetItem_byItemIndex(_itemIndex[slotNum]);
        string err = null;
        bool isMoveShop = false;
        // Only messages with text are shown; the missing-item message also offers a jump to the
        // shop's ETC tab.
        if(!IsAvaliableUse(slot,out err,out isMoveShop))
        {
            if (string.IsNullOrEmpty(err) == false)
            {
                if(isMoveShop)
                    UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Warning"), err, () => { UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_ETC); }, () => { });
                else
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Warning"), err);
            }

            yield break;
        }

        
        // Set only after validation passes, so a rejected click never blocks later ones.
        _isBusy = true;

        int count = amount;
        // Single uses skip the cap check; ten-item uses may shrink to the number that still fits
        // under the level cap.
        if (amount > 1)
        {
            count = CheckItemCount(slotNum, amount);
        }


        // IsAvaliableUse has already rejected a null or empty slot, so this branch is the normal
        // path.
        if (slot != null && !slot.IsEmpty())
        {
            // When this stack holds more than needed, one use entry from this slot is sent.
            // Otherwise the inventory builds a list of use entries covering count for that item
            // index.
            if(slot.Amount > count)
            {
                eNetData.Common.ItemUseData use_info = new eNetData.Common.ItemUseData();
                use_info.ItemID = slot.ItemID;
                use_info.ItemIDX = slot.ItemIndex;
                use_info.Type = 2;
                use_info.Count = count;                                          // 요구치만큼

                GameServer.Instance.Request.request_ItemUse(_heroSlot.HeroID, use_info, (data, result) =>
                {
                    eNetData.Common.RES_ITEM_USE res = data as eNetData.Common.RES_ITEM_USE;
                    if (res != null && res.ResCode == UseItemResultCode.UseItemCode_OK)
                    {
                        SoundManager.Instance.PlayEffectSound("ItemUse", false);
                        RefreshUI();
                        UIManager.Instance.RefreshUI(eUI.HeroInfo);
                        UIManager.Instance.RefreshUI(eUI.HeroInventory);
                        SetFxPos(slotNum);
                        ShowExpEffect();
                    }
                    // Cleared whether or not the server reported success, so a failed request
                    // still unlocks the buttons.
                    _isBusy = false;
                });
            }
            else
            {
                List<ItemUseData> useList = GameInfo.Instance.ItemInven.GetItemUseDataList_ByReqItemAmount(slot.ItemIndex, count);
                GameServer.Instance.Request.request_ItemUse(_heroSlot.HeroID, useList, (data, result) =>
                {
                    eNetData.Common.RES_ITEM_USE res = data as eNetData.Common.RES_ITEM_USE;
                    if (res != null && res.ResCode == UseItemResultCode.UseItemCode_OK)
                    {
                        SoundManager.Instance.PlayEffectSound("ItemUse", false);
                        RefreshUI();
                        UIManager.Instance.RefreshUI(eUI.HeroInfo);
                        UIManager.Instance.RefreshUI(eUI.HeroInventory);
                        SetFxPos(slotNum);
                        ShowExpEffect();
                    }
                    _isBusy = false;
                });
            }
            
        }
    }
}
