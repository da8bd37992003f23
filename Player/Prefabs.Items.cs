using UnityEngine;

/// <summary>
/// The item screens' parts: the inventory's rows and cells, tab buttons and socket lines, the hero
/// pick's rows, the equipment screens' option and socket lines, the item navigation's places, and
/// the item summon's rows and result cards.
/// </summary>
public static partial class GamePrefabs
{
	static void RegisterItems()
	{
		Part<ItemInventoryUI>(ui =>
		{
			ui._scrollView.maxPerLine = 5;
			Cell<ItemInventoryItemUI>(Template<ItemInventoryItemBag>(ui._scrollView.itemPrefab));
			ui._tabButtons = Children<UIButton>(ui.gameObject, "_tab", 5);
			ui._itemInfo._socketOption = Children<ItemInventoryUI_ItemInfo_SocketItemOption>(ui._itemInfo.gameObject, "_socketOption", 2);
			ui._selectHero._scrollView.maxPerLine = 1;
			ItemInventoryUI_SelectHero_EquipItemBag heroRow = Template<ItemInventoryUI_SelectHero_EquipItemBag>(ui._selectHero._scrollView.itemPrefab);
			heroRow._itemPrefab = OwnPrefab<ItemInventoryUI_SelectHero_EquipItem>(heroRow._itemPrefab);
		});
		Part<ItemInventoryUI_SelectHero_EquipItem>(cell =>
		{
			cell._slotImage = Children<UISprite>(cell.gameObject, "_slotImage", 4);
			cell._itemImage = Children<UISprite>(cell.gameObject, "_itemImage", 4);
			cell._Grade_Back.AddComponent<UISprite>();
		});
		Part<ItemInventoryUI_ItemInfo_SocketItemOption>(line => line._options = Children<UILabel>(line.gameObject, "_option", 2));
		Part<ItemEquipmentConfirmUI>(ui =>
		{
			ui._oldItem_Options = Children<UILabel>(ui.gameObject, "_oldItem_Option", 2);
			ui._newItem_Options = Children<UILabel>(ui.gameObject, "_newItem_Option", 2);
		});
		Part<ItemEquipmentTakeOffUI>(ui => ui._item_Options = Children<UILabel>(ui.gameObject, "_item_Option", 2));
		Part<ItemEquipmentUI>(ui =>
		{
			ItemEquipmentUI_ItemInfo_OldItem old = ui._oldItemInfo;
			old._socketButton = Children<UIButton>(old.gameObject, "_socketButton", 2);
			old._socketButtonText = Children<UILabel>(old.gameObject, "_socketButtonText", 2);
			old._socketSelect = Places(old.gameObject, "_socketSelect", 2);
			old._socketOption = Children<ItemEquipmentUI_ItemInfo_Option>(old.gameObject, "_socketOption", 2);
			ui._newItemInfo._socketOption = Children<ItemEquipmentUI_ItemInfo_Option>(ui._newItemInfo.gameObject, "_socketOption", 2);
			ui._itemList._scrollView.maxPerLine = 1;
			Template<ItemEquipmentUI_ItemListItem>(ui._itemList._scrollView.itemPrefab);
		});
		Part<ItemEquipmentUI_ItemInfo_Option>(line => line._options = Children<UILabel>(line.gameObject, "_option", 2));

		// The infuse screen's material list: rows of material cells.
		Part<ItemInfuseUI>(ui =>
		{
			ui._scrollView.maxPerLine = 5;
			Cell<ItemInfuseUI_MaterialItem>(Template<ItemInventoryItemBag>(ui._scrollView.itemPrefab));
			ui._itemInfo._socketOption = Children<ItemInfuseUI_ItemInfo_SocketItemOption>(ui._itemInfo.gameObject, "_socketOption", 2);
		});

		// The item navigation's place list: a row per place, its template a prefab of its own.
		Part<ItemNaviUI>(ui =>
		{
			Panel(ui._scrollView, ui.gameObject, "Places");
			ui._scrollView._itemPrefab = OwnPrefab<ItemNaviItemUI>(ui._scrollView._itemPrefab);
		});

		// The item summon: a row per summon, with its two backgrounds; the row finds its popup and
		// scroll item itself, so those stay empty, as does the popup's last-used row. The result
		// holds one card for a single summon and ten for ten.
		// Each card set and each row's free, discount and paid buttons stand in the container that
		// the code shows or hides; the ten cards show the ten draws in turn.
		Part<ItemSummonUI>(ui =>
		{
			ui._scrollView.maxPerLine = 1;
			Template<ItemSummonUI_Item>(ui._scrollView.itemPrefab);
			Object.DestroyImmediate(ui._item.gameObject);
			ui._item = null;
			ui._result.reqItem_Value1 = Children<ItemSummonUI_ResultItem>(ui._result.objReqItem_Value1, "reqItem_Value1_", 1);
			ui._result.reqItem_Value10 = Children<ItemSummonUI_ResultItem>(ui._result.objReqItem_Value10, "reqItem_Value10_", 10);
			for (int i = 0; i < ui._result.reqItem_Value10.Length; i++)
				ui._result.reqItem_Value10[i]._itemIndex = i;
			ui._result.RetryBuyBtn.AddComponent<UIButton>();
		});
		Part<ItemSummonUI_Item>(row =>
		{
			Object.DestroyImmediate(row._parents.gameObject);
			Object.DestroyImmediate(row._scrollItem.gameObject);
			row._parents = null;
			row._scrollItem = null;
			row._objBackGround = Places(row.gameObject, "_objBackGround", 2);
			Into(row._objFreeBtn, row._btRequireFreeItem_Value1, row._sprRequireFreeItem_Value1, row._lbDescription_RequireFreeItem);
			Into(row._objDiscountBtn, row._btRequireDisItem_Value1, row._sprRequireDisItem_Value1, row._lbDescription_RequireDisItem);
			Into(row._objPaidBtn, row._btRequireItem_Value1, row._sprRequireItem_Value1, row._btRequireItem_Value10, row._sprRequireItem_Value10);
		});
		// A card's faces by grade (0 and 3 are shown); each back carries its grade icon.
		// The card opens by the animator of its SellCardItem child.
		Part<ItemSummonUI_ResultItem>(card =>
		{
			Child<Animator>(card.gameObject, "SellCardItem");
			card._frontCard = Places(card.gameObject, "_frontCard", 4);
			card._backCard = Places(card.gameObject, "_backCard", 4);
			foreach (GameObject back in card._backCard)
				Child<UISprite>(back, "img_CardGradeIcon");
		});
	}

	static void Cell<T>(ItemInventoryItemBag row) where T : Component
	{
		row._itemPrefab = OwnPrefab<T>(row._itemPrefab);
	}

	/// <summary>The parts that a container shows and hides with it, moved under it.</summary>
	static void Into(GameObject container, params Component[] parts)
	{
		foreach (Component part in parts)
			part.transform.parent = container.transform;
	}
}
