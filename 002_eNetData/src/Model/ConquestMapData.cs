/*
 * Builds the conquest map grid from the deployment and area tables, and keeps two views on its
 * areas: the areas the player holds, by id, and the areas open at the player's level. LoadMap
 * fills both the grid and an id lookup of the areas that have info. ConquestActiveAreaData reads
 * the map's Areas, so SetActiveArea yields nothing until Initialize has been called and LoadMap
 * has run. The territory stores ids only and does not check them against the map.
 */
using System.Collections.Generic;

/// <summary>
/// The conquest map built from the deployment table: MapData is indexed [row, column], empty cells
/// hold an area with no info.
/// </summary>
public class cConquestMapData
{
	private ConquestAreaData[,] _mapData = null;
	private Dictionary<int, ConquestAreaData> _areas = new Dictionary<int, ConquestAreaData>();

	public ConquestAreaData[,] MapData { get { return _mapData; } }
	public ICollection<ConquestAreaData> Areas { get { return _areas.Values; } }

	public void LoadMap()
	{
		// Clearing first means that, when the deployment is missing, the map is left null and the
		// lookup empty rather than holding an earlier load.
		Clear();
		GameData_ConquestMapDeployment deployment = DbManager.Instance._data_ConquestMap;
		if (deployment == null || deployment._mapData == null)
		{
			return;
		}

		int rows = deployment.MapHeight;
		int columns = deployment.MapWidth;
		// Rows come from MapHeight and columns from MapWidth, and the deployment is read
		// [row][column]; for example, a height of 3 and a width of 5 give a 3-by-5 grid.
		_mapData = new ConquestAreaData[rows, columns];
		for (int row = 0; row < rows; ++row)
		{
			for (int column = 0; column < columns; ++column)
			{
				ConquestMapAreaInfo info = DbManager.Instance._data_ConquestArea.GetData(deployment._mapData[row][column]);
				// The area is given the column before the row.
				ConquestAreaData area = new ConquestAreaData(info, column, row);
				_mapData[row, column] = area;
				if (!area.IsEmpty())
				{
					// Only cells with info enter the lookup. If an id appears in two cells, the
					// cell scanned later, row by row, wins.
					_areas[area.AreaID] = area;
				}
			}
		}
	}

	public ConquestAreaData GetArea(int areaID)
	{
		ConquestAreaData area;
		// Returns null for an id that is not on the map, which includes the ids of empty cells.
		return _areas.TryGetValue(areaID, out area) ? area : null;
	}

	public void Reset()
	{
		foreach (ConquestAreaData area in _areas.Values)
		{
			area.Reset();
		}
	}

	public void Clear()
	{
		_mapData = null;
		_areas.Clear();
	}
}

/// <summary>
/// The areas the player holds, kept by area id.
/// </summary>
public class ConquestTerritoryData
{
	private HashSet<int> _areaIDs = new HashSet<int>();

	public void Initialize(cConquestMapData map)
	{
	}

	public int AreaCount { get { return _areaIDs.Count; } }

	public void Clear()
	{
		_areaIDs.Clear();
	}

	public void SetupTerritory(List<eNetData.Common.ConquestMapData> list)
	{
		// Replaces the whole territory, so a null list leaves it empty.
		Clear();
		if (list == null)
		{
			return;
		}
		foreach (eNetData.Common.ConquestMapData data in list)
		{
			if (data != null)
			{
				AddArea(data.MapID);
			}
		}
	}

	public void AddArea(int areaID)
	{
		// Ids of 0 or below are ignored, and the set stores a repeated id once, so AreaCount
		// counts distinct areas.
		if (areaID > 0)
		{
			_areaIDs.Add(areaID);
		}
	}

	public void RemoveArea(int areaID)
	{
		_areaIDs.Remove(areaID);
	}

	public bool CheckTerritory(int areaID)
	{
		return _areaIDs.Contains(areaID);
	}

	public bool CheckTerritory(ConquestAreaData area)
	{
		return area != null && CheckTerritory(area.AreaID);
	}

	/// <summary>
	/// A copy, so callers may change it freely.
	/// </summary>
	public HashSet<int> getTerritoryAreaIds()
	{
		return new HashSet<int>(_areaIDs);
	}
}

/// <summary>
/// The map areas the player's level allows to be fought over.
/// </summary>
public class ConquestActiveAreaData
{
	private UserInfo _user;
	private cConquestMapData _map;
	private List<int> _areaIDs = new List<int>();

	public void Initialize(UserInfo user, cConquestMapData map)
	{
		_user = user;
		_map = map;
	}

	public int AreaCount { get { return _areaIDs.Count; } }

	public void Clear()
	{
		_areaIDs.Clear();
	}

	public void SetActiveArea()
	{
		Clear();
		if (_user == null || _map == null)
		{
			return;
		}
		foreach (ConquestAreaData area in _map.Areas)
		{
			// An area opens when its limit_level is at or below the player's level; for example, a
			// limit of 10 opens at level 10 but not at level 9.
			if (area.Info.limit_level <= _user.Level)
			{
				_areaIDs.Add(area.AreaID);
			}
		}
	}
}
