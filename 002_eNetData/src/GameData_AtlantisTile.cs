/*
 * Maps a tile ID to its name and image; GetAtlatisTileInfo returns the first row with that
 * Tile_ID, or null when none matches.
 */
using System;

[System.Serializable]
public class AtlantisTileInfo
{
	public int Tile_ID;
	public string Tile_Name;
	public string Tile_Image;
}

public class GameData_AtlantisTile : GameData
{
	public AtlantisTileInfo[] _dataList;

	public AtlantisTileInfo GetAtlatisTileInfo (int Tile_ID)
	{
		AtlantisTileInfo data = null;
		
		foreach (AtlantisTileInfo item in _dataList) {
			if (item.Tile_ID == Tile_ID) {
				data = item;
				break;
			}
		}
		
		return data;
	}
}
