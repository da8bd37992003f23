/*
 * Lets the user pick a hero for an equipment item. Open stores the item and shows the panel,
 * OnPostShow sizes the hero list to the hero count, and EquipItem hands the chosen hero to a
 * confirmation popup.
 */
using UnityEngine;
using System;
using eNetData.Common;

public class ItemCompositeUI_SelectHero_Equip : wUIElement
{
	public UIInfiniteScrollView _scrollView;

	private ItemSlot _equipItem = null;

	public void Open(ItemSlot equipItem)
	{
		// Cleared first so that a null or empty item leaves nothing from a previous open.
		_equipItem = null;

		if (equipItem == null || equipItem.IsEmpty() == true)
		{
			return;
		}

		_equipItem = equipItem;

		SetVisible(true);
	}

	public void EquipItem(HeroSlot hero)
	{
		if (hero == null || hero.IsEmpty() == true)
		{
			return;
		}

		if (_equipItem == null || _equipItem.IsEmpty() == true)
		{
			return;
		}

		ItemEquipmentConfirmUI ctrlIcu = UIManager.Instance.CreatePopup(eUI.ItemEquipmentConfirm) as ItemEquipmentConfirmUI;
		if (ctrlIcu != null)
		{
			// The hero's current item at the slot this equipment belongs to is passed along with
			// the new one.
			ItemSlot slot = hero.GetEquipItemAt(_equipItem.GetEquipIndex());
			ctrlIcu.OpenEquip(hero, slot, _equipItem);
		}
	}

	public override void OnPostShow()
	{
		base.OnPostShow();
		
		if (_scrollView != null)
		{
			int count = ns.Single<GameInfo>.Instance.HeroInven.HeroCount;
			_scrollView.SetItemCount(count, false);
		}
	}

	public void OnClick_Close()
	{
		SetVisible(false);
	}
}
