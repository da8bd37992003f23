/*
 * An event item bag that adds nothing to the inventory item bag.
 */
using UnityEngine;

public class EventItemUI_ItemBag : ItemInventoryItemBag
{
}
