/*
 * Shows one reward item. SetItemInfo sets the slot colour, icon and formatted count from an item
 * table entry, or resets them through Clear when the entry is null. OnPress_Item shows the stored
 * entry as a tooltip at the slot's position and size.
 */
using UnityEngine;

public class ImmediatelyClearResultUIReward : MonoBehaviour
{
    public UISprite sprIcon;
    public UILabel lbCount;
    public UISprite _itemSlot;

    private ItemInfo _info;

    #region Override
    public void Clear()
    {
        if (lbCount != null)
        {
            lbCount.text = string.Empty;
        }

        if (_itemSlot != null)
        {
            _itemSlot.color = ItemSlotUtil.GetDefaultSlotColor();
        }

        if (sprIcon != null)
        {
            sprIcon.spriteName = string.Empty;
        }
    }
    #endregion Override

    public void SetItemInfo(ItemInfo info, int itemCount)
    {
        // On null, only the widgets are reset; _info keeps any earlier value, and OnPress_Item
        // still uses it.
        if (info == null)
        {
            Clear();
        }
        else
        {
            _info = info;

            if (_itemSlot != null)
            {
                _itemSlot.color = ItemSlotUtil.GetSlotColor(info);
            }

            SetIcon(info.icon_resouce);
            SetCount(itemCount);
        }
    }

    public void SetIcon(string sprite_name)
    {
        if (sprIcon != null)
        {
            sprIcon.spriteName = sprite_name;
        }
    }

    public void SetCount(int count)
    {
        if (this.lbCount != null)
        {
            lbCount.text = StringUtil.NumberText(count);
        }
    }

    public void OnPress_Item()
    {
        if (_info == null)
        {
            return;
        }

        UIManager.Instance.ShowItemTooltip(_info, this._itemSlot.transform.position, this._itemSlot.localSize);
    }
}
