using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fortress map: its tiles are the FortressTile children of this object, laid into
/// map[x][y] by their grid positions when it wakes.
/// </summary>
public class FortressManager : MonoBehaviour
{
	static FortressManager _instance;

	public static FortressManager Instance
	{
		get { return _instance; }
	}

	[HideInInspector]
	public List<List<FortressTile>> map = new List<List<FortressTile>>();

	void Awake()
	{
		_instance = this;

		foreach (FortressTile tile in GetComponentsInChildren<FortressTile>())
		{
			int x = (int)tile.gridPosition.x;
			int y = (int)tile.gridPosition.y;
			while (map.Count <= x)
				map.Add(new List<FortressTile>());
			while (map[x].Count <= y)
				map[x].Add(null);
			map[x][y] = tile;
		}
	}

	/// <summary>
	/// Marks every cell a building may go on.
	/// </summary>
	public void ShowTileHighlight()
	{
		foreach (List<FortressTile> column in map)
		{
			foreach (FortressTile tile in column)
			{
				if (tile != null)
					tile.ShowHighlight(tile._tIleType == eFortressTileType.USE_TILE);
			}
		}
	}

	public void removeTileHighlights()
	{
		foreach (List<FortressTile> column in map)
		{
			foreach (FortressTile tile in column)
			{
				if (tile != null)
					tile.ShowHighlight(false);
			}
		}
	}

	/// <summary>
	/// The tile under the pointer, or null.
	/// </summary>
	public FortressTile GetRaycastTile()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
			return hit.collider.GetComponent<FortressTile>();
		return null;
	}
}
