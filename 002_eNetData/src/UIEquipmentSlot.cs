using UnityEngine;

/// <summary>
/// Sample class showing how to equip an item into the appropriate equipment slot.
/// The concept is simple: UIItemSlot.onSelect gets set to the OnEquipmentSelect function.
/// Inside it you can see that the appropriate slot is set based on the item's base item. When the
/// item is drag & dropped onto the equipment slot, it tries to equip the item. The replaced item
/// (previously equipped item) gets unequipped and stored in the 'storage'.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Without an equipment reference the slot shows as empty, and Replace hands the incoming item
	/// back unchanged so it is not lost.
	/// </summary>
	public InvEquipment equipment;
	/// <summary>
	/// Equipment slot this UI slot reads and writes; Replace returns the item that was previously
	/// in it.
	/// </summary>
	public InvBaseItem.Slot slot;

	/// <summary>
	/// This item slot's observed item.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// Retrieves the item that should be replaced.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
