/*
 * Turns a Tiled map asset into renderable meshes under a new child object. LoadMap parses the JSON
 * text into a TiledMapJson and remembers it as the main map when the layout is the main field.
 * LoadTiledMap then builds one mesh object per visible tile layer, where each nonzero tile becomes
 * a quad whose UVs point at its cell in the tileset texture. The material comes from the
 * tiledMapInfo list, indexed by the tileset's position in the map. LoadMap, LoadTiledMap and
 * SetMapPosition are virtual for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using System;
using System.Linq;


public class TiledMapLoader : MonoBehaviour
{
	protected const int MAP_LAYOUT_MAIN_FIELD = 0;

	public string _tiledMapAssetName;
	public Transform _parentTransform;
	public List<TiledMap> _mapObjectList;

	[HideInInspector]
	[SerializeField]
	protected TiledMapJson _mainMapTmj;
	
	public int _tiledMap_Index;

	/// <summary>
	/// These are offsets added to each tile's x and z position, a scale applied to the tile size,
	/// and the fraction of a tile's UV size trimmed from each edge.
	/// </summary>
	public float _posXFixingValue = -3.1f;
	public float _posYFixingValue = 3.0f;
	public float _scaleFixingValue = 1.0025f;
    public float _pixelFixingValue = 0.005f;
    public string _mapPath = "TiledMap";

	protected virtual TiledMap LoadMap(TiledMapInfo tiledMapInfo, int mapLayout)
	{
        GameObject go = new GameObject("mapObject");
        go.transform.parent = _parentTransform;
		
		TiledMapJson tmj = LoadTiledMapJson(tiledMapInfo);
		if(mapLayout == MAP_LAYOUT_MAIN_FIELD)
		{
			_mainMapTmj = tmj;
		}
        TiledMap tm = go.AddComponent<TiledMap>();
		tm._tmj = tmj;
		tm._meshList = LoadTiledMap(tiledMapInfo, tm, mapLayout);
		return tm;
	}

    private TiledMapJson LoadTiledMapJson(TiledMapInfo tiledMapInfo)
    {
		TextAsset ta = tiledMapInfo._tiledMapAsset;
		// Records the asset name of the most recent map loaded.
		_tiledMapAssetName = tiledMapInfo._tiledMapAsset.name;
		
		StringReader sr = new StringReader(ta.text);
		string jsonStr = sr.ReadToEnd();
		TiledMapJson tmj = NSJson.Deserialize<TiledMapJson>(jsonStr);
		
		// Keeps the file's layer order in layers and a reversed copy in layers_reverse.
		tmj.layers_reverse = new List<TiledLayer>();
		tmj.layers_reverse.AddRange(tmj.layers);
		tmj.layers_reverse.Reverse();
		
		foreach(TiledLayer tl in tmj.layers)
		{
			// The first layer named map_object_layer becomes mapObjectLayer, which stays null if
			// there is none.
			if(tl.name == "map_object_layer")
			{
				tmj.mapObjectLayer = tl;
				break;
			}
		}

		return tmj;
    }

    protected virtual List<Mesh> LoadTiledMap(TiledMapInfo tiledMapInfo, TiledMap tiledMap, int mapLayout)
    {
		TiledMapJson tmj = tiledMap._tmj;
		if(tmj == null)
		{
			return null;
		}
		
		// Each built tile layer sits one unit higher than the last, starting at -3, so later
		// layers in the file stack above earlier ones.
		float deep = -3.0f;
		
		List<Mesh> meshList = new List<Mesh>();
		
        foreach (TiledLayer tl in tmj.layers)
        {
            if (tl.type == "tilelayer")
            {
                if (tl.properties != null)
                {
                    Dictionary<string, System.Object> props = tl.properties as Dictionary<string, System.Object>;
                    // A custom visible property with the text false hides the layer, separately
                    // from the layer's own visible flag checked below.
                    if (props.ContainsKey("visible") && props["visible"] != null && (props["visible"].ToString() == "false"))
                    {
                        continue;
                    }
                }
				
				if(!tl.visible)
				{
					continue;
				}
				
                GameObject newGameObj = new GameObject((tl.name));
                newGameObj.layer = LayerMask.NameToLayer("MapTile");
                newGameObj.transform.parent = tiledMap.gameObject.transform;
				
				Vector3 pos = newGameObj.transform.localPosition;
				newGameObj.transform.localPosition = new Vector3(pos.x, pos.y + deep, pos.z);
				
                MeshFilter mf 			= newGameObj.AddComponent<MeshFilter>();
                MeshRenderer mr 		= newGameObj.AddComponent<MeshRenderer>();
				mr.sortingOrder = -1;
				mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				mr.sharedMaterial 		= null;
				
				Mesh mesh 				= new Mesh();
				List<Vector3> verts 	= new List<Vector3>();
				List<Vector2> uv 		= new List<Vector2>();
                List<Vector2> uv2       = new List<Vector2>();
				List<int> triangles 	= new List<int>();

                int idx = 0;
				int count = 0;
				float unit_x = tmj.tilewidth * _scaleFixingValue;
				float unit_z = tmj.tilewidth * _scaleFixingValue;
				for(int y=0; y<tl.height; ++y)
				{
					for(int x=0; x<tl.width; ++x)
					{
						int gid = tl.data[idx];
						
						if(gid > 0)
						{
							// The material is picked from the first nonzero tile, so the whole
							// layer uses that tile's tileset material.
							if(mr.sharedMaterial == null)
							{
								mr.sharedMaterial = FindMaterial(tmj, tiledMapInfo, gid);
							}
							mr.sharedMaterial.shader = Shader.Find(mr.sharedMaterial.shader.name);
							
							float pos_x = x * unit_x + _posXFixingValue;
							// Rows run toward negative z. For example, row 2 with a unit of 32 and
							// an offset of 3 gives z = -64 + 3 = -61.
							float pos_z = -1 * y * unit_z + _posYFixingValue;
							
							verts.Add(new Vector3(-unit_x / 2 + pos_x, 0, unit_z / 2 + pos_z));
							verts.Add(new Vector3(unit_x / 2 + pos_x, 0, unit_z / 2 + pos_z));
							verts.Add(new Vector3(unit_x / 2 + pos_x, 0, -unit_z / 2 + pos_z));
							verts.Add(new Vector3(-unit_x / 2 + pos_x, 0, -unit_z / 2 + pos_z));
							
							Rect spriteRect = GetTileRect(tmj, gid);
                            // Pulls each UV edge inward by a fraction of the tile's UV size; e.g.
                            // 0.005 of a 0.125-wide rect is 0.000625.
                            float fixingValue_x = spriteRect.width * _pixelFixingValue;
                            float fixingValue_y = spriteRect.height * _pixelFixingValue;
							uv.Add(new Vector2(spriteRect.x + fixingValue_x, spriteRect.y + spriteRect.height - fixingValue_y)); // 원본
                            uv.Add(new Vector2(spriteRect.x + spriteRect.width - fixingValue_x, spriteRect.y + spriteRect.height - fixingValue_y)); // 원본
                            uv.Add(new Vector2(spriteRect.x + spriteRect.width - fixingValue_x, spriteRect.y + fixingValue_y)); // 원본
                            uv.Add(new Vector2(spriteRect.x + fixingValue_x, spriteRect.y + fixingValue_y)); // 원본
							
							// count is the number of quads written so far, so each new quad's four
							// vertices start at count × 4. Cells with id 0 add nothing.
							triangles.Add(0 + count * 4);
							triangles.Add(1 + count * 4);
							triangles.Add(3 + count * 4);
							triangles.Add(1 + count * 4);
							triangles.Add(2 + count * 4);
							triangles.Add(3 + count * 4);

							// uv2 carries the tile's grid column and row on all four vertices,
							// e.g. (3, 5) for column 3, row 5.
							uv2.Add(new Vector2((float)x, (float)y));
							uv2.Add(new Vector2((float)x, (float)y));
							uv2.Add(new Vector2((float)x, (float)y));
							uv2.Add(new Vector2((float)x, (float)y));

							++count;
						}
						
						++idx;
					}
				}
				
				mesh.vertices = verts.ToArray();
				mesh.uv = uv.ToArray();
				mesh.uv2 = uv2.ToArray();
				mesh.triangles = triangles.ToArray();
				mesh.name = "mesh_" + newGameObj;
				mesh.RecalculateNormals();
				mf.sharedMesh = mesh;
				meshList.Add(mesh);
				
				deep += 1;
				
				if(mapLayout == MAP_LAYOUT_MAIN_FIELD)
				{
					// Only main field layers get a BoxCollider, which Unity sizes to the layer's
					// mesh bounds.
					newGameObj.AddComponent<BoxCollider>();
				}
            }
		}
		
        // SetMapPosition is an empty hook in this class.
        SetMapPosition(tiledMapInfo, tiledMap, mapLayout);
       _mapObjectList.Add(tiledMap);
        return meshList;
    }
	
	protected virtual void SetMapPosition(TiledMapInfo tiledMapInfo, TiledMap tiledMap, int mapLayout)
	{
	}
	
	private Material FindMaterial(TiledMapJson tmj, TiledMapInfo tiledMapInfo, int gid)
	{
		TiledTileSet tts = null;
		int k = 0;
		foreach(TiledTileSet ts in tmj.tilesets)
		{
			if(ts.ContainsGID(gid) == true)
			{
				tts = ts;
				break;
			}
			++k;
		}
		if(tts == null)
		{
			k = -1;
		}
		
		// A tileset's index in tmj.tilesets is also its index into _materialList. No matching
		// tileset, or no material at that index, gives null.
		if(0 <= k && k < tiledMapInfo._materialList.Length)
		{
			return tiledMapInfo._materialList[k];
		}
		
		return null;
	}
	
	protected TiledTileSet FindTileSet(TiledMapJson tmj, int gid)
	{
		TiledTileSet tts = null;
		foreach(TiledTileSet ts in tmj.tilesets)
		{
			if(ts.ContainsGID(gid) == true)
			{
				tts = ts;
				break;
			}
		}
		return tts;
	}
	
	/// <summary>
	/// Returns the tile's UV rectangle in 0..1 texture space, with rows counted from the top of the
	/// image because UV y grows upward. Example: a 256×256 sheet of 32-px tiles with no spacing,
	/// firstgid 1 and gid 10 gives id 9 and 8 tiles per row, so row 1 and col 1. That yields x =
	/// 0.125, y = 1 − 2 × 0.125 = 0.75, and a size of 0.125.
	/// </summary>
	private Rect GetTileRect(TiledMapJson tmj, int tileId) 
	{
		TiledTileSet tts = FindTileSet(tmj, tileId);
		int firstgid = tts.firstgid;
		int id = tileId - firstgid;
		
		int numTilesPerRow = (int)( tts.imagewidth / ( tts.tilewidth + tts.spacing ) );
		float widthCoord = (float)tts.tilewidth / (float)tts.imagewidth;
		float heightCoord = (float)tts.tileheight / (float)tts.imageheight;
		float xShift = (float)(tts.tilewidth + tts.spacing) / (float)tts.imagewidth;
		float yShift = (float)(tts.tileheight + tts.spacing) / (float)tts.imageheight;
		
		int row = id / numTilesPerRow;
		int col = id % numTilesPerRow;
		
		// Adding yBuff makes y + height equal 1 − row × yShift, so each row's spacing falls below
		// its tiles rather than above them.
		float yBuff = yShift - heightCoord;
		
		return new Rect(col * xShift, 1 - (row + 1) * yShift + yBuff, widthCoord, heightCoord);
    }

	public Vector2 GetMapSize()
	{
		// Needs a main field map to have been loaded first, and the size is in tiles.
		return new Vector2(_mainMapTmj.width, _mainMapTmj.height);
	}
	
	public TiledMapJson Get_Main_TiledMapJson()
	{
		return _mainMapTmj;
	}

	/// <summary>
	/// Takes the map size from BattleMapLoader and picks the middle cell of GameManager's tile
	/// grid, indexed [x][y]; e.g. a 15×10 size gives cell [7][5]. Returns null when that cell falls
	/// outside the grid.
	/// </summary>
	public Tile GetCenterTile()
	{
		Vector2 mapSize = BattleMapLoader.Instance.GetMapSize();
		Tile tile = null;
		List<List<Tile>> map = GameManager.Instance.map;
		
		int map_x = (int)(mapSize.x * 0.5f);
		int map_y = (int)(mapSize.y * 0.5f);
		
		if(0 <= map_x && map_x < map.Count && 0 <= map_y && map_y < map[0].Count)
		{
			tile = map[map_x][map_y];
		}
		return tile;
	}
}
