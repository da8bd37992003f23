/*
 * Keeps client-side state for four medal shops (conquest, arena, alliance and guild): for each, a
 * reset timestamp, a refresh count, the slot list received from the server and a parallel list of
 * table rows that describe those slots. Initialize reads the SHOP_Contents and BuyCountCost tables
 * from DbManager into wrapper lists, and GetItem and GetRefreshCost search those lists, so
 * Initialize has to run before either is used. Setup takes the server's shop list, copies its
 * slots by reference and resolves each slot to a table row through SearchItem. When no row
 * matches, it builds a row from the slot. Purchase checks compare a slot's TempValue with the
 * matching medal count in the player's item inventory, and SetAlreadyBuyItem sets that value to
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentData : GameInfoEntity
{
    public long _reSetTimeConques;
    public long _reSetTimeArena;
    public long _reSetTimeAlliance;
    public long _reSetTimeGuild;
    private bool _loaded = false;

    public int _conquestRefreshCount;
    public int _arenaRefreshCount;
    public int _allianceRefreshCount;
    public int _guildRefreshCount;

    public List<eNetData.Common.GameItemData> _conquestSellingList = new List<eNetData.Common.GameItemData>();
    public List<eNetData.Common.GameItemData> _arenaSellingList = new List<eNetData.Common.GameItemData>();
    public List<eNetData.Common.GameItemData> _allianceSellingList = new List<eNetData.Common.GameItemData>();
    public List<eNetData.Common.GameItemData> _guildSellingList = new List<eNetData.Common.GameItemData>();

    private List<SHOP_ContentsInfo> _conquestItemInfoList = new List<SHOP_ContentsInfo>();
    private List<SHOP_ContentsInfo> _arenaItemInfoList = new List<SHOP_ContentsInfo>();
    private List<SHOP_ContentsInfo> _allianceItemInfoList = new List<SHOP_ContentsInfo>();
    private List<SHOP_ContentsInfo> _guildItemInfoList = new List<SHOP_ContentsInfo>();
    private List<ContentShopData> _data = new List<ContentShopData>();
    private List<ContentShopBuyCostData> _buyCostData = new List<ContentShopBuyCostData>();
    public ContentData()
    {

    }

    public void Clear()
    {

    }

    public void Reset()
    {

    }

    /// <summary>
    /// Appends one wrapper per SHOP_Contents row to _data and one per BuyCountCost row to
    /// _buyCostData. The early return skips this when _loaded is set or the socket-combine table is
    /// not loaded.
    /// </summary>
    public void Initialize()
    {
        if (_loaded || DbManager.Instance._data_SocketCombine == null)
            return;

        SHOP_ContentsInfo[] shickData = DbManager.Instance._data_SHOP_Contents._dataList;
        for (int i = 0; i < shickData.Length; ++i)
        {
            ContentShopData item = new ContentShopData(shickData[i]);
            _data.Add(item);
        }

        BuyCount_CostInfo[] buyCountData = DbManager.Instance._data_BuyCountCost._dataList;
        for (int i = 0; i < buyCountData.Length; ++i)
        {
            ContentShopBuyCostData item = new ContentShopBuyCostData(buyCountData[i]);
            _buyCostData.Add(item);
        }
    }

    /// <summary>
    /// Builds a table-style row for a server slot that has no matching table row. The contents type
    /// comes from the shop; the item type, code and count come from the slot; chance is fixed at 0;
    /// and buy_itemvalue takes the slot's TempValue. int.Parse throws FormatException when ItemCode
    /// is not an integer string, and index must lie inside SellingList.
    /// </summary>
    public SHOP_ContentsInfo SetSHOP_ContentsInfo(eNetData.Common.ContentShop data, int index)
    {
        SHOP_ContentsInfo info = new SHOP_ContentsInfo();
        info.contents_type = data.ShopType;
        info.item_type = data.SellingList[index].ItemType;
        info.item_index = int.Parse(data.SellingList[index].ItemCode);
        info.item_value = data.SellingList[index].ItemCount;
        info.chance = 0;
        info.buy_itemvalue = data.SellingList[index].TempValue;

        return info;
    }

    /// <summary>
    /// Each shop entry replaces only the lists of its own type and keeps slot j of the selling list
    /// aligned with row j of the info list, so a listIndex means the same slot in both. Entries
    /// with other ShopType values are ignored, and a shop type that does not appear in shopData
    /// keeps what it held before. Slots are added by reference, so TempValue changes made later
    /// through SetAlreadyBuyItem also show in the objects the caller passed in.
    /// </summary>
    public void Setup(List<eNetData.Common.ContentShop> shopData)
    {
        Clear();

        if (shopData == null)
            return;

        for (int i = 0; i < shopData.Count; ++i)
        {
            if (shopData[i].ShopType == (int)eNetData.Common.eContentsType.ConquestShop)
            {
                _reSetTimeConques = shopData[i].ResetTimeTs;
                _conquestSellingList.Clear();
                _conquestItemInfoList.Clear();
                _conquestRefreshCount = shopData[i].RefreshCount;
                // For example, a conquest entry with three slots where only the second matches a
                // table row yields three selling entries and three info rows; the first and third
                // rows are built by SetSHOP_ContentsInfo.
                for (int j = 0; j < shopData[i].SellingList.Count; ++j )
                {
                    _conquestSellingList.Add(shopData[i].SellingList[j]);
                    // SearchItem returns null when no table row matches, and the fallback below
                    // then builds the row from the slot.
                    SHOP_ContentsInfo info = SearchItem(shopData[i].SellingList[j]);
                    if (info == null)
                        info = SetSHOP_ContentsInfo(shopData[i], j);
                    _conquestItemInfoList.Add(info);
                }
            }
            else if (shopData[i].ShopType == (int)eNetData.Common.eContentsType.ArenaShop)
            {
                _reSetTimeArena = shopData[i].ResetTimeTs;
                _arenaSellingList.Clear();
                _arenaItemInfoList.Clear();
                _arenaRefreshCount = shopData[i].RefreshCount;
                for (int j = 0; j < shopData[i].SellingList.Count; ++j)
                {
                    _arenaSellingList.Add(shopData[i].SellingList[j]);
                    SHOP_ContentsInfo info = SearchItem(shopData[i].SellingList[j]);
                    if (info == null)
                        info = SetSHOP_ContentsInfo(shopData[i], j);
                    _arenaItemInfoList.Add(info);
                }
            }
            else if (shopData[i].ShopType == (int)eNetData.Common.eContentsType.AllianceShop)
            {
                _reSetTimeAlliance = shopData[i].ResetTimeTs;
                _allianceSellingList.Clear();
                _allianceItemInfoList.Clear();
                _allianceRefreshCount = shopData[i].RefreshCount;
                for (int j = 0; j < shopData[i].SellingList.Count; ++j)
                {
                    _allianceSellingList.Add(shopData[i].SellingList[j]);
                    SHOP_ContentsInfo info = SearchItem(shopData[i].SellingList[j]);
                    if (info == null)
                        info = SetSHOP_ContentsInfo(shopData[i], j);
                    _allianceItemInfoList.Add(info);
                }
            }
            else if (shopData[i].ShopType == (int)eNetData.Common.eContentsType.GuildShop)
            {
                _reSetTimeGuild = shopData[i].ResetTimeTs;
                _guildSellingList.Clear();
                _guildItemInfoList.Clear();
                _guildRefreshCount = shopData[i].RefreshCount;
                for (int j = 0; j < shopData[i].SellingList.Count; ++j)
                {
                    _guildSellingList.Add(shopData[i].SellingList[j]);
                    SHOP_ContentsInfo info = SearchItem(shopData[i].SellingList[j]);
                    if (info == null)
                        info = SetSHOP_ContentsInfo(shopData[i], j);
                    _guildItemInfoList.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Sets the slot's TempValue to 0, and CheckBuyCost reads that value as the slot's cost, so the
    /// slot then compares as costing nothing. listIndex must be a valid index into that shop's
    /// selling list or the list indexer throws; other types do nothing.
    /// </summary>
    public void SetAlreadyBuyItem(eNetData.Common.eContentsType type, int listIndex)
    {
        if( type == eNetData.Common.eContentsType.ConquestShop )
        {
            _conquestSellingList[listIndex].TempValue = 0;
        }
        else if (type == eNetData.Common.eContentsType.ArenaShop)
        {
            _arenaSellingList[listIndex].TempValue = 0;
        }
        else if (type == eNetData.Common.eContentsType.AllianceShop)
        {
            _allianceSellingList[listIndex].TempValue = 0;
        }
        else if (type == eNetData.Common.eContentsType.GuildShop)
        {
            _guildSellingList[listIndex].TempValue = 0;
        }
    }

    /// <summary>
    /// Matches on item code and count together; the last matching row wins, and null comes back
    /// when nothing matches.
    /// </summary>
    public SHOP_ContentsInfo SearchItem(eNetData.Common.GameItemData data)
    {
        SHOP_ContentsInfo info = null;

        SHOP_ContentsInfo[] shickData = DbManager.Instance._data_SHOP_Contents._dataList;
        for (int i = 0; i < shickData.Length; ++i )
        {
            // int.Parse runs once per table row, so a non-numeric ItemCode throws before any match
            // is recorded.
            if (int.Parse(data.ItemCode) == shickData[i].item_index && data.ItemCount == shickData[i].item_value)
                info = shickData[i];
        }

        return info;
    }

    /// <summary>
    /// Scans the item table by index, and the last row with that index wins. When no row matches,
    /// it returns a new empty ItemInfo instead of null, so callers cannot test for null to detect a
    /// miss.
    /// </summary>
    public ItemInfo SearchByItemTable(int index)
    {
        ItemInfo info = new ItemInfo();

        ItemInfo[] shickData = DbManager.Instance._data_Item_List._dataList;
        for (int i = 0; i < shickData.Length; ++i)
        {
            if (index == shickData[i].index)
                info = shickData[i];
        }

        return info;
    }

    /// <summary>
    /// Performs the same lookup over the item list table and likewise returns a new ItemInfo when
    /// nothing matches.
    /// </summary>
    public ItemInfo SearchItem(int index)
    {
        ItemInfo info = new ItemInfo();

        ItemInfo[] shickData = DbManager.Instance._data_Item_List._dataList;
        for (int i = 0; i < shickData.Length; ++i)
        {
            if (index == shickData[i].index)
                info = shickData[i];
        }

        return info;
    }

    /// <summary>
    /// Returns the reset timestamp that Setup last stored for that shop, or -1 for any other type;
    /// the value stays 0 for a shop that has never appeared.
    /// </summary>
    public long GetResetTime(eNetData.Common.eContentsType type)
    {
        switch (type)
        {
            case eNetData.Common.eContentsType.ConquestShop:
                return _reSetTimeConques;
            case eNetData.Common.eContentsType.ArenaShop:
                return _reSetTimeArena;
            case eNetData.Common.eContentsType.AllianceShop:
                return _reSetTimeAlliance;
            case eNetData.Common.eContentsType.GuildShop:
                return _reSetTimeGuild;

                default:
                break;
        }

        return -1;
    }

    /// <summary>
    /// Returns the stored info list itself, so its contents change when Setup runs again; other
    /// types give null.
    /// </summary>
    public List<SHOP_ContentsInfo> GetList(eNetData.Common.eContentsType type)
    {
        switch (type)
        {
            case eNetData.Common.eContentsType.ConquestShop:
                return _conquestItemInfoList;
            case eNetData.Common.eContentsType.ArenaShop:
                return _arenaItemInfoList;
            case eNetData.Common.eContentsType.AllianceShop:
                return _allianceItemInfoList;
            case eNetData.Common.eContentsType.GuildShop:
                return _guildItemInfoList;

            default:
                break;
        }

        return null;
    }

    /// <summary>
    /// Returns the stored slot list, whose index order matches GetList for the same type; other
    /// types give null.
    /// </summary>
    public List<eNetData.Common.GameItemData> GetSellingList(eNetData.Common.eContentsType type)
    {
        switch (type)
        {
            case eNetData.Common.eContentsType.ConquestShop:
                return _conquestSellingList;
            case eNetData.Common.eContentsType.ArenaShop:
                return _arenaSellingList;
            case eNetData.Common.eContentsType.AllianceShop:
                return _allianceSellingList;
            case eNetData.Common.eContentsType.GuildShop:
                return _guildSellingList;

            default:
                break;
        }

        return null;
    }

    public int GetRefreshCount(eNetData.Common.eContentsType type)
    {
        switch (type)
        {
            case eNetData.Common.eContentsType.ConquestShop:
                return _conquestRefreshCount;
            case eNetData.Common.eContentsType.ArenaShop:
                return _arenaRefreshCount;
            case eNetData.Common.eContentsType.AllianceShop:
                return _allianceRefreshCount;
            case eNetData.Common.eContentsType.GuildShop:
                return _guildRefreshCount;

            default:
                break;
        }

        return 0;
    }

    /// <summary>
    /// Looks up the refresh price in the BuyCountCost rows and treats the last row as the cap. Any
    /// count above the last row's buy_count gets the last row's price; otherwise the row with
    /// exactly that buy_count is used, and 0 comes back when none matches. For example, with rows
    /// for counts 1 to 5, refreshCount 7 returns row 5's price and refreshCount 3 returns row 3's
    /// price. _buyCostData must already be filled by Initialize, since an empty list makes the
    /// Count - 1 index throw.
    /// </summary>
    public int GetRefreshCost(int refreshCount )
    {
        if( _buyCostData[_buyCostData.Count-1].GetInfo().buy_count < refreshCount)
        {
            return _buyCostData[_buyCostData.Count - 1].GetInfo().contentShop_reset;
        }

        for (int i = 0; i < _buyCostData.Count; ++i )
        {
            if(_buyCostData[i].GetInfo().buy_count == refreshCount)
            {
                return _buyCostData[i].GetInfo().contentShop_reset;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the first wrapper whose row has the same contents type, item index and item value as
    /// item, or null when none matches, which includes any call before Initialize has run.
    /// </summary>
    public ContentShopData GetItem(eNetData.Common.eContentsType type, SHOP_ContentsInfo item)
    {
        for (int i = 0; i < _data.Count; ++i )
        {
            if (_data[i].GetInfo().contents_type == (int)type && _data[i].GetInfo().item_index == item.item_index
                && _data[i].GetInfo().item_value == item.item_value)
            {
                return _data[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the slot's cost from TempValue and the player's balance of the medal that belongs to
    /// the shop, and returns true when the cost does not exceed the balance. For example, a cost of
    /// 300 with 250 arena medals gives false, and 250 with 250 gives true. A missing GameInfo or
    /// item inventory gives false. For a type outside the four shops both values stay 0, so the
    /// result is true. listindex must be valid for that shop's selling list.
    /// </summary>
    public bool CheckBuyCost(eNetData.Common.eContentsType type, int listindex)
    {
        int itemCost = 0;
        if( type == eNetData.Common.eContentsType.ConquestShop )
        {
            itemCost = _conquestSellingList[listindex].TempValue;
        }
        else if(type == eNetData.Common.eContentsType.ArenaShop)
        {
            itemCost = _arenaSellingList[listindex].TempValue;
        }
        else if (type == eNetData.Common.eContentsType.AllianceShop)
        {
            itemCost = _allianceSellingList[listindex].TempValue;
        }
        else if (type == eNetData.Common.eContentsType.GuildShop)
        {
            itemCost = _guildSellingList[listindex].TempValue;
        }

        long itemAmount = 0;
        GameInfo gameInfo = ns.Single<GameInfo>.Instance;
        if (gameInfo == null)
            return false;

        if (gameInfo.ItemInven == null)
            return false;

        switch ( type )
        {
            case eNetData.Common.eContentsType.ConquestShop:
                {
                    gameInfo.ItemInven.GetAmount_ByItemType(eDetailItemType.ConquestMedal, out itemAmount);
                }
                break;
            case eNetData.Common.eContentsType.ArenaShop:
                {
                    gameInfo.ItemInven.GetAmount_ByItemType(eDetailItemType.ArenaMedal, out itemAmount);
                }
                break;
            case eNetData.Common.eContentsType.AllianceShop:
                {
                    gameInfo.ItemInven.GetAmount_ByItemType(eDetailItemType.AllianceMedal, out itemAmount);
                }
                break;
            case eNetData.Common.eContentsType.GuildShop:
                {
                    gameInfo.ItemInven.GetAmount_ByItemType(eDetailItemType.GuildMedal, out itemAmount);
                }
                break;
        }

        if( itemCost > itemAmount )
            return false;
        
        return true;
    }

    public void ResetDailyContentShop()
    {

    }
}
