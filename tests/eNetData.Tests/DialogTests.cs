using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// A dialog of the started game, from the Player's own prefabs.
	/// </summary>
	[Collection("Started game")]
	public class DialogTests
	{
		/// <summary>The level labels of the hero cells in list order: rows top to bottom, cells left to right.</summary>
		static List<string> ShownLevels(HeroInventoryUI ui)
		{
			return ui._scrollView.GetComponentsInChildren<UIInfiniteScrollItem>()
				.OrderBy(row => row.itemDataIndex)
				.SelectMany(row => row.GetComponent<HeroInventoryItemBagUI>()._itemGrid.GetComponentsInChildren<HeroInventoryItemUI>()
					.OrderBy(cell => cell.transform.localPosition.x))
				.Select(cell => cell._level.gameObject.activeSelf ? cell._level.text : "")
				.ToList();
		}

		/// <summary>What the cells should show: the level of an owned hero, nothing for one not yet owned.</summary>
		static List<string> Levels(IEnumerable<HeroSlot> heroes)
		{
			return heroes.Select(hero => GameInfo.Instance.HeroInven.HasHero(hero.HeroID) ? "Lv." + hero.Level : "").ToList();
		}

		[Fact]
		public void TheHeroMenuOpensTheInventoryOnTheUsersHeroesItsTabShowsTheOwnedOnesAndCloseShutsIt()
		{
			HeroInventory heroes = GameInfo.Instance.HeroInven;

			TerritoryUIManager.Instance.territoryUIAccountMenu.OnClick_HeroBtn();
			PlayerHost.Step();

			HeroInventoryUI ui = UIManager.Instance.FindPopup<HeroInventoryUI>(eUI.HeroInventory);
			Assert.True(UIManager.Instance.IsOpened(eUI.HeroInventory));
			Assert.Equal(Levels(heroes.GetCurrentTabHeroes()), ShownLevels(ui));
			Assert.Equal("btn_015", ui._tabAllHeroes.normalSprite);

			ui.OnClick_HasHeroesTab();
			PlayerHost.Step();

			Assert.Equal(eHeroInventoryTab.HasHero, heroes.CurrentTab);
			Assert.Equal(Levels(heroes.GetCurrentTabHeroes()), ShownLevels(ui));
			Assert.Equal(heroes.HeroCount, ShownLevels(ui).Count);
			Assert.Equal(new[] { "btn_017", "btn_015" }, new[] { ui._tabAllHeroes.normalSprite, ui._tabHasHeroes.normalSprite });

			ui.OnClick_Close();
			PlayerHost.Step();

			Assert.False(UIManager.Instance.IsOpened(eUI.HeroInventory));
			Assert.Null(UIManager.Instance.FindPopup(eUI.HeroInventory));
		}
	}
}
