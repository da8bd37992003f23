using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical list of mission and achievement cells. ItemBag recycles the cells as they scroll out,
/// counting the rows scrolled in _scrollCount, and asks refreshCell to show another entry.
/// </summary>
public class MAScrollController : MonoBehaviour
{
	public static int _scrollCount;
	/// <summary>
	/// Height of the whole list, to limit scrolling.
	/// </summary>
	public static float _scrollWidth;
	/// <summary>
	/// Local y of the first cell.
	/// </summary>
	public static float _FixedOffset;

	public RectTransform _Anchor_Bound;

	[HideInInspector]
	public float _uiScaleFactor = 1f;
	[HideInInspector]
	public int _ItemCount = 0;
	[HideInInspector]
	public List<MissionAchieveData> _items = new List<MissionAchieveData>();

	public void refreshCell(GameObject cell, int index)
	{
		MACellController con = cell.GetComponent<MACellController>();
		if (con == null || index < 0 || index >= _items.Count)
			return;

		con.ItemIndex = index;
		con.SetItemData(_items[index]);
	}
}
