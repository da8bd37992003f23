/*
 * Holds per-tile, per-level Atlantis stage settings such as cost, battle map, tower and fortress
 * positions and object HP. It finds a row either by its Index or by its tile and level pair.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class AtlantisInfo
{
	public int Index;
	public int Tile_ID;
	public int Level;
	public int Cost_Type;
	public int Cost;
	public int Map_Type;
	public int Battle_Map_ID;
	public int Atk_Tower_Count;
	public int Buff_Tower_Count;
	public List<Vector2_Int> Atk_Tower;
	public List<Vector2_Int> Buff_Tower;
	public List<Vector2_Int> Fortress;
	public int Object_Atk;
	public List<int> Object_Hp;
	public int Object_Buff;
	public List<Vector2_Int> Unit_Position;
	public string Buff_String;

}

public class GameData_Atlantis : GameData
{
	public AtlantisInfo[] _dataList;

	/// <summary>
	/// Linear scan that returns the first row whose Index matches, or null.
	/// </summary>
	public AtlantisInfo GetAtlatisInfo (int Index)
	{
		AtlantisInfo data = null;

		foreach (AtlantisInfo item in _dataList) {
			if (item.Index == Index) {
				data = item;
				break;
			}
		}

		return data;
	}

	/// <summary>
	/// Tile_ID and Level must both match; returns the first such row, or null.
	/// </summary>
	public AtlantisInfo GetAtlatisInfo (int tile_ID, int level)
	{		
		AtlantisInfo data = null;

		foreach (AtlantisInfo item in _dataList) {
			if (item.Tile_ID == tile_ID && item.Level == level) {
				data = item;
				break;
			}
		}

		return data;
	}
}
