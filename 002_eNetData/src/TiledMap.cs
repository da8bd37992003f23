/*
 * Data classes that mirror a Tiled map JSON file: the map with its layers and tilesets, and each
 * layer's tiles and objects. A TiledMap component holds a parsed map and the meshes generated from
 * it. TiledTileSet.ContainsGID decides which tileset a global tile id belongs to.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class TiledLayer
{
	/// <summary>
	/// Global tile ids, width × height entries. The loader reads them row by row and skips ids of 0
	/// or below.
	/// </summary>
	public List<int> data;
	public int width;
	public int height;
	public string name;
	public float opacity;
	public string type;
	public bool visible;
	public int x;
	public int y;
	public System.Object properties;
	public List<TiledObject> objects;
}

public class TiledTileSet
{
	public int firstgid;
	public string image;
	public int imagewidth;
	public int imageheight;
	public int margin;
	public int spacing;
	public string name;
	public System.Object properties;
	public int tilewidth;
	public int tileheight;
	public string transparentcolor;
	
	/// <summary>
	/// Counts the tiles in the sheet from its size, margin and spacing. For example, a 256-px-wide
	/// sheet of 32-px tiles with margin 0 and spacing 2 holds (256 + 2) / 34 = 7 columns. Ids from
	/// firstgid up to firstgid + columns × rows − 1 belong to this set.
	/// </summary>
	public bool ContainsGID(int gid)
	{
		// Spacing and margin are taken into account, as in the row width used in GetTileRect.
		int col = (imagewidth - 2 * margin + spacing) / (tilewidth + spacing);
		int row = (imageheight - 2 * margin + spacing) / (tileheight + spacing);
		return firstgid <= gid && gid < firstgid + col * row;
	}
}

public class LandTypeTable
{
    public string[] landType;
    public int[] height;
}

[System.Serializable]
public class TiledMapJson
{
	public int width;
	public int height;
	public string orientation;
	public System.Object properties;
	public int tilewidth;
	public int tileheight;
	public int version;
	public List<TiledLayer> layers;
	public List<TiledTileSet> tilesets;
	/// <summary>
	/// layers_reverse and mapObjectLayer are filled by the loader after deserializing.
	/// </summary>
	public List<TiledLayer> layers_reverse;
	public TiledLayer mapObjectLayer;
}

public class TiledObject
{
	public float gid;
	public string name;
	public int width;
	public int height;
	public string type;
	public bool visible;
	public int x;
	public int y;
	public Dictionary<string, System.Object> properties;
}

/// <summary>
/// This class is using for battle scene.
/// </summary>
public class TiledMap : BattleObject
{
	public TiledMapJson _tmj;
	[HideInInspector]
	public List<Mesh> 	_meshList;
}
