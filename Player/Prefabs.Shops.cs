using UnityEngine;

/// <summary>
/// The parts of the shops, the explore and the trade dialogs: the cash shop's and the content shop's cell tables,
/// the explore floors and hero choice, the trade's soul stone list and slots.
/// </summary>
public static partial class GamePrefabs
{
	static void RegisterShops()
	{
		// ShopMain: its scroll controller lays the shop's own cells out under a rect.
		Part<CashShopUI>(ui =>
		{
			ScrollController scroll = ui._scrollcontroller;
			Object.DestroyImmediate(scroll._Instance_CashShopUI.gameObject);
			scroll._Instance_CashShopUI = ui;
			scroll._parent = scroll._parent.gameObject.AddComponent<RectTransform>();
		});
		Part<CellController>(cell => cell.gameObject.AddComponent<RectTransform>());

		// The content shop's controller is found by its name; its cells are rects too.
		Part<ContentShopUI>(ui =>
		{
			CScrollController scroll = ui._scrollcontroller;
			scroll.gameObject.name = "ScrollController";
			scroll._Instance = ui;
			scroll._parent = scroll._parent.gameObject.AddComponent<RectTransform>();
		});
		Part<ContentShopCellController>(cell => cell.gameObject.AddComponent<RectTransform>());

		// Explore: a floor cell whose three layers (level required, done, setting) hold their own widgets.
		Part<ExploreUI>(ui =>
		{
			ui._scrollView._scrollView = Child<UIScrollView>(ui.gameObject, "ScrollView");
			ui._scrollView._grid = Child<UIGrid>(ui._scrollView._scrollView.gameObject, "Grid");
			ExploreScrollItem floor = Child<ExploreScrollItem>(Stored(ui.gameObject), "Floor");
			floor._layers.AddRange(new[] { new GameObject("RequireLevel"), new GameObject("Done"), new GameObject("Setting") });
			floor._layers.ForEach(layer => layer.transform.parent = floor.transform);
			floor._requireUserLevel.transform.parent = floor._layers[0].transform;
			foreach (Component done in new Component[] { floor._progressExploreTime, floor._lastExploreTime, floor._doneButton, floor._doneButtonLabel })
				done.transform.parent = floor._layers[1].transform;
			floor._exploreFloorName.transform.parent = floor._layers[2].transform;
			ui._scrollView._itemPrefab = floor.gameObject;
		});

		// Explore setting: the time tabs, the hero slots and the hero list, a row of hero cells.
		Part<ExploreSettingUI>(ui =>
		{
			ui._exploreTimeTab.AddRange(Children<UIButton>(ui.gameObject, "TimeTab", 3));
			ui._selectSlots.AddRange(Children<ExploreSettingCommonSlot>(ui.gameObject, "Slot", 4));
			UIInfiniteScrollView list = Child<UIInfiniteScrollView>(ui.gameObject, "HeroList");
			list.maxPerLine = 4;
			ui._scrollView._scrollView = list;
			// The row's cells show the explore's own slot item.
			TroopOrganizationUIHeroInven row = Template<TroopOrganizationUIHeroInven>(list.itemPrefab);
			TroopOrganizationUIHeroInvenItem cell = Child<TroopOrganizationUIHeroInvenItem>(Stored(row.gameObject), "Hero");
			row.heroItemPrefab = cell.gameObject;
			Object.DestroyImmediate(cell.item.gameObject);
			cell.item = Child<ExploreSettingSlotItem>(cell.gameObject, "item");
			cell.item._gradeBg.AddComponent<UISprite>();
		});

		// Trade: the chosen stones' slots and the list of the user's soul stones.
		Part<TradeUI>(ui =>
		{
			ui._selectSlots.AddRange(Children<TradeCommonSlot>(ui.gameObject, "Slot", 5));
			ui._scrollView._scrollView = Child<UIScrollView>(ui.gameObject, "ScrollView");
			ui._scrollView._grid = Child<UIGrid>(ui._scrollView._scrollView.gameObject, "Grid");
			ui._scrollView._scrollViewItemPrefab = Child<TradeHeroScrollViewItem>(Stored(ui.gameObject), "SoulStone");
		});

		// The package popup: a package's slot (its name, price and buy button) and its place in a group of one.
		Part<ShopPackageUI>(ui =>
		{
			ui._packageUI = new[] { Fields<ShopPackageUI_Package>(ui.gameObject, "Package") };
			ui._posInfo_1EA = Places(ui.gameObject, "PosInfo", 1);
		});
	}

	/// <summary>
	/// A hidden holder for the templates that a list copies as they are (active), so that only the copies show.
	/// </summary>
	static GameObject Stored(GameObject parent)
	{
		GameObject holder = new GameObject("Templates");
		holder.transform.parent = parent.transform;
		holder.SetActive(false);
		return holder;
	}
}
