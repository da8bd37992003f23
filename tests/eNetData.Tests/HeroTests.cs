/*
 * Drives the hero screens by named taps and checks the shared GameInfo and the open dialogs
 * afterwards. Each test builds its own scenario with GameStart.Fresh and calls GameStart.Reset in
 * finally, so a failed assertion never leaves state for the next test. OpenHeroInfo taps through
 * to the info dialog, and Shown resolves that dialog back to a HeroSlot by the displayed name.
 * Costs come from the DbManager tables and are compared with the gold or cash change after the
 * taps. The last test calls the server's HttpProcessor directly and reads each result from the
 * callback.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// The heroes from the Player's start: the hero info dialog and what it does (enchant, grade-up, skills, master
	/// hero, history), hero persuade, and the troop organisation screen's deck.
	/// </summary>
	public class HeroTests
	{
		/// <summary>
		/// Every test reads and writes through this one GameInfo instance, so figures saved into
		/// locals before a tap are the "before" values that the asserts compare with.
		/// </summary>
		static GameInfo Game { get { return ns.Single<GameInfo>.Instance; } }

		/// <summary>The hero menu, the owned heroes' tab and a tap on the n-th cell: the info dialog on its hero.</summary>
		static HeroSlot OpenHeroInfo(int cell = 1)
		{
			// cell is 1-based and is appended to the tap command as text, so the default 1 opens
			// the first owned hero's cell.
			PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_HeroBtn");
			PlayerCommands.Do("tap HeroInventoryUI.OnClick_HasHeroesTab");
			PlayerCommands.Do("tap HeroInventoryItemUI.OnClick_Self " + cell);
			return Shown();
		}

		/// <summary>The hero that the info dialog shows: the one of its name.</summary>
		static HeroSlot Shown()
		{
			// The hero is matched by the name label alone, and Single throws unless exactly one
			// owned hero has that name, which fails the calling test.
			string name = UnityEngine.Object.FindObjectOfType<HeroInfoUI>()._heroName.text;
			return Game.HeroInven.GetHeroList().Single(hero => hero.HeroName == name);
		}

		[Fact]
		public void AHeroCellOpensTheInfoDialogWithTheHerosNameLevelAndHp()
		{
			try
			{
				// Each test starts from its own named scenario; the finally block below resets it
				// whatever the outcome.
				GameStart.Fresh("HeroInfo");
				HeroSlot hero = OpenHeroInfo();

				HeroInfoUI ui = UnityEngine.Object.FindObjectOfType<HeroInfoUI>();
				Assert.True(UIManager.Instance.IsOpened(eUI.HeroInfo));
				Assert.Equal(hero.HeroName, ui._heroName.text);
				Assert.Equal("Lv." + hero.Level, ui._heroLevel.text);
				// HP is compared as formatted text, and the first page is cast to the hero page,
				// which holds the total label.
				Assert.Equal(StringUtil.NumberText(hero.MaxHP), ((HeroInfoUI_HeroPage)ui._pages[0])._hpTotal.text);

				// A long press on an enemy's slot shows the hero read-only.
				UIManager.Instance.OpenTargetHeroInfo(hero);
				Assert.Equal(hero.HeroName, UnityEngine.Object.FindObjectOfType<TargetHeroInfoUI>()._heroName.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AnEnchantSpendsTheTablesGoldRaisesTheEnchantLevelAndShowsTheEffect()
		{
			try
			{
				GameStart.Fresh("HeroEnchant");
				HeroSlot hero = OpenHeroInfo();
				int level = hero.EnchantLevel, gold = Game.User.Gold;
				// The table row for level + 1 gives the next step's gold; for example, at enchant
				// level 3 the cost is row 4's require_gold.
				int cost = DbManager.Instance._data_Hero_Enchant.GetData(hero.SlotHeroInfo.enchant_index, level + 1).require_gold;

				PlayerCommands.Do("tap HeroInfoUI.OnClick_HeroEnchant");
				Assert.True(UIManager.Instance.IsOpened(eUI.HeroEnchant));
				PlayerCommands.Do("tap HeroEnchantUI.OnClickOk");

				// The hero is fetched again by ID after the tap so that the new enchant level is
				// read from the inventory.
				Assert.Equal(level + 1, Game.HeroInven.GetHero(hero.HeroID).EnchantLevel);
				Assert.Equal(gold - cost, Game.User.Gold);
				Assert.True(UIManager.Instance.IsOpened(eUI.HeroEnchantEffect));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void BoughtSoulStonesRaiseTheGradeAndAreSpent()
		{
			try
			{
				GameStart.Fresh("HeroGradeUp");
				HeroSlot hero = OpenHeroInfo();
				int stone = hero.SlotHeroInfo.hero_piece_item, cash = Game.User.Cash;
				// The stones owned before the purchase are the baseline for both the purchase
				// check and the spend check.
				Game.ItemInven.GetAmount_ByItemIndex(stone, out long owned);

				PlayerCommands.Do("tap HeroInfoUI_HeroPage.OnClickOpenSoulStoneUI");
				PlayerCommands.Do("tap HeroInfoUI_HeroPage.OnClickBuyHeroSoulStone");
				Game.ItemInven.GetAmount_ByItemIndex(stone, out long bought);
				// The purchase must add exactly the stones that grade 2 requires, and cash falls
				// by the charge cost at buy count 0, the first purchase.
				Assert.Equal(DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.GradeIndex, 2), bought - owned);
				Assert.Equal(cash - DbManager.Instance._data_BuyCountCost.GetChargeSoulStoneCost(0), Game.User.Cash);

				PlayerCommands.Do("tap HeroInfoUI.OnClick_HeroGradeUp");
				PlayerCommands.Do("tap HeroGradeUpUI.OnClickOk");

				Assert.Equal(2, Game.HeroInven.GetHero(hero.HeroID).Grade);
				Game.ItemInven.GetAmount_ByItemIndex(stone, out long left);
				// Grade-up spends exactly the stones bought, so the count returns to what was
				// owned before.
				Assert.Equal(owned, left);
				Assert.True(UIManager.Instance.IsOpened(eUI.HeroGradeUpEffect));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void ASkillLevelUpSpendsAPointAndTheLevelsGold()
		{
			try
			{
				GameStart.Fresh("HeroSkill");
				HeroSlot hero = OpenHeroInfo();
				// The skill's level is saved first because the gold spent is the SkillLevel row
				// for level + 1.
				int points = Game.Skill.SkillPoint, gold = Game.User.Gold, level = hero.ActiveSkill1.Level;

				PlayerCommands.Do("tap HeroInfoUI.OnClick_ShowSkillPage");
				PlayerCommands.Do("tap HeroInfoUI_SkillPage.OnClick_LevelUp_Active1");

				Assert.Equal(level + 1, Game.HeroInven.GetHero(hero.HeroID).ActiveSkill1.Level);
				Assert.Equal(points - 1, Game.Skill.SkillPoint);
				Assert.Equal(gold - DbManager.Instance._data_SkillLevel.GetData(level + 1).requireGold, Game.User.Gold);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void ChangeMasterHeroMakesTheShownHeroTheMaster()
		{
			try
			{
				GameStart.Fresh("HeroMaster");
				// Cell 2 is opened, and the next line checks the precondition that this hero is
				// not already the master.
				HeroSlot hero = OpenHeroInfo(2);
				Assert.NotEqual(hero.HeroID, Game.HeroInven.MasterHeroID);

				PlayerCommands.Do("tap HeroInfoUI.OnClick_ChangeMasterHero");

				Assert.Equal(hero.HeroID, Game.HeroInven.MasterHeroID);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AHistoryRowReachedByTheEnchantLevelGivesItsRewardOnce()
		{
			try
			{
				GameStart.Fresh("HeroHistory");
				// A cell that shows an enchant level.
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_HeroBtn");
				PlayerCommands.Do("tap HeroInventoryUI.OnClick_HasHeroesTab");
				// FindIndex gives a 0-based array index and + 1 makes it the 1-based cell number
				// the tap takes; with no match it gives -1, so cell becomes 0.
				int cell = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<HeroInventoryItemUI>(), c => c._enchant.gameObject.activeInHierarchy && c._enchant.text != "") + 1;
				PlayerCommands.Do("tap HeroInventoryItemUI.OnClick_Self " + cell);
				HeroSlot hero = Shown();

				PlayerCommands.Do("tap HeroInfoUI.OnClick_ShowHistoryPage");
				HeroHistoryItem row = UnityEngine.Object.FindObjectOfType<HeroHistoryItem>();
				// The reward button must be enabled before the tap and disabled after it, which
				// shows that the reward is given once.
				Assert.True(row._rewardBt.isEnabled);
				PlayerCommands.Do("tap HeroHistoryItem.OnClick_OpenStoryMode");

				Assert.Equal(1, Game.HeroInven.GetHero(hero.HeroID).EnchantRewardStep);
				Assert.Equal("Post_GetReward", OnScreen.Message<MessageBox1>());
				Assert.False(row._rewardBt.isEnabled);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void PersuadeOffersThreeHeroesAGoldTryRaisesTheNextCostACashTryWinsTheSoulStones()
		{
			try
			{
				GameStart.Fresh("HeroPersuade");
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_HeroPersuadeBtn");
				HeroPersuadeData persuade = Game.HeroPersuade;
				// The data and the screen must agree: three offers and three card objects.
				Assert.Equal(3, persuade.HeroCount);
				Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<HeroPersuadeUI_Card>().Length);

				// The first gold try of the table never succeeds: the gold is spent and the next try costs more.
				PersuadeHero first = persuade.GetHeroAt(0);
				int gold = Game.User.Gold, cost = first.GoldCost;
				PlayerCommands.Do("tap HeroPersuadeUI_Card.OnClick_Card 1");
				PlayerCommands.Do("tap HeroPersuadeUI_Card.OnClick_GoldPersuade 1");
				// The checks follow a 60-frame advance rather than coming straight after the tap.
				PlayerCommands.Do("frames 60");
				Assert.Equal(gold - cost, Game.User.Gold);
				Assert.Equal(1, first.PersuadeCount);
				// first.GoldCost is read again after the try and must exceed the cost saved before
				// it.
				Assert.True(first.GoldCost > cost);
				Assert.False(first.IsGetHero);

				PersuadeHero second = persuade.GetHeroAt(1);
				int cash = Game.User.Cash;
				Game.ItemInven.GetAmount_ByItemIndex(second.SoulStoneID, out long owned);
				PlayerCommands.Do("tap HeroPersuadeUI_Card.OnClick_CashPersuade 2");
				// The cash try asks for confirmation in a MessageBox2 before it is carried out.
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				PlayerCommands.Do("frames 60");
				Assert.True(second.IsGetHero);
				Assert.Equal(cash - second.CashCost, Game.User.Cash);
				Game.ItemInven.GetAmount_ByItemIndex(second.SoulStoneID, out long stones);
				// The win adds exactly SoulStoneCount stones to the stack owned before it.
				Assert.Equal(owned + second.SoulStoneCount, stones);

				// New offers for cash, at the refresh count's price.
				cash = Game.User.Cash;
				PlayerCommands.Do("tap HeroPersuadeUI.OnClick_RefreshHero");
				PlayerCommands.Do("tap MessageBoxAmount.OnClick_Ok");
				PlayerCommands.Do("frames 60");
				// The refresh is charged at refresh count 0, and the count then becomes 1.
				Assert.Equal(cash - DbManager.Instance._data_BuyCountCost.GetHeroPersuadeRefreshCost(0), Game.User.Cash);
				Assert.Equal(1, persuade.HeroRefreshCount);
				Assert.True(persuade.HasHero());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void TheDeckScreenSavesASwappedHeroAndRefusesAnUnchangedDeck()
		{
			try
			{
				GameStart.Fresh("HeroDeck");
				// The arena's start button opens the deck screen on the arena deck.
				UIManager.Instance.OpenArenaDeckSettingUI(eArenaMode.ARENA_RANK);
				// The deck screen is opened by a direct call rather than a tap, so one host step
				// runs before it is checked as open.
				PlayerHost.Step();
				Assert.True(UIManager.Instance.IsOpened(eUI.TroopOrganization));

				PlayerCommands.Do("tap TroopOrganizationUI.OnClick_Save");
				// Saving with no change is refused with its message, which must be dismissed
				// before the next tap.
				Assert.Equal("HeroDeck_NoChangedHero", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap TroopOrganizationUI.OpenPositionUI");
				Assert.True(UIManager.Instance.IsOpened(eUI.HeroPosInfo));
				PlayerCommands.Do("tap HeroPosInfoUI.CloseUI");

				InventoryDeck deck = Game.HeroDeck.GetDeck(eHeroDeckType.Arena);
				TroopOrganizationUIHeroInvenItem[] cells = UnityEngine.Object.FindObjectsOfType<TroopOrganizationUIHeroInvenItem>();
				// outCell is the first cell whose hero is not in the arena deck and inCell the
				// first whose hero is; both are 1-based, so the next line subtracts 1 to index the
				// array.
				int outCell = Array.FindIndex(cells, c => deck.FindSlot(c.HeroID) < 0) + 1;
				int inCell = Array.FindIndex(cells, c => deck.FindSlot(c.HeroID) >= 0) + 1;
				int added = cells[outCell - 1].HeroID, removed = cells[inCell - 1].HeroID;

				// Tapping the deck member and then the outsider swaps them before the save.
				PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick " + inCell);
				PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick " + outCell);
				PlayerCommands.Do("tap TroopOrganizationUI.OnClick_Save");

				Assert.Equal("HeroDeck_Saved", OnScreen.Message<MessageBox1>());
				Assert.True(deck.FindSlot(added) >= 0);
				Assert.True(deck.FindSlot(removed) < 0);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		[Fact]
		public void AnEnchantWithoutTheGoldIsRefusedWithItsMessage()
		{
			try
			{
				GameStart.Fresh("HeroEnchantNoGold");
				HeroSlot hero = OpenHeroInfo();
				int level = hero.EnchantLevel;
				// Gold is forced to zero so that any enchant cost is unaffordable.
				Game.User.Gold = 0;

				PlayerCommands.Do("tap HeroInfoUI.OnClick_HeroEnchant");

				Assert.Equal("HeroEnchant_NoCost", OnScreen.Message<MessageBox1>());
				Assert.False(UIManager.Instance.IsOpened(eUI.HeroEnchant));
				Assert.Equal(level, Game.HeroInven.GetHero(hero.HeroID).EnchantLevel);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		/// <summary>The offline server's refusals: what it answers fails the request and changes nothing.</summary>
		[Fact]
		public void TheServerRefusesASkillWithoutPointsASoulStoneBuyPastTheVipLimitAndADeckOfAnotherUsersHero()
		{
			try
			{
				GameStart.Fresh("HeroRefusals");
				HttpProcessor request = GameServer.Instance.Request;
				HeroSlot hero = Game.HeroInven.GetHeroAt(0);
				// state starts at success and each callback overwrites it, so the asserts after
				// each call read that call's result.
				eNetData.Common.eResType state = eNetData.Common.eResType.ERROR_SUCCESS;

				int gold = Game.User.Gold;
				Game.Skill.SkillPoint = 0;
				request.request_SkillLevelUp(hero.HeroKey, hero.ActiveSkill1.SkillIndex, (data, s) => state = s);
				Assert.Equal(eNetData.Common.eResType.ERROR_FAIL, state);
				Assert.Equal(gold, Game.User.Gold);

				// VIP row 0's HeroBuy is the number of purchases allowed; for example, with 3,
				// calls 1 to 3 must leave success and a 4th must fail.
				int buys = DbManager.Instance._data_Vip_Table.GetData(0).HeroBuy;
				for (int i = 0; i < buys; i++)
					request.request_HeroStoneGotcha(hero.HeroID, (data, s) => state = s);
				Assert.Equal(eNetData.Common.eResType.ERROR_SUCCESS, state);
				request.request_HeroStoneGotcha(hero.HeroID, (data, s) => state = s);
				Assert.Equal(eNetData.Common.eResType.ERROR_FAIL, state);

				InventoryDeck deck = new InventoryDeck();
				// The arena deck is saved with hero ID 1004 in it, and the server must refuse it.
				deck.SetSlot(1004, 0, 0, 0);
				request.request_SaveHeroDeck(deck, eHeroDeckType.Arena, (data, s) => state = s);
				Assert.Equal(eNetData.Common.eResType.ERROR_FAIL, state);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
