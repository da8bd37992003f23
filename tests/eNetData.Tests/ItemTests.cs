/*
 * Drives the item screens by named taps from a fresh scenario per test and checks the bag, the
 * heroes' equipment, gold, cash and which popups are open. OpenInventory and Popup find dialogs
 * through UIManager, and the tests treat a null popup as a closed one. Bag looks up a stack by
 * item index and GetItem_byItemID looks up one slot by ID; the tests read a null from either as
 * none left. Figures are saved before each action and compared after it, and every test calls
 * GameStart.Reset in finally. The summon tests also check cards by their shown labels and call the
 * server's HttpProcessor directly for a refusal.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// The item jobs from a fresh start: the inventory (sell, use, equip), the equipment screen
	/// (take off, socket), infuse, composite and promotion, and the item summon.
	/// </summary>
	public class ItemTests
	{
		/// <summary>
		/// The one shared GameInfo that all the tests read and change.
		/// </summary>
		static GameInfo Info { get { return ns.Single<GameInfo>.Instance; } }

		/// <summary>
		/// tab is spliced into the handler name; for example, "Material" taps
		/// ItemInventoryUI.OnClick_MaterialTab.
		/// </summary>
		static ItemInventoryUI OpenInventory(string tab)
		{
			PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_ItemBtn");
			PlayerCommands.Do("tap ItemInventoryUI.OnClick_" + tab + "Tab");
			return UIManager.Instance.FindPopup<ItemInventoryUI>(eUI.ItemInventory);
		}

		/// <summary>
		/// Takes the popup's eUI id, returns it as the requested dialog type and gives null while
		/// it is closed.
		/// </summary>
		static T Popup<T>(eUI id) where T : wUIDialog { return UIManager.Instance.FindPopup<T>(id); }

		/// <summary>
		/// Looks up by item index (the kind of item), so callers check for null once the last of a
		/// stack is gone.
		/// </summary>
		static ItemSlot Bag(int itemIndex) { return Info.ItemInven.GetItem_byItemIndex(itemIndex); }

		// What a tap on the hero's cell in the hero inventory opens.
		static void OpenHeroInfo(HeroSlot hero)
		{
			UIManager.Instance.OpenHeroInfo(hero);
			// Settle runs after the direct open so the dialog is in place before the following
			// taps.
			PlayerCommands.Settle();
		}

		[Fact]
		public void TheInventoryListsTheBagSellsAStackUsesTheGoldPouchAndRefusesToUseAMaterial()
		{
			try
			{
				GameStart.Fresh("ItemInventory");
				ItemInventoryUI ui = OpenInventory("Material");
				// The ItemInfo taps that follow act on this first item of the tab, as the asserts
				// on material show.
				ItemSlot material = ui.GetItemAt(0);
				// There must be one cell in the scroll view for each bag item whose category is
				// Material.
				Assert.Equal(Info.ItemInven.ItemList.Count(item => item.GetItemInfo().sortType == eItemCategory.Material), ui._scrollView.GetComponentsInChildren<ItemInventoryItemUI>().Length);

				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_UseItem");
				Assert.Equal("ItemUse_UnusableItem", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				int gold = Info.User.Gold;
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_SellItem");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				// The whole stack is sold: gold rises by Amount × sell_price, for example 5 × 20 =
				// 100, and the slot is gone by ID.
				Assert.Equal(gold + material.Amount * material.GetItemInfo().sell_price, Info.User.Gold);
				Assert.Null(Info.ItemInven.GetItem_byItemID(material.ItemID));

				PlayerCommands.Do("tap ItemInventoryUI.OnClick_UsableTab");
				ItemSlot pouch = Bag(53001);
				int pouches = pouch.Amount;
				gold = Info.User.Gold;
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_UseItem");
				Assert.Equal(gold + pouch.GetItemInfo().use_function_value, Info.User.Gold);
				// A missing stack counts as 0, so using the last one still matches pouches - 1.
				Assert.Equal(pouches - 1, Bag(53001) == null ? 0 : Bag(53001).Amount);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AnItemFromTheBagIsEquippedOnAHeroAndTakenOffOnItsEquipmentScreen()
		{
			try
			{
				GameStart.Fresh("ItemEquip");
				ItemInventoryUI ui = OpenInventory("Equipment");
				ItemSlot weapon = ui.GetItemAt(0);
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_UseItem");
				// Using an equipment item opens hero selection; cell 1 is chosen, and the asserts
				// below read the result as the first hero's equip slot 0.
				PlayerCommands.Do("tap ItemInventoryUI_SelectHero_EquipItem.OnClick_Me 1");
				PlayerCommands.Do("tap ItemEquipmentConfirmUI.OnClick_Ok");

				HeroSlot hero = Info.HeroInven.GetHeroAt(0);
				Assert.Equal(weapon.ItemID, hero.GetEquipItemAt(0).ItemID);
				Assert.Null(Info.ItemInven.GetItem_byItemID(weapon.ItemID));
				// The equipped item leaves the bag, so the tab's first cell now shows a different
				// item.
				Assert.NotEqual(weapon.ItemID, ui.GetItemAt(0).ItemID);
				PlayerCommands.Do("tap ItemInventoryUI.OnClick_Close");

				OpenHeroInfo(hero);
				PlayerCommands.Do("tap HeroInfoUI.OnClick_EquipItem1");
				int gold = Info.User.Gold;
				// Gold is saved just before the take-off because the hero's removal cost is
				// charged then.
				PlayerCommands.Do("tap ItemEquipmentUI_ItemInfo_OldItem.OnClick_TakeOff");
				PlayerCommands.Do("tap ItemEquipmentTakeOffUI.OnClick_Ok");

				Assert.Null(hero.GetEquipItemAt(0));
				Assert.NotNull(Info.ItemInven.GetItem_byItemID(weapon.ItemID));
				// The item is back in the bag, and gold falls by GetRemoveEquipCost for that item.
				Assert.Equal(gold - Info.IGrade.GetRemoveEquipCost(weapon), Info.User.Gold);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void TakingOffAWornItemTurnsTheEquipmentScreensItemButtonsOff()
		{
			try
			{
				GameStart.Fresh("ItemTakeOffButtons");
				HeroSlot hero = Info.HeroInven.GetHeroAt(0);
				OpenHeroInfo(hero);
				PlayerCommands.Do("tap HeroInfoUI.OnClick_EquipItem1");
				ItemEquipmentUI ui = Popup<ItemEquipmentUI>(eUI.ItemEquipment);
				// At least one item button must be enabled before the take-off, so the checks
				// after it show a change and not a screen that was always off.
				Assert.True(ui._itemEnchantButton.isEnabled || ui._itemPromotionButton.isEnabled);

				PlayerCommands.Do("tap ItemEquipmentUI_ItemInfo_OldItem.OnClick_TakeOff");
				PlayerCommands.Do("tap ItemEquipmentTakeOffUI.OnClick_Ok");

				Assert.Null(hero.GetEquipItemAt(0));
				Assert.False(ui._itemEnchantButton.isEnabled);
				Assert.False(ui._itemPromotionButton.isEnabled);
				Assert.False(ui._itemCompositeButton.isEnabled);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void EquippingOverAWornItemPutsTheOldItemBackInTheBag()
		{
			try
			{
				GameStart.Fresh("ItemSwap");
				HeroSlot hero = Info.HeroInven.GetHeroAt(0);
				// The worn item's ID is saved before the swap so the bag can be searched for it
				// afterwards.
				long worn = hero.GetEquipItemAt(0).ItemID;
				ItemSlot weapon = OpenInventory("Equipment").GetItemAt(0);
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_UseItem");
				PlayerCommands.Do("tap ItemInventoryUI_SelectHero_EquipItem.OnClick_Me 1");
				PlayerCommands.Do("tap ItemEquipmentConfirmUI.OnClick_Ok");

				Assert.Equal(weapon.ItemID, hero.GetEquipItemAt(0).ItemID);
				Assert.NotNull(Info.ItemInven.GetItem_byItemID(worn));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void APressOnAWornItemShowsItsTooltipAndAnotherPressReplacesIt()
		{
			try
			{
				GameStart.Fresh("ItemTooltip");
				HeroSlot hero = Info.HeroInven.GetHeroAt(0);
				OpenHeroInfo(hero);
				PlayerCommands.Do("tap HeroInfoUI.OnPress_EquipItem1");
				Assert.Equal(hero.GetEquipItemAt(0).GetItemInfo().name, Object.FindObjectOfType<ItemTooltip>()._name.text);

				PlayerCommands.Do("tap HeroInfoUI.OnPress_EquipItem2");
				// Assert.Single requires exactly one tooltip object, so the second press must
				// replace the first and not add another.
				ItemTooltip tooltip = Assert.Single(Object.FindObjectsOfType<ItemTooltip>());
				Assert.Equal(hero.GetEquipItemAt(1).GetItemInfo().name, tooltip._name.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		static string[] NaviPlaces()
		{
			// Returns the place labels in the order the children are found, which the exact-array
			// compare below depends on.
			return Popup<ItemNaviUI>(eUI.ItemNavi).GetComponentsInChildren<ItemNaviItemUI>().Select(place => place._placeName.text).ToArray();
		}

		[Fact]
		public void TheItemNaviListsWhereAMaterialIsFoundAndGoesToTheStageThatDropsIt()
		{
			try
			{
				GameStart.Fresh("ItemNavi");
				OpenInventory("Material");
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_GetInfo");
				Assert.Equal(new[] { "Dungeon_1", "Dungeon_3", "Territory_BD_ITEMSUMMON" }, NaviPlaces());

				PlayerCommands.Do("tap ItemNaviItemUI.OnClick 1");
				// The first place opens its dungeon's detail, and the navi closes.
				Assert.Equal("Dungeon_1", Popup<DungeonUIDetailInfo>(eUI.DungeonDetailInfo).labelDungeonName.text);
				Assert.Null(Popup<ItemNaviUI>(eUI.ItemNavi));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AnItemNaviPlaceStillLockedKeepsTheNaviOpenAndABuildingPlaceOpensItsContent()
		{
			try
			{
				GameStart.Fresh("ItemNaviPlaces");
				OpenInventory("Material");
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_GetInfo");
				PlayerCommands.Do("tap ItemNaviItemUI.OnClick 2");
				// The second place shows a refusal message instead of opening any detail.
				Assert.Equal("Pop_invisibility_entrance", OnScreen.Message<MessageBox1>());
				Assert.Null(Popup<DungeonUIDetailInfo>(eUI.DungeonDetailInfo));
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap ItemNaviItemUI.OnClick 3");
				Assert.NotNull(Popup<ItemSummonUI>(eUI.ItemSummon));
				// The third place opens the item summon popup, and the navi closes.
				Assert.Null(Popup<ItemNaviUI>(eUI.ItemNavi));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void ASocketStoneIsSetInAWornItemsSocketFromTheEquipmentScreen()
		{
			try
			{
				GameStart.Fresh("ItemSocket");
				HeroSlot hero = Info.HeroInven.GetHeroAt(0);
				OpenHeroInfo(hero);
				PlayerCommands.Do("tap HeroInfoUI.OnClick_EquipItem1");
				PlayerCommands.Do("tap ItemEquipmentUI_ItemInfo_OldItem.OnClick_Socket1");
				ItemSlot stone = Bag(41101);
				int stones = stone.Amount;
				// Item 41101's stack is read before the stone is chosen, set and confirmed, to
				// compare its amount after.
				PlayerCommands.Do("tap ItemEquipmentUI_ItemListItem.OnClick_Item 1");
				PlayerCommands.Do("tap ItemEquipmentUI_ItemInfo_NewItem.OnClick_Equip");
				PlayerCommands.Do("tap ItemEquipmentConfirmUI.OnClick_Ok");

				Assert.Equal(41101, hero.GetEquipItemAt(0).GetSocketAt(0).Info.index);
				// Socket 0 of equip slot 0 now holds index 41101, and the stack falls by one; null
				// counts as 0.
				Assert.Equal(stones - 1, Bag(41101) == null ? 0 : Bag(41101).Amount);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AnItemIsInfusedWithMaterialThenCompositedAndAnotherPromoted()
		{
			try
			{
				GameStart.Fresh("ItemInfuse");
				ItemInventoryUI ui = OpenInventory("Equipment");
				ItemSlot weapon = ui.GetItemAt(0);
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_InfuseItem");
				ItemSlot material = Popup<ItemInfuseUI>(eUI.ItemInfuse).GetMaterialAt(0);
				int gold = Info.User.Gold;
				PlayerCommands.Do("tap ItemInfuseUI_MaterialItem.OnClick_Material 1");
				PlayerCommands.Do("tap ItemInfuseUI.OnClick_Infuse");

				// Gold falls by the material's own cost, the material leaves the bag, and the
				// weapon ends at enchant level 2 with maximum exp.
				Assert.Equal(gold - material.GetCostForMaterial(), Info.User.Gold);
				Assert.Null(Info.ItemInven.GetItem_byItemID(material.ItemID));
				Assert.Equal(2, weapon.EnchantLevel);
				Assert.True(weapon.GetIsMAXExp());
				Assert.NotNull(Popup<ItemInfoResultUI>(eUI.ItemInfuseResult));
				PlayerCommands.Do("tap ItemInfoResultUI.OnClick_Close");
				PlayerCommands.Do("tap ItemInfuseUI.OnClick_Close");

				gold = Info.User.Gold;
				// The composite cost is read before the tap because it belongs to the item before
				// it changes.
				int cost = weapon.GetCostComposite();
				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_CompositeItem");
				PlayerCommands.Do("tap ItemCompositeUI.OnClick_Composite");
				Assert.Equal(31201, weapon.ItemIndex);
				Assert.Equal((int)weapon.GetItemInfo().grade, weapon.Grade);
				Assert.Equal(1, weapon.EnchantLevel);
				// After compositing, the weapon's item index is 31201, its grade matches the
				// table's grade for that index, its enchant level is back to 1 and no item of
				// index 31101 is left.
				Assert.Empty(Info.ItemInven.GetAllItem_byItemIndex(31101));
				Assert.Equal(gold - cost, Info.User.Gold);
				PlayerCommands.Do("tap ItemCompositeUI.OnClick_Close");

				PlayerCommands.Do("tap ItemInventoryUI_ItemInfo.OnClick_PromotionItem");
				PlayerCommands.Do("tap ItemPromotionUI.OnClick_Promotion");
				// Promoting this weapon is refused with its message.
				Assert.Equal("ItemPromotion_NoPromotion", OnScreen.Message<MessageBox1>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AFullyInfusedItemIsPromotedForItsMaterialAndGold()
		{
			try
			{
				GameStart.Fresh("ItemPromotion");
				ItemSlot armor = Bag(32101);
				// Enchant level and exp are set directly instead of infusing, which gives the
				// state the test name calls fully infused.
				armor.EnchantLevel = 2;
				armor.EnchantExp = 100;
				long materials = Info.ItemInven.GetItemAmount_ByItemIndex(22052);
				int gold = Info.User.Gold;
				UIManager.Instance.OpenPromotionItem(new object[] { armor, null });
				PlayerCommands.Do("tap ItemPromotionUI.OnClick_Promotion");

				Assert.Equal(32201, armor.ItemIndex);
				Assert.Equal(materials - 1, Info.ItemInven.GetItemAmount_ByItemIndex(22052));
				// The test expects item 22052's stack to fall by one and gold to fall by exactly
				// 500.
				Assert.Equal(gold - 500, Info.User.Gold);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void ADrawWhoseCardIsOpenedByHandOffersItsRetryAfterAnEarlierDrawCouldNotAffordOne()
		{
			try
			{
				GameStart.Fresh("ItemSummonRetry");
				PlayerCommands.Do("tap Structure.OpenUI BD_ITEMSUMMON");
				ItemSummonUI ui = Popup<ItemSummonUI>(eUI.ItemSummon);
				// The button is found once and read after later draws, so the asserts see its
				// current state.
				UIButton retry = ui._result.RetryBuyBtn.GetComponent<UIButton>();

				// Five single draws for cash spend all of it, so the last one's retry is unaffordable.
				for (int draw = 0; draw < 4; draw++)
				{
					PlayerCommands.Do("tap ItemSummonUI_Item.OnClick_ReqItem_Value1 1");
					PlayerCommands.Do("tap ItemSummonUI_Result.OnClick_Close");
				}
				// The fifth draw opens all its cards instead of closing, so the result panel stays
				// up for the retry check.
				PlayerCommands.Do("tap ItemSummonUI_Item.OnClick_ReqItem_Value1 1");
				PlayerCommands.Do("tap ItemSummonUI_Result.OnClick_ALLOpen");
				Assert.Equal(0, Info.User.Cash);
				Assert.False(retry.isEnabled);

				// A single draw for gold, whose retry is affordable.
				PlayerCommands.Do("tap ItemSummonUI_Result.OnClick_Close");
				PlayerCommands.Do("tap ItemSummonUI_Item.OnClick_ReqItem_Value1 2");
				// A single card opened by hand must show an enabled retry button, unlike the cash
				// draw before it.
				PlayerCommands.Do("tap ItemSummonUI_ResultItem.OnClick_Card");
				Assert.True(ui._result.RetryBuyBtn.activeSelf);
				Assert.True(retry.isEnabled);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The ten cards that show a summon's draws of the item.
		static ItemSummonUI_ResultItem[] Shown(ItemSummonUI_ResultItem[] cards, int itemIndex)
		{
			// Compares each card's label with the localized table name of itemIndex and returns
			// every match, or an empty array when none matches.
			return cards.Where(card => card._itemName.text == StringUtil.GetString(DbManager.Instance._data_Item_List.GetData(itemIndex).name)).ToArray();
		}

		[Fact]
		public void AFreeSummonUsesTheFreeCountTenWithoutCashAskNothingAndTenForGoldShowEachDrawAndStackWhatStacks()
		{
			try
			{
				GameStart.Fresh("ItemSummon");
				PlayerCommands.Do("tap Structure.OpenUI BD_ITEMSUMMON");
				ItemSummonUI ui = Popup<ItemSummonUI>(eUI.ItemSummon);
				int items = Info.ItemInven.ItemCount;
				long amount = Info.ItemInven.ItemList.Sum(item => item.Amount);
				int cash = Info.User.Cash;

				PlayerCommands.Do("tap ItemSummonUI_Item.OnClick_ReqItem_Value10 1");
				// Without the cash, the ten-draw shows a message with this title and adds no
				// items.
				Assert.Equal("SummonItem_MsgTitle3", Popup<MessageBox1>(eUI.MessageBox1)._title.text);
				Assert.Equal(items, Info.ItemInven.ItemCount);
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap ItemSummonUI_Item.OnClick_ReqItem_Free 1");
				Assert.True(ui._result.IsVisible);
				// The free summon adds one unit in total across the bag and spends no cash.
				Assert.Equal(amount + 1, Info.ItemInven.ItemList.Sum(item => item.Amount));
				Assert.Equal(cash, Info.User.Cash);
				Assert.Equal(1, Info.ItemSummon.GetUserFreeSummonInfo_BySummonIndex(1).SummonCount);
				Assert.Equal("ItemSummon_FreeSummonComplete", ui.GetComponentInChildren<ItemSummonUI_Item>()._lbFreeSummon_Count.text);
				// Once the free count is used, the label reads complete and the free button is
				// hidden.
				Assert.False(ui.GetComponentInChildren<ItemSummonUI_Item>()._btRequireFreeItem_Value1.gameObject.activeInHierarchy);

				// The offline server refuses a second free summon the same day.
				bool refused = false;
				// refused becomes true on any result other than success.
				GameServer.Instance.Request.request_SummonItem(1, true, true, false, false, (data, state) => refused = state != eNetData.Common.eResType.ERROR_SUCCESS);
				Assert.True(refused);

				// Ten for gold: each card shows its own draw; the weapons take new slots, the rest grow the stacks held.
				PlayerCommands.Do("tap ItemSummonUI_Result.OnClick_Close");
				items = Info.ItemInven.ItemCount;
				// The two stacks are saved before the gold ten-draw so their growth can be
				// compared with the cards.
				long materials = Bag(22052).Amount, pouches = Bag(53001).Amount;
				PlayerCommands.Do("tap ItemSummonUI_Item.OnClick_ReqItem_Value10 2");
				ItemSummonUI_ResultItem[] cards = ui._result.reqItem_Value10;
				Assert.False(ui._result.reqItem_Value1[0].gameObject.activeInHierarchy);
				// Each card for item 31101 adds a new slot, so three such cards add three to
				// ItemCount.
				Assert.Equal(items + Shown(cards, 31101).Length, Info.ItemInven.ItemCount);
				// Stacks grow by the amounts printed on their cards; for example, cards showing 2
				// and 3 add 5.
				Assert.Equal(materials + Shown(cards, 22052).Sum(card => int.Parse(card._itemAmount.text)), Bag(22052).Amount);
				Assert.Equal(pouches + Shown(cards, 53001).Sum(card => int.Parse(card._itemAmount.text)), Bag(53001).Amount);

				PlayerCommands.Do("tap ItemSummonUI_Result.OnClick_ALLOpen");
				// After open-all, every card must be open and the retry button shown.
				Assert.True(cards.All(card => card.IsOpenCard) && ui._result.RetryBuyBtn.activeSelf);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
