using UnityEngine;

/// <summary>
/// Building management panel of the fortress: one part per mode (create, select, move), shown one
/// at a time; HIDE_ALL hides every part.
/// </summary>
public class BuildingManagementUI : MonoBehaviour
{
	/// <summary>
	/// Ordered like eBuildingManage: create mode, select, move.
	/// </summary>
	public GameObject[] _parts;

	public void ShowUIPart(eBuildingManage part)
	{
		for (int i = 0; i < _parts.Length; ++i)
		{
			if (_parts[i] != null)
				_parts[i].SetActive(i == (int)part);
		}
	}
}
