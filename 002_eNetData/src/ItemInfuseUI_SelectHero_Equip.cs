/*
 * Holds an equipment item picked for equipping and shows a hero list sized to the hero inventory.
 * When a hero is chosen, it opens a confirmation popup with that hero's current item in the same
 * equip slot. Open must succeed first, or EquipItem does nothing.
 */
using UnityEngine;

using eNetData.Common;

public class ItemInfuseUI_SelectHero_Equip : wUIElement
{
	public UIInfiniteScrollView _scrollView = null;
	
	private ItemSlot _equipItem = null;
	
	public void Open(ItemSlot equipItem)
	{
		_equipItem = null;
		if (equipItem == null || equipItem.IsEmpty())
		{
			return;
		}
		
		_equipItem = equipItem;
		SetVisible(true);
	}
	
	public void EquipItem(HeroSlot hero)
	{
		if (hero == null || hero.IsEmpty())
			return;

		if (_equipItem == null || _equipItem.IsEmpty())
			return;
		
		ItemEquipmentConfirmUI ui = UIManager.Instance.CreatePopup(eUI.ItemEquipmentConfirm) as ItemEquipmentConfirmUI;
		if (ui != null)
		{
			// The hero's item in the slot this equipment occupies is passed along so the popup can
			// compare it with the new item.
			ItemSlot oldItem = hero.GetEquipItemAt(_equipItem.GetEquipIndex());

			ui.OpenEquip(hero, oldItem, _equipItem);
		}
	}

	#region Override

	public override void OnPostShow()
	{
		base.OnPostShow();
		
		if (_scrollView != null)
		{
			int heroCount = ns.Single<GameInfo>.Instance.HeroInven.HeroCount;
			_scrollView.SetItemCount(heroCount);
		}
	}

	#endregion
	
	#region click
	
	public void OnClick_Close()
	{
		SetVisible(false);
	}
	
	#endregion
}
