/*
 * Pop-up for choosing which hero receives an equipment item. Open stores the item and shows the
 * pop-up, and OnPostShow sizes the scroll list to the hero count. A hero row calls EquipItem,
 * which opens a confirmation with the item that hero currently wears in that equip position.
 */
using UnityEngine;

public class ItemInventoryUI_SelectHero_Equip : wUIElement
{
    public UIInfiniteScrollView _scrollView;
    private ItemSlot _equipItem;
     
    public void Open(ItemSlot equipItem)
    {
        // The stored item is cleared first, so a rejected call leaves no earlier item behind.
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
        {
            return;
        }

        if (_equipItem == null || _equipItem.IsEmpty())
        {
            return;
        }

        var itemEquipConfirmUI = UIManager.Instance.CreatePopup(eUI.ItemEquipmentConfirm) as ItemEquipmentConfirmUI;
        if (itemEquipConfirmUI != null)
        {
            // The item already worn at the same equip index is passed on so the confirmation can
            // show what will be replaced.
            ItemSlot outItem = hero.GetEquipItemAt(_equipItem.GetEquipIndex());
            itemEquipConfirmUI.OpenEquip(hero, outItem, _equipItem);
        }
    }
     
    public override void OnPostShow()
    {
        base.OnPostShow();
        
        if (_scrollView != null)
        {
            int itemCount = ns.Single<GameInfo>.Instance.HeroInven.HeroCount;
            _scrollView.SetItemCount(itemCount);
        }
    }
     
    public void OnClick_Close()
    {
        SetVisible(false);
    }
}
