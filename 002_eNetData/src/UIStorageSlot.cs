using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard RPG-style item slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index into the storage; without a storage reference the slot shows as empty and Replace
	/// returns the incoming item unchanged.
	/// </summary>
	public int slot = 0;

	/// <summary>
	/// Item in the slot that should be visible and that can be picked up.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// Retrieve the item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
