using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to equip items on your character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing, but the component is still destroyed below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// The int overload of Random.Range excludes the maximum, so quality is drawn from 0 to
			// 11.
			int count = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				// IDs not found in the database are skipped with a warning.
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					item.quality = (InvGameItem.Quality)Random.Range(0, count);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else NSDebug.DebugLogWarning("Can't resolve the item ID of " + id);
			}
		}

		// Destroy this script as it's no longer necessary
		Destroy(this);
	}
}
