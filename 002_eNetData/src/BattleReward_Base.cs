/*
 * Shared base for battle result reward panels. Subclasses call ResetUIs to hide every reward slot,
 * then SetReward to fill the slots in order from a server item list. OpenLoseHelpPanel is a
 * coroutine that opens the lose-help UI after half a second. The slot list is shared state that
 * SetReward always fills from index 0.
 */
using eNetData.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BattleReward_Base : MonoBehaviour
{
    public GameObject _btnExit;
    public List<ItemRewardUI> _itemRewardUIList;
    public UIButton _exitBt;

    protected virtual void ResetUIs()
    {
        foreach (ItemRewardUI ui in this._itemRewardUIList)
        {
            ui.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Walks the items with a separate slot cursor, so skipped entries leave no gaps. For example,
    /// with slots [A, B] and items [x, y with TempValue 99999999, z], x goes to A and z to B. Stops
    /// when the slots run out.
    /// </summary>
    protected void SetReward( List<GameItemData> gameItemDataList)
    {
        if (null == gameItemDataList)
            return;

        ItemRewardUI _itemRewardUI = null;
        ItemInfo item = null;
        GameItemData gameItem = null;

        UISpriteData itemSpData = null;

        int showViewIndex = 0;

        for (int i = 0; i < gameItemDataList.Count; i++)
        {
            //보물상자는 트인놈이 없다. 출력하지 않는다.
            if (showViewIndex >= _itemRewardUIList.Count)
            {
                break;
            }
            gameItem = gameItemDataList[i];
            // Entries with this TempValue are skipped here. BattleReward_CardSelect.SetRewardItem
            // shows only such entries.
            if (gameItem.TempValue == 99999999)
            {
                continue;
            }
            _itemRewardUI = _itemRewardUIList[showViewIndex];
            _itemRewardUI.gameObject.SetActive(true);

            item = DbManager.Instance._data_Item_List.GetData(System.Convert.ToInt32(gameItem.ItemCode));

            if (null == item)
            {
                NSDebug.DebugLogError("Not Reward ItemInfo");
                // Returns with this slot already activated, so later items in the list are not
                // processed.
                return;
            }

            _itemRewardUI._itemIndex = System.Convert.ToInt32(gameItem.ItemCode);

            int curItemCount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(_itemRewardUI._itemIndex);
            // The label shows the gained amount, then the inventory amount plus the gain in
            // brackets. For example, 40 owned and 10 gained becomes the numbers 10 and 50.
            int afterGetItemCount = curItemCount + gameItem.ItemCount;

            _itemRewardUI._itemCountLb.text = StringUtil.NumberText<int>(gameItem.ItemCount) + "(" + StringUtil.NumberText<int>(afterGetItemCount) + ")";
            
            if (null != _itemRewardUI._slotSp)
            {
                _itemRewardUI._slotSp.color = ItemSlotUtil.GetSlotColor(item);
            }

            // The sprite name only changes when the slot's atlas contains the icon; otherwise the
            // previous sprite stays.
            itemSpData = _itemRewardUI._itemSp.atlas.GetSprite(item.icon_resouce);
            if (null != itemSpData)
            {
                _itemRewardUI._itemSp.spriteName = item.icon_resouce;
            }
            showViewIndex++;
        }
    }




    public IEnumerator OpenLoseHelpPanel()
    {
        yield return new WaitForSeconds(0.5f);
        LoseHelpUI ui = BattleUI.Instance.GetUI(BattleUI_ID.LOSE_HELP_UI) as LoseHelpUI;
        ui.OpenUI();
    }
}
