/*
 * Handles taps on a shop cell: a tap on an enabled cell that has item data asks for purchase
 * confirmation and, on OK, sends the buy request through ContentShopUI, while press and release
 * show and hide the item tooltip.
 */
using UnityEngine;

public class ContentShopCellController : CCellController {   
    
    public void OnClick_OK()
    {
        if(_IsEnable)
        {
            // Blocking scroll touches and stopping the glide keep the list still under the popup;
            // both callbacks clear the flag again.
            _tableController._IsPopupOpen = true;
            _tableController.OnStopScrolling();

            if (ItemData != null)
            {
                UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Buy"), StringUtil.GetString("Shop_BuyAsk", StringUtil.GetString(ItemData.name)), 

                new MessageBoxOkCallback(delegate {
                    {
                        // Passes the shop type, the cell's list index and the item's index.
                        _instance.OnRequestBuyItem((int)_instance.ShopType, ListIndex, ItemData.index);
                        _tableController._IsPopupOpen = false;
                    }
                }),

                new MessageBoxCancelCallback(delegate {
                    {
                        _tableController._IsPopupOpen = false;
                    }

                }));
            }
            
        }
        
    }

    public void OnPressed()
    {
        UIManager.Instance.ShowItemTooltip(ItemData, ItemAmount, this._image.transform.position, _image.localSize);
    }

    public void OnRelease()
    {
        UIManager.Instance.CloseTooltip();
    }
}
