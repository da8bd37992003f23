/*
 * On click, equips the assigned equipment with a random item from the first database list, rolling
 * a random quality and a level inside that item's range.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sample script that will modify the equipment by equipping random items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int count = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		InvGameItem item = new InvGameItem(index, baseItem);
		// Integer Random.Range excludes its upper bound, so with count 12 quality casts from
		// values 0 through 11.
		item.quality = (InvGameItem.Quality)Random.Range(0, count);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
