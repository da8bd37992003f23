/*
 * Shows the details of one inventory item and drives its action buttons. ShowItemInfo stores a new
 * and an old slot and then refreshes; OnRefreshUI fills the icon, texts, experience bar, option
 * and socket widgets and enables the buttons, all from the new slot. For equipment, the use button
 * opens the hero picker set through SetSelectHeroUI. For usable items, it runs ItemUseCheck and
 * sends a use request; the reply becomes a notification or message and a rebuild of the parent
 * inventory. Selling and infusing hand the slot to other screens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class ItemCompositeUI_ItemInfo : wUIElement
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

	public ItemCompositeUI_ItemInfo_SocketItemOption _baseOption;
	public ItemCompositeUI_ItemInfo_SocketItemOption[] _socketOption;

	/// <summary>
	/// Hero picker opened by OnClick_UseItem for equipment; until SetSelectHeroUI sets it, clicking
	/// use on equipment does nothing.
	/// </summary>
	ItemCompositeUI_SelectHero_Equip _selectHero;

	/// <summary>
	/// ShowItemInfo sets both slots together, so they are either both non-empty or both null. The
	/// new slot feeds every field and button; the old one is only handed to the base option widget.
	/// </summary>
	private ItemSlot _newItemSlot = null;
	private ItemSlot _oldItemSlot = null;
	
	public void ShowItemInfo(ItemSlot newSlot, ItemSlot oldSlot)
	{
		// A missing or empty slot on either side clears both fields and returns without showing or
		// refreshing. The panel keeps whatever it showed before, and the click handlers then see
		// no item.
		if (newSlot == null || newSlot.IsEmpty() == true ||
			oldSlot == null || oldSlot.IsEmpty() == true)
		{
			_newItemSlot = null;
			_oldItemSlot = null;
			return;
		}
		
		_newItemSlot = newSlot;
		_oldItemSlot = oldSlot;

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

	public void SetSelectHeroUI(ItemCompositeUI_SelectHero_Equip ui)
	{
		_selectHero = ui;
	}

	/// <summary>
	/// True for equipment or usable category items and for items whose detail type is
	/// IncreaseHeroExp. It only decides whether the use button is enabled; OnClick_UseItem branches
	/// on the category alone.
	/// </summary>
	bool IsUsableItem(ItemSlot item)
	{
		if (item != null &&
			item.IsEmpty() == false &&
			(item.GetItemInfo().sortType == eItemCategory.Equipment ||
				item.GetItemInfo().sortType == eItemCategory.Usable ||
				item.GetItemInfo().type == eDetailItemType.IncreaseHeroExp))
		{
			return true;
		}

		return false;
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		// Same guard as ShowItemInfo, so a refresh before any valid item, or after a rejected one,
		// leaves every widget as it was.
		if (_newItemSlot == null || _newItemSlot.IsEmpty() == true ||
			_oldItemSlot == null || _oldItemSlot.IsEmpty() == true)
		{
			return;
		}

		if (_baseItemSlotImage != null)
		{
			_baseItemSlotImage.color = _newItemSlot.GetSlotColor();
		}

		if (_baseItemIconImage != null)
		{
			_baseItemIconImage.spriteName = _newItemSlot.GetItemInfo().icon_resouce;
			_baseItemIconImage.gameObject.SetActive(_baseItemIconImage.isValid);
		}

		if (_baseItemName != null)
		{
			_baseItemName.text = _newItemSlot.ItemName;
		}

		if (_baseItemLevel != null)
		{
			_baseItemLevel.text = string.Format("Lv.{0}", _newItemSlot.Level);
		}

		if (_baseItemDesc != null)
		{
			_baseItemDesc.text = _newItemSlot.ItemDesc;
		}

		if (_baseItemCount != null)
		{
			_baseItemCount.text = StringUtil.NumberText(_newItemSlot.Amount);
		}
		if (_baseItemEnchantLevel != null)
		{
			// An enchant level of 0 or less blanks both the enchant number and the Lv. text beside
			// the experience bar.
			if (_newItemSlot.EnchantLevel > 0)
			{
				_baseItemEnchantLevel.text = string.Format("{0}", _newItemSlot.EnchantLevel);
				_baseItemExpEnchantLevel.text = string.Format("Lv.{0}", _newItemSlot.EnchantLevel);
			}
			else
			{
				_baseItemEnchantLevel.text = string.Empty;
				_baseItemExpEnchantLevel.text = string.Empty;
			}
		}

		if (_baseItemExpbar != null)
		{
			if (_newItemSlot.GetIsMAXExp() == true)
			{
				_baseItemExpbar.value = 1.0f;
			}
			else
			{
				// Progress is measured from the previous threshold to the next one: with
				// EnchantExp 150, previous threshold 100 and next 200, the bar gets
				// (150-100)/(200-100) = 0.5. The float cast on the denominator makes the division
				// floating point.
				_baseItemExpbar.value = (_newItemSlot.EnchantExp - _newItemSlot.BeforeGetMaxExpForInfuse()) / ((float)_newItemSlot.GetMaxExpForInfuse() - _newItemSlot.BeforeGetMaxExpForInfuse());
			}
		}

		if (_baseItemExpLabel != null)
		{
			if (_newItemSlot.GetIsMAXExp() == true)
			{
				_baseItemExpLabel.text = string.Format("MAX");
			}
			else
			{
				// The label shows raw experience against the next threshold, e.g. 150/200, not the
				// in-step values the bar uses.
				_baseItemExpLabel.text = string.Format("{0}/{1}", _newItemSlot.EnchantExp, _newItemSlot.GetMaxExpForInfuse());
			}
		}

		// Every option widget is hidden first so that options of a previously shown item don't
		// stay visible; only widgets with data are set up again below.
		if (_baseOption != null) _baseOption.Hide();
		if (_socketOption != null)
		{
			for (int i = 0; i < _socketOption.Length; i++)
			{
				if (_socketOption[i] != null) _socketOption[i].Hide();
			}
		}

		if (_newItemSlot.GetItemInfo() != null)
		{
			ItemInfo iinfo = _newItemSlot.GetItemInfo();
			// The base option widget is set up only when at least one of the two option types is
			// not None.
			bool isOptionExist = ItemSlotUtil.GetOption1_Type(iinfo) != eItemOption.None ||
				ItemSlotUtil.GetOption2_Type(iinfo) != eItemOption.None;
			if (_baseOption != null && isOptionExist == true)
			{
				_baseOption.Setup(_newItemSlot, _oldItemSlot);
			}

			List<SocketItemSlot> socketList = _newItemSlot.SocketItems;
			if (_socketOption != null)
			{
				// Sockets and widgets are paired by index up to the shorter of the two. With 3
				// sockets and 2 widgets the third socket isn't shown; with 1 socket the second
				// widget stays hidden.
				for (int i = 0; i < socketList.Count && i < _socketOption.Length; i++)
				{
					if (_socketOption[i] != null)
					{
						_socketOption[i].Setup(socketList[i]);
					}
				}
			}
		}

		if (_baseItemGetInfoButton != null)
		{
			// The button is enabled when at least one of the item's three stage references
			// resolves to a dungeon table entry.
			DungeonTableInfo info1 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_newItemSlot.GetItemInfo().get_stageInfo1);
			DungeonTableInfo info2 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_newItemSlot.GetItemInfo().get_stageInfo2);
			DungeonTableInfo info3 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_newItemSlot.GetItemInfo().get_stageInfo3);
			
			_baseItemGetInfoButton.isEnabled = (info1 != null || info2 != null || info3 != null);
		}

		if (_baseItemUseButtonLabel != null)
		{
			// Equipment gets the equip caption; every other category gets the use caption.
			_baseItemUseButtonLabel.text = _newItemSlot.GetItemInfo().sortType == eItemCategory.Equipment ? StringUtil.GetString("Equip") /*"장착하기*/ : StringUtil.GetString("Use") /*"사용하기*/;
		}

		if (_baseItemUseButton != null)
		{
			_baseItemUseButton.isEnabled = IsUsableItem(_newItemSlot);
		}

		if (_baseItemSellButton != null)
		{
			// Enabled for any sell_type above zero; the sell click decides separately through
			// CanSell.
			_baseItemSellButton.isEnabled = (_newItemSlot.GetItemInfo().sell_type > 0);
		}
	}

	public void OnClick_GetInfo()
	{
		if (_newItemSlot != null && _newItemSlot.IsEmpty() == false)
		{
			UIManager.Instance.OpenItemNavi(_newItemSlot.GetItemInfo());
		}
	}

	public void OnClick_UseItem()
	{
		if (_newItemSlot == null || _newItemSlot.IsEmpty() == true)
		{
			return;
		}

		ItemInfo itemInfo = _newItemSlot.GetItemInfo();
		if (itemInfo == null)
		{
			return;
		}

		// 장비 템일경우 영웅 슬롯 UI를 먼저 띄움
		if (itemInfo.sortType == eItemCategory.Equipment)
		{
			if (_selectHero != null)
			{
				_selectHero.Open(_newItemSlot);
			}
		}
		// 사용 아이템일경우 바로 사용
		else if (itemInfo.sortType == eItemCategory.Usable)
		{
			// Client-side checks run before anything is sent; a failing check has already shown
			// its own message box.
			if (ItemUseCheck(itemInfo) == false)
			{
				return;
			}

			ItemUseData sendData = new ItemUseData();
			sendData.ItemID = _newItemSlot.ItemID;
			sendData.ItemIDX = _newItemSlot.ItemIndex;
			sendData.Type = 2; // 사용.
			sendData.Count = 1;

			// acquiredItems collects what the reply will show as gained. oldItems is a snapshot of
			// the inventory taken before the request is sent, so the counts in the reply can be
			// compared with the amounts held before the use.
			List<ItemSlot_Info> acquiredItems = new List<ItemSlot_Info>();
			Dictionary<long, ItemSlot_Info> oldItems = new Dictionary<long, ItemSlot_Info>();
			ns.Single<GameInfo>.Instance.ItemInven.ConvertToDic(oldItems);
			GameServer.Instance.Request.request_ItemUse(sendData, (data, result) =>								
			  {
				RES_ITEM_USE resItemUse = data as RES_ITEM_USE;
				if (resItemUse != null)
				{
					string message = null;
					// Codes other than 0, 1 and 100 leave message null, so nothing is shown for
					// them.
					switch (resItemUse.ResCode)
					{
						case 0: // 공간부족.
							message = StringUtil.GetString("ItemUse_Fail_NoEmptySlot", resItemUse.AddGold.ToString());
							break;
						case 1: // 유효하지 않은 아이템.
							message = StringUtil.GetString("ItemUse_Fail_InvalidPackageItem");
							break;
						case 100: // 사용 성공.
							message = StringUtil.GetString("ItemUse_Success");
							{
								// Only the first positive reward among gold, stamina, cash and
								// experience is handled, in that order. ChangeInfo is read only
								// when all four are zero or less.
								if (resItemUse.AddGold > 0)
								{
									ItemInfo gold = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Gold);
									if (gold != null)
									{
										acquiredItems.Add(new ItemSlot_Info(gold, resItemUse.AddGold));
									}
								}
								else if (resItemUse.AddStamina > 0)
								{
									ItemInfo stamina = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Stamina);
									if (stamina != null)
									{
										acquiredItems.Add(new ItemSlot_Info(stamina, resItemUse.AddStamina));
									}
								}
								else if (resItemUse.AddCash > 0)
								{
									ItemInfo cash = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Cash);
									if (cash != null)
									{
										acquiredItems.Add(new ItemSlot_Info(cash, resItemUse.AddCash));
									}
								}
								else if (resItemUse.AddExp > 0)
								{
									// Experience adds no acquired item; it replaces the success
									// text, which is then shown as a line message.
									message = StringUtil.GetString("User_GetExp", StringUtil.NumberText(resItemUse.AddExp));
									if (resItemUse.ChangeLv == true)
									{
										UIManager.Instance.OpenUserLevelUpEffect();
										ns.Single<MessageSender>.Instance.SendMessage(eMessage.UserLevelUp, null);
									}
								}
								// 나머지는 ChangeInfo를 이용해 처리.
								else if (resItemUse.ChangeInfo != null)
								{
									for (int i = 0; i < resItemUse.ChangeInfo.Count; ++ i)
									{
										Item changeItem = resItemUse.ChangeInfo[i];
										// Entries without a positive ID or a positive item index
										// are skipped.
										if (changeItem == null || changeItem.ID <= 0 || changeItem.ItemIDX <= 0)
										{
											continue;
										}

										ItemSlot_Info oldItem = null;
										ItemInfo changeItemInfo = null;
										long count = 0;
										// An item already held counts only its increase: held 3
										// and now 5 gives 2. An item not held before is looked up
										// by its item index and counts in full. Entries whose
										// count is 0 or below are dropped.
										if (oldItems.TryGetValue(changeItem.ID, out oldItem) == true)
										{
											changeItemInfo = oldItem.Info;
											count = changeItem.Count - oldItem.Amount;
										}
										else
										{
											changeItemInfo = DbManager.Instance._data_Item_List.GetData(changeItem.ItemIDX);
											count = changeItem.Count;
										}

										if (changeItemInfo != null && count > 0)
										{
											acquiredItems.Add(new ItemSlot_Info(changeItemInfo, count));
										}
									}
								}
							}
							break;
					}

					// On success the acquired-item notification takes precedence over the line
					// message; on failure the text goes to a message box.
					if (resItemUse.ResCode == UseItemResultCode.UseItemCode_OK)
					{
						if (acquiredItems.Count > 0)
						{
							UIManager.Instance.OpenAcquiredItemNotification(acquiredItems);
						}
						else if (string.IsNullOrEmpty(message) == false)
						{
							UIManager.Instance.LineMessage(message, 0);
						}
					}
					else if (string.IsNullOrEmpty(message) == false)
					{
						UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), message, 5.0f);
					}

					if (resItemUse.ResCode == UseItemResultCode.UseItemCode_OK)
					{
						// After success the parent inventory rebuilds its data and items and
						// redraws. Only then does it pick the item this panel shows: the slot
						// named in the reply, or else the first item.
						ItemInventoryUI invenUI = GetComponentInParent<ItemInventoryUI>();
						if (invenUI != null)
						{
							invenUI.BuildItemData();
							invenUI.RebuildItems();
							invenUI.RefreshUI();
							
							if (resItemUse.ReqSlot != null)
							{
								// 현재 해당 슬롯에 대한 정보 표시가 필요.
								invenUI.ShowItemInfo(resItemUse.ReqSlot);
							}
							else
							{
								invenUI.ShowFirstItemInfo();
							}
						}
					}
				}
			});
		}
		else
		{
			// Items that are neither equipment nor usable only get an unusable message.
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemUse_UnusableItem"));
		}
	}

	public void OnClick_SellItem()
	{
		if (_newItemSlot == null || _newItemSlot.IsEmpty() == true)
		{
			return;
		}

		// Selling is decided here by CanSell, not by the sell_type test that enables the button. A
		// sellable item opens the sell dialog of the parent inventory, if there is one.
		if (_newItemSlot.CanSell() == true)
		{
			ItemInventoryUI invenUI = GetComponentInParent<ItemInventoryUI>();
			if (invenUI != null)
			{
				invenUI.OpenSellItem(_newItemSlot);
			}
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemSell_CannotSellItem"));
		}
	}

	public void OnClick_InfuseItem()
	{
		// There is no empty check here; the current slot, which may be null, is passed with a null
		// second entry.
		UIManager.Instance.OpenInfuseItem(new object[] {_newItemSlot, null});
	}

	public void OnClick_CompositeItem()
	{
	}

	public void OnClick_PromotionItem()
	{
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
	/// Runs the client-side checks before a use request: first the user's level against the item's
	/// level, then a per-type limit. Each failing check shows its own message box and returns
	/// false. Any detail type not listed below is rejected, so only these six types pass.
	/// </summary>
	bool ItemUseCheck(ItemInfo info)
	{
		if (info == null)
		{
			return false;
		}

		if (info.level > ns.Single<GameInfo>.Instance.User.Level)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemUse_UnusableItem_LowUserLevel"), 10);
			return false;
		}
		
		switch (info.type)
		{
			case eDetailItemType.IncreaseGold:
				// Gold, cash and stamina items are refused once the user's amount reaches the
				// fixed cap for that resource.
				if (ns.Single<GameInfo>.Instance.User.Gold >= 100000000)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("FullGold"), 10);
					return false;
				}
				break;
			case eDetailItemType.IncreaseCash:
				if (ns.Single<GameInfo>.Instance.User.Cash >= 1000000000)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("FullCash"), 10);
					return false;
				}
				break;
			case eDetailItemType.IncreaseStamina:
				if (ns.Single<GameInfo>.Instance.User.Stamina >= 1000)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Stamina_Full"), 10);
					return false;
				}
				break;
			case eDetailItemType.ItemPackage:
				// Free slots are the slot size minus the items held, and at least two are needed:
				// with 50 slots and 49 items only one is free, so the use is refused.
				if (ns.Single<GameInfo>.Instance.ItemInven.SlotSize - ns.Single<GameInfo>.Instance.ItemInven.ItemList.Count < 2)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemInven_NoEmptySlot_2Slot"), 10);
					return false;
				}
				break;
			case eDetailItemType.IncreaseUserExp:
				// A max experience of 0 or less counts as already being at the top level.
				if (ns.Single<GameInfo>.Instance.User.MaxExp <= 0)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxLevelAlready"), 10);
					return false;
				}
				break;
			case eDetailItemType.ChargeSkillPoint:
				// Refused when skill points are already at or above the maximum.
				if (ns.Single<GameInfo>.Instance.Skill.SkillPoint >= ns.Single<GameInfo>.Instance.Skill.MaxSkillPoint)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxSkillPointAlready"), 10);
					return false;
				}
				break;
			default:
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("UnknownFunction"), 10);
				return false;
		}
		
		return true;
	}
}
