/*
 * Shows the details of one inventory item and runs the actions on it. A caller passes the item to
 * display and a second slot through ShowItemInfo, which stores both and triggers OnRefreshUI. That
 * refresh fills the labels, the exp bar and the option and socket rows, and enables the buttons
 * from the item's data. The button handlers then act on the stored item. Equipment goes to the
 * hero picker set through SetSelectHeroUI. Usable items must pass ItemUseCheck before a server use
 * request, whose reply is shown and then rebuilds the parent inventory view. Selling is handed to
 * the parent inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using eNetData.Common;

public class ItemInfuseUI_ItemInfo : wUIElement
{
	public UISprite _baseItemSlotImage = null;
	public UISprite _baseItemIconImage = null;
	public UILabel _baseItemName = null;
	public UILabel _baseItemDesc = null;
	public UILabel _baseItemLevel = null;
	public UILabel _baseItemCount = null;
	public UILabel _baseItemEnchantLevel = null;
	public UILabel _baseItemUseButtonLabel = null;
	public UIButton _baseItemGetInfoButton = null;
	public UIButton _baseItemUseButton = null;
	public UIButton _baseItemSellButton = null;
	
	public UIProgressBar _baseItemExpbar = null;
	public UILabel _baseItemExpLabel = null;
	public UILabel _baseItemExpEnchantLevel = null;
	
	public ItemInfuseUI_ItemInfo_SocketItemOption _baseOption = null;
	public ItemInfuseUI_ItemInfo_SocketItemOption[] _socketOption = null;
	
	private ItemInfuseUI_SelectHero_Equip _selectHero = null;
	
	/// <summary>
	/// The item being displayed; every label and button state is read from it. After ShowItemInfo
	/// gets a null or empty slot, both slot fields stay null, so OnRefreshUI and the handlers do
	/// nothing.
	/// </summary>
	private ItemSlot _newItemSlot = null;
	/// <summary>
	/// Second slot from ShowItemInfo, used only as the comparison argument when the base option row
	/// is set up.
	/// </summary>
	private ItemSlot _oldItemSlot = null;
	/// <summary>
	/// When true, the exp bar and label show progress within the enchant level before the current
	/// one.
	/// </summary>
	private bool _IsResultInfo = false;

	public void ShowItemInfo(ItemSlot newSlot, ItemSlot oldSlot, bool result)
	{
		_IsResultInfo = result;
		
		// Rejecting either slot clears both, so the refresh never sees a half-set pair; visibility
		// is left unchanged in that case.
		if (newSlot == null || newSlot.IsEmpty() || oldSlot == null || oldSlot.IsEmpty())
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
	
	/// <summary>
	/// Must be set before equipment can be used, because OnClick_UseItem does nothing for equipment
	/// while this is null.
	/// </summary>
	public void SetSelectHeroUI(ItemInfuseUI_SelectHero_Equip ui)
	{
		_selectHero = ui;
	}
	
	/// <summary>
	/// Decides whether the use button is enabled: equipment, usable items and hero-exp items count
	/// as usable, while null or empty slots do not.
	/// </summary>
	private bool IsUsableItem(ItemSlot item)
	{
		if (item != null && !item.IsEmpty())
		{
			if (item.GetItemInfo().sortType == eItemCategory.Equipment || item.GetItemInfo().sortType == eItemCategory.Usable || item.GetItemInfo().type == eDetailItemType.IncreaseHeroExp)
			{
				return true;
			}
		}
		
		return false;
	}
	
	#region UI Refresh
	
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		
		if (_newItemSlot == null || _newItemSlot.IsEmpty() || _oldItemSlot == null || _oldItemSlot.IsEmpty())
			return;
		
		// update slot color
		if (_baseItemSlotImage != null)
		{
			_baseItemSlotImage.color = _newItemSlot.GetSlotColor();
		}
		
		if (_baseItemIconImage != null)
		{
			_baseItemIconImage.spriteName = _newItemSlot.GetItemInfo().icon_resouce;
			// Hides the icon object when the sprite reports itself invalid after the name change,
			// so no blank sprite is shown.
			_baseItemIconImage.gameObject.SetActive(_baseItemIconImage.isValid);   
		}
		
		if(_baseItemName != null)
		{
			_baseItemName.text = _newItemSlot.ItemName;
		}
		
		if(_baseItemDesc != null)
		{
			_baseItemDesc.text = _newItemSlot.ItemDesc;
		}
		
		if(_baseItemCount != null)
		{
			_baseItemCount.text = _newItemSlot.AmountText;
		}
		
		if(_baseItemLevel != null)
		{
			_baseItemLevel.text = string.Format("{0}", _newItemSlot.Level);
		}
		
		if(_baseItemEnchantLevel != null)
		{
			_baseItemEnchantLevel.text = _newItemSlot.EnchantLevelText;
		}		
		
		if (_baseItemExpEnchantLevel != null)
		{
			_baseItemExpEnchantLevel.text = _newItemSlot.EnchantLevelText;
		}
		
		if (!_IsResultInfo)
		{
			if (_baseItemExpbar != null)
			{
				if (_newItemSlot.GetIsMAXExp())
				{
					_baseItemExpbar.value = 1f;// max
				}
				else
				{
					// Progress within the current level is the exp above the previous threshold
					// divided by the width of the level band. Example: exp 150, previous threshold
					// 100 and next threshold 200 give (150-100)/(200-100) = 0.5.
					_baseItemExpbar.value = (_newItemSlot.EnchantExp - _newItemSlot.BeforeGetMaxExpForInfuse()) / ((float)_newItemSlot.GetMaxExpForInfuse() - (float)_newItemSlot.BeforeGetMaxExpForInfuse());
				}
			}
			
			if (_baseItemExpLabel != null)
			{
				if (_newItemSlot.GetIsMAXExp())
				{
					_baseItemExpLabel.text = string.Format("MAX");// max
				}
				else
				{
					_baseItemExpLabel.text = string.Format("{0}/{1}", (int)_newItemSlot.EnchantExp, _newItemSlot.GetMaxExpForInfuse());
				}
			}
		}
		else
		{
			if (_baseItemExpbar != null)
			{
				if (_newItemSlot.GetIsMAXExp())
				{
					_baseItemExpbar.value = 1f;// max
				}
				else
				{
					// The level is lowered by one only around this calculation, so both thresholds
					// come from the level before the result, and it is restored on the next line.
					// Skipping the restore would leave the slot's enchant level permanently
					// reduced.
					_newItemSlot.EnchantLevel = _newItemSlot.EnchantLevel - 1;
					_baseItemExpbar.value = (_newItemSlot.EnchantExp - _newItemSlot.BeforeGetMaxExpForInfuse()) / ((float)_newItemSlot.GetMaxExpForInfuse() - (float)_newItemSlot.BeforeGetMaxExpForInfuse());
					_newItemSlot.EnchantLevel = _newItemSlot.EnchantLevel + 1;
				}
			}
			
			if (_baseItemExpLabel != null)
			{
				if (_newItemSlot.GetIsMAXExp())
				{
					_baseItemExpLabel.text = string.Format("MAX");// max
				}
				else
				{
					// Same temporary step-down as for the bar, so the label shows exp against the
					// previous level's maximum.
					_newItemSlot.EnchantLevel = _newItemSlot.EnchantLevel - 1;
					_baseItemExpLabel.text = string.Format("{0}/{1}", (int)_newItemSlot.EnchantExp, _newItemSlot.GetMaxExpForInfuse());
					_newItemSlot.EnchantLevel = _newItemSlot.EnchantLevel + 1;
				}
			}
		}
		
		// Every option row is hidden first and only the rows set up below are filled again, so
		// socket rows beyond the item's socket count stay hidden.
		if (_baseOption != null)
		{
			_baseOption.Hide();
		}
		
		if (_socketOption != null)
		{
			for (int i = 0; i < _socketOption.Length; i++)
			{
				if (_socketOption[i] != null)
				{
					_socketOption[i].Hide();
				}
			}
		}
		
		if (_newItemSlot.GetItemInfo() != null)
		{
			ItemInfo info = _newItemSlot.GetItemInfo();
			bool isOption = false;
			// The base option row is filled only when at least one of the two option types is set.
			if (ItemSlotUtil.GetOption1_Type(info) != eItemOption.None || ItemSlotUtil.GetOption2_Type(info) != eItemOption.None)
			{
				isOption = true;
			}
			
			// 기본 옵션 정보 갱신
			if (_baseOption != null && isOption)
			{
				_baseOption.Setup(_newItemSlot, _oldItemSlot);
			}			
			
			// 소켓 슬롯 설정
			List<SocketItemSlot> _socketItems = _newItemSlot.SocketItems;
			if (_socketOption != null)
			{
				// Bounded by both lengths, so sockets without a row are skipped and rows without a
				// socket keep their hidden state.
				for (int i = 0; i < _socketItems.Count && i < _socketOption.Length; i++)
				{
					if (_socketOption[i] != null)
					{
						_socketOption[i].Setup(_socketItems[i]);
					}
				}
			}
		}
		
		if(_baseItemGetInfoButton != null)
		{
			DungeonTableInfo dungeon1 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_newItemSlot.GetItemInfo().get_stageInfo1);
			DungeonTableInfo dungeon2 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_newItemSlot.GetItemInfo().get_stageInfo2);
			DungeonTableInfo dungeon3 = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_newItemSlot.GetItemInfo().get_stageInfo3);

			// The acquisition-info button is enabled when any of the three stage references
			// resolves to a dungeon.
			_baseItemGetInfoButton.isEnabled = (dungeon1 != null || dungeon2 != null || dungeon3 != null);
		}

		if(_baseItemUseButtonLabel != null)
		{
			_baseItemUseButtonLabel.text = (_newItemSlot.GetItemInfo().sortType == eItemCategory.Equipment) ? StringUtil.GetString("Equip") : StringUtil.GetString("Use");
		}
		
		if(_baseItemUseButton != null)
		{
			_baseItemUseButton.isEnabled = IsUsableItem(_newItemSlot);
		}

		if(_baseItemSellButton != null)
		{
			// A positive sell type enables selling; zero or less disables the button.
			_baseItemSellButton.isEnabled = (_newItemSlot.GetItemInfo().sell_type > 0);
		}
	}
	
	#endregion
	
	#region UI Event
	
	public void OnClick_GetInfo()
	{
		if (_newItemSlot != null && !_newItemSlot.IsEmpty())
		{
			UIManager.Instance.OpenItemNavi(_newItemSlot.GetItemInfo());
		}
	}
	
	/// <summary>
	/// Equipment opens the hero picker, usable items go through ItemUseCheck and a server request,
	/// and any other category only shows an unusable-item message.
	/// </summary>
	public void OnClick_UseItem()
	{
		if (_newItemSlot == null || _newItemSlot.IsEmpty())
			return;

		ItemInfo info = _newItemSlot.GetItemInfo();
		if (info == null)
			return;

		if (info.sortType == eItemCategory.Equipment)
		{
			if (_selectHero != null)
			{
				_selectHero.Open(_newItemSlot);
			}
		}
		else if (info.sortType == eItemCategory.Usable)
		{
			if (!ItemUseCheck(info))
				return;

			ItemUseData useData = new ItemUseData();
			useData.ItemID = _newItemSlot.ItemID;
			useData.ItemIDX = _newItemSlot.ItemIndex;
			useData.Type = 2;
			useData.Count = 1;

			List<ItemSlot_Info> acquiredItems = new List<ItemSlot_Info>();

			// Inventory counts are captured before the request, so the reply handler can report
			// only how much each item grew.
			Dictionary<long, ItemSlot_Info> oldItems = new Dictionary<long, ItemSlot_Info>();
			ns.Single<GameInfo>.Instance.ItemInven.ConvertToDic(oldItems);

			// The callback runs when the server answers; nothing is shown if the reply is not a
			// RES_ITEM_USE.
			GameServer.Instance.Request.request_ItemUse(useData, delegate(object data, eResType result)
			{
				RES_ITEM_USE res = data as RES_ITEM_USE;
				if (res != null)
				{
					string message = null;
					switch (res.ResCode)
					{
					case 0:
						message = StringUtil.GetString("ItemUse_Fail_NoEmptySlot", res.AddGold.ToString());
						break;
					case 1:
						message = StringUtil.GetString("ItemUse_Fail_InvalidPackageItem");
						break;
					case 100:
						{
							message = StringUtil.GetString("ItemUse_Success");
							// Because these branches form an else-if chain, only the first
							// positive reward is reported, checked in the order gold, stamina,
							// cash, exp, changed items.
							if (res.AddGold > 0)
							{
								ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Gold);
								if (itemInfo != null)
								{
									acquiredItems.Add(new ItemSlot_Info(itemInfo, res.AddGold));
								}
							}
							else if (res.AddStamina > 0)
							{
								ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Stamina);
								if (itemInfo != null)
								{
									acquiredItems.Add(new ItemSlot_Info(itemInfo, res.AddStamina));
								}
							}
							else if (res.AddCash > 0)
							{
								ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData_byType(eDetailItemType.Cash);
								if (itemInfo != null)
								{
									acquiredItems.Add(new ItemSlot_Info(itemInfo, res.AddCash));
								}
							}
							else if (res.AddExp > 0)
							{
								// An exp reward replaces the success text and adds nothing to the
								// acquired list, so it ends up as a line message.
								message = StringUtil.GetString("User_GetExp", StringUtil.NumberText<long>(res.AddExp));
								if (res.ChangeLv == true)
								{
									// 레벨업 연출
									UIManager.Instance.OpenUserLevelUpEffect();
	
									ns.Single<MessageSender>.Instance.SendMessage(eMessage.UserLevelUp);
								}
							}
							else if (res.ChangeInfo != null)
							{
								for (int index = 0; index < res.ChangeInfo.Count; ++index)
								{
									eNetData.Common.Item item = res.ChangeInfo[index];
									if (item == null || item.ID <= 0 || item.ItemIDX <= 0)
										continue;
									
									ItemSlot_Info oldItemSlot = null;
									ItemInfo itemInfo = null;
									long amount = 0;
									if (oldItems.TryGetValue(item.ID, out oldItemSlot))
									{
										itemInfo = oldItemSlot.Info;
										// Example: 3 held before and 5 now reports 2. An item
										// missing from the snapshot reports its full count, and
										// differences of zero or less are dropped.
										amount = item.Count - oldItemSlot.Amount;
									}
									else
									{
										itemInfo = DbManager.Instance._data_Item_List.GetData(item.ItemIDX);
										amount = item.Count;
									}

									if (itemInfo != null && amount > 0)
									{
										acquiredItems.Add(new ItemSlot_Info(itemInfo, amount));
									}
								}
							}
						}
						break;
					}

					// On success the acquired-items popup takes priority over the text message;
					// any other result code shows its message in a box.
					if (res.ResCode == UseItemResultCode.UseItemCode_OK)
					{
						if (acquiredItems.Count > 0)
						{
							UIManager.Instance.OpenAcquiredItemNotification(acquiredItems);
						}
						else if (!string.IsNullOrEmpty(message))
						{
							UIManager.Instance.LineMessage(message);
						}
					}
					else if (!string.IsNullOrEmpty(message))
					{
						UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), message, 5f);
					}

					if (res.ResCode == UseItemResultCode.UseItemCode_OK)
					{
						// After success the parent inventory rebuilds its data and list, then
						// selects the slot the server returned, or the first item if none was
						// returned.
						ItemInventoryUI ui = GetComponentInParent<ItemInventoryUI>();
						if (ui != null)
						{
							ui.BuildItemData();
							ui.RebuildItems();
							ui.RefreshUI();
							if (res.ReqSlot != null)
							{
								ui.ShowItemInfo(res.ReqSlot);
							}
							else
							{
								ui.ShowFirstItemInfo();
							}
						}
					}
				}
			});
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemUse_UnusableItem"));
		}
	}
	
	/// <summary>
	/// Only sellable items open the parent inventory's sell dialog; nothing opens if this element
	/// has no inventory parent.
	/// </summary>
	public void OnClick_SellItem()
	{
		if (_newItemSlot == null || _newItemSlot.IsEmpty())
			return;
		
		if (_newItemSlot.CanSell())
		{
			ItemInventoryUI ui = GetComponentInParent<ItemInventoryUI>();
			if (ui != null)
			{
				ui.OpenSellItem(_newItemSlot);
			}
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemSell_CannotSellItem"));
		}
	}
	
	/// <summary>
	/// Passes the displayed item and an empty second entry to the infuse screen.
	/// </summary>
	public void OnClick_InfuseItem()
	{
		object[] param = new object[]{_newItemSlot, null};
		UIManager.Instance.OpenInfuseItem(param);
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
	/// Checks the level requirement first, then a cap for each detail type. Each refusal shows its
	/// own message and returns false, and any detail type not listed is refused as unknown.
	/// </summary>
	private bool ItemUseCheck(ItemInfo info)
	{
		if (info == null)
			return false;

		// 레벨 제한
		if (info.level > ns.Single<GameInfo>.Instance.User.Level)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemUse_UnusableItem_LowUserLevel"), 10f);
			return false;
		}

		switch (info.type)
		{
		case eDetailItemType.IncreaseGold:
			// 골드 최대 값
			if (ns.Single<GameInfo>.Instance.User.Gold >= 100000000)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("FullGold"), 10f);
				return false;
			}
			break;
		case eDetailItemType.IncreaseCash:
			// 캐쉬 최대 값
			if (ns.Single<GameInfo>.Instance.User.Cash >= 1000000000)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("FullCash"), 10f);
				return false;
			}
			break;
		case eDetailItemType.IncreaseStamina:
			// 스테미너 최대 값
			if (ns.Single<GameInfo>.Instance.User.Stamina >= 1000)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Stamina_Full"), 10f);
				return false;
			}
			break;
		case eDetailItemType.ItemPackage:
			// 아이템 공간이 모자라면 사용할 수 없다.
			if (ns.Single<GameInfo>.Instance.ItemInven.SlotSize - ns.Single<GameInfo>.Instance.ItemInven.ItemList.Count < 2)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemInven_NoEmptySlot_2Slot"), 10f);
				return false;
			}
			break;
		case eDetailItemType.IncreaseUserExp:
			// A max exp of zero or less is treated as already being at max level.
			if (ns.Single<GameInfo>.Instance.User.MaxExp <= 0)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxLevelAlready"), 10f);
				return false;
			}
			break;
		case eDetailItemType.ChargeSkillPoint:
			// 스킬 포인트 최대 값
			if (ns.Single<GameInfo>.Instance.Skill.SkillPoint >= ns.Single<GameInfo>.Instance.Skill.MaxSkillPoint)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_MaxSkillPointAlready"), 10f);
				return false;
			}
			break;
		default:
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("UnknownFunction"), 10f);
			return false;
		}

		return true;
	}

	#endregion
}
