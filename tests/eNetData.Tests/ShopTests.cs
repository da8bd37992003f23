using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// The shops, the explore and the trade, each run from a fresh start as the player's taps run them.
	/// </summary>
	public class ShopTests
	{
		static GameInfo Info { get { return ns.Single<GameInfo>.Instance; } }

		// The cash shop: a product priced in game cash is bought from its tab, the cash goes down by its price and
		// the count comes back with the in-app list when the shop opens again.
		[Fact]
		public void TheCashShopBuysAGameCashProductForItsPriceAndCountsThePurchase()
		{
			try
			{
				GameStart.Fresh("ShopCash");
				int cash = Info.User.Cash;
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_CashShopBtn");
				PlayerCommands.Do("tap CashShopUI.OnClick_StaminaAB");
				CellController cell = Object.FindObjectOfType<CellController>();
				Assert.Equal(2, cell._itemData.Info.index);

				PlayerCommands.Do("tap CellController.OnClick_Buy 1");

				Assert.Equal(cash - cell._itemData.Info.buy_itemvalue, Info.User.Cash);
				Assert.True(OnScreen.Shows("Shop_BuySuccess"));
				PlayerCommands.Do("tap CashShopUI.OnClick_Close");
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_CashShopBtn");
				PlayerCommands.Do("tap CashShopUI.OnClick_StaminaAB");
				Assert.Equal(1, Info.Billing.GetInappBuyList()["2"]);
				Assert.Equal("Shop_BuyCount(1, 10)", Object.FindObjectOfType<CellController>()._buyInfoLabel.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A game-cash product goes to the post box: the gold product bought, its post comes with the next list and its
		// claim pays the product's gold.
		[Fact]
		public void ABoughtProductArrivesInThePostAndItsClaimPaysIt()
		{
			try
			{
				GameStart.Fresh("ShopPost");
				int gold = Info.User.Gold;
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_CashShopBtn");
				PlayerCommands.Do("tap CashShopUI.OnClick_GoldTAB");
				PlayerCommands.Do("tap CellController.OnClick_Buy 2");
				PlayerCommands.Do("tap CashShopUI.OnClick_Close");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Post");
				int posts = Info.Post.PostCount();
				Assert.Equal("Shop_Name_4", Info.Post.GetPostAt(posts - 1).UserName);

				PlayerCommands.Do("tap PostItemUI.OnClick_OpenPost " + posts);
				PlayerCommands.Do("tap DetailPostUI.OnClick_GetPost");
				Assert.Equal(gold + 1, Info.User.Gold);
				Assert.Equal(posts - 1, Info.Post.PostCount());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A real-money product goes to billing, which answers unpaid; a game-cash product dearer than the user's cash
		// is refused by the server. Neither changes the cash or the counts.
		[Fact]
		public void AMoneyProductFailsUnpaidAndADearerOneIsRefusedWithNoCashLost()
		{
			try
			{
				GameStart.Fresh("ShopRefused");
				int cash = Info.User.Cash;
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_CashShopBtn");
				Assert.True(Object.FindObjectOfType<CellController>()._itemData.Info.PayType_Money());
				PlayerCommands.Do("tap CellController.OnClick_Buy 1");
				Assert.True(OnScreen.Shows("Shop_BuyFail"));

				PlayerCommands.Do("tap CashShopUI.OnClick_GoldTAB");
				CellController dear = Object.FindObjectOfType<CellController>();
				Assert.True(dear._itemData.Info.buy_itemvalue > cash);
				PlayerCommands.Do("tap CellController.OnClick_Buy 1");

				Assert.Equal(cash, Info.User.Cash);
				Assert.Equal(0, dear._itemData._buyItemCount);
				Assert.Empty(Info.Billing.GetInappBuyList());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The package button's popup lists the package row's real-money product; its purchase goes to billing, which
		// answers unpaid.
		[Fact]
		public void ThePackagePopupListsItsProductWhosePurchaseStaysUnpaid()
		{
			try
			{
				GameStart.Fresh("ShopPackage");
				PlayerCommands.Do("tap PackageButtonUI.OnClick_ShopPackage");
				Assert.Equal("Shop_Name_1", Object.FindObjectOfType<ShopPackageUI>()._packageUI[0]._packageName.text);

				PlayerCommands.Do("tap ShopPackageUI.OnClick_BuyPackage1");
				Assert.Equal("ShopPackage_BuyFail", OnScreen.Message<MessageBox1>());
				Assert.Equal(0, Info.ShopPackage.GetPackage(1).BuyCount);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The content shop (from the friend dialog, the alliance shop): a slot bought with medals is sold out and
		// the medals go down by its price; a paid refresh costs the refresh cash and counts.
		[Fact]
		public void TheContentShopBuysWithMedalsAndRefreshesForCash()
		{
			try
			{
				GameStart.Fresh("ShopContent");
				int medals = Info.ItemInven.GetItemAmount_ByItemIndex(15001);
				int cash = Info.User.Cash;
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_FriendBtn");
				PlayerCommands.Do("tap FriendUI.OnClick_ContentShop");
				ContentShopUI shop = UIManager.Instance.FindPopup<ContentShopUI>(eUI.ContentShop);
				int price = Info.ContentShopDat.GetSellingList(eNetData.Common.eContentsType.AllianceShop)[0].TempValue;

				PlayerCommands.Do("tap ContentShopCellController.OnClick_OK 1");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");

				Assert.Equal(medals - price, Info.ItemInven.GetItemAmount_ByItemIndex(15001));
				Assert.Equal((medals - price).ToString(), shop._arenaMedalLabel.text);
				Assert.Equal(0, Info.ContentShopDat.GetSellingList(eNetData.Common.eContentsType.AllianceShop)[0].TempValue);
				Assert.True(OnScreen.Shows("Shop_BuySuccess"));

				int cost = Info.ContentShopDat.GetRefreshCost(0);
				PlayerCommands.Do("tap ContentShopUI.OnClick_RefreshItem");
				PlayerCommands.Do("tap ContentsShopCountUI.OnClick_OK");

				Assert.Equal(cash - cost, Info.User.Cash);
				Assert.Equal(1, Info.ContentShopDat.GetRefreshCount(eNetData.Common.eContentsType.AllianceShop));
				Assert.Equal(price, Info.ContentShopDat.GetSellingList(eNetData.Common.eContentsType.AllianceShop)[0].TempValue);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A slot dearer than the medals held is refused on the client with the shop's money message.
		[Fact]
		public void AContentShopSlotWithoutTheMedalsShowsNoMoney()
		{
			try
			{
				GameStart.Fresh("ShopNoMedals");
				int medals = Info.ItemInven.GetItemAmount_ByItemIndex(15001);
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_FriendBtn");
				PlayerCommands.Do("tap FriendUI.OnClick_ContentShop");
				Assert.True(Info.ContentShopDat.GetSellingList(eNetData.Common.eContentsType.AllianceShop)[1].TempValue > medals);

				PlayerCommands.Do("tap ContentShopCellController.OnClick_OK 2");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");

				Assert.True(OnScreen.Shows("Shop_NoMoney(Shop_Money_Alliance)"));
				Assert.Equal(medals, Info.ItemInven.GetItemAmount_ByItemIndex(15001));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Explore floor 1 with one hero for an hour: the floor counts down, the early finish costs cash and the
		// reward box shows; the floor above the user's level shows its level instead of the setting.
		[Fact]
		public void AFloorExploredForAnHourFinishesEarlyForCashWithItsReward()
		{
			try
			{
				GameStart.Fresh("Explore");
				int cash = Info.User.Cash;
				PlayerCommands.Do("tap Structure.OpenUI BD_EXPLORE");
				ExploreScrollItem[] floors = Object.FindObjectsOfType<ExploreScrollItem>();
				Assert.Equal("Explore_Cell_Req_Lv(30)", floors.Single(x => x.id == 2)._requireUserLevel.text);
				Assert.True(floors.Single(x => x.id == 2)._layers[0].activeSelf);

				PlayerCommands.Do("tap ExploreScrollItem.OnClick_Setting 2");
				PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick 1");
				PlayerCommands.Do("tap ExploreSettingUI.OnClick_Start");

				eNetData.Common.RES_EXPLORE_LIST_DATA floor;
				Assert.True(Info.Explore.isExploring(1, out floor));
				Assert.Single(floor.HeroIDX);
				Assert.Equal(3600, floor.EndTime - floor.StartTime);
				Assert.StartsWith("Explore_Countdown(", floors.Single(x => x.id == 1)._lastExploreTime.text);

				PlayerCommands.Do("tap ExploreScrollItem.OnClick_Done 2");
				PlayerCommands.Do("tap ExploreImmediatelyDoneUI.OnClick_Ok");

				Assert.Equal(cash - 60, Info.User.Cash);
				Assert.False(Info.Explore.isExploring(1, out floor));
				Assert.Equal(1, floor.CashCount);
				Assert.True(OnScreen.Shows("Sys_Arena_SeasonReward01"));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The server refuses a floor above the user's level: nothing starts.
		[Fact]
		public void AFloorAboveTheUsersLevelDoesNotStart()
		{
			try
			{
				GameStart.Fresh("ExploreLevel");
				PlayerCommands.Do("tap Structure.OpenUI BD_EXPLORE");
				PlayerCommands.Do("tap ExploreScrollItem.OnClick_Setting 1");
				PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick 1");
				PlayerCommands.Do("tap ExploreSettingUI.OnClick_Start");

				eNetData.Common.RES_EXPLORE_LIST_DATA floor;
				Assert.False(Info.Explore.isExploring(2, out floor));
				Assert.True(UIManager.Instance.IsOpened(eUI.ExploreSetting));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Trade 10 stones of one kind: the gold goes down by the trade's cost, the stones by 10 (plus the reward
		// stones), and the spent selection is cleared.
		[Fact]
		public void TenSoulStonesTradeForGoldAndARewardStone()
		{
			try
			{
				GameStart.Fresh("Trade");
				int gold = Info.User.Gold;
				long stones = Info.ItemInven.GetItems_byItemType(eDetailItemType.SoulStone).Sum(x => (long)x.Amount);
				PlayerCommands.Do("tap Structure.OpenUI BD_TRADE");
				TradeHeroScrollViewItem[] list = Object.FindObjectsOfType<TradeHeroScrollViewItem>();
				int most = list.Select((item, n) => new { n, count = Info.ItemInven.GetItemAmount_ByItemIndex(item.itemId) }).OrderByDescending(x => x.count).First().n + 1;

				PlayerCommands.Do("tap TradeHeroScrollViewItem.OnClick " + most);
				PlayerCommands.Do("tap TradeSelectSoulStoneUI.OnClick_Ok");
				TradeUI trade = UIManager.Instance.FindPopup<TradeUI>(eUI.Trade);
				Assert.Equal(10, trade._selectSlots[0].soulStoneCount);
				PlayerCommands.Do("tap TradeUI.OnClick_StartTrade");

				AcquiredItemNotification reward = Object.FindObjectOfType<AcquiredItemNotification>();
				Assert.NotNull(reward);
				Assert.Equal(gold - DbManager.Instance._data_TradeTable.getData().gold_cost, Info.User.Gold);
				long after = Info.ItemInven.GetItems_byItemType(eDetailItemType.SoulStone).Sum(x => (long)x.Amount);
				Assert.InRange(stones - 10 - after, -3, -1);
				Assert.All(trade._selectSlots, slot => Assert.Equal(0, slot.id));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Fewer than 10 stones: the trade is not sent and the code's message shows.
		[Fact]
		public void FewerThanTenStonesShowTheLackOfPieces()
		{
			try
			{
				GameStart.Fresh("TradeLack");
				int gold = Info.User.Gold;
				PlayerCommands.Do("tap Structure.OpenUI BD_TRADE");
				PlayerCommands.Do("tap TradeHeroScrollViewItem.OnClick 1");
				PlayerCommands.Do("tap TradeSelectSoulStoneUI.OnClick_DecSoulStone");
				PlayerCommands.Do("tap TradeSelectSoulStoneUI.OnClick_Ok");
				PlayerCommands.Do("tap TradeUI.OnClick_StartTrade");

				Assert.True(OnScreen.Shows("Trade_UI_Alert_Lack_Piece"));
				Assert.Equal(gold, Info.User.Gold);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
