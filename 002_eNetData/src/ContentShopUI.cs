/*
 * Runs the dialog for one content shop, whose type must be set through ShopType or SetShopType
 * before opening. OnOpen loads the player's VIP row and starts SetResetItem. SetResetItem measures
 * the time left until the stored reset time plus a buffer of 20, and asks the server for a free
 * refresh if that moment has passed. It then re-registers the ContentShopReset timer task and
 * redraws. Each refresh and buy request sets _busy, sends the request with a callback and yields
 * every frame until the callback clears _busy. Success callbacks update GameInfo data and call
 * OnRefreshContentShopUI, which rebuilds the labels and scroll list from that data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class ContentShopUI : wUIDialog {
    /// <summary>
    /// Set when a refresh or buy request is sent and cleared by its server callback, while the
    /// requesting coroutine waits on it; all three request coroutines share this one flag.
    /// </summary>
    private bool _busy = false;
    public CScrollController _scrollcontroller;
    public UILabel _arenaMedalLabel;
    public UILabel _cashLabel;
    /// <summary>
    /// Refreshes already used for the current shop type, copied from ContentShopDat by
    /// SetRefreshCost; it picks both the price shown in the refresh popup and the cash charged for
    /// a paid refresh.
    /// </summary>
    [HideInInspector]
    public int _refreshCount = 0;
    [HideInInspector]
    public Vip_TableInfo _vipInfo;
    public UISprite _medalSprite;
    private eContentsType _shopType;
    [HideInInspector]
    public eContentsType ShopType
    {
        get { return _shopType; }
        set { _shopType = value; }
    }
    public UILabel _remainTimeLabel;
    private long _remainTime = 0;
    /// <summary>
    /// Seeded in SetResetItem before any refresh runs, then reduced every frame by Update.
    /// </summary>
    private float _countdownTime = 0;



    public ContentShopUI() : base(eUI.ContentShop){}

    public bool IsBusy()
    {
        return _busy;
    }

    void Clear()
    {
        _busy = false;
    }


    public override void OnOpen(params object[] parameters)
    {
        NSDebug.Log("ArenaShopUI_OnOpen", LogCat.DEFAULT);
        base.OnOpen();

        Clear();
        gameObject.name = "ContentShopUI(Clone)";
        _vipInfo = DbManager.Instance._data_Vip_Table.GetData(ns.Single<GameInfo>.Instance.User.Vip.VipLevel);
        StartCoroutine(SetResetItem(ShopType));
    }

    public void Update()
    {
        if( _countdownTime >0 )
        {
            // The subtraction happens inside the format call, so the label shows the reduced
            // value; for example 5.0 left and a 0.02 s frame prints 4.98. At zero or below the
            // label keeps its last text.
            _remainTimeLabel.text = string.Format("{0}", TimeUtil.RemainedTimeToString(_countdownTime -= Time.deltaTime));
        }
    }

    public IEnumerator SetResetItem(eContentsType shopType)
    {
        // Added to the stored reset time in every comparison below, so the shop counts as due only
        // once server time passes reset time plus 20, and the countdown runs to that same moment.
        long buffTime = 20;
        _countdownTime = _remainTime = GameServer.Instance.GetRemainedTime(ns.Single<GameInfo>.Instance.ContentShopDat.GetResetTime(ShopType)+buffTime);
        // Any earlier reset task is dropped here; a new one built from the recomputed remaining
        // time is added after the optional refresh.
        GameTimer.Instance.RemoveTask("ContentShopReset");
        if( (ns.Single<GameInfo>.Instance.ContentShopDat.GetResetTime(ShopType) + buffTime) < GameServer.Instance.CurrentServerTime() )
        {
            // The wait ends when the callback clears _busy; a successful callback also starts a
            // second SetResetItem of its own.
            yield return StartCoroutine(RequestRefreshItemDataOnly(true));
        }
        // Recomputed after the possible refresh, so the timer task uses the reset time as it
        // stands now.
        _remainTime = GameServer.Instance.GetRemainedTime(ns.Single<GameInfo>.Instance.ContentShopDat.GetResetTime(ShopType) + buffTime);
        GameTimer.Instance.AddTask("ContentShopReset", new TimeTask_ContentShopReset(_remainTime, 86400f));
        GameTimer.Instance.Resume("ContentShopReset");
        OnRefreshContentShopUI();
    }

    public void SetShopType(eContentsType shopType)
    {
        _shopType = shopType;
    }

    public void SetRefreshCost()
    {
        _refreshCount = ns.Single<GameInfo>.Instance.ContentShopDat.GetRefreshCount(_shopType);
        int cost = ns.Single<GameInfo>.Instance.ContentShopDat.GetRefreshCost(_refreshCount);
        _cashLabel.text = cost.ToString();
    }

    /// <summary>
    /// Each of the four handled shop types picks its currency item and sprite; any other type keeps
    /// itemIndex 0 and leaves the sprite unchanged. The label shows the inventory amount of that
    /// item.
    /// </summary>
    public void SetMedal(eContentsType shopType)
    {
        long amount = 0;
        int itemIndex = 0;
        switch (shopType)
        {
            case eContentsType.ArenaShop:
                itemIndex = 12001;
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_03");
                _medalSprite.spriteName = "img_G_03";
                break;
            case eContentsType.ConquestShop:
                itemIndex = 11001;
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_02");
                _medalSprite.spriteName = "img_G_02";
                break;
            case eContentsType.AllianceShop:
                itemIndex = 15001;
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_06");
                _medalSprite.spriteName = "img_G_06";
                break;
            case eContentsType.GuildShop:
                itemIndex = 16001;
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_07");
                _medalSprite.spriteName = "img_G_07";
                break;
        }
        ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(itemIndex, out amount);
        _arenaMedalLabel.text = amount.ToString();
    }

    public override void OnClose()
    {
        base.OnClose();
        GameTimer.Instance.RemoveTask("ContentShopReset");
    }

    /// <summary>
    /// SetRefreshCost runs first so _refreshCount is current. The scroll controller gets this
    /// dialog before its cells are removed, reloaded for _shopType and scrolled back to the start.
    /// </summary>
    public void OnRefreshContentShopUI()
    {
        SetRefreshCost();
        SetMedal(_shopType);
        _scrollcontroller.SetInSetInstance(this);
        _scrollcontroller.RemoveCellAll();
        _scrollcontroller.ReLoadCell(_shopType);
        _scrollcontroller.ResetScrollPosition();
    }

    public void OnUpdateContentShop()
    {
        StartCoroutine(RequestRefreshItem(true));
    }

    public void OnClick_RefreshItem()
    {
        // The price comes from the current _refreshCount; the popup also gets the count and the
        // VIP shop_reset value, and only its confirm action starts the paid refresh.
        int refreshCost = ns.Single<GameInfo>.Instance.ContentShopDat.GetRefreshCost(_refreshCount);
        UIManager.Instance.OpenPopup(eUI.ContentsShopRefreshUI, () =>
        {
            StartCoroutine(RequestRefreshItem(false));
        }, false, refreshCost, _refreshCount, _vipInfo.shop_reset);
    }

    public void OnClick_Close()
    {
        UIManager.Instance.ClosePopup(this);
    }


    /// <summary>
    /// Free refresh used by SetResetItem: no cash is deducted, and success restarts SetResetItem. A
    /// reply arriving while the dialog is hidden shows the failure message even when the server
    /// reported success.
    /// </summary>
    public IEnumerator RequestRefreshItemDataOnly(bool free)
    {
        _busy = true;

        GameServer.Instance.Request.request_ContentShopRefresh((int)_shopType, free,
            (data, state) =>
            {
                if (true == IsVisible && state == eResType.ERROR_SUCCESS)
                {
                    StartCoroutine(SetResetItem(ShopType));
                    UIManager.Instance.LineMessage(StringUtil.GetString("Shop_RefreshProductSuccess"));
                }
                else
                {
                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_RefreshProductFail"));
                }
                _busy = false;
            });

        // Polls once per frame; if the callback never runs, this coroutine keeps waiting.
        while (_busy)
        {
            yield return null;
        }
    }


    public IEnumerator RequestRefreshItem(bool free)
    {
        _busy = true;

        GameServer.Instance.Request.request_ContentShopRefresh((int)_shopType, free,
            (data, state) =>
            {
                if (true == IsVisible && state == eResType.ERROR_SUCCESS)
                {
                    // The price is read before OnRefreshContentShopUI reloads _refreshCount, so
                    // the charge uses the count held when the reply arrives.
                    if (!free)
                    {
                        int refreshCost = ns.Single<GameInfo>.Instance.ContentShopDat.GetRefreshCost(_refreshCount);
                        ns.Single<GameInfo>.Instance.User.DecreaseCash(refreshCost);
                        OnRefreshContentShopUI();
                    }
                    else
                    {
                        GameTimer.Instance.RemoveTask("ContentShopReset");
                        StartCoroutine(SetResetItem(ShopType));
                    }
                    UIManager.Instance.LineMessage(StringUtil.GetString("Shop_RefreshProductSuccess"));
                }
                else
                {
                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_RefreshProductFail"));
                }
                _busy = false;
            });

        while (_busy)
        {
            yield return null;
        }
    }

    public void OnRequestBuyItem(int shopType, int listIndex, int itemCode)
    {
        GameInfo info = ns.Single<GameInfo>.Instance;
        // The cost check runs only when GameInfo and its ContentShopDat exist; if either is null
        // the buy request is sent unchecked.
        if (null != info && null != info.ContentShopDat && false == info.ContentShopDat.CheckBuyCost((eContentsType)shopType, listIndex))
        {
            string messageTypeStr = string.Empty;
            switch ((eContentsType)shopType)
            {
                case eContentsType.AllianceShop: messageTypeStr = StringUtil.GetString("Shop_Money_Alliance"); break;
                case eContentsType.GuildShop: messageTypeStr = StringUtil.GetString("Shop_Money_Guild"); break;
                case eContentsType.ConquestShop: messageTypeStr = StringUtil.GetString("Shop_Money_Conquest"); break;
                case eContentsType.ArenaShop: messageTypeStr = StringUtil.GetString("Shop_Money_Arena"); break;
            }
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Shop_NoMoney", messageTypeStr));
            return;
        }
        // RequestBuyItem unboxes these by position, so the order shopType, listIndex, itemCode
        // must stay the same.
        object[] prams = { shopType, listIndex, itemCode };
        StartCoroutine(RequestBuyItem(prams));
    }
    public IEnumerator RequestBuyItem(object[] prams)
    {
        _busy = true;
        int shopType = (int)prams[0];
        int listIndex = (int)prams[1];
        int itemCode = (int)prams[2];

        GameServer.Instance.Request.request_ContentShopBuy(shopType, listIndex, itemCode,
            (data, state) =>
            {
                if (true == IsVisible && state == eResType.ERROR_SUCCESS)
                {
                    // Marks the entry bought under the dialog's _shopType field, not the shopType
                    // argument.
                    ns.Single<GameInfo>.Instance.ContentShopDat.SetAlreadyBuyItem(_shopType, listIndex);
                    OnRefreshContentShopUI();
                    if( UIManager.Instance.IsReady)
                    {
                        UIManager.Instance.RefreshUI(eUI.ContentShop);
                    }
                    
                    // ResCode 100 shows the buy success text and 0 the refresh-product-list error;
                    // any other code, or a reply of another type, adds no message.
                    RES_CONTENTSHOP_BUY resCode = data as RES_CONTENTSHOP_BUY;
                    if (null != resCode)
                    {
                        if (100 == resCode.ResCode)
                        {
                            UIManager.Instance.LineMessage(StringUtil.GetString("Shop_BuySuccess"));
                        }
                        else if (0 == resCode.ResCode)
                        {
                            UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_RefreshProductList"));
                        }
                    }

                }
                else
                {
                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_BuyFail"));
                }
                _busy = false;
            });
        
        while (_busy)
        {
            yield return null;
        }
    }
}
