/*
 * Shows the details of one selected inventory item and carries out the actions on it. ShowItemInfo
 * stores the slot and calls RefreshUI. OnRefreshUI fills the labels, the experience bar and the
 * option rows from that slot, and enables buttons based on the item data. The use button opens the
 * hero selector given through SetSelectHeroUI for equipment. For usable items it runs the checks
 * in ItemUseCheck, sends a use request, shows what was gained and has the parent ItemInventoryUI
 * rebuild and reselect. Sell, infuse, composite and promotion pass the slot on, and Update lets
 * tutorial touches trigger infuse and sell.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq; 
using eNetData.Common; 

public class ItemInventoryUI_ItemInfo : wUIElement
{
	public UISprite _baseItemSlotImage;
    public UISprite _baseItemIconImage; 
    public UILabel _baseItemName;
    public UILabel _baseItemDesc;
    public UILabel _baseItemLevel;
    public UILabel _baseItemCount;
    public UILabel _baseItemEnchantLevel;
    public UILabel _baseItemUseButtonLabel;
    public UIButton _baseItemGetInfoButton;
    public UIButton _baseItemUseButton; 
    public UIButton _baseItemSellButton;
    public UIProgressBar _baseItemExpbar;
    public UILabel _baseItemExpLabel;
    public UILabel _baseItemExpEnchantLevel;
    public ItemInventoryUI_ItemInfo_SocketItemOption _baseOption;
    /// <summary>
    /// Option rows filled in order from the slot's SocketItems; rows beyond the socket count stay
    /// hidden after a refresh.
    /// </summary>
    public ItemInventoryUI_ItemInfo_SocketItemOption[] _socketOption;
    /// <summary>
    /// Set only through SetSelectHeroUI; while it is null, pressing use on equipment does nothing.
    /// </summary>
    private ItemInventoryUI_SelectHero_Equip _selectHero;
    /// <summary>
    /// Slot currently shown; the use and sell handlers return early while it is null or empty.
    /// </summary>
    private ItemSlot _itemSlot;
     
    public void ShowItemInfo(ItemSlot slot)
    {
        // A null or empty slot only clears the stored slot; the panel is neither hidden nor
        // redrawn, so it keeps showing whatever was drawn before.
        if (slot == null || slot.IsEmpty())
        {
            _itemSlot = null;
            return;
        }
         
        _itemSlot = slot;
        SetVisible(true);
        RefreshUI();
    }
     
    public override void OnShow()
    {
        base.OnShow();
    }
	 
    public override void OnHide()
    {
        base.OnHide(); 
    }
      
    public void SetSelectHeroUI(ItemInventoryUI_SelectHero_Equip ui)
    {
        _selectHero = ui;
    }
     
    /// <summary>
    /// True for the Equipment and Usable categories, and also for the IncreaseHeroExp detail type
    /// whatever its category; only decides whether the use button is enabled.
    /// </summary>
    private bool IsUsableItem(ItemSlot item)
    {
        if (item != null && !item.IsEmpty())
        {
            if (item.GetItemInfo().sortType == eItemCategory.Equipment ||
                item.GetItemInfo().sortType == eItemCategory.Usable ||
                item.GetItemInfo().type == eDetailItemType.IncreaseHeroExp)
            {
                return true;
            }
        }
        return false;
    }
 
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
         
        // Without a slot the widgets keep the values from the previous item.
        if (_itemSlot == null || _itemSlot.IsEmpty())
        {   
            return;
        }
          
        // Every widget is null-checked, so a prefab can leave any of them unassigned.
        if (_baseItemSlotImage != null)
        {
            _baseItemSlotImage.color = _itemSlot.GetSlotColor();  
        } 
        
        if (_baseItemIconImage != null)
        {
            _baseItemIconImage.spriteName = _itemSlot.GetItemInfo().icon_resouce; 
            // The icon object is turned off when the resource name does not give a valid sprite,
            // instead of drawing an empty sprite.
            _baseItemIconImage.gameObject.SetActive(_baseItemIconImage.isValid);
        } 
        
        if (_baseItemName != null)
        {
            _baseItemName.text = _itemSlot.ItemName;
        }
        
        if (_baseItemLevel != null)
        {
            _baseItemLevel.text = string.Format("Lv.{0}", _itemSlot.Level); 
        }

        if (_baseItemDesc != null)
        {
            _baseItemDesc.text = _itemSlot.ItemDesc;
        } 
       
        if (_baseItemCount != null)
        {  
            _baseItemCount.text = _itemSlot.AmountText; 
        }

        if (_baseItemEnchantLevel != null)
        {
            _baseItemEnchantLevel.text = _itemSlot.EnchantLevelText;
        } 
        
        // The experience area shows the same enchant text as the main enchant label.
        if (_baseItemExpEnchantLevel != null)
        {
            _baseItemExpEnchantLevel.text = _itemSlot.EnchantLevelText;
        }
        
		if(_baseItemExpbar != null)
        {
            if( _itemSlot.GetIsMAXExp())
            { 
                _baseItemExpbar.value = 1;
            }
            else
            { 
                // The bar shows progress within the current level only: with a previous threshold
                // of 100, a next threshold of 300 and EnchantExp 200, the value is
                // (200-100)/(300-100) = 0.5.
                _baseItemExpbar.value = (_itemSlot.EnchantExp - _itemSlot.BeforeGetMaxExpForInfuse()) / ((float)_itemSlot.GetMaxExpForInfuse() - _itemSlot.BeforeGetMaxExpForInfuse()); 
            } 
        } 
         
        if (_baseItemExpLabel != null)
        {
            if (_itemSlot.GetIsMAXExp())
            {
                _baseItemExpLabel.text = string.Format("MAX");
            }
            else
            {
                // Unlike the bar, the label shows the raw totals, e.g. "200/300" for the example
                // above.
                _baseItemExpLabel.text = string.Format("{0}/{1}", _itemSlot.EnchantExp, _itemSlot.GetMaxExpForInfuse());
            }
        }

        // All option rows are hidden first, so rows filled for a previously shown item do not
        // remain when the new item has fewer options or sockets.
        if (_baseOption != null)
            _baseOption.Hide();

        if (_socketOption != null)
        {
            for (int i = 0; i < _socketOption.Length; i++)
            {
                if (_socketOption[i] != null)
                    _socketOption[i].Hide();
            }
        }

        if (_itemSlot.GetItemInfo() != null)
        {
            ItemInfo info = _itemSlot.GetItemInfo();

            // The base option row is set up only when at least one of the two option types is not
            // None.
            bool isEquipItemExist = (ItemSlotUtil.GetOption1_Type(info) != eItemOption.None || ItemSlotUtil.GetOption2_Type(info) != eItemOption.None);
            if (_baseOption != null && isEquipItemExist)
            {
                _baseOption.Setup(_itemSlot);
            }

            List<SocketItemSlot> socketItems = _itemSlot.SocketItems;
            if (_socketOption != null)
            {
                // The loop is bounded by both counts: one socket item and three rows sets up row
                // 0, and rows 1 and 2 stay hidden from the step above.
                for (int i = 0; i < socketItems.Count && i < _socketOption.Length; i++)
                {
                    if (_socketOption[i] != null)
                    {
                        _socketOption[i].Setup(socketItems[i]);
                    }
                }
            }
        }

        if (_baseItemGetInfoButton != null)
        {
            DungeonTableInfo info1 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_itemSlot.GetItemInfo().get_stageInfo1);
            DungeonTableInfo info2 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_itemSlot.GetItemInfo().get_stageInfo2);
            DungeonTableInfo info3 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_itemSlot.GetItemInfo().get_stageInfo3);
            // Enabled when at least one of the three stage references resolves to a dungeon table
            // entry.
            _baseItemGetInfoButton.isEnabled = (info1 != null || info2 != null || info3 != null);
        }
        
        if (_baseItemUseButtonLabel != null)
        {
            _baseItemUseButtonLabel.text = (_itemSlot.GetItemInfo().sortType == eItemCategory.Equipment)
                ? StringUtil.GetString("Equip")
                : StringUtil.GetString("Use");
        }
        
        if (_baseItemUseButton != null)
        {
            _baseItemUseButton.isEnabled = IsUsableItem(_itemSlot);
        }
        
        if (_baseItemSellButton != null)
        {
            // The button state comes from sell_type alone; the click handler checks CanSell
            // separately.
            _baseItemSellButton.isEnabled = (_itemSlot.GetItemInfo().sell_type > 0);
        } 
    }

    /// <summary>
    /// Opens the navigation view for the item's data; the second argument is passed as null.
    /// </summary>
    public void OnClick_GetInfo()
    {
        if (_itemSlot != null && !_itemSlot.IsEmpty())
        {
            UIManager.Instance.OpenItemNavi(_itemSlot.GetItemInfo(), null);
        }
    }
      
    /// <summary>
    /// Equipment opens the hero selector. Usable items are checked locally and then sent to the
    /// server. Any other category gets an "unusable" message box.
    /// </summary>
    public void OnClick_UseItem()
    {
        if (_itemSlot == null || _itemSlot.IsEmpty())
        {
            return;
        }

        ItemInfo info = _itemSlot.GetItemInfo();
        if (info == null)
        {
            return;
        }
      
        if (info.sortType == eItemCategory.Equipment)
        {
            if (_selectHero != null)
            {
                _selectHero.Open(_itemSlot);
            }
        }
        else if (info.sortType == eItemCategory.Usable)
        {
            // ItemUseCheck shows its own message box when it refuses, so nothing else is shown
            // here.
            if (ItemUseCheck(info) == false)
            {
                return;
            }

            ItemUseData useData = new ItemUseData();
            useData.ItemID = _itemSlot.ItemID;
            useData.ItemIDX = _itemSlot.ItemIndex;
            useData.Type = 2;
            // Each request uses exactly one item.
            useData.Count = 1;

            List<ItemSlot_Info> acquiredItems = new List<ItemSlot_Info>();
            // The inventory is copied into this dictionary before the request so that counts in
            // the response can be compared with counts before use.
            Dictionary<long, ItemSlot_Info> oldItems = new Dictionary<long, ItemSlot_Info>();
            ns.Single<GameInfo>.Instance.ItemInven.ConvertToDic(oldItems);

            // The callback runs when the response arrives and reads the acquiredItems list and the
            // oldItems snapshot captured here.
            GameServer.Instance.Request.request_ItemUse(useData, delegate (object data, eResType result)
            { 
                RES_ITEM_USE res = data as RES_ITEM_USE;
                // A response of any other type is ignored, with no message and no refresh.
                if (res != null)
                {
                    string msg = null; 
                    switch (res.ResCode)
                    {
                        // 빈 슬롯이 부족함
                        case 0:
                            {
                                // The text of the failure message is built with the AddGold value
                                // from the response.
                                msg = StringUtil.GetString("ItemUse_Fail_NoEmptySlot", res.AddGold.ToString());
                                break;
                            }
                        
                        // 아이템 변경 정보 오류 
                        case 1:
                            {
                                msg = StringUtil.GetString("ItemUse_Fail_InvalidPackageItem");
                                break;
                            }

                        // 성공
                        case 100:
                            {
                                msg = StringUtil.GetString("ItemUse_Success");

                                // This is an else-if chain, so only the first positive field in
                                // the order gold, stamina, cash, exp, changed items, skill point,
                                // conquest ticket is reported. A response with both gold and
                                // stamina lists only the gold.
                                if (res.AddGold > 0)
                                {
                                    ItemInfo acquiredInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Gold);
                                    if (acquiredInfo != null)
                                    {
                                        acquiredItems.Add(new ItemSlot_Info(acquiredInfo, res.AddGold));
                                    }
                                }
                                else if (res.AddStamina > 0)
                                {
                                    ItemInfo acquiredInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Stamina);
                                    if (acquiredInfo != null)
                                    {
                                        acquiredItems.Add(new ItemSlot_Info(acquiredInfo, res.AddStamina));
                                    }
                                }
								else if (res.AddCash > 0)
								{
									ItemInfo acquiredInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.IncreaseCash);
									if (acquiredInfo != null)
									{
										acquiredItems.Add(new ItemSlot_Info(acquiredInfo, res.AddCash));
									}
								}
								else if (res.AddExp > 0)
                                {
                                    // Experience adds no entry to acquiredItems, so the gain is
                                    // shown through this line message; a level change also plays
                                    // the level-up effect and sends UserLevelUp.
                                    msg = StringUtil.GetString("User_GetExp", StringUtil.NumberText(res.AddExp));
                                    if (res.ChangeLv == true)
                                    {
                                        UIManager.Instance.OpenUserLevelUpEffect();
                                        ns.Single<MessageSender>.Instance.SendMessage(eMessage.UserLevelUp, null);
                                    }
                                }
                                else if (res.ChangeInfo != null)
                                {
                                    for (int i = 0; i < res.ChangeInfo.Count; ++i)
                                    {
                                        eNetData.Common.Item item = res.ChangeInfo[i];
                                        // Entries without a positive ID or ItemIDX are skipped.
                                        if (item == null || item.ID <= 0 || item.ItemIDX <= 0)
                                        {
                                            continue;
                                        }
                                
                                        ItemSlot_Info curSlot = null;
                                        ItemInfo acquiredInfo = null;
                                        long acquiredCount = 0;
                                        if (oldItems.TryGetValue(item.ID, out curSlot) == true)
                                        {
                                            acquiredInfo = curSlot.Info;
                                            // An item already held is reported by its increase: a
                                            // stack of 3 that comes back as 5 adds 2.
                                            acquiredCount = item.Count - curSlot.Amount;
                                        }
                                        else
                                        {
                                            acquiredInfo = DbManager.Instance._data_Item_List.GetData(item.ItemIDX);
                                            // An ID not in the snapshot is a new item, so its full
                                            // count is reported, looked up by ItemIDX.
                                            acquiredCount = item.Count;
                                        }
                                        
                                        // Entries that did not increase (count unchanged or lower)
                                        // or that have no table data are dropped.
                                        if (acquiredInfo != null && acquiredCount > 0)
                                        {
                                            acquiredItems.Add(new ItemSlot_Info(acquiredInfo, acquiredCount));
                                        }
                                    }
                                }
                                else if (res.AddSkillPoint > 0)
                                {
                                    ItemInfo acquiredInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.SkillPoint);
                                    if (acquiredInfo != null)
                                    {
                                        acquiredItems.Add(new ItemSlot_Info(acquiredInfo, res.AddSkillPoint));
                                    }
                                }
                                else if (res.AddConquestTicket > 0)
                                {
                                    ItemInfo acquiredInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.ConquestTicket);
                                    if (acquiredInfo != null)
                                    {
                                        acquiredItems.Add(new ItemSlot_Info(acquiredInfo, res.AddConquestTicket));
                                    }
                                }

                                break;
                            }
                    }

                    // On success, gained items open the acquisition popup; if none were collected,
                    // the success or experience message is shown as a line message instead.
                    if (res.ResCode == UseItemResultCode.UseItemCode_OK)
                    {
                        if (acquiredItems.Count > 0)
                        {
                            UIManager.Instance.OpenAcquiredItemNotification(acquiredItems);
                        }
                        else if (string.IsNullOrEmpty(msg) == false)
                        {
                            UIManager.Instance.LineMessage(msg);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(msg) == false)
                        {
                            // On failure the message opens a dialog; codes other than the two
                            // handled above leave msg null, so nothing is shown.
                            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), msg, 5f);
                        }
                    }

                    if (res.ResCode == UseItemResultCode.UseItemCode_OK)
                    {
                        // On success the parent inventory rebuilds its data, its item list and its
                        // UI, then selects the slot the response names, or the first item when
                        // none is named.
                        ItemInventoryUI itemInventoryUI = GetComponentInParent<ItemInventoryUI>();
                        if (itemInventoryUI != null)
                        {
                            itemInventoryUI.BuildItemData();
                            itemInventoryUI.RebuildItems();
							itemInventoryUI.RefreshUI();
							if ( res.ReqSlot != null )
							{
									itemInventoryUI.ShowItemInfo( res.ReqSlot );
							}
							else
							{
								itemInventoryUI.ShowFirstItemInfo();
							}
						}
                    }
					
				}
            } );

        }
        else
        {
            // Reached for any category other than Equipment and Usable.
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemUse_UnusableItem"));
        }

        
    }
    
    public void OnClick_SellItem()
    {
        if (_itemSlot == null || _itemSlot.IsEmpty())
        {
            return;
        }

        // The sell dialog belongs to the parent inventory; this panel only passes the slot to it.
        if (_itemSlot.CanSell())
        {
            ItemInventoryUI itemInventoryUI = GetComponentInParent<ItemInventoryUI>();
            if (itemInventoryUI != null)
            {
                itemInventoryUI.OpenSellItem(_itemSlot);
            }
        }
        else
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemSell_CannotSellItem"));  
        }
    }

    /// <summary>
    /// Polled every frame, so a finished tutorial touch on the enchant or sell button triggers the
    /// same action as a real click.
    /// </summary>
    private void Update()
    {
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.ItemInventoryUI_EnchantBtnTouch) == true)
        {
            OnClick_InfuseItem();
        }

        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.ItemInventoryUI_SellBtnTouch) == true)
        {
            OnClick_SellItem();
        }
    }

    /// <summary>
    /// Hides the parent inventory, then opens the infuse screen with the current slot as the first
    /// argument and null as the second; this needs an ItemInventoryUI ancestor.
    /// </summary>
    public void OnClick_InfuseItem()
    {  
        object[] arg = { _itemSlot, null }; 
        var itemInventoryUI = GetComponentInParent<ItemInventoryUI>();
        itemInventoryUI.SetVisible(false);
        UIManager.Instance.OpenInfuseItem(arg);
    }
       
    /// <summary>
    /// Same pattern as infuse, but opens the composite screen.
    /// </summary>
    public void OnClick_CompositeItem()
    {
        object[] arg = { _itemSlot, null };
        var itemInventoryUI = GetComponentInParent<ItemInventoryUI>();
        itemInventoryUI.SetVisible(false);
        UIManager.Instance.OpenCompositeItem(arg);
    }

    /// <summary>
    /// Same pattern as infuse, but opens the promotion screen.
    /// </summary>
    public void OnClick_PromotionItem()
    {
        object[] arg = { _itemSlot, null };
        var itemInventoryUI = GetComponentInParent<ItemInventoryUI>();
        itemInventoryUI.SetVisible(false);
        UIManager.Instance.OpenPromotionItem(arg);
    }
     
    public void OnClick_EnchantItem()
    {
    }
     
    public void OnClick_EnchantSocketItem1()
    {
    }
     
    public void OnClick_EnchantSocketItem2()
    {
    }
    
    /// <summary>
    /// Returns false and shows a message box when the item cannot be used now. The required level
    /// is checked first, then a per-type cap. Types without a case here are rejected.
    /// </summary>
    private bool ItemUseCheck(ItemInfo info)
    {
        if (info == null)
        {
            return false;
        }
         
        // The item's level field is the minimum user level needed to use it.
        if (info.level > ns.Single<GameInfo>.Instance.User.Level)
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemUse_UnusableItem_LowUserLevel"), 10f);
            return false;
        }
         
        switch (info.type)
        {
            case eDetailItemType.IncreaseGold:
                {
                    // Gold items are refused once the user holds 100,000,000 gold or more,
                    // whatever amount the item would add.
                    if (ns.Single<GameInfo>.Instance.User.Gold >= 100000000)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("FullGold"), 10f);
                        return false;
                    }
                    break;
                }

            case eDetailItemType.IncreaseCash:
                {
                    if (ns.Single<GameInfo>.Instance.User.Cash >= 1000000000)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("FullCash"), 10f);
                        return false;
                    }
                    break;
                }

            case eDetailItemType.IncreaseStamina:
                {
                    if (ns.Single<GameInfo>.Instance.User.Stamina >= 1000)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Stamina_Full"), 10f);
                        return false;
                    }
                    break;
                }

            case eDetailItemType.ItemPackage:
                {
                    ItemInventory itemInven = ns.Single<GameInfo>.Instance.ItemInven;
                    // Packages need at least two free slots: with SlotSize 50 and 49 items held, 1
                    // slot is free and use is blocked.
                    if ((itemInven.SlotSize - itemInven.ItemList.Count) < 2)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemInven_NoEmptySlot_2Slot"), 10f);
                        return false;
                    }
                    break;
                }

            case eDetailItemType.IncreaseUserExp:
                {
                    // A MaxExp of zero or less is treated as already at maximum level.
                    if (ns.Single<GameInfo>.Instance.User.MaxExp <= 0)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxLevelAlready"), 10f);
                        return false;
                    }
                    break;
                }

            case eDetailItemType.IncreaseHeroExp:
                { 
                    // Hero experience items are always refused here with a usage hint, so no
                    // request is sent for them.
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Usage"), StringUtil.GetString("ItemInven_UsageHeroExpItem"), 10f);
                    return false;
                }

            case eDetailItemType.ChargeSkillPoint:
                {
                    // Blocked once the current skill points reach the skill maximum.
                    if (ns.Single<GameInfo>.Instance.Skill.SkillPoint >= ns.Single<GameInfo>.Instance.Skill.MaxSkillPoint)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxSkillPointAlready"), 10f);
                        return false;
                    }
                    break;
                }

            case eDetailItemType.IncConquestTicket:
                {
                    if (ns.Single<GameInfo>.Instance.User.ConquestTicket >= 99)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxTicket"), 10f);
                        return false;
                    }
                    break;
                }

            default:
                {
                    // Any detail type without a case above is reported as an unknown function.
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("UnknownFunction"), 10f);
                    return false;
                }
        }

        return true;
    }
}
