// Stand-in for NGUI's inventory example (InvBaseItem, InvGameItem, InvEquipment, InvDatabase, UIItemSlot, UIItemStorage): item kinds, items, equipment slots, storage and the interface slots that show them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A kind of item, as a database lists it.</summary>
[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	/// <summary>The item's number within its database.</summary>
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public UIAtlas iconAtlas;
	public string iconName = "";
}

/// <summary>One item owned: a kind with its own quality and level.</summary>
[System.Serializable]
public class InvGameItem
{
	/// <summary>From worst to best.</summary>
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}
}

/// <summary>The items a character wears, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	[SerializeField] InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot.Trinket];

	/// <summary>Wears the item in its kind's slot; returns the item it took off, or null.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return null;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>
	/// Puts the item (or nothing) in the slot and returns what was there. An item of another slot's
	/// kind is refused and handed back unchanged.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None) return item;
		if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
		int index = (int)slot - 1;
		InvGameItem previous = mItems[index];
		mItems[index] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None) return null;
		return mItems[(int)slot - 1];
	}
}

/// <summary>A list of item kinds; each database in the scene has its own databaseID.</summary>
public class InvDatabase : MonoBehaviour
{
	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The databases of the active objects.</summary>
	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	/// <summary>An item ID holds the database ID in its upper 16 bits and the item's id16 in the lower 16; null when not found.</summary>
	public static InvBaseItem FindByID(int id)
	{
		int dbID = (id >> 16) & 0xFFFF;
		int id16 = id & 0xFFFF;
		foreach (InvDatabase db in list)
		{
			if (db.databaseID != dbID) continue;
			foreach (InvBaseItem item in db.items)
			{
				if (item != null && item.id16 == id16) return item;
			}
		}
		return null;
	}
}

/// <summary>A row of item places, filled by index.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		return slot >= 0 && slot < mItems.Count ? mItems[slot] : null;
	}

	/// <summary>Puts the item in the place and returns what was there; past maxItemCount the item is handed back.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem previous = mItems[slot];
		mItems[slot] = item;
		return previous;
	}
}

/// <summary>
/// An interface slot that shows the item it observes. A click on a slot picks its item up; a click
/// while holding an item puts it in the slot, taking up what was there.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	static InvGameItem mDraggedItem;

	InvGameItem mItem;

	/// <summary>The item the slot shows.</summary>
	protected abstract InvGameItem observedItem { get; }

	/// <summary>Puts the item in the slot and returns the one that was there (or the item itself when refused).</summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (mDraggedItem != null) mDraggedItem = Replace(mDraggedItem);
		else if (observedItem != null) mDraggedItem = Replace(null);
	}

	void Update()
	{
		InvGameItem item = observedItem;
		if (mItem == item) return;
		mItem = item;
		InvBaseItem bi = item != null ? item.baseItem : null;
		if (label != null) label.text = bi != null ? bi.name : "";
		if (icon != null)
		{
			icon.enabled = bi != null && bi.iconAtlas != null;
			if (icon.enabled)
			{
				icon.atlas = bi.iconAtlas;
				icon.spriteName = bi.iconName;
			}
		}
	}
}
