/*
 * Holds one inventory tab's item slots and its socket-gathering slots. Setup fills them from
 * server data, and the other methods then query and change them in place. Lookups scan the slot
 * list in order and skip null or empty slots, so those never count toward matches or amounts.
 * Removal shifts later slots down, so a position from GetSlot_byItemID is valid only until the
 * next removal. GetItemUseDataList_ByReqItemAmount builds a consumption plan from the stacks of
 * one item index, and UseItem applies such a plan by item ID.
 */
using System;
using System.Collections.Generic;

using eNetData;
using eNetData.Common;

using UnityEngine;

public class ItemInventory : GameInfoEntity
{
    private eItemInventoryTab _tabType;

    private List<ItemSlot> _items = new List<ItemSlot>();

    /// <summary>
    /// Capacity in slots. Reset restores the default of 30, and that default also stays when Setup
    /// receives null data.
    /// </summary>
    private int _slotSize = 30;

    private eItemSortType _sortType = eItemSortType.Descending;

    /// <summary>
    /// Gathering slot count and slots are copied by Setup; Reset leaves both alone.
    /// </summary>
    public int _socketGatheringSlotSize = 3;

    public List<SocketGatheringSlot> _socketGatheringList = new List<SocketGatheringSlot>();

    /// <summary>
    /// Clears only the item slots and the capacity; tab, sort type and gathering slots keep their
    /// values.
    /// </summary>
    public void Reset()
    {
        _slotSize = 30;

        _items.Clear();
    }

    public List<ItemSlot> ItemList { get { return _items; } }

    public int	ItemCount	{ get { return _items.Count; } }

    public int	SlotSize	{ get { return _slotSize; } }

    /// <summary>
    /// Clamped so that more items than capacity gives 0 rather than a negative count; for example,
    /// 32 items in 30 slots gives 0.
    /// </summary>
    public int EmptySlotCount { get { return Mathf.Clamp( SlotSize - ItemCount, 0, SlotSize ); } }

    public eItemInventoryTab TabType
    {
        get { return _tabType; }
        set { _tabType = value; }
    }

    public eItemSortType SortType
    {
        get { return _sortType; }
        set { _sortType = value; }
    }

    #region <--- Item Search

    /// <summary>
    /// True only for a positive count that fits in the free slots; with 30 slots and 28 items,
    /// count 2 passes and count 3 fails.
    /// </summary>
    public bool HasEmptySlot( int count )
    {
        return ( count > 0 ) && !( SlotSize - ItemCount < count );
    }

    /// <summary>
    /// Checks whether amount of a stackable item fits. It first uses the room left in existing
    /// stacks of the same item index, then counts how many new stacks the rest needs. Null info, a
    /// limit_stack of 1 or less, or a non-positive amount returns false with both outs at zero.
    /// </summary>
    public bool HasEmptySlot_OverlapedItem( ItemInfo itemInfo, long amount, out int outOverlapedSlot, out int outNewSlot )
    {
        outOverlapedSlot = 0;
        outNewSlot = 0;

        if ( itemInfo == null || itemInfo.limit_stack <= 1 || amount <= 0 )
            return false;

        long remainAmount = amount;
        int overlapedSlot = 0;

        for ( int i = 0; i < _items.Count; i++ )
        {
            ItemSlot slot = _items[i];

            if ( slot == null || slot.IsEmpty() )
                continue;

            ItemInfo item = slot.GetItemInfo();

            if ( item == null || item.index != itemInfo.index )
                continue;

            // Room left in this stack; full stacks add nothing and are not counted in
            // outOverlapedSlot.
            int canAdd = item.limit_stack - slot.Amount;

            if ( canAdd > 0 )
            {
                // remainAmount can drop below zero when the last stack has more room than needed,
                // and the loop then stops.
                remainAmount -= canAdd;

                overlapedSlot++;
            }

            if ( remainAmount <= 0 )
                break;
        }

        int newSlots = 0;

        // Ceiling division. With limit_stack 10 and 25 requested, a stack holding 7 takes 3,
        // leaving 22; 22 / 10 = 2, plus 1 for the remainder of 2, gives 3 new slots.
        if ( remainAmount > 0 )
        {
            newSlots = (int)( remainAmount / itemInfo.limit_stack );

            if ( remainAmount % itemInfo.limit_stack > 0 )
                newSlots++;
        }

        outOverlapedSlot = overlapedSlot;
        outNewSlot = newSlots;

        // When existing stacks absorb everything, no free slot is needed and the result is true.
        if ( newSlots > 0 )
        {
            return ( EmptySlotCount >= newSlots );
        }

        return true;
    }

    /// <summary>
    /// Returns the first non-empty slot with this ID, or null; a non-positive ID never matches.
    /// </summary>
    public ItemSlot GetItem_byItemID( long id )
    {
        if ( id > 0 )
        {
            for ( int i = 0; i < _items.Count; i++ )
            {
                ItemSlot slot = _items[i];

                if ( slot != null && !slot.IsEmpty() && slot.ItemID == id )
                    return slot;
            }
        }

        return null;		
    }

    /// <summary>
    /// Collects every non-empty slot of this item index; with no stacks the result is an empty
    /// list, not null.
    /// </summary>
    public List<ItemSlot> GetAllItem_byItemIndex( int index )
    {
        List<ItemSlot> itemList = new List<ItemSlot>();

        for ( int i = 0; i < _items.Count; i++ )
        {
            if ( _items[i] != null && !_items[i].IsEmpty() && _items[i].ItemIndex == index )
            {
                itemList.Add( _items[i] );
            }
        }

        return itemList;
    }

    public ItemSlot GetItem_byItemIndex( int index )
    {
        for ( int i = 0; i < _items.Count; i++ )
        {
            ItemSlot slot = _items[i];

            if ( slot != null && !slot.IsEmpty() && slot.ItemIndex == index )
                return slot;
        }

        return null;		
    }

    /// <summary>
    /// slot.SameType decides the match, and the earliest matching slot is returned.
    /// </summary>
    public ItemSlot GetItem_byItemType( eDetailItemType itemType )
    {
        for ( int i = 0; i < _items.Count; i++ )
        {
            ItemSlot slot = _items[i];

            if ( slot != null && !slot.IsEmpty() && slot.SameType( itemType ) )
                return slot;
        }

        return null;		
    }

    public List<ItemSlot> GetItems_byItemType( eDetailItemType itemType )
    {
        List<ItemSlot> rlt = new List<ItemSlot>();

        for ( int i = 0; i < _items.Count; i++ )
        {
            ItemSlot slot = _items[i];

            if ( slot != null && !slot.IsEmpty() && slot.SameType( itemType ) )
            {
                rlt.Add( slot );
            }
        }

        return rlt;		
    }

    /// <summary>
    /// Unlike the search methods, this returns the raw entry, which may be an empty slot.
    /// </summary>
    public ItemSlot GetItemAt( int index )
    {
        if ( 0 <= index && index < _items.Count )
            return _items[index];

        return null;
    }

    /// <summary>
    /// Position in _items of the slot with this ID, or -1. RemoveItem_byItemID relies on this
    /// value.
    /// </summary>
    public int GetSlot_byItemID( long id )
    {
        if ( id > 0 )
        {
            for ( int i = 0; i < _items.Count; i++ )
            {
                ItemSlot slot = _items[i];

                if ( slot != null && !slot.IsEmpty() && slot.ItemID == id )
                    return i;
            }
        }

        return -1;
    }

    public void GetAmount_ByItemType( eDetailItemType itemType, out long amount )
    {
        amount = 0;

        for ( int i = 0; i < _items.Count; i++ )
        {
            ItemSlot info = _items[i];

            if ( info == null || info.IsEmpty() )
                continue;

            if ( info.SameType(itemType) )
            {
                amount += info.Amount;
            }
        }
    }

    /// <summary>
    /// Plans how to take reqitemAmount_ of one item index. Stacks are taken whole in list order,
    /// except the last one, which gives only what is still needed; asking for 5 with stacks of 3
    /// and 4 yields entries of 3 and 2. If the stacks hold too little, or the index or the request
    /// is not positive, the list comes back empty.
    /// </summary>
    public List<ItemUseData> GetItemUseDataList_ByReqItemAmount( int itemIndex_, int reqitemAmount_ )
    {
        List<ItemUseData> listUseData = new List<ItemUseData>();

        if ( itemIndex_ > 0 )
        {
            for ( int i = 0; i < _items.Count; i++ )
            {
                ItemSlot info = _items[i];

                if ( info == null || info.IsEmpty() )
                    continue;

                if ( info.ItemIndex == itemIndex_ && info.Amount > 0 && reqitemAmount_ > 0 )
                {
                    ItemUseData useData = new ItemUseData();

                    // This stack covers the rest, so the plan is complete and is returned at once.
                    if( info.Amount >= reqitemAmount_ )
                    {
                        useData.ItemID       = info.ItemID;
                        useData.ItemIDX      = info.ItemIndex;
                        useData.Count        = reqitemAmount_;

                        listUseData.Add( useData );

                        return listUseData;
                    }
                    else
                    {
                        useData.ItemID       = info.ItemID;
                        useData.ItemIDX      = info.ItemIndex;
                        useData.Count        = info.Amount;

                        listUseData.Add( useData );
                    }

                    // Lowers the outstanding need by the whole stack just taken.
                    reqitemAmount_ -= info.Amount;		                    
                }

                if ( reqitemAmount_ <= 0 )
                {
                    return listUseData;
                }
            }
        }

        // Reached when the stacks ran out before the need did, so the partial entries are dropped.
        listUseData.Clear();

        return listUseData;
    }

    /// <summary>
    /// Same total as GetAmount_ByItemIndex, but returned as an int and skipping slots with a
    /// non-positive amount.
    /// </summary>
    public int GetItemAmount_ByItemIndex( int itemIndex_ )
    {
        int count = 0;

        if ( itemIndex_ > 0 )
        {
            for ( int i = 0; i < _items.Count; i++ )
            {
                ItemSlot info = _items[i];

                if ( info == null || info.IsEmpty() )
                    continue;

                if ( info.ItemIndex == itemIndex_ && info.Amount > 0 )
                {
                    count += info.Amount;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Applies a plan from GetItemUseDataList_ByReqItemAmount. Each entry subtracts its Count from
    /// the slot with its ItemID, and a slot whose amount is equal to or below Count is removed
    /// entirely. Entries with a non-positive ID or index, or whose slot is gone, are skipped.
    /// </summary>
    public void UseItem( List<ItemUseData> items )
    {
        if ( items == null )
            return;

        for ( int i = 0; i < items.Count; i++ )
        {
            ItemUseData data = items[i];

            if ( data == null || data.ItemID <= 0 || data.ItemIDX <= 0 )
                continue;

            ItemSlot slot = GetItem_byItemID( data.ItemID );

            if ( slot == null || slot.IsEmpty() )
                continue;

            if ( slot.Amount > data.Count )
            {
                slot.Amount -= data.Count;
            }
            else
            {
                RemoveItem_byItemID( data.ItemID );
            }
        }
    }

    public void GetAmount_ByItemIndex( int itemIndex, out long amount )
    {
        amount = 0;

        if ( itemIndex > 0 )
        {
            for ( int i = 0; i < _items.Count; i++ )
            {
                ItemSlot info = _items[i];

                if ( info == null || info.IsEmpty() )
                    continue;

                if ( info.ItemIndex == itemIndex )
                {
                    amount += info.Amount;
                }
            }
        }
    }

    #endregion><--- Item Search

    #region <--- Item Controller

    /// <summary>
    /// Updates the existing slot with the same ID in place, otherwise appends a new slot. Data with
    /// a non-positive ID or item index is ignored, and appending does not consult SlotSize.
    /// </summary>
    public void AddItem( Item data )
    {
        if ( data == null )
            return;

        if ( data.ItemIDX <= 0 || data.ID <= 0 )
            return;

        ItemSlot slot = GetItem_byItemID( data.ID );

        if ( slot != null )
        {
            slot.Set( data );
        }
        else
        {
            _items.Add( new ItemSlot( data ) );
        }
    }

    /// <summary>
    /// Unknown IDs are ignored; a removal shifts every later slot down one position.
    /// </summary>
    public void RemoveItem_byItemID( long itemKey )
    {
        int slotNum = GetSlot_byItemID( itemKey );

        if ( slotNum >= 0 )
        {
            _items.RemoveAt( slotNum );
        }
    }

    #endregion><--- Item Controller

    #region <--- Setup

    /// <summary>
    /// Rebuilds the tab from server data: Reset runs first, then capacity and items are copied,
    /// then the gathering slots. Null data leaves the 30-slot default and the gathering slots
    /// untouched. Null items and items with a non-positive index are skipped and reported through
    /// NSDebug.Assert, as is an item list longer than Size.
    /// </summary>
    public void Setup( Inventory data )
    {
        Reset();

        if ( data == null )
            return;

        _slotSize = data.Size;

        if ( data.ListItem != null )
        {
            NSDebug.Assert( data.Size >= data.ListItem.Count, "Invalid item slot size." );

            for( int i = 0; i < data.ListItem.Count; i++ )
            {
                Item item = data.ListItem[i];

                if( item != null && item.ItemIDX > 0 )
                {
                    _items.Add( new ItemSlot( item ) );
                }

                NSDebug.Assert( item != null && item.ItemIDX > 0, "Invalid item data." );
            }
        }
        // Gathering slots are cleared before being appended, so running Setup again replaces
        // them.
        _socketGatheringSlotSize = data.SocketGatheringSlotSize;

        _socketGatheringList.Clear();

        if ( data.SocketGatheringSlotList != null )
        {
            for ( int i = 0; i < data.SocketGatheringSlotList.Count; i++ )
            {
                SocketGatheringSlot item = data.SocketGatheringSlotList[i];

                if ( item != null )
                {
                    _socketGatheringList.Add( item );
                }

                NSDebug.Assert( item != null, "Invalid socketItem data." );
            }
        }
    }

    #endregion><--- Setup

    #region <--- Info

    /// <summary>
    /// Refills the caller's dictionary, keyed by item ID, with each non-empty slot's info and
    /// amount. A later slot with the same ID overwrites an earlier one.
    /// </summary>
    public void ConvertToDic( Dictionary<long, ItemSlot_Info> items )
    {
        if ( items == null )
            return;

        items.Clear();

        for ( int i = 0; i < _items.Count; i++ )
        {
            ItemSlot slot = _items[i];

            if ( slot == null || slot.IsEmpty() )
                continue;

            items[slot.ItemID] = new ItemSlot_Info( slot.GetItemInfo(), slot.Amount );
        }
    }

    #endregion><--- Info

    #region <--- Helper

    /// <summary>
    /// For a non-positive index the total is 0, so only a non-positive needAmount passes.
    /// </summary>
    public bool IsEnoughAmount( int itemIndex, int needAmount )
    {
        int amount = GetItemAmount_ByItemIndex( itemIndex );

        if ( amount < needAmount )
        {
            return false;
        }

        return true;
    }
    #endregion ><--- Helper
}
