/*
 * Reward slot that, when pressed, looks up its item by _itemIndex and shows the item tooltip at
 * the icon. An index of zero or below, or an unknown item, shows nothing.
 */
using UnityEngine;

public class ItemRewardUI : MonoBehaviour
{
    public UISprite _slotSp;
    public UISprite _itemSp;
    public UILabel _itemCountLb;

    public int _itemIndex;

    public void OnPress_Item()
    {
        if (_itemIndex <= 0)
        {
            return;
        }

        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(_itemIndex);

        if (null == itemInfo)
        {
            return;
        }
                
        UIManager.Instance.ShowItemTooltip(itemInfo, _itemSp.transform.position, _itemSp.localSize);
    }
}
